/*
 * Shows one level at a time from GameData with wrapping next and previous navigation. Each refresh
 * loads the track thumbnail, fills in title, reward, difficulty, laps and opponents, and checks a
 * per-level unlock flag in PlayerPrefs. For an unlocked level it also stores the race settings and
 * shows the race button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelSelection : MonoBehaviour {

	public GameObject imageLocked;
	public Image imageTrack;
	public Text textTitle;
	public Text textReward;
	public Image imageDifficultyBar;
	public Text textOpponents;
	public Text textTotalLaps;

	public int currentLevel;


	void Start () {
		
		// Start and OnEnable run the same refresh, so the first activation does it twice.
		GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
		panelBottom.GetComponent<UI_BottomBar>().HideButtons();

		ShowLevelDetails();
	}

	void OnEnable () {
		
		GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
		panelBottom.GetComponent<UI_BottomBar>().HideButtons();

		ShowLevelDetails();
	}
	

	public void NextLevel(){
		
		currentLevel ++;
		if (currentLevel >= GameData.instance.levels.Count) {
			currentLevel = 0;
		}
		ShowLevelDetails();
		
	}
	
	public void PreviousLevel(){
		
		currentLevel --;
		if (currentLevel < 0) {
			currentLevel = GameData.instance.levels.Count - 1;
		}
		ShowLevelDetails();
		
	}

	public void ShowLevelDetails(){

		Level level = GameData.instance.levels[currentLevel];

		imageTrack.sprite = Resources.Load<Sprite>("TrackThumbnails/"+level.trackNumber);

		// Unlocked means the stored flag equals 1, and a missing key reads as 0, so a level counts
		// as locked until its flag is set.
		if (PlayerPrefs.GetInt("isLevel"+ currentLevel + "Unlocked",0) == 1 ) {
			imageLocked.SetActive(false);
			// These keys are written only for an unlocked level, so viewing a locked one keeps the
			// last unlocked level's settings.
			PlayerPrefs.SetInt("UR_Level",currentLevel);
			PlayerPrefs.SetInt("UR_TrackNumber",level.trackNumber);
			PlayerPrefs.SetInt("UR_Difficulty",level.difficulty);
			PlayerPrefs.SetInt("UR_TotalLaps",level.totalLaps);

			GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
			panelBottom.GetComponent<UI_BottomBar>().ShowRaceButton();
		}
		else{
			imageLocked.SetActive(true);

			GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
			panelBottom.GetComponent<UI_BottomBar>().HideRaceButton();
		}

		textTitle.text = level.title;
		textReward.text = level.reward.ToString("N0");
		// Difficulty of 10 fills half the bar.
		imageDifficultyBar.fillAmount = level.difficulty/20f;
		textTotalLaps.text = "TOTAL LAPS: "+level.totalLaps.ToString();
		textOpponents.text = "OPPONENTS: "+level.opponentCars.ToString();

	}

}
