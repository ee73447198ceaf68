// Stand-in for the car-physics asset that the race uses (RCC_CarControllerV3, RCC_Chassis,
// RCC_AICarController, RCC_Camera). No driving and no physics: the controller only holds the
// values that the race sets, and the host tells a car when it enters a waypoint's trigger.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum WheelType
    {
        FWD
    }

    public bool canControl = true;
    public float gasInput;
    public float brakeInput;
    public float handbrakeInput;
    public float steerInput;
    public float maxspeed;
    public float engineTorque;
    public float brakeTorque;
    public float orgSteerAngle;
    public bool steerAngleSensitivityAdjuster;
    public WheelType _wheelTypeChoise;
    public GameObject chassis;

    /// <summary>
    /// Builds the engine's torque curve from the torque and top speed; without physics there is
    /// nothing to build.
    /// </summary>
    public void TorqueCurve()
    {
    }
}

public class RCC_Chassis : MonoBehaviour
{
}

public class RCC_AICarController : MonoBehaviour
{
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public float TPSDistance;
    public float TPSHeight;
}
