using UnityEngine;

/// <summary>
/// Takes a dead person's body away once ManAI.DestroyItself is set and the player is too far to see
/// it go.
/// </summary>
public class Culler : MonoBehaviour
{
    public float hideDistance = 30;

    private ManAI man;

    void Awake()
    {
        man = GetComponentInParent<ManAI>();
    }

    public void CheckNDestroy()
    {
        if (man.DestroyItself && GameManager.Instance.DistanceFromPlayer(transform.position) > hideDistance)
        {
            Destroy(man.gameObject);
        }
    }
}
