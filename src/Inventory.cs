using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Inventory : MonoBehaviour
{
    public static Inventory Instance;
    public Garage[] garages;
    public GunId[] guns;
    public Text[] gunText;
    public Color soldColor;
    public Weapon[] RealGuns;
    public PropertyDealer[] Dealers;

    public int ammoPrice = 100;
    public int grenadePrice = 50;

    /// <summary>
    /// Saves the grenade count and the parked cars
    /// </summary>
    void SaveGrenadesAndParkedCars()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.grenades, GameManager.Instance.shooter.totalGrenades);
        foreach (Garage garage in garages)
        {
            garage.SaveParkedCar();
        }
    }
    public void SaveGameAllHelper()
    {
        SaveData();
        SaveMoney();
        SaveProperty();
        SaveGrenadesAndParkedCars();

        #if UNITY_ANDROID
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        currentActivity.Call("SaveGame");
                    }
                }
        #endif
    }
    public void LoadProperty()
    {
        if (File.Exists(Application.persistentDataPath + "/PDealer.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/PDealer.ixrara", FileMode.Open);
            Property data = (Property)bf.Deserialize(file);
            int length = data.RealEstate.Length < Dealers.Length ? data.RealEstate.Length : Dealers.Length;
            for (int i = 0; i < length; i++)
            {
                if (data.RealEstate != null)
                {
                    Dealers[i].bought = data.RealEstate[i];
                    Debug.Log("loading: " + i + " " + Dealers[i].bought);
                }
            }
            file.Close();
        }
        else
        {
            Debug.Log("No save game for Property found");
        }
    }
    public void LoadGuns()
    {
        if (File.Exists(Application.persistentDataPath + "/GunSave.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/GunSave.ixrara", FileMode.Open);
            GunSave data = (GunSave)bf.Deserialize(file);
            int length = data.boughtGuns.Length < guns.Length ? data.boughtGuns.Length : guns.Length;
            for (int i = 0; i < length; i++)
            {
                if (data.boughtGuns != null)
                {
                    guns[i].bought = data.boughtGuns[i];
                    if (data.boughtGuns[i])
                    {
                        RealGuns[i].ammo = data.ammo[i];
                    }
                }
                else
                {
                    guns[i].bought = false;
                }
            }
            file.Close();
        }
    }
    public void SaveProperty()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/PDealer.ixrara"))
            file = File.Open(Application.persistentDataPath + "/PDealer.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/PDealer.ixrara");
        Property data = new Property();
        
        if(data.RealEstate.Length < Dealers.Length)
            data.RealEstate = new bool[Dealers.Length];
        for (int i = 0; i < Dealers.Length; i++)
        {
            data.RealEstate[i] = Dealers[i].bought;
        }
        bf.Serialize(file, data);
        file.Close();
    }
    public void SaveData()
    {

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/GunSave.ixrara"))
            file = File.Open(Application.persistentDataPath + "/GunSave.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/GunSave.ixrara");
        GunSave data = new GunSave();
        if (data.boughtGuns.Length < guns.Length)
            data.boughtGuns = new bool[guns.Length];
        for (int i = 0; i < guns.Length; i++)
        {
            data.boughtGuns[i] = guns[i].bought;
            int totalAmmo = RealGuns[i].ammo + RealGuns[i].loadedBullets;
            data.ammo[i] = totalAmmo;

        }
        bf.Serialize(file, data);
        file.Close();

    }
    public void SaveMoney()
    {

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/BankSave.ixrara"))
            file = File.Open(Application.persistentDataPath + "/BankSave.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/BankSave.ixrara");
        Money data = new Money();
        data.TotalMoney = Bank.Instance.MyMoney;
        bf.Serialize(file, data);
        file.Close();

    }

    public void LoadMoney()
    {
        if (File.Exists(Application.persistentDataPath + "/BankSave.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/BankSave.ixrara", FileMode.Open);
            Money data = (Money)bf.Deserialize(file);
            Bank.Instance.MyMoney = data.TotalMoney;
            file.Close();
        }
    }

    private void Awake()
    {
        Instance = this;
        LoadData();
        LoadMoney();
        LoadProperty();
        LockAllNotBoughtGuns();
    }
    void LockAllNotBoughtGuns()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            RealGuns[i].IsLocked = !guns[i].bought;
            if (!RealGuns[i].IsLocked)
            {
                Destroy(guns[i].GetComponent<BoxCollider>());
                gunText[i].text = "SOLD";
                gunText[i].color = soldColor;
            }
        }
    }
    public void BuyAmmo()
    {
        if (GameManager.Instance.shooter.CurrentGun.type == WeaponType.Grenade)
        {
            if (Bank.Instance.MyMoney >= grenadePrice)
            {
                GameManager.Instance.shooter.CurrentGun.ammo += GameManager.Instance.shooter.CurrentGun.shopAmmo;
                if (GameManager.Instance.shooter.CurrentGun.loadedBullets == 0)
                {
                    GameManager.Instance.shooter.CurrentGun.LoadMagazine();
                    GameManager.Instance.shooter.CurrentGun.fakeGrenade.gameObject.SetActive(true);
                }
                Bank.Instance.MyMoney -= grenadePrice;
            }
        }
        else
        {
            if (Bank.Instance.MyMoney >= ammoPrice)
            {
                GameManager.Instance.shooter.CurrentGun.ammo += GameManager.Instance.shooter.CurrentGun.shopAmmo;
                Bank.Instance.MyMoney -= ammoPrice;
            }
        }
        GameManager.Instance.shooter.CurrentGun.UpdateBulletCounter();
        UIManager.Instance.UpdateMoneyText();
    }
    public void BuyProperty()//BuyFromDealer
    {
        PropertyDealer dealer = GameManager.Instance.player.gb.GetObjectInView().GetComponent<PropertyDealer>();
        if (dealer != null && Bank.Instance.MyMoney >= dealer.price)
        {
            Bank.Instance.DeductMoney(dealer.price);
            dealer.UnlockProperty();
            UIManager.Instance.UpdateMoneyText();
        }
    }
    public void SaveGame()
    {

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/GunSave.ixrara"))
            file = File.Open(Application.persistentDataPath + "/GunSave.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/GunSave.ixrara");
        GunSave data = new GunSave();
        if (data.boughtGuns.Length < guns.Length)
            data.boughtGuns = new bool[guns.Length];
        for (int i = 0; i < guns.Length; i++)
        {
            data.boughtGuns[i] = guns[i].bought;
            int totalAmmo = RealGuns[i].ammo + RealGuns[i].loadedBullets;
            data.ammo[i] = totalAmmo;

        }
        bf.Serialize(file, data);
        file.Close();

    }
    public void BuyGun(GunId gun)
    {
        int id = FindId(gun);
        if (Bank.Instance.MyMoney >= gun.price)
        {
            Debug.Log("Buying Gun: " + gun.name);
            gun.bought = true;
            guns[id].bought = true;
            RealGuns[id].IsLocked = false;
            gunText[id].text = "SOLD";
            gunText[id].color = soldColor;
            Bank.Instance.DeductMoney(gun.price);
            ProgressManager.Instance.ReportGunPurchase(gun.name);
        }
        else
        {
            Debug.Log("Not Enough Money");
        }

    }
    public void BuyProperty2()//BuyFromDealer
    {
        PropertyDealer dealer = GameManager.Instance.player.gb.GetObjectInView().GetComponent<PropertyDealer>();
        if (dealer != null && Bank.Instance.MyMoney >= dealer.price)
        {
            Bank.Instance.DeductMoney(dealer.price);
            dealer.UnlockProperty();
            UIManager.Instance.UpdateMoneyText();
        }
    }
    void SaveParkedCarsAndGrenades()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.grenades, GameManager.Instance.shooter.totalGrenades);
        foreach (Garage garage in garages)
        {
            garage.SaveParkedCar();
        }
    }

    public void BuyAmmo2()
    {
        if (GameManager.Instance.shooter.CurrentGun.type == WeaponType.Grenade)
        {
            if (Bank.Instance.MyMoney >= grenadePrice)
            {
                GameManager.Instance.shooter.CurrentGun.ammo += GameManager.Instance.shooter.CurrentGun.shopAmmo;
                if (GameManager.Instance.shooter.CurrentGun.loadedBullets == 0)
                {
                    GameManager.Instance.shooter.CurrentGun.LoadMagazine();
                    GameManager.Instance.shooter.CurrentGun.fakeGrenade.gameObject.SetActive(true);
                }
                Bank.Instance.MyMoney -= grenadePrice;
            }
        }
        else
        {
            if (Bank.Instance.MyMoney >= ammoPrice)
            {
                GameManager.Instance.shooter.CurrentGun.ammo += GameManager.Instance.shooter.CurrentGun.shopAmmo;
                Bank.Instance.MyMoney -= ammoPrice;
            }
        }
        GameManager.Instance.shooter.CurrentGun.UpdateBulletCounter();
        UIManager.Instance.UpdateMoneyText();
    }
    void LockAllGunsThatAreNotBought()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            RealGuns[i].IsLocked = !guns[i].bought;
            if (!RealGuns[i].IsLocked)
            {
                Destroy(guns[i].GetComponent<BoxCollider>());
                gunText[i].text = "SOLD";
                gunText[i].color = soldColor;
            }
        }
    }
    void ReloadInventory()
    {
        Instance = this;
        LoadData();
        LoadMoney();
        LoadProperty();
        LockAllNotBoughtGuns();
    }
    int FindId(GunId gunId)
    {
        int id = 999;
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i] == gunId)
                id = i;
            if (id != 999)
                break;
        }
        return id;
    }
    public void BuyPurchasedWeapon(GunId gun)
    {
        int id = FindId(gun);
        if (Bank.Instance.MyMoney >= gun.price)
        {
            Debug.Log("Buying Gun: " + gun.name);
            gun.bought = true;
            guns[id].bought = true;
            RealGuns[id].IsLocked = false;
            gunText[id].text = "SOLD";
            gunText[id].color = soldColor;
            Bank.Instance.DeductMoney(gun.price);
            ProgressManager.Instance.ReportGunPurchase(gun.name);
        }
        else
        {
            Debug.Log("Not Enough Money");
        }
    }


    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/GunSave.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/GunSave.ixrara", FileMode.Open);
            GunSave data = (GunSave)bf.Deserialize(file);
            int length = data.boughtGuns.Length < guns.Length ? data.boughtGuns.Length : guns.Length;
            for (int i = 0; i < length; i++)
            {
                if (data.boughtGuns != null)
                {
                    guns[i].bought = data.boughtGuns[i];
                    if (data.boughtGuns[i])
                    {
                        RealGuns[i].ammo = data.ammo[i];
                    }
                }
                else
                {
                    guns[i].bought = false;
                }
            }
            file.Close();
        }
    }
    public void LoadMoneyHelper()
    {
        if (File.Exists(Application.persistentDataPath + "/BankSave.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/BankSave.ixrara", FileMode.Open);
            Money data = (Money)bf.Deserialize(file);
            Bank.Instance.MyMoney = data.TotalMoney;
            file.Close();
        }
    }
    public void SaveGameAll()
    {
        SaveData();
        SaveMoney();
        SaveProperty();
        SaveParkedCarsAndGrenades();
#if UNITY_ANDROID
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("SaveGame");
            }
        }
