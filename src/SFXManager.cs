/*
 * Keeps one sound player alive across scenes and plays clips from listOfSounds by name as
 * one-shots on the AudioSource of the same object; a name with no matching clip logs an error
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SFXManager : MonoBehaviour {
	public static SFXManager instance = null;

	[HideInInspector]
	public List<AudioClip> listOfSounds = new List<AudioClip>();
	
	void Awake () {
		DontDestroyOnLoad (gameObject);


		// The count includes this object, so a copy brought in by a newly loaded scene destroys
		// itself and the first one stays.
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
			return;
		}
		
		if (!instance) {
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {


	}

	public void StopSound() {
		GetComponent<AudioSource>().Stop();
	}
	
	public void PlaySound(string name) {
		AudioClip clip = listOfSounds.Find(delegate(AudioClip p) {
			return p.name == name;
		});
		
		if (clip == null) {
			Debug.LogError("Sound clip by the name " + name + " not found in the list");
			return;
		} else {
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
