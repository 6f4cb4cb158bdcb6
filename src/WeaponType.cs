/// <summary>
/// Names the four weapon kinds, numbered 0 to 3 in listed order.
/// </summary>
public enum WeaponType
{
    Grenade,
    launcher,
    Hand,
    ShotGun
}
