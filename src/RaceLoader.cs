/*
 * Spawns an active copy of the Misc/Race resource prefab on Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class RaceLoader: MonoBehaviour {

    void Awake()
    {
        GameObject race = (GameObject) Instantiate(Resources.Load<GameObject>("Misc/Race"));
        race.SetActive(true);
    }
}
