/*
 * Holds scene-wide game state behind a static Instance set in Awake and passes actions between the
 * player, the driven vehicle, the UI, and the AI and audio managers. Entering a car goes through
 * EnterOrExitCar, which pauses time and shows a panel; CarPanYes or CarPanNo then resume time.
 * EnterCar and ExitCar switch components on carToDrive and swap the player object for the car
 * camera. Grenades, broken fences and grabbed rigidbodies sit in lists consumed from index 0, so
 * the oldest entry is handled first. Cheats toggle a setting by comparing its current value
 * against a fixed one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject CarPan;

    /// <summary>
    /// Both values feed MakeExplosion's falloff for people whatever radius is passed in, and
    /// grenadeRadius is also the radius that ExplodeOldestGrenade passes.
    /// </summary>
    public int grenadeForce = 500;
    public int grenadeRadius = 10;
    /// <summary>
    /// Assigned in Awake, so a second GameManager in the scene would overwrite it.
    /// </summary>
    public static GameManager Instance;

    public GameObject grenade;

    public GameObject cash;
    public GameObject cullerCube;
    public PlayerController player;
    public Shooter shooter;
    /// <summary>
    /// EnterCar and ExitCar assume this is assigned. While InTheCar is set, Update pins the hidden
    /// player to this vehicle.
    /// </summary>
    public MobileInputGet carToDrive;
    public CameraControl carCam;

    public bool InTheCar = false;
    public bool ShowMarker = false;

    public GameObject O_driftCar;
    public GameObject O_Lambo;
    public GameObject O_Rampy;
    public GameObject O_Buggati;
    public GameObject O_Kart;
    public GameObject O_Quad;
    public GameObject O_Skate;
    public GameObject O_MuscleCar;
    public GameObject O_Delorean;
    public GameObject O_Sanchez;
    public GameObject O_Cycle;
    public GameObject O_Formula;
    public GameObject O_Chair;
    public GameObject[] garageCars;
    public GameObject ferrisWheelCam;

    /// <summary>
    /// Each SpawnGrenade call schedules one ExplodeOldestGrenade, which removes index 0, so
    /// grenades explode in spawn order, one per timer.
    /// </summary>
    public List<Transform> activeGrenades = new List<Transform>();
    /// <summary>
    /// Holds the parents of broken fences in break order. Each BreakFence schedules one
    /// EnableLastFence, which re-enables index 0, so fences return in the order they broke.
    /// </summary>
    public List<GameObject> fences = new List<GameObject>();
    public List<Rigidbody> grabRbs = new List<Rigidbody>();

    public Transform worldArrow;
    public Transform worldMarker;
    public Vector3 playerArrowOffset;
    public Vector3 carArrowOffset;
    public int wantedLevel;

    /// <summary>
    /// Only AllowRunMusic sets this back to true, and ScarePeople schedules that call after
    /// clearing it.
    /// </summary>
    private bool canPlayRunMusic = true;

    public CarOrder currentOrder;
    public delegate void CarOrder();

    public string[] cheatCodes;

    public GameObject CarToSpawn;

    public BasicCameraInput carCamInput;

    public LayerMask scareMask;

    /// <summary>
    /// Requires an object tagged Player that has a PlayerController, and a main camera that has a
    /// Shooter. Awake runs before Start, so other scripts can use Instance in their Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        shooter = Camera.main.GetComponent<Shooter>();
    }
    /// <summary>
    /// This is the confirm branch of the panel that EnterOrExitCar opens. It restores the time
    /// scale of 1, enters the car, clears aiming, then calls a Java method named EnterCar on the
    /// current Android activity through the UnityPlayer class.
    /// </summary>
    public void CarPanYes()
    {
        CarPan.SetActive(false);
        Time.timeScale = 1;
        EnterCar();

        player.ResetFov();
        player.IsAiming = false;
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("EnterCar");
            }
        }
    }
    /// <summary>
    /// This is the cancel branch. It undoes the pause without entering the car.
    /// </summary>
    public void CarPanNo()
    {
        Time.timeScale = 1;
        CarPan.SetActive(false);
    }
    /// <summary>
    /// Exiting happens at once. Entering freezes the game with timeScale 0 until CarPanYes or
    /// CarPanNo sets it back to 1.
    /// </summary>
    public void EnterOrExitCar()
    {
        if (InTheCar)
        {
            ExitCar();
            return;
        }
        Time.timeScale = 0;
        CarPan.SetActive(true);
    }

    private void Start()
    {
        Loader.Instance.IsLoading = false;
    }
    private void Update()
    {
        // The player object is inactive while driving. Moving it with the car keeps
        // DistanceFromPlayer, DestroyLastRigidBody and the spawn methods measuring from the car.
        if (InTheCar && carToDrive != null)
        {
            player.transform.position = carToDrive.transform.position;
            player.transform.rotation = carToDrive.transform.rotation;
        }
        if (ShowMarker)
        {
            UpdateArrow();
        }
    }
    public float DistanceFromPlayer(Vector3 pos)
    {
        return Vector3.Distance(player.transform.position, pos);
    }
    /// <summary>
    /// Only the oldest entry is checked. If it is more than 40 units from the player, its Rigidbody
    /// component is destroyed (its GameObject is not). Otherwise the check repeats every 3 s until
    /// the body is far enough away. An empty list does nothing and ends the cycle.
    /// </summary>
    public void DestroyLastRigidBody()
    {
        if (grabRbs.Count > 0)
        {
            if (Vector3.Distance(player.transform.position, grabRbs[0].transform.position) > 40)
            {
                Rigidbody oldest = grabRbs[0];
                grabRbs.RemoveAt(0);
                Destroy(oldest);

            }
            else
            {
                Invoke("DestroyLastRigidBody", 3);
            }
        }
    }
    /// <summary>
    /// Each collider in the sphere is handled by its tag. rad only sets the search radius. force
    /// scales the push on people, cars and loose rigidbodies, but not the player's damage.
    /// </summary>
    public void MakeExplosion(Vector3 pos, float rad, float force)
    {
        Collider[] cols = Physics.OverlapSphere(pos, rad);

        foreach (Collider col in cols)
        {
            if (col.tag == "PPL")
            {
                ManAI man = col.GetComponent<ManAI>();
                float dist = Vector3.Distance(pos, col.transform.position);
                // Linear falloff. With radius 10 and force 500, a person 4 units away gets
                // (10-4)*500/10 = 300. At 9.9 units the raw value is 5, which the clamp lifts to
                // 100.
                float finalForce = (grenadeRadius - dist) * grenadeForce / grenadeRadius;
                finalForce = Mathf.Clamp(finalForce, 100, grenadeForce);
                man.TakeDamage(100, (col.transform.position - pos).normalized * finalForce * force, false);
            }
            else if (col.tag == "Car")
            {
                // The Rigidbody is taken from the car collider's parent. The car leaves at 30
                // units/s whatever its distance, and the torque uses the unnormalized offset, so a
                // car 8 units away spins twice as hard as one 4 units away.
                Rigidbody rb = col.transform.parent.GetComponent<Rigidbody>();
                Vector3 dir = col.transform.position - pos;
                rb.velocity = dir.normalized * 30;
                rb.AddRelativeTorque(dir * -50 * force, ForceMode.Impulse);
            }
            else if (col.tag == "Player")
            {
                float dist = Vector3.Distance(pos, col.transform.position);
                // The damage is truncated to an int. At 4.7 units the player takes (int)15.3 = 15.
                col.gameObject.GetComponent<PlayerController>().TakeDamage((int)(20 - dist));
            }
            else if (col.tag == "Fence")
            {
                BreakFence(col.transform);
            }
            else
            {
                // Any other collider is pushed out at 30*force units/s, but only if it has its own
                // Rigidbody.
                Rigidbody rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.velocity = (col.transform.position - pos).normalized * 30 * force;
                }
            }
        }
        AudioManager.Instance.PlayGrenadeSound();
    }
    /// <summary>
    /// Uses grenadeRadius and a force of 1, and expects at least one grenade in the list.
    /// </summary>
    void ExplodeOldestGrenade()
    {
        MakeExplosion(activeGrenades[0].position, grenadeRadius, 1);
        Destroy(activeGrenades[0].gameObject);
        activeGrenades.RemoveAt(0);
    }
    /// <summary>
    /// dir is both the starting velocity and the torque axis, and time is the fuse in seconds. The
    /// copy takes the world scale of the spawn transform.
    /// </summary>
    public void SpawnGrenade(Transform pos, Vector3 dir, float time)
    {
        GameObject g = Instantiate(grenade, pos.position, pos.rotation);
        g.transform.localScale = pos.lossyScale;
        Rigidbody rb = g.GetComponent<Rigidbody>();
        rb.velocity = dir;
        rb.AddTorque(dir * 50);
        activeGrenades.Add(g.transform);
        Invoke("ExplodeOldestGrenade", time);
    }

    public void WantedLevelUp()
    {
        // Wanted level stops at 5. Each raise updates the text and calls AIManager.SpawnPoPos(2).
        if (wantedLevel < 5)
        {
            wantedLevel++;
            UIManager.Instance.UpdateWantedText(wantedLevel);
            AIManager.Instance.SpawnPoPos(2);
        }
    }
    /// <summary>
    /// This only updates the text. Unlike WantedLevelUp, it has no bound check and makes no AI
    /// call.
    /// </summary>
    public void WantedLevelDown()
    {
        wantedLevel--;
        UIManager.Instance.UpdateWantedText(wantedLevel);
    }
    /// <summary>
    /// The arrow, world marker and UI marker switch together. ShowMarker makes Update run
    /// UpdateArrow, and the sound is blip when showing and Dun when hiding.
    /// </summary>
    public void ActivateMarker(bool state)
    {
        worldArrow.gameObject.SetActive(state);
        worldMarker.gameObject.SetActive(state);
        ShowMarker = state;
        UIManager.Instance.marker.gameObject.SetActive(state);
        AudioManager.Instance.PlayGlobalAudio(state ? AudioManager.Instance.blip : AudioManager.Instance.Dun);
    }

    void UpdateArrow()
    {
        // Euler x is 0 to 360, and the next line maps it to -180 to 180. For example, a pitch of
        // 350 becomes -10, then 80 after subtracting 70 and taking the absolute value.
        float yRot = Camera.main.transform.localEulerAngles.x;
        yRot = yRot <= 180 ? yRot : yRot - 360;
        yRot -= 70;
        yRot = Mathf.Abs(yRot);

        // With 80 the height is -0.75 + 80/140*5 ≈ 2.11. A pitch of 70 gives -0.75, and a level
        // camera gives 1.75.
        float yCorrectionValue = -0.75f + (yRot / 140 * 5);

        if (InTheCar)
        {
            // In the car the arrow follows the camera, using only the y and z of carArrowOffset.
            // The pitch correction is ignored.
            worldArrow.position = Camera.main.transform.position + new Vector3(0, carArrowOffset.y, 0) + Camera.main.transform.forward * carArrowOffset.z;
        }
        else
        {
            // On foot only playerArrowOffset.z is used. The height comes from the camera-pitch
            // correction.
            worldArrow.position = player.transform.position + new Vector3(0, yCorrectionValue, 0) + player.transform.forward * playerArrowOffset.z;
        }

        worldArrow.LookAt(worldMarker.transform);
    }
    /// <summary>
    /// Cars with FollowAI have the AI turned off and StuntDetect turned on. Other cars get
    /// VehicleAssist and FlipControl through ManageAndroidScript, so each kind needs those
    /// components. After that the car camera replaces the player, and the car controls replace the
    /// FPS controls.
    /// </summary>
    public void EnterCar()
    {

        InTheCar = true;
        carToDrive.enabled = true;
        carToDrive.ShowDriver(true);

        FollowAI ai = carToDrive.GetComponent<FollowAI>();
        if (ai != null)
        {
            ai.enabled = false;
            carToDrive.GetComponent<StuntDetect>().enabled = true;
        }
        else
        {
            ManageAndroidScript(true);
        }

        VehicleBalance vb = carToDrive.GetComponent<VehicleBalance>();
        if (vb != null)
        {
            vb.enabled = true;
        }
        carCam.SetTargets(carToDrive.transform, carToDrive.firstPresonViewTarget);
        carCam.gameObject.SetActive(true);
        player.gameObject.SetActive(false);

        UIManager.Instance.CarControls.SetActive(true);
        UIManager.Instance.FPSControls.SetActive(false);
        UIManager.Instance.stuntImg.sprite = UIManager.Instance.stuntOff;

        GasMotor g = carToDrive.GetComponentInChildren<GasMotor>();
        if (g)
        {
            UIManager.Instance.ShowNosButton(g.canBoost);
        }

        // A vehicle with backWheel set shows the jump button. Every other vehicle shows the drift
        // button.
        bool back2Wheel = carToDrive.backWheel != null;
        UIManager.Instance.driftBtn.SetActive(!back2Wheel);
        UIManager.Instance.carJumpBtn.SetActive(back2Wheel);


    }
    /// <summary>
    /// Reverses EnterCar. It first turns off accelerometer steering and clears the car's drive and
    /// tilt input, and it resets the stunt UI and the AI distance.
    /// </summary>
    public void ExitCar()
    {
        InTheCar = false;
        carToDrive.enabled = false;
        carToDrive.ShowDriver(false);

        carToDrive.useAccelerometer = false;
        carToDrive.ResetAccelerometerInput();
        carToDrive.ResetDriveInput();

        FollowAI ai = carToDrive.GetComponent<FollowAI>();
        if (ai != null)
        {
            ai.enabled = true;
            StuntDetect sd = carToDrive.GetComponent<StuntDetect>();
            sd.ResetScore();
            sd.enabled = false;
        }
        else
        {
            ManageAndroidScript(false);
        }
        VehicleBalance vb = carToDrive.GetComponent<VehicleBalance>();
        if (vb != null)
        {
            vb.enabled = false;
        }
        carCam.target = null;
        carCam.gameObject.SetActive(false);

        UIManager.Instance.stunter = null;
        UIManager.Instance.stuntTxt.text = string.Empty;
        UIManager.Instance.CarControls.SetActive(false);
        UIManager.Instance.FPSControls.SetActive(true);
        UIManager.Instance.driveButton.SetActive(false);
        UIManager.Instance.stuntScoreText.text = string.Empty;
        AIManager.Instance.ResetDist();
        // The player reappears 2 units to the car's left and is lifted 1.5 units if that spot is
        // below y = 2. The player object is reactivated only after it has been placed.
        player.transform.position = carToDrive.transform.position - carToDrive.transform.right * 2;
        if (player.transform.position.y < 2)
        {
            player.transform.position += Vector3.up * 1.5f;
        }
        player.transform.rotation = carToDrive.transform.rotation;
        player.gameObject.SetActive(true);
    }

    /// <summary>
    /// Assumes carToDrive has both VehicleAssist and FlipControl. It is reached only for cars
    /// without FollowAI.
    /// </summary>
    private void ManageAndroidScript(bool state)
    {
        carToDrive.GetComponent<VehicleAssist>().enabled = state;
        carToDrive.GetComponent<FlipControl>().enabled = state;
    }

    void AllowRunMusic()
    {
        canPlayRunMusic = true;
    }

    public void BreakFence(Transform fence)
    {
        // Records and hides the collider's parent, so fence colliders must have a parent that
        // holds the whole fence.
        fences.Add(fence.parent.gameObject);

        fence.parent.gameObject.SetActive(false);

        // Each break schedules exactly one re-enable, 60 s later.
        Instance.Invoke("EnableLastFence", 60);
    }
    public void EnableLastFence()
    {
        fences[0].SetActive(true);
        fences.RemoveAt(0);
    }
    public void Lookback(bool state)
    {
        carCamInput.SetLookRotation(state);
    }
    public void GrabIt(bool state)
    {
        if (state)
        {
            player.Grab();
        }
        else
        {
            player.Drop();
        }
    }
    /// <summary>
    /// Toggles accelerometer stunt mode and returns the new state to the caller. When on, the
    /// StuntDetect is handed to UIManager and FlipControl's EnabeRC is switched off. Turning it off
    /// reverses this and clears the stunt text.
    /// </summary>
    public bool ActivateStunts()
    {
        carToDrive.useAccelerometer = !carToDrive.useAccelerometer;
        if (carToDrive.useAccelerometer)
        {
            UIManager.Instance.stunter = carToDrive.GetComponent<StuntDetect>();
            carToDrive.GetComponent<FlipControl>().EnabeRC(false);
            carToDrive.GetComponent<StuntDetect>().enabled = true;
        }
        else
        {
            carToDrive.ResetAccelerometerInput();
            carToDrive.GetComponent<FlipControl>().EnabeRC(true);
            carToDrive.GetComponent<StuntDetect>().enabled = false;
            UIManager.Instance.stunter = null;
            UIManager.Instance.stuntTxt.text = string.Empty;
        }
        return carToDrive.useAccelerometer;
    }
    /// <summary>
    /// In the car this sets the main camera Animator's ShowFx flag. On foot the player handles the
    /// blur.
    /// </summary>
    public void BlurCams(bool activate)
    {
        if (InTheCar)
        {
            Camera.main.GetComponent<Animator>().SetBool("ShowFx", activate);
        }
        else
        {
            player.BlurCam(activate);
        }
    }
    public void ScarePeople(Vector3 pos, bool state)
    {
        // Searches a fixed 10-unit radius, limited to scareMask. GetScared is called on every PPL
        // collider found, before state is checked.
        Collider[] cols = Physics.OverlapSphere(pos, 10, scareMask);
        int newlyScared = 0;
        foreach (Collider col in cols)
        {
            if (col.tag == "PPL")
            {
                ManAI people = col.GetComponent<ManAI>();
                bool scared = people.GetScared();
                // Only people who are not yet scared count, and nothing counts when state is
                // false. Music plays if anyone counted, at most once in 5 s.
                if (state && !scared)
                {
                    newlyScared++;
                }
            }
        }
        if (newlyScared > 0 && canPlayRunMusic)
        {
            AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.runMusic);
            canPlayRunMusic = false;
            Invoke("AllowRunMusic", 5);
        }
    }
    /// <summary>
    /// Works as a toggle. If the y scale already equals the target, the player goes back to scale 1
    /// and the method returns false. Otherwise it applies the target, so ScalePlayer(0.5) at scale
    /// 3 switches straight to 0.5 and returns true.
    /// </summary>
    private bool ScalePlayer(float scale)
    {
        if (player.transform.localScale.y == scale)
        {
            player.transform.localScale = Vector3.one;
            return false;
        }
        player.transform.localScale = Vector3.one * scale;
        return true;
    }

    /// <summary>
    /// Toggles between -9.81 and -2. Any other gravity value is reset to -9.81 and reported as off.
    /// </summary>
    private bool CheckReverseGravity()
    {
        float gravity = Physics.gravity.y;
        if (gravity == -9.81f)
        {
            Physics.gravity = new Vector3(0, -2, 0);
            return true;
        }
        Physics.gravity = new Vector3(0, -9.81f, 0);
        return false;
    }
    /// <summary>
    /// Toggles walk speed between 9 and 27. Any speed other than 9 goes back to 9.
    /// </summary>
    private bool CheckSpeed()
    {
        if (player.controller.GetSpeed() == 9)
        {
            player.controller.SetWalkSpeed(27);
            return true;
        }
        player.controller.SetWalkSpeed(9);
        return false;
    }
    /// <summary>
    /// Affects only Guns[0]. Damage 20 with force 100 switches to 200 with 1000, and any other
    /// damage resets to 20 with 100.
    /// </summary>
    private bool CheckShotDamage()
    {
        if (shooter.Guns[0].gunDamage == 20)
        {
            shooter.Guns[0].damageForce = 1000;
            shooter.Guns[0].gunDamage = 200;
            return true;
        }
        shooter.Guns[0].damageForce = 100;
        shooter.Guns[0].gunDamage = 20;
        return false;
    }
    /// <summary>
    /// The first alive person's y scale stands for everyone, so at least one person must be alive.
    /// </summary>
    private bool ScalePeople(float scale)
    {
        float yScale = AIManager.Instance.alivePeople[0].localScale.y;
        if (yScale == scale)
        {
            AIManager.Instance.ScalePeople(1);
            return false;
        }
        AIManager.Instance.ScalePeople(scale);
        return true;
    }

    /// <summary>
    /// An index outside 0 to 7 leaves val false and shows the deactivated message. Case 7 always
    /// reports activated and spawns garageCars[18], so garageCars needs at least 19 entries.
    /// </summary>
    public void ActivateCheat(int cheat)
    {
        bool val = false;
        switch (cheat)
        {
            case 0:
                val = CheckReverseGravity();
                break;
            case 1:
                val = ScalePlayer(0.5f);
                break;
            case 2:
                val = ScalePlayer(3);
                break;
            case 3:
                val = CheckSpeed();
                break;
            case 4:
                val = CheckShotDamage();
                break;
            case 5:
                val = ScalePeople(3);
                break;
            case 6:
                val = ScalePeople(0.4f);
                break;
            case 7:
                val = true;
                SpawnCar(18);
                break;
        }
        if (val)
        {
            UIManager.Instance.ShowOtherMessage("Cheat Activated!");
        }
        else
        {
            UIManager.Instance.ShowOtherMessage("Cheat DeActivated!");
        }
    }
    /// <summary>
    /// Spawns 7 units ahead of the player and 8 above, so the car drops in. SpawnChair,
    /// SpawnFormula and SpawnOrderedCar use the same placement.
    /// </summary>
    public void SpawnCar(int car)
    {
        GameObject g = Instantiate(garageCars[car]);
        Vector3 pos = player.transform.position + player.transform.forward * 7 + Vector3.up * 8;
        g.transform.position = pos;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.orderSound);
    }

    public void SpawnCash(Vector3 pos)
    {
        GameObject cashTemp = Instantiate(cash, pos, Quaternion.identity);
        Rigidbody crb = cashTemp.GetComponent<Rigidbody>();
        // The int overload of Random.Range(2, 4) returns 2 or 3. After the doubling below, the
        // cash rises at 4 or 6 units/s with up to 2.2 units/s of sideways spread.
        Vector3 dir = new Vector3(UnityEngine.Random.Range(-1.1f, 1.1f), UnityEngine.Random.Range(2, 4), UnityEngine.Random.Range(-1.1f, 1.1f));
        crb.velocity = dir * 2;
        crb.AddTorque(dir * 50);
        // The cash is destroyed 40 s after spawning.
        Destroy(cashTemp, 40);
    }

    public void SpawnChair()
    {
        GameObject g = Instantiate(O_Chair);
        Vector3 pos = player.transform.position + player.transform.forward * 7 + Vector3.up * 8;
        g.transform.position = pos;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.orderSound);
    }
    public void SpawnFormula()
    {
        GameObject g = Instantiate(O_Formula);
        Vector3 pos = player.transform.position + player.transform.forward * 7 + Vector3.up * 8;
        g.transform.position = pos;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.orderSound);
    }
    /// <summary>
    /// The Order methods only choose the prefab. Nothing appears until SpawnOrderedCar runs.
    /// </summary>
    public void OrderQuad()
    {
        CarToSpawn = O_Quad;
    }
    public void OrderLambo()
    {
        CarToSpawn = O_Lambo;
    }
    public void OrderRampy()
    {
        CarToSpawn = O_Rampy;
    }
    public void OrderBuggati()
    {
        CarToSpawn = O_Buggati;
    }
    public void OrderSkate()
    {
        CarToSpawn = O_Skate;
    }
    public void OrderMuscleCar()
    {
        CarToSpawn = O_MuscleCar;
    }
    public void OrderDelorean()
    {
        CarToSpawn = O_Delorean;
    }
    public void OrderSanchez()
    {
        CarToSpawn = O_Sanchez;
    }
    public void OrderCycle()
    {
        CarToSpawn = O_Cycle;
    }
    public void OrderDrifty()
    {
        CarToSpawn = O_driftCar;
    }
    public void OrderKart()
    {
        CarToSpawn = O_Kart;
    }
    public void SpawnOrderedCar()
    {
        // Uses whichever prefab was ordered last, and each call adds another copy.
        GameObject g = Instantiate(CarToSpawn);
        Vector3 pos = player.transform.position + player.transform.forward * 7 + Vector3.up * 8;
        g.transform.position = pos;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.orderSound);
    }

    /// <summary>
    /// True hides the player and FPS controls and turns on the wheel camera. False undoes this.
    /// </summary>
    public void RideFerrisWheel(bool state)
    {
        player.gameObject.SetActive(!state);
        UIManager.Instance.FPSControls.SetActive(!state);
        ferrisWheelCam.SetActive(state);
    }
}
