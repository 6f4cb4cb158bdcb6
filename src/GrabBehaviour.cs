using UnityEngine;

public class GrabBehaviour : MonoBehaviour
{
    public float range = 10;

    /// <summary>
    /// What the camera looks at within range, or null.
    /// </summary>
    public GameObject GetObjectInView()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
