using UnityEngine;

/// <summary>
/// The trigger around a police officer or a fighter: its person hits the player while the player is
/// inside.
/// </summary>
public class PoliceTrigger : MonoBehaviour
{
    private ManAI man;

    void Awake()
    {
        man = GetComponentInParent<ManAI>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            man.StartHitting();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            man.StopHitting();
        }
    }
}
