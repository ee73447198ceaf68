/*
 * Runs menu navigation as a stack of panels taken from the children of the scene object named
 * Canvas. The top of panelStack is the current panel, and each enable rebuilds the panel list,
 * empties the stack and pushes the main panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	public static UIManager instance = null;

	public GameObject Canvas;
	public List<GameObject> panels = new List<GameObject>();
	public Stack<GameObject> panelStack = new Stack<GameObject>();

	public enum PANELNAME {
		PANEL_MAIN,
		PANEL_CARSELECTION,
		PANEL_LEVELSELECTION,
		PANEL_AVATARSELECTION,
		PANEL_SHOP,
		PANEL_INGAME,
		PANEL_GAMEEND,
		PANEL_BOTTOM,
		PANEL_TOP
	};
	
	void Awake () {
		if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (gameObject);
			return;
		}
		
		if (!instance) {
			instance = this;
		}
	}

	void OnEnable()
	{

		Canvas = GameObject.Find("Canvas");
		panels.Clear();
		panelStack.Clear();
		foreach (Transform child in GameObject.Find("Canvas").transform)
		{
			panels.Add(child.gameObject);
		}

		OpenPanel(GetPanel(PANELNAME.PANEL_MAIN));
	}

	void PopPanel() {
		panelStack.Pop();
	}

	void PushPanel(GameObject panel) {
		panelStack.Push(panel);
		panel.SetActive(true);
	}

	public PANELNAME GetCurrentPanel() {
		// Each panel's object name must match a PANELNAME value exactly, or Enum.Parse throws.
		return (PANELNAME) Enum.Parse(typeof(PANELNAME), panelStack.Peek().name);
	}
	
	public GameObject GetPanel(PANELNAME panel) {
		return panels.Find(delegate(GameObject p) {
			return p.name == panel.ToString();
		});
	}
	
	public void OpenPanel(PANELNAME panel, bool isPopup) {
		if (!isPopup) {
			// A full panel hides the current top first, while a popup leaves it shown underneath;
			// both are pushed onto the stack for BackButtonClicked.
			panelStack.Peek().SetActive(false);
		}

		GameObject gPanel = panels.Find(delegate(GameObject p) {
			return p.name == panel.ToString();
		});
		
		PushPanel(gPanel);   
	}
	
	public void OpenPanel(GameObject panel) {
		PushPanel(panel);
	}

	public void PlayButtonClickSound() {
		SFXManager.instance.PlaySound("click");
	}

	public void BackButtonClicked() {

		
		// At least two panels must be stacked; with only the main panel, the second Peek finds an
		// empty stack and throws.
		panelStack.Peek().SetActive(false);
		PopPanel();
		panelStack.Peek().SetActive(true);
	}
}
