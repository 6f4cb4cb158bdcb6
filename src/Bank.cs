/*
 * Holds the money in MyMoney; DeductMoney subtracts from it, then refreshes UIManager's money
 * text.
 */
using UnityEngine;

public class Bank : MonoBehaviour
{
    public static Bank Instance;

    public int MyMoney;

    void Awake()
    {
        Instance = this;
    }

    public void DeductMoney(int amount)
    {
        MyMoney -= amount;
        UIManager.Instance.UpdateMoneyText();
    }
}
