using UnityEngine;
using UnityEngine.AI;


public class NavMeshCheck : MonoBehaviour
{
    NavMeshAgent agent; //define a navmesh agent variable
    void LogOnNavMesh()
    {
        print(agent.isOnNavMesh);
    }
    
    private void CacheAgent()
    {
        agent = GetComponent<NavMeshAgent>(); // get the navmesh component
    }
    // Update is called once per frame
    void Update()
    {
        // Unity runs Start before the first Update, so agent is already cached here.
        print(agent.isOnNavMesh); // check if our object is on navmesh
    }

    void Start()
    {
        // Without a NavMeshAgent on this object, Update throws every frame.
        agent = GetComponent<NavMeshAgent>(); // get the navmesh component
    }
}
