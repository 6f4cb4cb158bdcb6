/*
 * Checks the shop, the bank and the save system built around the Inventory singleton, reached
 * through the Shop property. Purchases go through Inventory methods and are verified through
 * Bank.Instance.MyMoney, the UI texts, gun lock state and PlayerPrefs. Saving writes binary files
 * under Application.persistentDataPath plus PlayerPrefs keys, and Restart reloads the game to
 * prove a save survives. The asserted balances are consistent with a start of 1000 and imply the
 * prices: 100 for twelve rounds, 50 for a grenade, 500 for the second gun and 300 for the
 * property.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    static Inventory Shop { get { return Inventory.Instance; } }

    [Fact]
    public void SavedGameIsLoadedAtTheNextStart()
    {
        // Buying the second gun (500) and the property (300) leaves 200, which Restart must
        // restore along with the bought flags and the "SOLD" label.
        Shop.BuyGun(Shop.guns[1]);
        Shop.BuyProperty();
        Find<Weapon>("Grenade").addBoom();
        Game.SpawnCar(4);
        Wait(0.1f);
        Find("GarageCar4(Clone)").transform.position = Find("Garage").transform.position;
        Shop.RealGuns[1].ammo = 7;
        // One shot fired before saving must come back as 6 loaded and 23 spare rounds after the
        // restart.
        Shop.RealGuns[0].ShootGunFx();
        Shop.SaveGameAll();
        Assert.Equal(2, PlayerPrefs.GetInt(MyPlayerPrefs.grenades));
        // Parking GarageCar4 on the Garage position stores car number 4 under "ParkedCarGarage",
        // and after the restart the car stands there again.
        Assert.Equal(4, PlayerPrefs.GetInt("ParkedCarGarage"));

        Restart();
        Assert.Equal(200, Bank.Instance.MyMoney);
        Assert.Equal("$200", UIManager.Instance.moneyText.text);
        Assert.True(Shop.Dealers[0].bought);
        Assert.True(Shop.guns[1].bought);
        Assert.False(Shop.RealGuns[1].IsLocked);
        Assert.Equal(7, Shop.RealGuns[1].ammo);
        Assert.Equal(6, Shop.RealGuns[0].loadedBullets);
        Assert.Equal(23, Shop.RealGuns[0].ammo);
        Assert.Equal("SOLD", Shop.gunText[1].text);
        Assert.Equal(2, Game.shooter.totalGrenades);
        Assert.Equal(Find("Garage").transform.position, Find("GarageCar4(Clone)").transform.position);
    }

    [Fact]
    public void LoadLocksTheGunsNotBought()
    {
        Assert.False(Shop.RealGuns[0].IsLocked);
        Assert.Null(Shop.guns[0].GetComponent<BoxCollider>());
        Assert.Equal("SOLD", Shop.gunText[0].text);
        Assert.True(Shop.RealGuns[1].IsLocked);
        Assert.NotNull(Shop.guns[1].GetComponent<BoxCollider>());
        Assert.Equal("$500", Shop.gunText[1].text);
        // A fresh start with no property file only logs a notice and keeps the defaults: gun 0
        // owned and unlocked with its collider removed, and gun 1 locked at "$500".
        Assert.Contains("No save game for Property found", log.ToString());

        Shop.guns[1].bought = true;
        Shop.Dealers[0].bought = true;
        // Each save helper is called on its own, and then the flags and money are changed. The
        // matching load helpers must bring back the saved state, including 1000 in the bank.
        Shop.SaveGameAllHelper();
        Shop.SaveGame();
        Shop.SaveMoneyHelper();
        Shop.SavePropertyHelper();
        Shop.guns[1].bought = false;
        Shop.Dealers[0].bought = false;
        Bank.Instance.MyMoney = 5;
        Shop.LoadGuns();
        Shop.LoadMoneyHelper();
        Shop.LoadProperty22();
        Assert.True(Shop.guns[1].bought);
        Assert.True(Shop.Dealers[0].bought);
        Assert.Equal(1000, Bank.Instance.MyMoney);
    }

    [Fact]
    public void DamagedOrForeignSavesAreRefusedAndSavedOver()
    {
        string folder = Application.persistentDataPath;
        foreach (string save in new[] { "/GunSave.ixrara", "/BankSave.ixrara", "/PDealer.ixrara" })
        {
            // The plain text "damaged" is not valid BinaryFormatter data, so each of the three
            // loads throws SerializationException.
            File.WriteAllText(folder + save, "damaged");
        }
        Assert.Throws<SerializationException>(() => Shop.LoadData());
        Assert.Throws<SerializationException>(() => Shop.LoadMoney());
        Assert.Throws<SerializationException>(() => Shop.LoadProperty());
        Bank.Instance.MyMoney = 600;
        // Saving over the damaged files replaces them, so money changed to 5 loads back as the
        // saved 600.
        Shop.SaveGameAll();
        Bank.Instance.MyMoney = 5;
        Shop.LoadMoney();
        Assert.Equal(600, Bank.Instance.MyMoney);

        using (FileStream file = File.Create(folder + "/GunSave.ixrara"))
        {
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(file, new List<bool> { true, true });
#pragma warning restore SYSLIB0011
        }
        // A well-formed stream holding a List<bool> is still refused, and the exception message
        // must name List.
        SerializationException refused = Assert.Throws<SerializationException>(() => Shop.LoadData());
        Assert.Contains("List", refused.Message);
    }

    [Fact]
    public void BuyAmmoAndGrenades()
    {
        Weapon gun = Game.shooter.CurrentGun;
        int ammo = gun.ammo;
        Shop.BuyAmmo();
        Assert.Equal(ammo + 12, gun.ammo);
        Assert.Equal(900, Bank.Instance.MyMoney);
        Assert.Equal("$900", UIManager.Instance.moneyText.text);
        // The bullet counter shows loaded and spare rounds as "loaded/spare".
        Assert.Equal(gun.loadedBullets + "/" + gun.ammo, UIManager.Instance.bulletCounterText.text);

        Weapon grenade = Find<Weapon>("Grenade");
        grenade.ShootGunFx();
        // After the grenade is thrown and hidden, BuyAmmo2 loads one grenade and shows the fake
        // grenade in hand. BuyAmmo on the grenade adds one spare instead, and each costs 50.
        grenade.HideHandGrenade(true);
        Game.shooter.CurrentGun = grenade;
        Shop.BuyAmmo2();
        Assert.Equal(850, Bank.Instance.MyMoney);
        Assert.Equal(1, grenade.loadedBullets);
        Assert.True(grenade.fakeGrenade.gameObject.activeSelf);
        Shop.BuyAmmo();
        Assert.Equal(800, Bank.Instance.MyMoney);
        Assert.Equal(1, grenade.ammo);
    }

    [Fact]
    public void BuyAGun()
    {
        Shop.BuyGun(Shop.guns[1]);
        Assert.Equal(500, Bank.Instance.MyMoney);
        Assert.Equal("$500", UIManager.Instance.moneyText.text);
        Assert.False(Shop.RealGuns[1].IsLocked);
        Assert.Equal("SOLD", Shop.gunText[1].text);
        Assert.Equal(1, ProgressManager.Instance.gunsBought);
        // The purchase is stored in PlayerPrefs under "BoughtLauncherShop" with the value 1, and
        // the log names LauncherShop.
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtLauncherShop"));
        Assert.Contains("Buying Gun: LauncherShop", log.ToString());
    }

    [Fact]
    public void BuyThePropertyInView()
    {
        Shop.BuyProperty();
        Assert.True(Shop.Dealers[0].bought);
        Assert.Equal(700, Bank.Instance.MyMoney);
        Assert.Equal("$700", UIManager.Instance.moneyText.text);
    }

    [Fact]
    public void TooLittleMoneyBuysNothing()
    {
        // With 40 in the bank none of the purchases goes through, and the balance is untouched.
        Bank.Instance.MyMoney = 40;
        Weapon gun = Game.shooter.CurrentGun;
        int ammo = gun.ammo;
        Shop.BuyAmmo();
        Assert.Equal(ammo, gun.ammo);
        Game.shooter.CurrentGun = Find<Weapon>("Grenade");
        Shop.BuyAmmo2();
        Assert.Equal(0, Game.shooter.CurrentGun.ammo);
        Shop.BuyPurchasedWeapon(Shop.guns[1]);
        Assert.True(Shop.RealGuns[1].IsLocked);
        Assert.Contains("Not Enough Money", log.ToString());
        Shop.BuyProperty2();
        Assert.False(Shop.Dealers[0].bought);
        Assert.Equal(40, Bank.Instance.MyMoney);

        Bank.Instance.MyMoney = 500;
        // With exactly 500 the gun is bought, leaving 0, so the property purchase after it fails.
        Shop.BuyPurchasedWeapon(Shop.guns[1]);
        Shop.BuyProperty2();
        Assert.False(Shop.RealGuns[1].IsLocked);
        Assert.False(Shop.Dealers[0].bought);
        Assert.Equal(0, Bank.Instance.MyMoney);
    }
}
