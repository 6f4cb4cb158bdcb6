using UnityEngine;

public class Garage : MonoBehaviour
{
    public float radius = 5;

    string ParkedCarKey
    {
        get { return "ParkedCar" + name; }
    }

    void Start()
    {
        // Puts back the car that stood here when the game was saved.
        int car = PlayerPrefs.GetInt(ParkedCarKey, -1);
        if (car >= 0)
        {
            Instantiate(GameManager.Instance.garageCars[car], transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Keeps which of GameManager.garageCars stands in the garage, -1 when none does.
    /// </summary>
    public void SaveParkedCar()
    {
        int parked = -1;
        GameObject[] cars = GameManager.Instance.garageCars;
        foreach (Collider col in Physics.OverlapSphere(transform.position, radius))
        {
            if (col.tag == "Car")
            {
                string carName = col.transform.parent.name.Replace("(Clone)", "");
                for (int i = 0; i < cars.Length; i++)
                {
                    if (cars[i].name == carName)
                    {
                        parked = i;
                    }
                }
            }
        }
        PlayerPrefs.SetInt(ParkedCarKey, parked);
    }
}
