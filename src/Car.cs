/*
 * Serializable car record that holds catalogue stats plus progress for a single race. During the
 * race, the waypoints reached in the current lap are recorded, and IncreaseLap clears them when
 * the lap completes.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Car  {
    
    public int id;
    public string carName;
    public int carPrice;
    public float topSpeed;
    public float nitro;
    public float handling;
    public float brakes;
    public GameObject thisCarObject;
    


    //Stats used in race to track progress of user
    public int currentLap;
    public int currentWaypoint;
    /// <summary>
    /// Waypoint numbers reached this lap, kept free of duplicates by AddWaypointForLap.
    /// </summary>
    public List<int> waypointsInCurrentLap = new List<int>();
    public float distanceToPreviousWaypoint;
    public UserType carType;

	/// <summary>
	/// Sets only the catalogue stats, so thisCarObject, carType and all race progress keep their
	/// default values.
	/// </summary>
	public Car(int id , string carName, int carPrice, float topSpeed, float nitro, float handling, float brakes) 
    {
        this.id = id;
        this.carName = carName;
        this.carPrice = carPrice;
        this.brakes = brakes;
        this.topSpeed = topSpeed;
        this.nitro = nitro;
        this.handling = handling;
    }

    public void AddWaypointForLap(int number)
    {
        // A repeated waypoint is only logged, so currentWaypoint keeps the last new value.
        if (!waypointsInCurrentLap.Exists(p=>p==number))
        {
            waypointsInCurrentLap.Add(number);
            currentWaypoint = number;
        }
        else
        {
            Debug.Log("Waypoint already exists");
        }
    }

    public void IncreaseLap()
    {
        currentLap++;
        waypointsInCurrentLap.Clear();
    }

    public enum UserType
    {
        AI,
        PLAYER
    }

}
