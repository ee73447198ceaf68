/*
 * Follows a car's progress through the children of "Waypoints Container", taken in hierarchy
 * order. A self-restarting coroutine updates the distance to the previous waypoint every 0.25
 * seconds. Trigger hits on waypoints update laps and can end the race through RaceManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceCarScript : MonoBehaviour {

	public RaceManager raceManager;

	public Car thisCar;
	public List<Transform> waypoints = new List<Transform>();
	private int lastWaypoint = -1;

	void Start () {
		waypoints.Clear();
		foreach(Transform waypoint in GameObject.Find("Waypoints Container").transform){
			waypoints.Add(waypoint);
		}
		StartCoroutine("UpdateWaypointDistance");
		raceManager = GameObject.Find("RaceManager").GetComponent<RaceManager>();
	}

	IEnumerator UpdateWaypointDistance(){
		yield return new WaitForSeconds(0.25f);
		// Waypoints 0 and -1 are skipped because indexing currentWaypoint - 1 would go out of
		// range.
		if(thisCar.currentWaypoint != 0 && thisCar.currentWaypoint != -1){
			thisCar.distanceToPreviousWaypoint = Vector3.Distance(transform.position, waypoints[thisCar.currentWaypoint - 1].position);
		}
		// Starting a fresh coroutine each pass makes this loop forever.
		StartCoroutine("UpdateWaypointDistance");
	}

	public void OnTriggerEnter(Collider col) {
		if(col.tag == "waypoint" && thisCar!=null){
			int waypoint = -1;
			string col_cut = col.name;
			col_cut = col_cut.Replace("Waypoint", string.Empty);
			col_cut.Trim();

			waypoint = int.Parse(col_cut);

			// Only the next waypoint or waypoint 0 counts: after 2, hitting 3 is accepted but 5 is
			// ignored.
			if((lastWaypoint + 1 == waypoint) || waypoint == 0){
				// A lap counts only once every waypoint was recorded in the current lap.
				if(waypoint == 0 && thisCar.waypointsInCurrentLap.Count == waypoints.Count){
					thisCar.IncreaseLap();
				}
				thisCar.AddWaypointForLap(waypoint);
				if(thisCar.currentLap + 1 > raceManager.totalLaps){
					raceManager.RaceComplete(thisCar);
				}
				lastWaypoint = waypoint;
			}
		}
	}
}
