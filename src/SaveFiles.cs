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

// Lets Inventory's loads build only the save classes above, so a save file that another program
// replaced cannot make BinaryFormatter build any other object.
public class SaveBinder : System.Runtime.Serialization.SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        foreach (System.Type type in new[] { typeof(Property), typeof(GunSave), typeof(Money) })
        {
            if (type.FullName == typeName)
            {
                return type;
            }
        }
        throw new System.Runtime.Serialization.SerializationException("Not a save file: " + typeName);
    }
}
