/*
 * Keeps one object alive across scenes that opens the platform leaderboard through Unity's Social
 * API and holds the game's title, store links, share text and leaderboard ID as inspector
 * settings.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour {
	public static SocialManager instance = null;
	
	void Awake () {
		DontDestroyOnLoad (gameObject);
	
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
			return;
		}
		
		if (!instance) {
			instance = this;
		}
	}

	public void ShowLeaderboard() {
		Social.ShowLeaderboardUI();
	}

	// Use this for initialization
	void Start () {	

	}

	// Update is called once per frame
	void Update () {

	}

	public void ShareLink() {

		string sAppLink = string.Empty;
		sAppLink = androidStoreLink;

	}

	
	
	public string gameTitle;
	public string androidStoreLink;
	public string iosStoreLink;
	public string shareMessage;
	public string sharePicture;
	public string leaderboardID = string.Empty;



	
}
