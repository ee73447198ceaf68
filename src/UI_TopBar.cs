/*
 * Shows the user's grouped coin count and an avatar sprite loaded by id, refreshing on start and
 * on enable once GAME exists. The video button is hidden when Unity video ads are off, or after a
 * tap when no video is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopBar : MonoBehaviour {

	public Image imageAvatar;
	public Text textCoins;
	public GameObject buttonVideo;

	void Start () {

		UpdateUserDetails();

		if (!AdsManager.instance.showUnityVideoAds) {
			buttonVideo.SetActive(false);
		}
		
	}

	void OnEnable () {
		if (GAME.instance != null) {
			UpdateUserDetails();
		}
	}

	
	public void UpdateUserDetails(){

		textCoins.text = GAME.instance.user.coins.ToString("N0");
		imageAvatar.sprite = Resources.Load<Sprite>("Avatars/"+GAME.instance.user.currentAvatarId); 
	}
	

	void Update () {


	}




	public void ButtonVideo(){

		if (!AdsManager.instance.IsUnityVideoAvailable()) {
			buttonVideo.gameObject.SetActive(false);
		}

		AdsManager.instance.ShowUnityVideoAd();

	}







}
