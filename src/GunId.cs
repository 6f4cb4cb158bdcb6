/*
 * Marks a shop gun with its price and whether it is bought.
 */
using UnityEngine;

public class GunId : MonoBehaviour
{
    public bool bought;
    public int price;
}
