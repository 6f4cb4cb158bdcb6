// Builds the game's scene in code, as a scene file would hold it: objects are created inactive,
// their fields set, then activated in the order the scripts need. Art is blank: named placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Roots are made inactive and recorded, then given components and fields, then all activated in
/// creation order at the end of Build, so scripts on earlier roots wake before those on later ones.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Root objects in creation order, which is the order Build's last loop activates them in.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Returns the first object with the name; First throws InvalidOperationException when there is
    /// none.
    /// </summary>
    public static GameObject Find(string name)
    {
        return EngineLoop.Objects.First(g => g.name == name);
    }

    /// <summary>
    /// Roots start inactive and join roots, while children are parented and keep their own active
    /// state. The position is set after parenting, so x, y and z are local for a child and world
    /// for a root: PlayerCamera at (0, 0.6, 0) under a Player at (0, 1, 0) ends up at height 1.6.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent == null)
        {
            g.SetActive(false);
            roots.Add(g);
        }
        else
        {
            g.transform.parent = parent.transform;
        }
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Switched off on its own, so it stays hidden when its root is activated.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.SetActive(false);
        return g;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// An empty clip that carries only its name, which ScreenReport prints.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Garage.SaveParkedCar takes the parent of a Car-tagged collider and strips (Clone) from its
    /// name to find the car in garageCars, so the tagged collider sits on a direct child of the car
    /// root.
    /// </summary>
    static GameObject Car(string name)
    {
        GameObject car = EngineLoop.Prefab(name);
        car.AddComponent<Rigidbody>();
        Make("Body", car).AddComponent<BoxCollider>().tag = "Car";
        return car;
    }

    /// <summary>
    /// ManAI goes on the root because Culler and PoliceTrigger sit on child objects and find it
    /// with GetComponentInParent. Each look array holds one hidden option. Police get a visible
    /// PoliceTrigger child, a bat, a hidden pistol and muzzle, and are shooters; other people carry
    /// the same trigger script on a hidden HitTrigger child.
    /// </summary>
    static ManAI Person(GameObject root, bool police)
    {
        root.tag = "PPL";
        root.AddComponent<NavMeshAgent>().enabled = false;
        root.AddComponent<Animator>();
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<AudioSource>();
        ManAI man = root.AddComponent<ManAI>();
        man.rig = Make("Rig", root);
        Make("Hips", man.rig, 0, 1, 0).AddComponent<Rigidbody>();
        man.Headwear = new[] { Hidden("Hat", root) };
        man.Eyewear = new[] { Hidden("Glasses", root) };
        man.Moustaches = new[] { Hidden("Moustache", root) };
        man.Beards = new[] { Hidden("Beard", root) };
        Make("Culler", root).AddComponent<Culler>();
        GameObject trigger = police ? Make("PoliceTrigger", root) : Hidden("HitTrigger", root);
        trigger.AddComponent<PoliceTrigger>();
        trigger.AddComponent<CapsuleCollider>();
        man.hitTrigger = trigger;
        man.IsPolice = police;
        if (police)
        {
            man.IsShooter = true;
            man.bat = Make("Bat", root);
            man.pistol = Hidden("Pistol", root);
            man.muzzle = Hidden("PoliceMuzzle", root);
        }
        return man;
    }

    /// <summary>
    /// A weapon parented to the camera at local (0.3, -0.2, 0.5), with magazine size, spare ammo,
    /// firing clip and a reload clip named after it, such as ShotgunReload.
    /// </summary>
    static Weapon Gun(string name, GameObject cam, WeaponType type, int magSize, int ammo, AudioClip bang)
    {
        GameObject g = Make(name, cam, 0.3f, -0.2f, 0.5f);
        g.AddComponent<Animator>();
        Weapon w = g.AddComponent<Weapon>();
        w.type = type;
        w.magSize = magSize;
        w.ammo = ammo;
        w.bang = bang;
        w.reload = Clip(name + "Reload");
        return w;
    }

    public static void Build()
    {
        // Starts a fresh root list, so a repeated Build activates only its own roots.
        roots.Clear();

        // UI is the first root and wakes first; Wanted starts at Wanted 0, and the two message
        // labels start hidden.
        UIManager ui = Make("UI").AddComponent<UIManager>();
        ui.wantedText = Label("Wanted", ui.gameObject, "Wanted 0");
        ui.moneyText = Label("Money", ui.gameObject, "");
        ui.bulletCounterText = Label("Bullets", ui.gameObject, "");
        ui.otherMessageText = Label("OtherMessage", ui.gameObject, "");
        ui.otherMessageText.gameObject.SetActive(false);
        ui.actionMessageText = Label("ActionMessage", ui.gameObject, "");
        ui.actionMessageText.gameObject.SetActive(false);
        ui.marker = Hidden("Marker", ui.gameObject).AddComponent<Image>();
        GameObject carPan = Hidden("CarPan", ui.gameObject);
        Label("CarPanText", carPan, "Get in the car? Yes / No");
        ui.FPSControls = Make("FPSControls", ui.gameObject);
        Label("FPSButtons", ui.FPSControls, "Shoot Reload Grab Enter");
        // DriveButton starts hidden inside the shown FPS controls, and the car controls start
        // hidden as a whole, with only NOS hidden on its own inside them.
        ui.driveButton = Hidden("DriveButton", ui.FPSControls);
        Label("DriveText", ui.driveButton, "Drive");
        ui.CarControls = Hidden("CarControls", ui.gameObject);
        Label("CarButtons", ui.CarControls, "Gas Brake Exit");
        ui.driftBtn = Make("DriftButton", ui.CarControls);
        Label("DriftText", ui.driftBtn, "Drift");
        ui.carJumpBtn = Make("JumpButton", ui.CarControls);
        Label("JumpText", ui.carJumpBtn, "Jump");
        ui.nosButton = Hidden("NosButton", ui.CarControls);
        Label("NosText", ui.nosButton, "NOS");
        ui.stuntImg = Make("StuntImage", ui.CarControls).AddComponent<Image>();
        ui.stuntOff = new Sprite { name = "StuntOff" };
        ui.stuntTxt = Label("StuntText", ui.CarControls, "");
        ui.stuntScoreText = Label("StuntScore", ui.CarControls, "");

        // The AudioSource is added before AudioManager, whose Awake fetches it with GetComponent
        // and plays every global clip through it.
        GameObject audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        AudioManager am = audio.AddComponent<AudioManager>();
        am.blip = Clip("blip");
        am.Dun = Clip("Dun");
        am.runMusic = Clip("runMusic");
        am.orderSound = Clip("orderSound");
        am.hiThere = Clip("hiThere");
        am.shockSound = Clip("shockSound");
        am.punch = Clip("punch");
        am.slap = Clip("slap");
        am.happySong = Clip("happySong");
        am.shoot = Clip("shoot");
        am.grenadeSound = Clip("grenadeSound");
        am.fearSounds = new[] { Clip("fear1"), Clip("fear2") };
        am.screams = new[] { Clip("scream1"), Clip("scream2") };
        am.carHits = new[] { Clip("carHit1"), Clip("carHit2") };

        // Bank.DeductMoney refreshes the money text through UIManager.Instance, which lives on the
        // UI root made first.
        Make("Bank").AddComponent<Bank>().MyMoney = 1000;
        Make("Progress").AddComponent<ProgressManager>();
        FxManager fx = Make("Fx").AddComponent<FxManager>();
        fx.musicPs = Make("MusicParticles", fx.gameObject).AddComponent<ParticleSystem>();

        GameObject loaderObject = Make("Loader");
        loaderObject.AddComponent<AudioSource>().clip = Clip("loadingMusic");
        Loader loader = loaderObject.AddComponent<Loader>();
        GameObject canvas = Make("LoadingCanvas", loaderObject);
        // The loading canvas starts fully transparent, with both backgrounds and both figures
        // hidden and only the icon shown.
        canvas.AddComponent<CanvasGroup>().alpha = 0;
        loader.backgrounds = new[] { Hidden("Background1", canvas).transform, Hidden("Background2", canvas).transform };
        loader.dudes = new[] { Hidden("Dude1", canvas).transform, Hidden("Dude2", canvas).transform };
        loader.loadingIcon = Make("LoadingIcon", canvas).transform;
        loader.backR = new Vector3(0, 0, 5);
        loader.slideSpeed = 50;

        // The shop wakes before the player, so the guns load their magazines from the saved ammo.
        Inventory inventory = Make("Shop", null, 30, 0, 30).AddComponent<Inventory>();
        GameObject playerObject = Make("Player", null, 0, 1, 0);
        playerObject.tag = "Player";
        playerObject.AddComponent<CapsuleCollider>().radius = 1;
        PlayerController player = playerObject.AddComponent<PlayerController>();
        GameObject cam = Make("PlayerCamera", playerObject, 0, 0.6f, 0);
        cam.tag = "MainCamera";
        player.cam = cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        cam.AddComponent<Look>();
        player.gb = cam.AddComponent<GrabBehaviour>();
        Shooter shooter = cam.AddComponent<Shooter>();
        // Shotgun: 6 per magazine, 30 spare, shopAmmo 12. Launcher: 1 and 3, shopAmmo 2, and
        // inactive at start. Grenades: 1 per throw, none spare, shopAmmo 1, and no firing clip.
        Weapon shotgun = Gun("Shotgun", cam, WeaponType.ShotGun, 6, 30, Clip("shotgunBang"));
        shotgun.shopAmmo = 12;
        shotgun.muzzle = Hidden("Muzzle", shotgun.gameObject).transform;
        shotgun.shell = Make("Shell", shotgun.gameObject).AddComponent<ParticleSystem>();
        shotgun.smoke = Make("Smoke", shotgun.gameObject).AddComponent<ParticleSystem>();
        Weapon launcher = Gun("Launcher", cam, WeaponType.launcher, 1, 3, Clip("rocketBang"));
        launcher.shopAmmo = 2;
        launcher.fakeRocket = Hidden("FakeRocket", launcher.gameObject).transform;
        launcher.gameObject.SetActive(false);
        Weapon grenades = Gun("Grenade", cam, WeaponType.Grenade, 1, 0, null);
        grenades.shopAmmo = 1;
        grenades.fakeGrenade = Hidden("FakeGrenade", grenades.gameObject).transform;
        // Guns holds all three weapons, while Inventory.RealGuns below holds only the shotgun and
        // the launcher.
        shooter.Guns = new[] { shotgun, launcher, grenades };
        shooter.CurrentGun = shotgun;

        // The drivable car at (6, 0, 0) starts with its input and helper scripts disabled and its
        // driver hidden.
        GameObject driveCar = Make("DriveCar", null, 6, 0, 0);
        driveCar.AddComponent<Rigidbody>();
        MobileInputGet carInput = driveCar.AddComponent<MobileInputGet>();
        carInput.enabled = false;
        carInput.driver = Hidden("Driver", driveCar);
        carInput.firstPresonViewTarget = Make("FirstPersonView", driveCar, 0, 1, 0).transform;
        driveCar.AddComponent<VehicleAssist>().enabled = false;
        driveCar.AddComponent<FlipControl>().enabled = false;
        driveCar.AddComponent<StuntDetect>().enabled = false;
        driveCar.AddComponent<VehicleBalance>().enabled = false;
        Make("Motor", driveCar).AddComponent<GasMotor>().canBoost = true;
        Make("WheelFront", driveCar).AddComponent<Wheel>();
        Make("WheelBack", driveCar).AddComponent<Wheel>();
        Make("HoverPad", driveCar).AddComponent<HoverWheel>();
        Make("Body", driveCar).AddComponent<BoxCollider>().tag = "Car";
        // A second MainCamera-tagged camera; the final loop leaves this root inactive, so at start
        // the player's camera is the only active object with that tag.
        GameObject carCam = Make("CarCamera");
        carCam.tag = "MainCamera";
        carCam.AddComponent<Camera>();
        carCam.AddComponent<Animator>();

        GameManager game = Make("GameManager").AddComponent<GameManager>();
        game.CarPan = carPan;
        // Prefabs made by EngineLoop.Prefab are not in roots, so the final loop leaves their
        // active state alone.
        game.grenade = EngineLoop.Prefab("ThrownGrenade");
        game.grenade.AddComponent<Rigidbody>();
        game.cash = EngineLoop.Prefab("Cash");
        game.cash.AddComponent<Rigidbody>();
        game.cullerCube = EngineLoop.Prefab("CullerCube");
        game.carToDrive = carInput;
        game.carCam = carCam.AddComponent<CameraControl>();
        game.carCamInput = carCam.AddComponent<BasicCameraInput>();
        game.O_driftCar = Car("DriftCar");
        game.O_Lambo = Car("Lambo");
        game.O_Rampy = Car("Rampy");
        game.O_Buggati = Car("Buggati");
        game.O_Kart = Car("Kart");
        game.O_Quad = Car("Quad");
        game.O_Skate = Car("Skate");
        game.O_MuscleCar = Car("MuscleCar");
        game.O_Delorean = Car("Delorean");
        game.O_Sanchez = Car("Sanchez");
        game.O_Cycle = Car("Cycle");
        game.O_Formula = Car("Formula");
        game.O_Chair = Car("Chair");
        // Nineteen cars, GarageCar0 to GarageCar18. Garage saves an index into this array and
        // matches cars by name, so the names stay distinct and the order stays fixed between
        // saves.
        game.garageCars = Enumerable.Range(0, 19).Select(i => Car("GarageCar" + i)).ToArray();
        game.ferrisWheelCam = Hidden("FerrisWheelCamera", game.gameObject);
        game.ferrisWheelCam.AddComponent<Camera>();
        game.worldArrow = Hidden("WorldArrow", game.gameObject).transform;
        // A root kept hidden at start: it is set inactive here and the final loop skips it.
        game.worldMarker = Make("WorldMarker", null, 0, 0, 50).transform;
        game.worldMarker.gameObject.SetActive(false);
        game.playerArrowOffset = new Vector3(0, 0, 2);
        game.carArrowOffset = new Vector3(0, 1.5f, 5);
        game.scareMask = -1;

        AIManager ai = Make("AIManager").AddComponent<AIManager>();
        // The three points AIManager.GetRandomTarget chooses between.
        ai.targets = new[] { Make("Target1", ai.gameObject, 20, 0, 20).transform, Make("Target2", ai.gameObject, -20, 0, 20).transform, Make("Target3", ai.gameObject, 0, 0, -20).transform };
        // SpawnPoPos copies this prefab near the player and adds each copy to alivePeople.
        GameObject police = EngineLoop.Prefab("Police");
        Person(police, true);
        ai.policePrefab = police;
        ManAI greeter = Person(Make("Person1", null, -3, 0, 0), false);
        greeter.transform.rotation = Quaternion.Euler(0, 90, 0);
        ManAI walker = Person(Make("Person2", null, 4, 0, 6), false);
        ManAI dancer = Person(Make("Person3", null, -4, 0, 8), false);
        dancer.IsIdle = true;
        dancer.danceId = 2;
        // AIManager.ResetDist fetches ManAI from every listed transform, so these lists hold only
        // people built by Person.
        ai.alivePeople.Add(greeter.transform);
        ai.alivePeople.Add(walker.transform);
        ai.idlePeople.Add(dancer.transform);

        // The shotgun comes already bought and the launcher costs 500. guns, gunText and RealGuns
        // line up by index, with 0 for the shotgun and 1 for the launcher, and GunSave sizes its
        // arrays by guns.
        GunId shotgunShop = Make("ShotgunShop", inventory.gameObject).AddComponent<GunId>();
        shotgunShop.bought = true;
        GunId launcherShop = Make("LauncherShop", inventory.gameObject, 2, 0, 0).AddComponent<GunId>();
        launcherShop.price = 500;
        inventory.guns = new[] { shotgunShop, launcherShop };
        foreach (GunId gun in inventory.guns)
        {
            gun.gameObject.AddComponent<BoxCollider>();
        }
        inventory.gunText = new[] { Label("ShotgunPrice", shotgunShop.gameObject, "$0"), Label("LauncherPrice", launcherShop.gameObject, "$500") };
        inventory.soldColor = new Color(1, 0, 0);
        inventory.RealGuns = new[] { shotgun, launcher };
        // At (0, 1.6, 5) the dealer sits at the camera's height, 5 units along +z and inside
        // GrabBehaviour's range of 10, so a camera facing +z hits its collider.
        PropertyDealer dealer = Make("Dealer", null, 0, 1.6f, 5).AddComponent<PropertyDealer>();
        dealer.price = 300;
        dealer.gameObject.AddComponent<BoxCollider>();
        inventory.Dealers = new[] { dealer };
        // One garage at (20, 0, -20), whose default radius of 5 sets the reach of SaveParkedCar's
        // overlap check.
        inventory.garages = new[] { Make("Garage", null, 20, 0, -20).AddComponent<Garage>() };

        GameObject fence = Make("Fence", null, 0, 0, -4);
        Make("FencePost", fence).AddComponent<BoxCollider>().tag = "Fence";
        // The crate brings its own Rigidbody, but the barrel has only a collider, so
        // PlayerController.Grab adds one and lists it in GameManager.grabRbs.
        Make("Crate", null, 0, 1, -3).AddComponent<Rigidbody>().gameObject.AddComponent<BoxCollider>();
        Make("Barrel", null, 3, 1.6f, 0).AddComponent<BoxCollider>();
        Interactable radio = Make("Radio", null, 5, 1, -5).AddComponent<Interactable>();
        radio.voices = new[] { Clip("song1"), Clip("song2") };
        // The lamp turns Music off and switchLight on, with its hidden LampLight as the thing to
        // switch.
        Interactable lamp = Make("Lamp", null, -5, 1, -5).AddComponent<Interactable>();
        lamp.Music = false;
        lamp.switchLight = true;
        lamp.thingToSwitch = Hidden("LampLight", lamp.gameObject);
        lamp.voices = new[] { Clip("click") };
        // Waypoint1 leads to Waypoint2, whose nextPoint is left unset.
        VehicleWaypoint first = Make("Waypoint1", null, 0, 0, 40).AddComponent<VehicleWaypoint>();
        first.nextPoint = Make("Waypoint2", null, 30, 0, 40).AddComponent<VehicleWaypoint>();

        // Activates the roots in creation order, skipping the car camera and the world marker.
        foreach (GameObject root in roots.Where(r => r != carCam && r != game.worldMarker.gameObject))
        {
            root.SetActive(true);
        }
    }
}
