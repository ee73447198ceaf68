/*
 * Drives the race HUD through four coroutines started in Start, which repeat by starting
 * themselves again by name: a seconds counter, a refresh of position, lap and time every 0.2
 * seconds, a start-light sequence that finally enables all cars on the RaceManager, and a NOS
 * meter ticked every 0.05 seconds. Buttons pass car and camera actions to the RaceManager. The
 * scene buttons reset every car and set Time.timeScale back to 1 before loading, because the pause
 * panel sets it to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RaceUI : MonoBehaviour {
	public RaceManager raceManager;
	public GameObject ingamePanel;
	public GameObject pausePanel;
	public GameObject wonPanel;
	public GameObject lostPanel;
	public Text textCurrentLap;
	public Text textPosition;
	public Text textTimer;
	public Image imageNOS;
	public Button buttonNOS;
	public bool isNOSOn;
	int timer = 0;
	
	void Start() {
		// The scene must contain an object named RaceManager with that component, or the
		// coroutines below fail on their first run.
		raceManager = GameObject.Find("RaceManager").GetComponent<RaceManager>();
		StartCoroutine("UpdateTimer", 0);
		StartCoroutine("UpdateRace");
		StartCoroutine("SwitchLights");
		StartCoroutine("UpdateNOS");
	}

	
	/// <summary>
	/// The meter only changes while the race is RUNNING. When on, it drains 0.01 per tick (0.2 per
	/// second), so a full bar lasts 5 seconds. When off, it refills 0.001 per tick, so an empty bar
	/// takes 50 seconds to fill.
	/// </summary>
	IEnumerator UpdateNOS() {
		yield return new WaitForSeconds(0.05f);
		if (raceManager.currentGameState == RaceManager.GameState.RUNNING) {
			if (isNOSOn) {
				nosValue -= 0.01f;
				if (nosValue <= 0.0f) {
					NOSOff ();
				}
			} else {
				nosValue += 0.001f;
				if (nosValue > 1.0f) {
					nosValue = 1.0f;
				}
			}
			
			// The refill stops at 1, but the drain can take the value just below 0, so the fill is
			// only written while the value is within 0 to 1.
			if (nosValue <= 1.0f && nosValue >= 0.0f) {
				imageNOS.fillAmount = nosValue;
			}
		}
		
		StartCoroutine("UpdateNOS");
	}
	
	/// <summary>
	/// The first run waits 0 seconds and each restart waits 1 second, so timer counts whole seconds
	/// of race time until a won or lost panel stops it.
	/// </summary>
	IEnumerator UpdateTimer(float delay) {
		yield return new WaitForSeconds(delay);
		timer ++;
		StartCoroutine("UpdateTimer", 1);
	}
	
	IEnumerator UpdateRace() {
		yield return new WaitForSeconds(0.2f);
		textPosition.text = raceManager.currentPosition.ToString () + "/" + (raceManager.totalOpponentCars+1);
		// currentLap counts from 0, so with 3 laps a currentLap of 1 shows 2/3, and any value of 2
		// or more is held at 3/3.
		if ((raceManager.myCar.currentLap+1) >= raceManager.totalLaps) {
			textCurrentLap.text = raceManager.totalLaps + "/" + raceManager.totalLaps;
		} else {
			textCurrentLap.text = (raceManager.myCar.currentLap+1) + "/" + raceManager.totalLaps;
		}

		TimeSpan ts = TimeSpan.FromSeconds(timer);
		// For example, a timer of 75 shows 01:15.
		timerFormatted = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
		textTimer.text = timerFormatted;
		

		
		StartCoroutine("UpdateRace");
	}

	
	IEnumerator SwitchLights() {
		yield return new WaitForSeconds(1.0f);
		// lights must hold at least three entries; the fourth call, about four seconds in, hides
		// the lights and releases the cars.
		if (currentLight >  2) {
			startLights.SetActive(false);
			raceManager.EnableAllCars();			
		} else {
			lights[currentLight].SetActive(true);
			currentLight ++;
			
			StartCoroutine("SwitchLights");
			
		}
	}
	
	public void NOSOn() {
		// NOS can only start with more than a tenth of the bar left. The button stays hidden until
		// NOSOff, which the meter calls when the bar runs out.
		if (nosValue > 0.1f) {
			isNOSOn = true;
			buttonNOS.gameObject.SetActive(false);
			raceManager.NOSOn();
			SFXManager.instance.PlaySound("nos");
		}
	}
	
	public void NOSOff() {
		isNOSOn = false;
		buttonNOS.gameObject.SetActive(true);
		raceManager.NOSOff();
	}



	private int bestLap = -1;
	
	public void UpdateLap(int currentLap, int totalLaps) {
		if (currentLap > totalLaps) {
			currentLap = totalLaps;
		} else if (currentLap == 0) {
			currentLap = 1;
		}
	}
	
	public void UpdateBestLap(int time) {
		
		// -1 means no lap has been recorded, so the first time is kept and later times replace it
		// only when lower.
		if (bestLap == -1) {
			bestLap = time;
		} else if (time < bestLap) {
			bestLap = time;
		} 	
		
	}
	
	public void UpdateTimer(int time) {
	}
	
	public void RotateNeedle(float angle) {
		angle *= 0.7f;
	}
	
	private string GetTimeString(int t) {
		TimeSpan ts = new TimeSpan(0, 0, t);

		return string.Format("{0}:{1:00}", (int)ts.TotalMinutes, ts.Seconds);
	}
	
	public void ChangeCamera() {
		raceManager.ChangeCamera();
	}
	
	public void ResetCar() {
		raceManager.ResetCar();
	}
	
	public void ButtonNextLevel() {
		raceManager.ResetAllCars();
		Time.timeScale = 1.0f;
		
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	public void ButtonRestartLevel() {
		raceManager.ResetAllCars();
		Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void ButtonMainMenu() {
		raceManager.ResetAllCars();
		Time.timeScale = 1.0f;
		Application.LoadLevel(0);
	}
	
	public void ShowPausePanel() {
		pausePanel.SetActive(true);
		Time.timeScale = 0.0f;
	}
	
	public void HidePausePanel() {
		Time.timeScale = 1.0f;
		pausePanel.SetActive(false);
	}
	
	public void ShowWonPanel() {
		StopCoroutine("UpdateTimer");
		wonPanel.SetActive(true);
		lostPanel.SetActive(false);

		AdsManager.instance.ShowAdmobInterstitial();
	}
	
	public void ShowLostPanel() {
		StopCoroutine("UpdateTimer");
		wonPanel.SetActive(false);
		lostPanel.SetActive(true);

		AdsManager.instance.ShowAdmobInterstitial();
	}
	
	public void HideWonLostPanel() {
		wonPanel.SetActive(false);
		lostPanel.SetActive(false);
	}

	int currentCameraIndex = 0;

	public GameObject[] cameras;
	public GameObject startLights;
	public GameObject[] lights;
	int currentLight =0;
	float nosValue = 0.0f;
	string timerFormatted = string.Empty;
}
