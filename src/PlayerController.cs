using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public int health = 100;
    public bool IsAiming;
    public float defaultFov = 60;
    public Camera cam;
    public PlayerMotor controller = new PlayerMotor();
    public GrabBehaviour gb;

    private Rigidbody grabbed;

    public void ResetFov()
    {
        cam.fieldOfView = defaultFov;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
    }

    public void BlurCam(bool activate)
    {
        cam.GetComponent<Animator>().SetBool("ShowFx", activate);
    }

    /// <summary>
    /// Holds the body in view in front of the camera. A body without a Rigidbody gets one, listed in
    /// GameManager.grabRbs so that it is taken off again once the player is far away.
    /// </summary>
    public void Grab()
    {
        GameObject target = gb.GetObjectInView();
        if (target == null)
        {
            return;
        }
        grabbed = target.GetComponent<Rigidbody>();
        if (grabbed == null)
        {
            grabbed = target.AddComponent<Rigidbody>();
            GameManager.Instance.grabRbs.Add(grabbed);
        }
        grabbed.isKinematic = true;
        target.transform.parent = gb.transform;
    }

    public void Drop()
    {
        if (grabbed == null)
        {
            return;
        }
        grabbed.transform.parent = null;
        grabbed.isKinematic = false;
        grabbed = null;
        GameManager.Instance.DestroyLastRigidBody();
    }
}

[System.Serializable]
public class PlayerMotor
{
    public int walkSpeed = 9;

    public int GetSpeed()
    {
        return walkSpeed;
    }

    public void SetWalkSpeed(int speed)
    {
        walkSpeed = speed;
    }
}
