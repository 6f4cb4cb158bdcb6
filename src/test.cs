using UnityEngine;
using UnityEngine.AI;


public class test : MonoBehaviour
{
    NavMeshAgent rw; //define a navmesh agent variable
    void LogOnNavMesh()
    {
        print(rw.isOnNavMesh);
    }
    
    private void CacheAgent()
    {
        rw = GetComponent<NavMeshAgent>(); // get the navmesh component
    }
    // Update is called once per frame
    void Update()
    {
        // Unity runs Start before the first Update, so rw is already cached here.
        print(rw.isOnNavMesh); // check if our object is on navmesh
    }

    void Start()
    {
        // Without a NavMeshAgent on this object, Update throws every frame.
        rw = GetComponent<NavMeshAgent>(); // get the navmesh component
    }
}
