/*
 * Fills the race-won summary from the RaceUI object and the level data, always showing first
 * place. It then unlocks the next level index and adds the level's reward to the saved coins.
 * NextLevel writes the next level's settings to the same PlayerPrefs keys the level picker uses
 * and loads that track's scene by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WinPanel : MonoBehaviour {

	public RaceUI raceUI;

	public Image imageTrack;
	public Text textLevelTitle;
	public Text textReward;
	public Text textPosition;
	public Text textTime;

	public GameObject buttonNextLevel;
	public GameObject buttonLeaderboard;


	public void OnEnable(){

		raceUI = GameObject.Find("RaceUI").GetComponent<RaceUI>();

		UpdateDetails();

		buttonLeaderboard.SetActive(false);

		
	}

	public void UpdateDetails(){

		int currentLevel = raceUI.raceManager.levelID;
		Level levelDetails = GameData.instance.levels[currentLevel];

		textLevelTitle.text = levelDetails.title;
		textReward.text = levelDetails.reward.ToString();
		textPosition.text = "1/"+(raceUI.raceManager.totalOpponentCars + 1);

		textTime.text = raceUI.textTimer.text;

		imageTrack.sprite = Resources.Load<Sprite>("TrackThumbnails/"+levelDetails.trackNumber);

		// Hides the next-level button on the last level, e.g. with 8 levels at index 7.
		if (GameData.instance.levels.Count - 1 <= currentLevel ) {
			buttonNextLevel.gameObject.SetActive(false);
		}
		else{
			buttonNextLevel.gameObject.SetActive(true);
		}

		// As with the lose panel's bonus, the unlock and reward run each time the panel is
		// enabled.
		GAME.instance.UnlockLevel(currentLevel+1);
		GAME.instance.user.coins+= levelDetails.reward;
		GAME.instance.SaveUser();


	}

	public void Home(){
		Application.LoadLevel(0);
	}
	public void NextLevel(){

		int currentLevel = raceUI.raceManager.levelID;
		Level levelDetails = GameData.instance.levels[currentLevel+1];

		PlayerPrefs.SetInt("UR_Level",currentLevel + 1);
		PlayerPrefs.SetInt("UR_TrackNumber",levelDetails.trackNumber);
		PlayerPrefs.SetInt("UR_Difficulty",levelDetails.difficulty);
		PlayerPrefs.SetInt("UR_TotalLaps",levelDetails.totalLaps);
		
		
		Application.LoadLevel("Track"+levelDetails.trackNumber);
		
	}
	public void ShowLeaderboard(){
	}

	public void FacebookShare (){


	}





}
