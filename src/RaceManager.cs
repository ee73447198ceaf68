/*
 * Sets up and runs one race scene: it reads the race settings from PlayerPrefs and the game data,
 * builds a pool of AI car templates from the difficulty, and spawns the player and the opponents
 * on start points drawn at random without reuse. It also tunes each car's controller from its
 * stats. Start fixes the order of these steps, because the settings, the pool and the start points
 * must exist before any car spawns, and myCar can be found only after spawning. During the race, a
 * coroutine re-sorts raceCars every 0.25 s to get the player's rank, Update turns touch and tilt
 * into the player's inputs, FixedUpdate pushes nitro force, and RaceComplete records finishers and
 * picks the won or lost panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;


public class RaceManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by the level's opponentCars in GetCurrentRaceValues. It sets how many opponents
    /// CreateAICars spawns, whatever the pool size, because picks may repeat.
    /// </summary>
    public int totalOpponentCars = 3;
    /// <summary>
    /// Template pool filled once by CreateCarsAccordingToDifficulty; CreateAICars picks from it at
    /// random with repetition.
    /// </summary>
    List<Car> allAICars = new List<Car>();
    public RaceUI raceUI;

    public int levelID;
    public int totalLaps;
    public int currentCar;
    public int trackNumber;
    public int difficulty;
    /// <summary>
    /// Index into ChangeCamera's three presets; its starting value 0 matches SetDefaultCamera.
    /// </summary>
    int currentCamera;

    public Car myCar;
    public Transform playerCarObject;
    public RCC_CarControllerV3 myCarController;

    /// <summary>
    /// Holds the player's and the opponents' Car records. UpdatePositions replaces it with a sorted
    /// copy every 0.25 s, so indices are not stable and the order is race order only after the
    /// first sort.
    /// </summary>
    public List<Car> raceCars = new List<Car>();
    /// <summary>
    /// Finishing order; its Count at the moment a car is added is that car's finishing place.
    /// </summary>
    public List<Car> raceWinners = new List<Car>();

    /// <summary>
    /// Filled from the "StartPositions" children and emptied one entry per spawn by
    /// GetStartingPosition, so the scene needs at least totalOpponentCars + 1 start points.
    /// </summary>
    List<Transform> startPositions = new List<Transform>();

    /// <summary>
    /// 1-based rank of the player, refreshed by UpdatePositions.
    /// </summary>
    public int currentPosition = 1;
    /// <summary>
    /// Impulse applied per physics step while nitro is on; it stays 1 until ApplyCarValues runs for
    /// the player's car.
    /// </summary>
    float currentNitroPower = 1;

    /// <summary>
    /// Filled in hierarchy order; ResetCar uses its Count to wrap from the last waypoint back to
    /// Waypoint 0.
    /// </summary>
    public List<Transform> waypoints = new List<Transform>();

    public GameState currentGameState;

    public RCC_Camera rccCamera;

    /// <summary>
    /// Set only when the player finishes behind another car, so it stays 0 after a win.
    /// </summary>
    public int myCarEndPosition;

    public enum GameState
    {
        RUNNING,
        PAUSED,
        GAMEOVER
    }

    void Start()
    {
        // Must come first: CreateCarsAccordingToDifficulty reads difficulty, and CreateAICars
        // reads totalOpponentCars.
        GetCurrentRaceValues();

        CreateCarsAccordingToDifficulty();

        // Start points must be collected before either spawn method calls GetStartingPosition.
        PopulateStartPositions();

        CreateUserCar();

        CreateAICars();

        SetCamera();

        // First ranking pass runs with no delay; later passes reschedule themselves.
        StartCoroutine("UpdatePositionsThread", 0);

        myCar = raceCars.Find(p => p.carType == Car.UserType.PLAYER);

        // Touch zones for Controls: on a 1920x1080 screen halfX is 960 and halfY is 360, so only
        // touches in the bottom 360 pixels count, with the Y origin at the bottom.
        halfX = Screen.width / 2;
        halfY = Screen.height / 3;

        raceUI = GameObject.Find("RaceUI").GetComponent<RaceUI>();

        rccCamera = GameObject.Find("RCCCamera").GetComponent<RCC_Camera>();

        // Cleared so entries set in the Inspector are not doubled with the scene's children.
        waypoints.Clear();

        //populate waypoints
        Transform waypointContainer = GameObject.Find("Waypoints Container").transform;
        foreach (Transform wp in waypointContainer)
        {
            waypoints.Add(wp);
        }

        SetDefaultCamera();

        // ResetAllCars sets currentWaypoint to 0, so the following ResetCar skips repositioning
        // and only lifts the player's car 3 units.
        ResetAllCars();
        ResetCar();
    }

    void GetCurrentRaceValues()
    {
        // Defaults apply when a key is missing: level 2, 2 laps, track 0, difficulty 0.
        levelID = PlayerPrefs.GetInt("UR_Level", 2);
        totalLaps = PlayerPrefs.GetInt("UR_TotalLaps", 2);
        currentCar = GAME.instance.user.currentCarId;
        trackNumber = PlayerPrefs.GetInt("UR_TrackNumber", 0);
        difficulty = PlayerPrefs.GetInt("UR_Difficulty", 0);

        // levelID indexes levels directly, so it must be within the list's range.
        Level level = GameData.instance.levels[levelID];
        totalOpponentCars = level.opponentCars;
    }

    /// <summary>
    /// Scales each stat as stat/10 of a ceiling: topSpeed 7 gives maxspeed 350 and engineTorque
    /// 7000, handling 5 gives 35 degrees of steering, and brakes 8 gives 6400. AI cars ignore their
    /// handling and brakes stats and get a fixed 63 degrees and 7200, plus front-wheel drive.
    /// </summary>
    void ApplyCarValues(RCC_CarControllerV3 controller, Car car)
    {
        float maxSpeed = 500;
        float engineTorque = 10000;
        float brakeTorque = 8000;
        float nitroPower = 100;
        float steeringAngle = 70;

        float carMaxSpeed = (car.topSpeed / 10f) * maxSpeed;
        float carEngineTorque = (car.topSpeed / 10f) * engineTorque;
        float carBrakeTorque = (car.brakes / 10f) * brakeTorque;
        float carNitroPower = (car.nitro / 10f) * nitroPower;
        float carSteeringAngle = (car.handling / 10f) * steeringAngle;

        if (car.carType == Car.UserType.AI)
        {
            Debug.Log("AI Car Steering");
            carSteeringAngle = steeringAngle * 0.9f;
            carBrakeTorque = brakeTorque * 0.9f;
            controller.steerAngleSensitivityAdjuster = true;
            controller._wheelTypeChoise = RCC_CarControllerV3.WheelType.FWD;
        }

        // controller.TorqueCurve() is called only after these fields are set, so it sees the new
        // speed and torque.
        controller.maxspeed = carMaxSpeed;
        controller.engineTorque = carEngineTorque;
        controller.brakeTorque = carBrakeTorque;
        controller.orgSteerAngle = carSteeringAngle;
        // NOS() boosts only the player's car, so only the player's car sets its power.
        if (car.carType == Car.UserType.PLAYER)
        {
            currentNitroPower = carNitroPower;
        }

        controller.TorqueCurve();

    }

    void Update()
    {
        // Input is read once per rendered frame, while nitro force goes in FixedUpdate so it is
        // applied per physics step.
        Controls();
    }

    void FixedUpdate()
    {
        NOS();
    }

    /// <summary>
    /// Appends without clearing, so it is meant to be called once per scene.
    /// </summary>
    void PopulateStartPositions()
    {
        Transform startPositionContainer = GameObject.Find("StartPositions").transform;

        foreach (Transform pos in startPositionContainer)
        {
            startPositions.Add(pos);
        }

        Debug.Log("Initializing " + startPositions.Count + " Start Positions");
    }

    /// <summary>
    /// Maps difficulty 0 to 20 to fixed sets of car ids, and any other value to ids 0 to 5. Each
    /// listed id must exist in GameData.instance.cars, since CreateAICars reads .id from the picked
    /// entry.
    /// </summary>
    void CreateCarsAccordingToDifficulty()
    {
        if (difficulty == 0)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
        }
        else if (difficulty == 1)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
        }
        else if (difficulty == 2)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
        }
        else if (difficulty == 3)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
        }
        else if (difficulty == 4)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
        }
        else if (difficulty == 5)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
        }
        else if (difficulty == 6)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
        }
        else if (difficulty == 7)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        else if (difficulty == 8)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        else if (difficulty == 9)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        else if (difficulty == 10)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        else if (difficulty == 11)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
        }
        else if (difficulty == 12)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
        }
        else if (difficulty == 13)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
        }
        else if (difficulty == 14)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 15)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 16)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 17)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 6));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 7));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 18)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 19)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else if (difficulty == 20)
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 8));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 9));
        }
        else
        {
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 0));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 1));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 2));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 3));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 4));
            allAICars.Add(GameData.instance.cars.Find(p => p.id == 5));
        }
    }

    /// <summary>
    /// For each opponent: pick a random pool entry, load the "Cars/&lt;id&gt;" prefab, hold it
    /// still, place it on a free start point and add the AI driver. It then builds and tags the Car
    /// record, links record and object through RaceCarScript, faces the car to Waypoint 0, attaches
    /// a red marker and applies the stats.
    /// </summary>
    void CreateAICars()
    {
        for (int c = 0; c < totalOpponentCars; c++)
        {
            int randomCar = UnityEngine.Random.Range(0, allAICars.Count);

            int id = allAICars[randomCar].id;

            GameObject aiCarObject = Instantiate(Resources.Load("Cars/" + id)) as GameObject;
            // Opponents stay frozen until EnableAllCars gives control back.
            aiCarObject.GetComponent<RCC_CarControllerV3>().canControl = false;

            aiCarObject.transform.position = GetStartingPosition();

            aiCarObject.AddComponent<RCC_AICarController>();
            aiCarObject.SetActive(true);


            // The record comes from CloneCarObject on the picked entry; only that record gets the
            // AI tag and the object link.
            Car instantiatedCarObject = GameData.instance.CloneCarObject(allAICars[randomCar]);

            instantiatedCarObject.carType = Car.UserType.AI;
            instantiatedCarObject.thisCarObject = aiCarObject;

            aiCarObject.AddComponent<RaceCarScript>();

            aiCarObject.GetComponent<RaceCarScript>().thisCar = instantiatedCarObject;

            aiCarObject.transform.LookAt(GameObject.Find("Waypoint 0").transform);

            CreateTarget(aiCarObject, false);

            raceCars.Add(instantiatedCarObject);

            // Runs after carType is set to AI, so ApplyCarValues takes its AI branch.
            ApplyCarValues(aiCarObject.GetComponent<RCC_CarControllerV3>(), instantiatedCarObject);
        }
    }

    /// <summary>
    /// A blue marker for the player and a red one for opponents, parented at the car's origin so it
    /// follows the car.
    /// </summary>
    void CreateTarget(GameObject carObject, bool isPlayer)
    {
        GameObject target;
        if (isPlayer)
        {
            target = Instantiate(Resources.Load("Misc/BlueTarget")) as GameObject;

        }
        else
        {
            target = Instantiate(Resources.Load("Misc/RedTarget")) as GameObject;
        }
        target.transform.parent = carObject.transform;
        target.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Unlike CreateAICars, it tags and links the record returned by GetCarById directly rather
    /// than a cloned one.
    /// </summary>
    void CreateUserCar()
    {
        Car currentCar = GameData.instance.GetCarById(GAME.instance.user.currentCarId);

        GameObject currentCarObject = Instantiate(Resources.Load("Cars/" + currentCar.id)) as GameObject;


        currentCarObject.transform.position = GetStartingPosition();

        playerCarObject = currentCarObject.transform;
        playerCarObject.gameObject.SetActive(true);

        // Set before ApplyCarValues so the player's nitro power is stored.
        currentCar.carType = Car.UserType.PLAYER;
        currentCar.thisCarObject = currentCarObject;

        playerCarObject.gameObject.AddComponent<RaceCarScript>();

        playerCarObject.gameObject.GetComponent<RaceCarScript>().thisCar = currentCar;

        raceCars.Add(currentCar);

        myCarController = playerCarObject.GetComponent<RCC_CarControllerV3>();

        myCarController.canControl = false;

        CreateTarget(playerCarObject.gameObject, true);

        ApplyCarValues(myCarController, currentCar);

        currentCarObject.transform.LookAt(GameObject.Find("Waypoint 0").transform);
    }

    /// <summary>
    /// raceCars already includes the player's car, so the last line sets the same controller again.
    /// </summary>
    public void EnableAllCars()
    {
        for (int i = 0; i < raceCars.Count; i++)
        {
            raceCars[i].thisCarObject.GetComponent<RCC_CarControllerV3>().canControl = true;
        }
        myCarController.canControl = true;
    }

    public void DisableCar(RCC_CarControllerV3 carController)
    {
        carController.canControl = false;
    }

    /// <summary>
    /// Clears lap progress only; the cars are not moved.
    /// </summary>
    public void ResetAllCars()
    {
        foreach (Car c in raceCars)
        {
            c.currentLap = 0;
            c.currentWaypoint = 0;
            c.waypointsInCurrentLap.Clear();
        }

    }

    /// <summary>
    /// Duplicate calls for the same car are ignored. The place is the count after adding: if the
    /// player finishes third, raceWinners.Count is 3, myCarEndPosition is 3 and the lost panel
    /// shows. If the player finishes first, the count is 1 and the won panel shows. Opponents that
    /// finish are only stopped, and both player branches clear every car's lap progress.
    /// </summary>
    public void RaceComplete(Car car)
    {
        if (!raceWinners.Contains(car))
        {
            raceWinners.Add(car);
            DisableCar(car.thisCarObject.GetComponent<RCC_CarControllerV3>());
            if (car.carType == Car.UserType.PLAYER)
            {
                if (raceWinners.Count > 1)
                {
                    myCarEndPosition = raceWinners.Count;
                    foreach (Car c in raceCars)
                    {
                        c.currentLap = 0;
                        c.currentWaypoint = 0;
                        c.waypointsInCurrentLap.Clear();
                    }
                    raceUI.ShowLostPanel();
                }
                else
                {
                    //reset all cars back to start
                    raceUI.ShowWonPanel();

                    foreach (Car c in raceCars)
                    {
                        c.currentLap = 0;
                        c.currentWaypoint = 0;
                        c.waypointsInCurrentLap.Clear();
                    }
                }
            }
        }
    }

    public void DisableAllCars()
    {
        for (int i = 0; i < raceCars.Count; i++)
        {
            raceCars[i].thisCarObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        }
        myCarController.canControl = false;
    }

    void SetCamera()
    {
        GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().playerCar = playerCarObject;
    }

    /// <summary>
    /// Removing the chosen point keeps two cars from sharing it; with 4 points, the player and 3
    /// opponents use all of them.
    /// </summary>
    Vector3 GetStartingPosition()
    {
        int index = UnityEngine.Random.Range(0, startPositions.Count);

        Vector3 position = startPositions[index].position;

        startPositions.RemoveAt(index);

        return position;
    }

    /// <summary>
    /// Editor-only: a large grey sphere and a small red sphere mark each start point.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
        if (GameObject.Find("StartPositions") != null)
        {
            foreach (Transform t in GameObject.Find("StartPositions").transform)
            {
                Gizmos.DrawSphere(t.transform.position, 2);
            }
        }

        Gizmos.color = Color.red;
        if (GameObject.Find("StartPositions") != null)
        {
            foreach (Transform t in GameObject.Find("StartPositions").transform)
            {
                Gizmos.DrawSphere(t.transform.position, .2f);
            }
        }
    }

    /// <summary>
    /// Restarts itself by name each time, so StopCoroutine("UpdatePositionsThread") ends the loop.
    /// </summary>
    IEnumerator UpdatePositionsThread(float delay)
    {
        yield return new WaitForSeconds(delay);
        UpdatePositions();
        StartCoroutine("UpdatePositionsThread", .25f);
    }

    public void UpdatePositions()
    {
        // Ranks by laps, then waypoints passed this lap, then distance from the previous waypoint,
        // all descending. A car on lap 2 with 3 waypoints passed ranks ahead of one on lap 2 with
        // 2. OrderBy is stable, so full ties keep their previous order.
        raceCars = raceCars.OrderByDescending(p => p.currentLap).ThenByDescending(p => p.waypointsInCurrentLap.Count).ThenByDescending(p => p.distanceToPreviousWaypoint).ToList();

        // FindIndex is 0-based, so +1 gives the rank; with no player record it gives 0.
        currentPosition = raceCars.FindIndex(p => p.carType == Car.UserType.PLAYER) + 1;


    }

    /// <summary>
    /// Only shows the "NOS" child object; the force itself depends on raceUI.isNOSOn in NOS().
    /// </summary>
    public void NOSOn()
    {
        myCarController.transform.Find("NOS").gameObject.SetActive(true);
    }

    public void NOSOff()
    {
        myCarController.transform.Find("NOS").gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the player's car on its current waypoint and faces it toward the next one, wrapping at
    /// the end: with 10 waypoints and currentWaypoint 9, it faces Waypoint 0. Waypoints 0 and -1
    /// leave the position alone. It relies on scene objects named "Waypoint N".
    /// </summary>
    public void ResetCar()
    {
        if (myCar.currentWaypoint != 0 && myCar.currentWaypoint != -1)
        {
            myCar.thisCarObject.transform.position = GameObject.Find("Waypoint " + myCar.currentWaypoint).transform.position;
            if (myCar.currentWaypoint + 1 >= waypoints.Count)
            {
                myCar.thisCarObject.transform.LookAt(GameObject.Find("Waypoint " + 0).transform);
            }
            else
            {
                myCar.thisCarObject.transform.LookAt(GameObject.Find("Waypoint " + (myCar.currentWaypoint + 1)).transform);
            }

        }
        // The 3-unit lift happens in every case; myCarController sits on the same object as
        // myCar.thisCarObject.
        myCarController.transform.position = new Vector3(myCarController.transform.position.x, myCarController.transform.position.y + 3, myCarController.transform.position.z);
    }

    public void ChangeCamera()
    {
        float distance = 0;
        float height = 0;
        // Cycles 0, 1, 2 and back to 0.
        currentCamera++;
        if (currentCamera >= 3)
        {
            currentCamera = 0;
        }

        switch (currentCamera)
        {
            case 0:
                distance = 2.6f;
                height = 1.09f;
                break;
            case 1:
                distance = 1.6f;
                height = 0.9f;
                break;
            case 2:
                distance = 5;
                height = 3f;
                break;
        }

        rccCamera.TPSDistance = distance;
        rccCamera.TPSHeight = height;
    }

    /// <summary>
    /// Same values as preset 0, but currentCamera is not reset, so the next ChangeCamera still
    /// moves on from its stored index.
    /// </summary>
    public void SetDefaultCamera()
    {
        rccCamera.TPSDistance = 2.6f;
        rccCamera.TPSHeight = 1.09f;
    }

    int halfX, halfY;
    /// <summary>
    /// While held, a touch in the bottom third gives gas on the right half and brake on the left
    /// half. A touch higher up, or exactly on halfX, leaves the inputs from the last frame
    /// unchanged, and releasing zeroes them. Steering follows the device tilt every frame.
    /// </summary>
    void Controls()
    {
        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.x > halfX)
            {
                if (Input.mousePosition.y < halfY)
                {
                    myCarController.gasInput = 1;
                    myCarController.brakeInput = 0;
                    myCarController.handbrakeInput = 0;
                }
            }
            if (Input.mousePosition.x < halfX)
            {
                if (Input.mousePosition.y < halfY)
                {
                    myCarController.brakeInput = 1;
                    myCarController.gasInput = 0;
                    myCarController.handbrakeInput = 0;
                }
            }
        }
        else
        {
            myCarController.gasInput = 0;
            myCarController.brakeInput = 0;
            myCarController.handbrakeInput = 0;
        }

        // Tilt along the device's x axis drives steering directly, whether or not the screen is
        // touched.
        myCarController.steerInput = Input.acceleration.x;
    }



    /// <summary>
    /// While raceUI.isNOSOn, each physics step adds an impulse along the car's local forward axis:
    /// nitro stat 7 gives 70 per step, so the total boost grows with the physics step rate.
    /// </summary>
    void NOS()
    {
        if (raceUI.isNOSOn)
        {
            Debug.Log("Adding nitro power of " + currentNitroPower);
            myCarController.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, currentNitroPower), ForceMode.Impulse);
        }
    }

}
