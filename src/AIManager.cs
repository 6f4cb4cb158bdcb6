/*
 * Keeps people in three lists plus a police count, spawns police around the player and rescales
 * the alive people. It also switches each listed person's optimization by their distance from the
 * player. Awake stores the instance in Instance; SpawnPoPos adds to the list and to the count,
 * while SubtractPolice only lowers the count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager : MonoBehaviour
{
    public static AIManager Instance;

    public List<Transform> alivePeople = new List<Transform>();
    public List<Transform> idlePeople = new List<Transform>();
    public List<Transform> shopPeople = new List<Transform>();
    public int ActivePeopleCount;
    public Transform[] targets;
    public GameObject policePrefab;
    public int policeCount;
    public float policeSpawnDistance = 30;
    public float optimizeDistance = 60;

    void Awake()
    {
        Instance = this;
    }

    public Transform GetRandomTarget()
    {
        // The int overload of Random.Range excludes its maximum, so any target can be returned; an
        // empty array throws.
        return targets[Random.Range(0, targets.Length)];
    }

    /// <summary>
    /// Spawns n police at policeSpawnDistance around the player, at random headings.
    /// </summary>
    public void SpawnPoPos(int n)
    {
        Transform player = GameManager.Instance.player.transform;
        for (int i = 0; i < n; i++)
        {
            // A random heading turns forward into a horizontal offset of policeSpawnDistance, so
            // with 30 each officer appears 30 units from the player at a random bearing.
            Vector3 offset = Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.forward * policeSpawnDistance;
            GameObject police = Instantiate(policePrefab, player.position + offset, Quaternion.identity);
            alivePeople.Add(police.transform);
            policeCount++;
        }
    }

    public void SubtractPolice()
    {
        policeCount--;
    }

    public void ScalePeople(float scale)
    {
        foreach (Transform man in alivePeople)
        {
            man.localScale = Vector3.one * scale;
        }
    }

    /// <summary>
    /// Measures every person's distance from the player again: people within optimizeDistance
    /// are shown and animated, the others are not.
    /// </summary>
    public void ResetDist()
    {
        foreach (List<Transform> people in new[] { alivePeople, idlePeople, shopPeople })
        {
            foreach (Transform man in people)
            {
                // Only a distance strictly below optimizeDistance passes true: with 60, a person
                // at 59 units gets true and one at 60 gets false.
                man.GetComponent<ManAI>().Optimize(GameManager.Instance.DistanceFromPlayer(man.position) < optimizeDistance);
            }
        }
    }
}
