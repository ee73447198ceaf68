/*
 * Pauses by zeroing the time scale on enable; every button sets it back to 1 before leaving or
 * resuming.
 */
using UnityEngine;

public class UI_PausePanel : MonoBehaviour {


	void OnEnable(){
		Time.timeScale = 0;
	}

	public void ButtonRestart(){

		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	public void ButtonHome(){
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}
	public void ButtonResume(){
		this.gameObject.SetActive(false);
		Time.timeScale = 1;
	}


}
