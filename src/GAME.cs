/*
 * Persistent singleton that keeps the player's profile in memory and mirrors it to PlayerPrefs.
 * OnEnable rebuilds the profile from the saved keys and turns stored ID lists into Car and
 * UserAvatar entries looked up through GameData.instance, so GameData must already be set up by
 * then. The unlock and save methods add to the owned lists and write them back as comma-separated
 * IDs, while SaveUser stores only coins.
 */
using System.Collections.Generic;
using UnityEngine;

public class GAME : MonoBehaviour
{
    public static GAME instance = null;
    public UserGameData user;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        // DontDestroyOnLoad runs first, so a copy that comes with a newly loaded scene counts as a
        // second instance and is removed, and the first one stays.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        if (!instance)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        RetrieveUserData();
    }

    private void RetrieveUserData()
    {
        user = new UserGameData();

        string carIds = PlayerPrefs.GetString("UR_CarsOwned", string.Empty);
        string avatarIds = PlayerPrefs.GetString("UR_AvatarsOwned", string.Empty);
        user.currentCarId = PlayerPrefs.GetInt("UR_Car", 0);
        user.currentAvatarId = PlayerPrefs.GetInt("UR_Avatar", 0);
        // A new profile starts with 2500 coins, car 0 and avatar 0.
        user.coins = PlayerPrefs.GetInt("UR_Coins", 2500);
        user.currentLevelId = PlayerPrefs.GetInt("UR_Level",0);

        user.isSoundEnabled = PlayerPrefs.GetInt("UR_SoundEnabled", 1) > 0;
        
        string[] carIdsArray = carIds.Split(',');
        
        // Saved lists end with a comma, so "0,3," splits into "0", "3" and an empty piece that is
        // skipped. Even a single saved ID gives two pieces, while an empty key gives one piece and
        // falls through to the default.
        if (carIdsArray.Length > 1)
        {
            for (int i = 0; i < carIdsArray.Length; i++)
            {
                if (carIdsArray[i] == null || carIdsArray[i] == string.Empty)
                {
                    continue;
                }
                user.carsOwned.Add(GameData.instance.GetCarById(int.Parse(carIdsArray[i])));
            }
        }
        else
        {
            // When nothing is saved, car 0 is granted and written back so the next load finds it.
            user.carsOwned.Add(GameData.instance.GetCarById(0));
            SaveCars();
            
        }

        string[] avatarIdsArray = avatarIds.Split(',');

        if (avatarIdsArray.Length > 1)
        {
            for (int i = 0; i < avatarIdsArray.Length; i++)
            {
                if (avatarIdsArray[i] == null || avatarIdsArray[i] == string.Empty)
                {
                    continue;
                }
                user.avatarsOwned.Add(GameData.instance.GetAvatarById(int.Parse(avatarIdsArray[i])));
            }
        }
        else
        {
            user.avatarsOwned.Add(GameData.instance.GetAvatarById(0));
            SaveAvatars();
            
        }

        //Default settings
        PlayerPrefs.SetInt("isLevel0Unlocked",1);


        // Applying the loaded setting here pauses or resumes all audio from startup.
        UpdateSound(user.isSoundEnabled);

    }

    public void UnlockLevel(int levelID)
    {
        // Keys are built from isLevel plus the ID, so levelID 3 writes isLevel3Unlocked.
        PlayerPrefs.SetInt("isLevel" + levelID + "Unlocked", 1);
    }
    public void UpdateSound(bool isSoundEnabled)
    {
        if (isSoundEnabled)
        {
           PlayerPrefs.SetInt("UR_SoundEnabled",1);
        }
        else
        {
           PlayerPrefs.SetInt("UR_SoundEnabled",0);
        }

        // Reads back the value just written, which keeps the in-memory flag equal to the saved
        // one.
        user.isSoundEnabled = PlayerPrefs.GetInt("UR_SoundEnabled", 1) > 0;

        if (user.isSoundEnabled)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }

    }

    public void SaveCars()
    {
        string carIds = string.Empty;

        foreach (Car car in user.carsOwned)
        {
            // Each ID is followed by a comma, so owning cars 0 and 2 saves "0,2,".
            carIds += car.id + ",";
        }
        Debug.Log("Cars owned by the user are " + carIds);
        PlayerPrefs.SetString("UR_CarsOwned",carIds);
        PlayerPrefs.SetInt("UR_Car", user.currentCarId);
    }

    public void SaveUser()
    {
        PlayerPrefs.SetInt("UR_Coins", user.coins);
    }

    public void SaveAvatars()
    {
        string avatarIds = string.Empty;

        foreach (UserAvatar avatar in user.avatarsOwned)
        {
            avatarIds += avatar.id + ",";
        }
        Debug.Log("Avatars owned by the user are " + avatarIds);
        PlayerPrefs.SetString("UR_AvatarsOwned", avatarIds);
        PlayerPrefs.SetInt("UR_Avatar", user.currentAvatarId);

        Debug.Log("Current Avatar id of user is " + user.currentAvatarId);
    }

    public void UnlockCar(Car thisCar)
    {
        int carID = thisCar.id;
        // Stores the catalogue entry that has the same ID, not the object that was passed in.
        user.carsOwned.Add(GameData.instance.GetCarById(carID));
        SaveCars();
        
    }

    public void UnlockAvatar(UserAvatar thisAvatar)
    {

        int avatarID = thisAvatar.id;
        user.avatarsOwned.Add(GameData.instance.GetAvatarById(avatarID));
        SaveAvatars();
    }


    public class UserGameData
    {
        public int currentAvatarId;
        public int currentCarId;
        public int currentLevelId;
        public int coins;
        public List<Car> carsOwned = new List<Car>();
        public List<UserAvatar> avatarsOwned = new List<UserAvatar>();
        public bool isSoundEnabled = true;

    }


}
