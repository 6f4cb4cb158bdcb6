using UnityEngine;

public class Shooter : MonoBehaviour
{
    public Weapon[] Guns;
    public Weapon CurrentGun;

    /// <summary>
    /// The grenades the player holds: the grenade weapon's spare and loaded stock.
    /// </summary>
    public int totalGrenades
    {
        get
        {
            foreach (Weapon gun in Guns)
            {
                if (gun.type == WeaponType.Grenade)
                {
                    return gun.ammo + gun.loadedBullets;
                }
            }
            return 0;
        }
    }
}
