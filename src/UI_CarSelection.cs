/*
 * Runs the garage car picker: on enable it hides the bottom-bar buttons, starts at the user's
 * current car, switches to the still camera and requests an interstitial. Next and previous step a
 * wrapping index and have the garage show that car, then the panel refreshes from the garage's
 * myCar.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_CarSelection : MonoBehaviour {

	public int currentCar;
	public GameObject carsParent;

	public GameObject currentCarObject;

	public Image imageBrakes;
	public Image imageTopSpeed;
	public Image imageHandling;
	public Image imageNitro;
	public Image imageLocked;

	public Text textNameOfCar;

	public GI_Garage GIGarage;




	void OnEnable(){

		GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
		panelBottom.GetComponent<UI_BottomBar>().HideButtons();


		currentCar = GAME.instance.user.currentCarId;
		currentCarObject = GIGarage.currentCarObject;

		UpdateCarDetails();

		GIGarage.cameraMoving3D.gameObject.SetActive(false);
		GIGarage.cameraStill3D.gameObject.SetActive(true);

		AdsManager.instance.ShowAdmobInterstitial();

	}
	

	public void NextCar(){

		// Wraps forward, so with 5 cars index 4 becomes 0.
		currentCar++;
		if (currentCar >= GameData.instance.cars.Count) {
			currentCar = 0;
		}
		ShowCurrentCar();
	}

	public void PreviousCar(){

		// Wraps backward, so index 0 becomes the last car.
		currentCar--;
		if (currentCar < 0) {
			currentCar = GameData.instance.cars.Count - 1;
		}
		ShowCurrentCar();

	}

	void ShowCurrentCar(){

		currentCarObject = GIGarage.ShowCarById(currentCar);
		GIGarage.SetActiveTrue(currentCarObject);

		UpdateCarDetails();

	}

	public void Button_Buy_Clicked(){
		
		Car car = GIGarage.myCar;

		// The purchase goes through only when coins cover the full price, and the coins are
		// deducted and saved before UnlockCar runs.
		if (GAME.instance.user.coins >= car.carPrice) {
			GAME.instance.user.coins -= car.carPrice;
			GAME.instance.SaveUser();
			Debug.Log("Unlocking Car "+car.carName);
			GAME.instance.UnlockCar(car);
			// The refresh now takes the owned branch, hiding the buy button and storing this car
			// as current.
			UpdateCarDetails();


			GameObject topbar = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP);
			topbar.GetComponent<UI_TopBar>().UpdateUserDetails();
		}
		else {
			Debug.Log("Not enough cash to unlock this car");
		}

	}


	void UpdateCarDetails(){

		Car thisCar = GIGarage.myCar;

		// Stats fill as a fraction of 20, so brakes of 15 fills 0.75 of the bar.
		imageBrakes.fillAmount = thisCar.brakes/20f;
		imageTopSpeed.fillAmount = thisCar.topSpeed/20f;
		imageNitro.fillAmount = thisCar.nitro/20f;
		imageHandling.fillAmount = thisCar.handling/20f;
		textNameOfCar.text = thisCar.carName.ToUpper();

		// Merely viewing an owned car saves it as the current car, while a locked car shows its
		// price on the buy button.
		if (GAME.instance.user.carsOwned.Find(p => p.id == thisCar.id) != null) {

			GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
			panelBottom.GetComponent<UI_BottomBar>().HideBuyButton();
			imageLocked.gameObject.SetActive(false);

			GAME.instance.user.currentCarId = thisCar.id;
			GAME.instance.SaveCars();

		}
		else {

			GameObject panelBottom = UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM);
			panelBottom.GetComponent<UI_BottomBar>().ShowBuyButton(thisCar.carPrice);
			imageLocked.gameObject.SetActive(true);

		}

	}


}
