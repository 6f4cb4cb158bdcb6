/*
 * Marks one node in a linked chain of AI waypoints, holding an arrival radius, a speed fraction
 * and the next node, and draws the radius and link in the editor.
 */
using UnityEngine;


[AddComponentMenu("RVP/C#/AI/Vehicle Waypoint", 1)]
[DisallowMultipleComponent]
public class VehicleWaypoint : MonoBehaviour 
{
    public float radius = 10f;

    [Tooltip("Percentage of a vehicle's max speed to drive at")]
    [Range(0f, 1f)]
    public float speed = 1f;
    public VehicleWaypoint nextPoint;
// Just to draw gizmo
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radius);
        if (nextPoint)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, nextPoint.transform.position);
        }
    }
}
