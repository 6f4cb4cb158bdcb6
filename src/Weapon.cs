/*
 * Tracks one weapon's loaded rounds and spare ammo, plays its firing effects and keeps the UI
 * counter current. A hit is reported first through BulletHitTheMan, which stores the target, and
 * PlayShot later applies damage or force to whatever was stored. Reload returns loaded rounds to
 * spare ammo and clears CanShoot, and LoadMagazine then refills from spare ammo. For grenades the
 * spare count mirrors a saved preference that SpawnGrenade decrements and addBoom increments.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public WeaponType type;
	public bool IsLocked;
	public float timeGap = 0.1f;
	public float explosionDelay = 2f;
	public ParticleSystem shell;
	public ParticleSystem smoke;
	public Transform muzzle;
	public Transform fakeGrenade;
	public Transform fakeRocket;
	public float recoil = 0;
	public int loadedBullets= 0;
	public int shopAmmo = 0;
	public float shootFOV = 70;
	public int gunDamage = 20;
	public int damageForce = 100;
	public int range = 100;
	public int throwPow = 10;
	public bool CanShoot;
	public int magSize = 6;
	public int ammo = 100;
	public AudioClip bang;
	public AudioClip reload;
	public GameObject icon;


	private Animator anim;
	private float fov = 20;
	private float onShootFov = 60;
	private bool beingHit = false;
	private ManAI shotMan;
	private Rigidbody hitRigidbody;

	/// <summary>
	/// Refills on each enable when the magazine is empty, so switching to a dry weapon loads it
	/// from spare ammo.
	/// </summary>
	private void OnEnable(){
		if(loadedBullets < 1){
			LoadMagazine();
		}
	}


	void Start () {
		if(type == WeaponType.Grenade){
			ammo = PlayerPrefs.GetInt(MyPlayerPrefs.grenades,1);
			if (ammo > 0 )
			{
				fakeGrenade.gameObject.SetActive(true);
			}
			// Other weapons loaded their magazine in OnEnable; the grenade loads its saved stock.
			LoadMagazine();
		}


	}

	private void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public void LoadMagazine()
	{
		
		// Takes a full magazine when spare ammo covers it, else all that remains; e.g. magSize 6
		// and ammo 4 give loadedBullets 4 and ammo 0.
		if(ammo >= magSize){
			loadedBullets = magSize;
			ammo-=magSize;
		}else{
			loadedBullets = ammo;
			ammo = 0;
		}
		CanShoot = true;
		UpdateBulletCounter();
		if(type == WeaponType.launcher){
			fakeRocket.gameObject.SetActive(true);
		}
	}

	public void BulletHitTheMan(bool hit,ManAI man)
	{
		beingHit = hit;
		shotMan = man;
	}

	public void BulletHitTheMan(bool hit,Rigidbody body)
	{
		beingHit = hit;
		hitRigidbody = body;
	}

	public void PlayShot () {
		// Acts only if a hit was reported since the last shot; a stored ManAI takes priority over
		// a stored Rigidbody, and the used target is cleared.
		if (beingHit) {
			if(shotMan != null){
				shotMan.TakeDamage(gunDamage,transform.forward * damageForce, false);
				shotMan = null;
			}else{
				hitRigidbody.AddForce(transform.forward * damageForce, ForceMode.Impulse);
				hitRigidbody = null;
			}
			AudioManager.Instance.PlayGlobalAudio(bang);
			beingHit = false;
		}
	
	}

	public void ShootGunFx()
	{
		anim.SetTrigger("Shoot");
		
		// Hand attacks only trigger the animation and consume no rounds.
		if(type == WeaponType.Hand){
			return;
		}
		else if (muzzle != null)
		{
			if(type!= WeaponType.ShotGun && shell != null){
				shell.Play();
			}
			MuzzleSC();
			smoke.Play();
			AudioManager.Instance.PlayGlobalAudio(bang);

		}
		loadedBullets--;
		UpdateBulletCounter();
	}

	public void DropShell()
	{
		shell.Play();
	}

	public void UpdateBulletCounter()
	{
		if(type == WeaponType.Hand){
			UIManager.Instance.UpdateBulletCounterText("无限制  ");
		}else{
			string counter = loadedBullets + "/" + ammo;
			UIManager.Instance.UpdateBulletCounterText(counter);
		}
	}


	void MuzzleSC()
	{
		muzzle.gameObject.SetActive(true);
		// ResetMuzzle hides the flash 0.05 s later and gives it a random roll for the next shot.
		Invoke("ResetMuzzle", 0.05f);
	}

	void ResetMuzzle()
	{
		muzzle.gameObject.SetActive(false);
		muzzle.localEulerAngles = new Vector3(UnityEngine.Random.Range(0, 360), 0, 0);
	}

	public void SpawnGrenade(){
		PlayerPrefs.SetInt(MyPlayerPrefs.grenades,PlayerPrefs.GetInt(MyPlayerPrefs.grenades,1) - 1);
		fakeGrenade.gameObject.SetActive(false);
		// Throw speed runs from throwPow to twice throwPow as the vertical input goes from 0 or
		// below up to 1.
		Vector3 throwVelocity = transform.forward * ( throwPow+Mathf.Clamp01(CnControls.CnInputManager.GetAxis("Vertical"))*throwPow);
		GameManager.Instance.SpawnGrenade(fakeGrenade, throwVelocity,explosionDelay);
	}

	
	public void Reload(){
		if(ammo > 0 )
		{
			if(type != WeaponType.Grenade)
			{
				anim.SetTrigger("Reload");
				// The rounds still loaded go back to spare ammo, so LoadMagazine tops the magazine up.
				ammo += loadedBullets;
				loadedBullets = 0;
			}
			// Grenades skip the top-up but are still locked until LoadMagazine or ShowHandGrenade
			// sets CanShoot again.
			CanShoot = false;
		}
	}

	public void addBoom()
	{
		PlayerPrefs.SetInt(MyPlayerPrefs.grenades,PlayerPrefs.GetInt(MyPlayerPrefs.grenades,1) + 1);
		ammo = PlayerPrefs.GetInt(MyPlayerPrefs.grenades);
		if (ammo > 0 )
		{
			fakeGrenade.gameObject.SetActive(true);
		}
		LoadMagazine();
		// Notifies the Android host activity by calling its Java method named addBoom.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			currentActivity.Call("addBoom");
		}
	}

	public void HideHandGrenade(bool hide){
		if(hide){
			fakeGrenade.gameObject.SetActive(false);
		}else{
			fakeGrenade.gameObject.SetActive(true);
		}
	}

	public void ShowHandGrenade(){
		if(type == WeaponType.Grenade){Debug.Log("aaa");}
		LoadMagazine();
		CanShoot = true;
		if(loadedBullets >0){
			fakeGrenade.gameObject.SetActive(true);
		}
	}

	public void PlayReload(){
		AudioManager.Instance.PlayGlobalAudio(reload);
	}
}
