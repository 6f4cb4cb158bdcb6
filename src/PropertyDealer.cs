/*
 * Holds a property's price; UnlockProperty marks it bought.
 */
using UnityEngine;

public class PropertyDealer : MonoBehaviour
{
    public bool bought;
    public int price;

    public void UnlockProperty()
    {
        bought = true;
    }
}
