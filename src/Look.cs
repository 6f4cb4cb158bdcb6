/*
 * Turns touch drags into camera pitch on this transform and yaw on its parent, once per frame from
 * LateUpdate. HandleInput accumulates raw targets, then both rotations ease toward them through
 * two smoothing stages. Start seeds yaw and sensitivity, which callers can later change.
 */
using UnityEngine;

public class Look : MonoBehaviour 
{
    float pitch;
    float yaw;
    float defaultSensitivity;
    float recoil;
    float smoothPitch;
    float smoothYaw;

    public float sensitivity = 10;

    private void HandleInput()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                // Integer division: on a 1920-pixel-wide screen only touches right of x 640 steer
                // the camera.
                if (t.position.x > Screen.width / 3)
                {
                    if (t.phase == TouchPhase.Moved)
                    {
                        pitch -= t.deltaPosition.y * sensitivity * Time.deltaTime;
                        yaw += t.deltaPosition.x * sensitivity * Time.deltaTime;
                    }
                }
            }
        }
        pitch = Mathf.Clamp(pitch, -70, 70);
        // Subtracted on every frame while nonzero and after the clamp, so pitch can pass −70 until
        // the next clamp.
        pitch -= recoil;
        UpdateRotation();
        UpdateParentRotation();
    }

    void LateUpdate()
    {
        HandleInput();
    }

    void UpdateRotation()
    {
        Quaternion fromRot = Quaternion.Euler(transform.localEulerAngles);
        // At 60 fps the factor is 0.5, so smoothPitch closes half the gap each frame before the
        // second Lerp eases the rotation.
        smoothPitch = Mathf.Lerp(smoothPitch, pitch, Time.deltaTime * 30);
        Quaternion toRot = Quaternion.Euler(new Vector3(smoothPitch, 0, 0));
        transform.localRotation = Quaternion.Lerp(fromRot, toRot, Time.deltaTime * 20);
    }

    void UpdateParentRotation()
    {
        Quaternion fromRot = Quaternion.Euler(transform.parent.eulerAngles);
        smoothYaw = Mathf.Lerp(smoothYaw, yaw, Time.deltaTime * 30);
        Quaternion toRot = Quaternion.Euler(new Vector3(0, smoothYaw, 0));
        transform.parent.rotation = Quaternion.Lerp(fromRot, toRot, Time.deltaTime * 20);
    }

    public void SetRecoil(float amount)
    {
        recoil = amount;
    }

    public void ResetSensitivity()
    {
        sensitivity = defaultSensitivity;
    }

    public void SetYaw(float rot)
    {
        yaw = rot;
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        yaw = transform.eulerAngles.y;
        smoothYaw = yaw;
        if (ProgressManager.Instance)
        {
            sensitivity = ProgressManager.Instance.sensitivity;
        }
        defaultSensitivity = sensitivity;
    }
}
