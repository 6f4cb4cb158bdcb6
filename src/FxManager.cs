/*
 * Keeps a shared instance and plays a given particle system after moving it to the given position.
 */
using UnityEngine;

public class FxManager : MonoBehaviour
{
    public static FxManager Instance;

    public ParticleSystem musicPs;

    void Awake()
    {
        Instance = this;
    }

    public void PlayGloabalPs(ParticleSystem ps, Vector3 pos)
    {
        ps.transform.position = pos;
        ps.Play();
    }
}
