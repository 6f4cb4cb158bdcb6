/*
 * Awake loads the sensitivity, default 10, and the bought-gun count from PlayerPrefs. Each
 * reported purchase saves the raised count and sets Bought plus the gun's name to 1.
 */
using UnityEngine;

public class ProgressManager : MonoBehaviour
{
    public static ProgressManager Instance;

    public float sensitivity = 10;
    public int gunsBought;

    void Awake()
    {
        Instance = this;
        sensitivity = PlayerPrefs.GetFloat("Sensitivity", sensitivity);
        gunsBought = PlayerPrefs.GetInt("GunsBought");
    }

    public void ReportGunPurchase(string gunName)
    {
        gunsBought++;
        PlayerPrefs.SetInt("GunsBought", gunsBought);
        PlayerPrefs.SetInt("Bought" + gunName, 1);
    }
}