#endif
    }
    public void LoadProperty22()
    {
        if (File.Exists(Application.persistentDataPath + "/PDealer.ixrara"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/PDealer.ixrara", FileMode.Open);
            Property data = (Property)bf.Deserialize(file);
            int length = data.RealEstate.Length < Dealers.Length ? data.RealEstate.Length : Dealers.Length;
            for (int i = 0; i < length; i++)
            {
                if (data.RealEstate != null)
                {
                    Dealers[i].bought = data.RealEstate[i];
                    Debug.Log("loading: " + i + " " + Dealers[i].bought);
                }
            }
            file.Close();
        }
        else
        {
            Debug.Log("No save game for Property found");
        }
    }
    public void SaveMoneyHelper()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/BankSave.ixrara"))
            file = File.Open(Application.persistentDataPath + "/BankSave.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/BankSave.ixrara");
        Money data = new Money();
        data.TotalMoney = Bank.Instance.MyMoney;
        bf.Serialize(file, data);
        file.Close();

    }
    public void SavePropertyHelper()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/PDealer.ixrara"))
            file = File.Open(Application.persistentDataPath + "/PDealer.ixrara", FileMode.Open);
        else
            file = File.Create(Application.persistentDataPath + "/PDealer.ixrara");
        Property data = new Property();
        if (data.RealEstate.Length < Dealers.Length)
            data.RealEstate = new bool[Dealers.Length];
        for (int i = 0; i < Dealers.Length; i++)
        {
            data.RealEstate[i] = Dealers[i].bought;
        }
        bf.Serialize(file, data);
        file.Close();
    }
    int FindIdHelper(GunId gunId)
    {
        int id = 999;
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i] == gunId)
                id = i;
            if (id != 999)
                break;
        }
        return id;
    }
}
