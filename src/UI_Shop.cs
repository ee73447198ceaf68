/*
 * Maps shop pack index 0, 1 or 2 to BuyConsumable with 15000, 45000 or 95000. Any other index buys
 * nothing, but the user is still saved and the top-bar coins are still refreshed.
 */
using UnityEngine;

public class UI_Shop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void BuyPackage(int pack){

		if (pack == 0) {
			InAppManager.instance.BuyConsumable(15000);
			
		} else if (pack == 1) {
			InAppManager.instance.BuyConsumable(45000);
		} else if (pack == 2) {	
			InAppManager.instance.BuyConsumable(95000);
		}
		GAME.instance.SaveUser ();
		
		GameObject topbar = UIManager.instance.GetPanel (UIManager.PANELNAME.PANEL_TOP);
		topbar.GetComponent<UI_TopBar> ().UpdateUserDetails ();

	}

}
