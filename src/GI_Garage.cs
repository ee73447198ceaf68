/*
 * Builds a garage showroom from the cars listed in GameData by loading each car's prefab, keeping
 * only its chassis under carsParent and destroying the rest. Cars are hidden by moving them to
 * (700,700,700) rather than deactivating them, and shown by moving them to (0,0.25,0).
 * ShowCurrentCar and ShowCarById find a chassis by its child name, which must equal the car id.
 * They hide the previously shown car and record the new one in currentCarObject, and the caller
 * must then call SetActiveTrue on it.
 */
using UnityEngine;

public class GI_Garage : MonoBehaviour {

	public GameObject carsParent;
	public Car myCar;
	public GameObject currentCarObject;

	public GameObject unusedCamera;
	public GameObject cameraMoving3D;
	public GameObject cameraStill3D;
	
	void Start () {
		foreach(Car car in GameData.instance.cars){ 
				GameObject carInstance = Instantiate(Resources.Load("Cars/"+car.id), carsParent.transform, false) as GameObject;
				GameObject chassis = carInstance.GetComponent<RCC_CarControllerV3>().chassis;

				chassis.transform.parent = carsParent.transform;
				chassis.transform.localPosition = new Vector3(0f, 0.5f, 0f);
				// Unity names the instance "<id>(Clone)", so stripping the suffix leaves the id
				// that the later Find lookups depend on.
				chassis.name = carInstance.name.Replace("(Clone)", string.Empty);				
				Destroy(chassis.GetComponent<RCC_Chassis>());
				chassis.SetActive(true);
				SetActiveFalse(chassis);
				Destroy(carInstance);
		}
		currentCarObject = ShowCurrentCar();
		SetActiveTrue(currentCarObject);
		// The string-based Invoke runs SetCameraToUsed once, one second later.
		Invoke("SetCameraToUsed", 1);
	}
	
	void SetCameraToUsed(){
		unusedCamera.SetActive(false);
	}

	public GameObject ShowCurrentCar(){
		if(currentCarObject != null){
			SetActiveFalse(currentCarObject);
		}
		if(GAME.instance != null){
			myCar = GameData.instance.GetCarById(GAME.instance.user.currentCarId);
			
			if(carsParent.transform.Find(myCar.id.ToString()) != null){
				GameObject car = carsParent.transform.Find(myCar.id.ToString()).gameObject;
				currentCarObject = car;
				return car;
			}else{ return null; }
		}else{ return null; }	
	}

	public GameObject ShowCarById(int id){
		if(currentCarObject != null){
			SetActiveFalse(currentCarObject);
		}
		myCar = GameData.instance.GetCarById(id);

		// The car id must have a chassis child, because the Find result is used without a null
		// check.
		GameObject car = carsParent.transform.Find(myCar.id.ToString()).gameObject;
		currentCarObject = car;
		return car;
	}

	public void SetActiveFalse(GameObject g){
		if(g != null){
			g.transform.localPosition = new Vector3(700f, 700f, 700f);
		}
	}

	public void SetActiveTrue(GameObject g){
		if(g != null){
			g.transform.localPosition = new Vector3(0f, 0.25f, 0f);
		}
	}
}
