using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Creates the race from the "Misc/Race" prefab in Resources; if that asset is missing, Instantiate
/// gets null.
/// </summary>
public class RaceLoader: MonoBehaviour {

    void Awake()
    {
        GameObject gRace = (GameObject) Instantiate(Resources.Load<GameObject>("Misc/Race") as GameObject);
        gRace.SetActive(true);
    }
}
