// Stand-in for the vehicle physics kit that VehicleWaypoint and IndividualPreset come from: only the
// parts and members the game's scripts use, each keeping what it is told. Nothing drives by itself.
using UnityEngine;

public class MobileInputGet : MonoBehaviour
{
    public GameObject driver;
    public Transform firstPresonViewTarget;
    public Transform backWheel;
    public bool useAccelerometer;
    public float accelInput;
    public float steerInput;
    public float accelerometerSteer;

    public void ShowDriver(bool show)
    {
        driver.SetActive(show);
    }

    public void ResetDriveInput()
    {
        accelInput = 0;
        steerInput = 0;
    }

    public void ResetAccelerometerInput()
    {
        accelerometerSteer = 0;
    }
}

public class CameraControl : MonoBehaviour
{
    public Transform target;
    public Transform firstPersonTarget;

    public void SetTargets(Transform thirdPerson, Transform firstPerson)
    {
        target = thirdPerson;
        firstPersonTarget = firstPerson;
    }
}

public class BasicCameraInput : MonoBehaviour
{
    public bool lookBack;

    public void SetLookRotation(bool state)
    {
        lookBack = state;
    }
}

public class FollowAI : MonoBehaviour
{
}

public class StuntDetect : MonoBehaviour
{
    public float score;

    public void ResetScore()
    {
        score = 0;
    }
}

public class VehicleBalance : MonoBehaviour
{
}

public class VehicleAssist : MonoBehaviour
{
}

public class FlipControl : MonoBehaviour
{
    public bool rcEnabled = true;

    public void EnabeRC(bool state)
    {
        rcEnabled = state;
    }
}

public class GasMotor : MonoBehaviour
{
    public bool canBoost;
}

public class Wheel : MonoBehaviour
{
    public bool getContact;
}

public class HoverWheel : MonoBehaviour
{
    public bool getContact;
}
