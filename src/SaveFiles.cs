// The save files Inventory writes with BinaryFormatter. A new instance holds a slot for every dealer
// and every gun of the Inventory.

[System.Serializable]
public class Property
{
    public bool[] RealEstate = new bool[Inventory.Instance.Dealers.Length];
}

[System.Serializable]
public class GunSave
{
    public bool[] boughtGuns = new bool[Inventory.Instance.guns.Length];
    public int[] ammo = new int[Inventory.Instance.guns.Length];
}

[System.Serializable]
public class Money
{
    public int TotalMoney;
}
