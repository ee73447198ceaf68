/*
 * Holds references to the in-race pause panel and nitro image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_IngamePanel : MonoBehaviour {

	public GameObject pausePanel;

	public Image imageNOS;



	void Start () {
	
	}
	

	void Update () {
	
	}
}
