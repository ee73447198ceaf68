/*
 * Fills the race-lost summary from the RaceUI object found by name and from the level data. It
 * also grants a fixed 50-coin consolation, which is saved at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LosePanel : MonoBehaviour {

	public RaceUI raceUI;

	public Image imageTrack;
	public Text textLevelTitle;
	public Text textReward;
	public Text textPosition;
	public Text textTime;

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
		textReward.text = "50";
		// Shows finish place over all cars, opponents plus the player, e.g. 3/6 with 5 opponents.
		textPosition.text = raceUI.raceManager.myCarEndPosition +"/"+(raceUI.raceManager.totalOpponentCars + 1);

		textTime.text = raceUI.textTimer.text;

		imageTrack.sprite = Resources.Load<Sprite>("TrackThumbnails/"+levelDetails.trackNumber);

		// The 50 coins are added each time the panel is enabled.
		GAME.instance.user.coins += 50;
		GAME.instance.SaveUser();





	}

	public void Home(){
		Application.LoadLevel(0);
	}
	public void RestartLevel(){
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void ShowLeaderboard(){
		SocialManager.instance.ShowLeaderboard();
	}

}
