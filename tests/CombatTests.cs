/*
 * Exercises grenades, guns, cheats and police through the scene that GameTest rebuilds for each
 * fact. Each fact calls game methods directly, or fires named events through Program.Press, then
 * advances engine time with Wait wherever an effect needs frames to land. Results are read back
 * from health values, rigidbody velocities, UI text, saved PlayerPrefs, the clip names that Heard
 * returns, and the console log that GameTest captures.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void GrenadeBlastHurtsPushesAndBreaksFences()
    {
        // The forward axis is set before the throw; with it at 0.5 the grenade is expected to
        // leave at a speed of 15, checked to three decimals.
        CnInputManager.Axes["Vertical"] = 0.5f;
        Find<Weapon>("Grenade").SpawnGrenade();
        // The default of 1 passed here means the 0 can only come from a stored count, so the throw
        // must have written the reduced stock to the saved prefs.
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.grenades, 1));
        Assert.Equal(15, Game.activeGrenades[0].GetComponent<Rigidbody>().velocity.magnitude, 3);

        // With 1/30 s frames, 2.1 s is 63 steps, after which the grenade is expected to be gone
        // from activeGrenades and its sound played.
        Wait(2.1f);
        Assert.Empty(Game.activeGrenades);
        Assert.Contains("grenadeSound", Heard());
        // Person1 stands 3.62 units from the blast: (10 - 3.62) * 500 / 10 = 319.
        Assert.Equal(319, Find("Hips").GetComponent<Rigidbody>().velocity.magnitude, 0);
        Assert.True(Find<ManAI>("Person1").health < 1);
        // The car and the crate are both expected to move at the same speed of 30, and the player
        // to be left at 81 health.
        Assert.Equal(30, Find<Rigidbody>("DriveCar").velocity.magnitude, 3);
        Assert.Equal(30, Find<Rigidbody>("Crate").velocity.magnitude, 3);
        Assert.Equal(81, Game.player.health);
        Assert.False(Find("Fence").activeSelf);
        // 60 s in half-second frames is 120 steps, which keeps the run short; after it the broken
        // fence is expected to be active again.
        Wait(60, 0.5f);
        Assert.True(Find("Fence").activeSelf);
    }

    [Fact]
    public void FiringAGunHitsPeopleAndBodies()
    {
        Weapon gun = Find<Weapon>("Shotgun");
        int loaded = gun.loadedBullets;
        gun.ShootGunFx();
        // One shot spends one loaded round, and the counter text is expected to read loaded/ammo.
        Assert.Equal(loaded - 1, gun.loadedBullets);
        Assert.Equal(gun.loadedBullets + "/" + gun.ammo, UIManager.Instance.bulletCounterText.text);
        Assert.True(gun.GetComponent<Animator>().GetBool("Shoot"));
        Assert.True(gun.smoke.isPlaying);
        // The shell effect is played only when DropShell is called, as the next steps check.
        Assert.False(gun.shell.isPlaying);
        Assert.True(gun.muzzle.gameObject.activeSelf);
        // 0.1 s is three frames of 1/30 s, which is enough for the muzzle flash to be switched off
        // again.
        Wait(0.1f);
        Assert.False(gun.muzzle.gameObject.activeSelf);
        gun.DropShell();
        Assert.True(gun.shell.isPlaying);

        // The expected values show that the hit takes effect at the next PlayShot and only once,
        // since a second PlayShot leaves the health at 80.
        gun.BulletHitTheMan(true, Find<ManAI>("Person2"));
        gun.PlayShot();
        Assert.Equal(80, Find<ManAI>("Person2").health);
        gun.PlayShot();
        Assert.Equal(80, Find<ManAI>("Person2").health);
        // A hit on a body with a Rigidbody is expected to push it to a velocity of (0, 0, 100).
        gun.BulletHitTheMan(true, Find<Rigidbody>("Crate"));
        gun.PlayShot();
        Assert.Equal(new Vector3(0, 0, 100), Find<Rigidbody>("Crate").velocity);
        // Each of the three PlayShot calls is expected to play the shotgunBang clip.
        Assert.Equal(3, Heard().Count(c => c == "shotgunBang"));
    }

    [Fact]
    public void HandWeaponsNeverUseAmmo()
    {
        Weapon gun = Find<Weapon>("Shotgun");
        // Switching the type to Hand keeps the loaded count unchanged, and the counter shows a
        // fixed label instead of loaded/ammo.
        gun.type = WeaponType.Hand;
        int loaded = gun.loadedBullets;
        gun.ShootGunFx();
        Assert.Equal(loaded, gun.loadedBullets);
        gun.UpdateBulletCounter();
        Assert.Equal("无限制  ", UIManager.Instance.bulletCounterText.text);
    }

    [Fact]
    public void ReloadAndGrenadeStock()
    {
        Weapon gun = Find<Weapon>("Shotgun");
        Assert.Equal(24, gun.ammo);
        gun.ShootGunFx();
        // After one shot, Reload blocks shooting until LoadMagazine runs. That call refills the
        // magazine to 6 and takes the one spent round from the spare ammo, so 24 becomes 23.
        gun.Reload();
        Assert.False(gun.CanShoot);
        Assert.True(gun.GetComponent<Animator>().GetBool("Reload"));
        gun.LoadMagazine();
        Assert.Equal(6, gun.loadedBullets);
        Assert.Equal(23, gun.ammo);
        gun.PlayReload();
        Assert.Contains("ShotgunReload", Heard());
        // With only 4 spare rounds, the load is expected to leave 4 rounds loaded, none spare, and
        // shooting allowed again.
        gun.ammo = 4;
        gun.LoadMagazine();
        Assert.True(gun.CanShoot);
        Assert.Equal(4, gun.loadedBullets);
        Assert.Equal(0, gun.ammo);
        gun.loadedBullets = 0;
        // With nothing loaded and no spare ammo, Reload is expected to leave CanShoot true.
        gun.Reload();
        Assert.True(gun.CanShoot);

        Weapon grenade = Find<Weapon>("Grenade");
        Assert.Equal(1, grenade.loadedBullets);
        Assert.True(grenade.fakeGrenade.gameObject.activeSelf);
        // The grenade in the hand is hidden for the throw, and with the only grenade spent,
        // ShowHandGrenade is expected to keep it hidden.
        grenade.HideHandGrenade(true);
        Assert.False(grenade.fakeGrenade.gameObject.activeSelf);
        grenade.ShootGunFx();
        grenade.SpawnGrenade();
        grenade.ShowHandGrenade();
        Assert.Equal(0, grenade.loadedBullets);
        Assert.False(grenade.fakeGrenade.gameObject.activeSelf);
        // addBoom restores one grenade in the saved prefs, the magazine and the shooter's total.
        // Its Android call reaches the log because GameTest redirects the console, and the stub's
        // Call writes the joined path and method name.
        grenade.addBoom();
        Assert.Equal(1, PlayerPrefs.GetInt(MyPlayerPrefs.grenades));
        Assert.Equal(1, grenade.loadedBullets);
        Assert.True(grenade.fakeGrenade.gameObject.activeSelf);
        Assert.Equal(1, Game.shooter.totalGrenades);
        Assert.Contains("currentActivity.addBoom()", log.ToString());
    }

    [Fact]
    public void CheatsTakeEffect()
    {
        string[] messages = new string[8];
        // Cheats 0 to 7 are each turned on once, and each is expected to show the same activation
        // message.
        for (int i = 0; i < 8; i++)
        {
            Game.ActivateCheat(i);
            messages[i] = UIManager.Instance.otherMessageText.text;
        }
        Assert.All(messages, m => Assert.Equal("Cheat Activated!", m));
        Assert.Equal(-2, Physics.gravity.y);
        Assert.Equal(Vector3.one * 3, Game.player.transform.localScale);
        Assert.Equal(27, Game.player.controller.GetSpeed());
        Assert.Equal(200, Game.shooter.Guns[0].gunDamage);
        Assert.Equal(1000, Game.shooter.Guns[0].damageForce);
        Assert.Equal(0.4f, Find("Person1").transform.localScale.x);
        Assert.Equal(0.4f, Find("Person2").transform.localScale.x);
        // The car spawned by a cheat is expected at (0, 9, 7) after three frames.
        Wait(0.1f);
        Assert.Equal(new Vector3(0, 9, 7), Find("GarageCar18(Clone)").transform.position);
    }

    [Fact]
    public void CheatsToggleBack()
    {
        // Cheats 0 to 6 are each turned on and off again, so every effect checked below is
        // expected back at its normal value; cheat 7 is left out.
        for (int i = 0; i < 7; i++)
        {
            Game.ActivateCheat(i);
            Game.ActivateCheat(i);
            Assert.Equal("Cheat DeActivated!", UIManager.Instance.otherMessageText.text);
        }
        Assert.Equal(-9.81f, Physics.gravity.y);
        Assert.Equal(Vector3.one, Game.player.transform.localScale);
        Assert.Equal(9, Game.player.controller.GetSpeed());
        Assert.Equal(20, Game.shooter.Guns[0].gunDamage);
        Assert.Equal(1, Find("Person1").transform.localScale.x);
        Game.ActivateCheat(1);
        Game.ActivateCheat(2);
        Assert.Equal(Vector3.one * 3, Game.player.transform.localScale);
        // Index 9 lies outside the 0 to 7 range used above, and calling it is expected to show the
        // deactivation message.
        Game.ActivateCheat(9);
        Assert.Equal("Cheat DeActivated!", UIManager.Instance.otherMessageText.text);
    }

    [Fact]
    public void PoliceChaseAimShootAndHit()
    {
        Game.WantedLevelUp();
        // One wanted level is expected to spawn a police officer within 1.1 s, heading to the
        // player's position.
        Wait(1.1f);
        ManAI police = Find<ManAI>("Police(Clone)");
        Assert.Equal(Game.player.transform.position, police.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
        Assert.False(police.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        // Placed at (0, 0, -10), the officer is expected to stop within one second, stand and draw
        // the pistol instead of the bat.
        police.transform.position = new Vector3(0, 0, -10);
        Wait(1);
        Assert.True(police.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Assert.True(police.GetComponent<Animator>().GetBool("Stand"));
        Assert.True(police.pistol.activeSelf);
        Assert.False(police.bat.activeSelf);

        int health = Game.player.health;
        Program.Press("Police(Clone).Shoot");
        // The range allows up to 3 health lost per shot; GameTest seeds Random with 7, so each run
        // gives the same result.
        Assert.InRange(Game.player.health, health - 3, health);
        Assert.True(police.muzzle.activeSelf);
        Wait(0.2f);
        Assert.False(police.muzzle.activeSelf);
        police.HitPlayer();
        Assert.Contains("shoot", Heard());
        Assert.Contains("punch", Heard());

        health = Game.player.health;
        // The trigger event sets HitPlayer, and ApplyDamage takes 10 health while it holds. After
        // the exit event a second ApplyDamage takes nothing.
        Program.Press("PoliceTrigger.OnTriggerEnter:Player");
        Assert.True(police.GetComponent<Animator>().GetBool("HitPlayer"));
        police.ApplyDamage();
        Assert.Equal(health - 10, Game.player.health);
        Assert.Contains("slap", Heard());
        Program.Press("PoliceTrigger.OnTriggerExit:Player");
        Assert.False(police.GetComponent<Animator>().GetBool("HitPlayer"));
        police.ApplyDamage();
        Assert.Equal(health - 10, Game.player.health);
    }
}
