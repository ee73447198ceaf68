/*
 * Builds the avatar grid and lets the player choose an owned avatar or buy a locked one with
 * coins. Each refresh destroys the tagged item copies, clones the template once for every avatar
 * in GameData, and names each copy by its avatar ID so it can later be found by that ID under the
 * template's parent. The SelectAvatarObject coroutine then points the highlight image at the
 * current avatar, and Update slides the highlight there and parents it to that item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_AvatarSelection : MonoBehaviour {

    public GameObject itemAvatar;
    public Sprite imageAvatarSelected;
    public Sprite imageAvatarLocked;
    public GameObject imageSelected;
    public Vector3 vTarget;
    bool isMoving = false;


    void OnEnable() {
        RefreshAvatars();
    }

    public void SelectAvatar(GameObject avatarItem) {
        GameObject oldSelectedAvatarObject = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;
        if (oldSelectedAvatarObject != null) {
            oldSelectedAvatarObject.transform.Find("Image_Status").gameObject.SetActive(false);
        }

        // ShowAvatars names each item by its avatar ID, so the name parses back to the ID.
        int avatarId = int.Parse(avatarItem.name);

        UserAvatar sAvatar = GAME.instance.user.avatarsOwned.Find(delegate (UserAvatar p) {
            return p.id == avatarId;
        });
        
        if (sAvatar != null) {
            GAME.instance.user.currentAvatarId = sAvatar.id;
            
            GAME.instance.SaveAvatars();
            
            StartCoroutine("SelectAvatarObject");
        } else {

            sAvatar = GameData.instance.avatars.Find(delegate (UserAvatar p) {
                return p.id == avatarId;
            });

            // With too few coins nothing happens. Otherwise the cost is deducted: for example,
            // 20000 coins and a price of 15000 leave 5000, saved after the avatar is unlocked and
            // made current.
            if (GAME.instance.user.coins >= sAvatar.avatarPrice) {
                GAME.instance.UnlockAvatar(sAvatar);
                GAME.instance.user.currentAvatarId = sAvatar.id;
                GAME.instance.SaveAvatars();
                
                GAME.instance.user.coins -= sAvatar.avatarPrice;
                GAME.instance.SaveUser();

                GameObject gPanel = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP);
                gPanel.GetComponent<UI_TopBar>().UpdateUserDetails();

                // The rebuild shows the bought avatar as unlocked and runs SelectAvatarObject to
                // move the highlight.
                RefreshAvatars();
            }
            
        }
    }

    void Update() {
        if (isMoving) {
            // Each frame covers 15% of the remaining distance, and the highlight snaps onto the
            // item once it is within 0.05 units.
            imageSelected.transform.position = Vector3.Slerp(imageSelected.transform.position, vTarget, 0.15f);

            if (Vector3.Distance(imageSelected.transform.position, vTarget) < 0.05f) {
                isMoving = false;
                GameObject newSelectedAvatarObject = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;
                imageSelected.transform.parent = newSelectedAvatarObject.transform;
                imageSelected.transform.localPosition = Vector3.zero;
            }
        }
    }

    IEnumerator SelectAvatarObject() {
        // Destroy takes effect at the end of the frame, so the wait lets the copies removed by
        // CleanAvatars disappear before the search by name.
        yield return new WaitForSeconds(0.1f);
        GameObject selectedAvatarObject = itemAvatar.transform.parent.Find(GAME.instance.user.currentAvatarId.ToString()).gameObject;
        selectedAvatarObject.transform.Find("Image_Status").gameObject.SetActive(false);
        selectedAvatarObject.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = string.Empty;
        vTarget = selectedAvatarObject.transform.position;
        imageSelected.gameObject.SetActive(true);
        // The highlight moves up to the grid's parent so it can travel across items without
        // following any one of them.
        imageSelected.transform.parent = itemAvatar.transform.parent.parent;
        isMoving = true;


        GameObject gPanel = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP);
        gPanel.GetComponent<UI_TopBar>().UpdateUserDetails();
    }


    private void RefreshAvatars() {
        CleanAvatars();
        ShowAvatars();
    }

    private void CleanAvatars() {
        // The highlight may be a child of an item, so it is moved out first to keep it from being
        // destroyed with that item.
        imageSelected.transform.parent = itemAvatar.transform.parent.parent;
        GameObject[] objs = GameObject.FindGameObjectsWithTag("AvatarItem");
        foreach (GameObject obj in objs) {
            Destroy(obj);
        }
    }

    private void ShowAvatars() {
        foreach (UserAvatar ua in GameData.instance.avatars) {
            GameObject gitem = (GameObject)Instantiate(itemAvatar);
            gitem.transform.parent = itemAvatar.transform.parent;
            gitem.transform.localScale = Vector3.one;
            gitem.transform.localPosition = Vector3.zero;
            gitem.tag = "AvatarItem";

            // The sprite is loaded from Resources at Avatars/ followed by the ID.
            gitem.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatars/" + ua.id);

            UserAvatar sAvatar = GAME.instance.user.avatarsOwned.Find(delegate (UserAvatar p) {
                return p.id == ua.id;
            });
            if (sAvatar != null) {
                gitem.transform.Find("Image_Status").gameObject.SetActive(false);
                gitem.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = string.Empty;
            } else {
                gitem.transform.Find("Image_Status").gameObject.SetActive(true);
                gitem.transform.Find("Image_Status").GetComponent<Image>().sprite = imageAvatarLocked;
                gitem.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = ua.avatarPrice.ToString("N0");
            }

            // The current avatar never shows a status badge, whether owned or not.
            if (ua.id == GAME.instance.user.currentAvatarId) {
                gitem.transform.Find("Image_Status").gameObject.SetActive(false);
                gitem.transform.Find("Image_Status/Text_Price").GetComponent<Text>().text = string.Empty;
            }

            gitem.name = ua.id.ToString();

            gitem.SetActive(true);
        }

        StartCoroutine("SelectAvatarObject");
    }


}
