/*
 * Drives one pedestrian or police character on a NavMeshAgent. Start, OnEnable and repeated Invoke
 * timers decide where it walks: random wandering through SetRandomTarget, or pursuit through
 * SetPoliceTarget once the character is police or has turned aggressive. It also picks the idle or
 * walk animation, randomises accessories and greets the player. TakeDamage, car triggers and Die
 * move it from live animation to ragdoll. Die reports the death to GameManager, AIManager and
 * UIManager. The flags isLive, isAware, policeHits and hitPlayer are shared by all these paths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ManAI : MonoBehaviour
{

    /// <summary>
    /// The first-hit reactions in TakeDamage and GetScared fire only while health is exactly 100,
    /// and Die runs once it drops below 1. For example, one hit of 10 leaves 90, so later hits skip
    /// the reactions.
    /// </summary>
    public int health = 100;
    public GameObject rig;
    /// <summary>
    /// StartHitting sets this and StopHitting clears it; ApplyDamage hurts the player only while it
    /// is true.
    /// </summary>
    bool hitPlayer;
    public int damage = 10;
    public float walkSpeed = 2.0f;
    public float runSpeed = 7.0f;
    /// <summary>
    /// Die clears this once and never sets it back, so a second death call does nothing.
    /// </summary>
    bool isLive = true;
    /// <summary>
    /// Cleared by the first damage, and in Start for idle, shopkeeper and police characters; Start
    /// schedules GetObjectInView only while it is true, and SetSayHi also checks it.
    /// </summary>
    bool isAware = true;
    public bool IsPolice;
    public bool IsShooter;
    public bool IsIdle;
    public bool IsShopkeeper;
    public bool DestroyItself;
    public bool Randomise = true;

    NavMeshAgent nav;
    CapsuleCollider col;
    Animator animator;

    AudioSource audioSource;

    /// <summary>
    /// Awake fills this from all child Rigidbodies, replacing any inspector value; Die pushes
    /// bodies[0], so the first one found takes the death impulse.
    /// </summary>
    public Rigidbody[] bodies;
    PoliceTrigger policeTrigger;
    /// <summary>
    /// Holds Euler angles from AimAtPlayer with pitch and roll zeroed; Update turns a stopped
    /// police character toward it.
    /// </summary>
    Vector3 faceTarget;

    public bool UseMobile;
    public bool SitNAim;
    public bool Angry;
    public int danceId;

    public GameObject[] Headwear;
    public GameObject[] Eyewear;
    public GameObject[] Moustaches;
    public GameObject[] Beards;

    /// <summary>
    /// True for police from Start, and for civilians after BecomeAggressive. It makes StartHitting
    /// fight instead of tumble, and it stops Die from raising the wanted level.
    /// </summary>
    bool policeHits;

    public GameObject hitTrigger;

    void Duck()
    {
        animator.SetTrigger("Duck");
        nav.speed = 0.0f;
    }

    void setScream()
    {
        // A new scream starts only when nothing is playing, so a happy song still playing from
        // Walk blocks the scream.
        if (!audioSource.isPlaying)
        {
            audioSource.clip = AudioManager.Instance.GetRandomScream();
            audioSource.Play();
        }
    }
    void SetSayHi()
    {
        // Greets only while the agent is moving and the character has not yet been hurt.
        if (!nav.isStopped && isAware)
        {
            animator.SetTrigger("Hi");
            audioSource.PlayOneShot(AudioManager.Instance.hiThere);
        }
    }


    void Run()
    {
        // The integer overload excludes its maximum, so runStyle is 1 or 2.
        int runStyle = Random.Range(1, 3);
        animator.SetTrigger("Run" + runStyle);
        nav.speed = runSpeed;

    }

    void Awake()
    {
        nav = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        col = GetComponent<CapsuleCollider>();
        bodies = GetComponentsInChildren<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        if (IsPolice)
        {
            policeTrigger = GetComponentInChildren<PoliceTrigger>();
        }

    }
    /// <summary>
    /// Does nothing while the agent is disabled, which covers the first 0.2 s after Start and
    /// everything after Die.
    /// </summary>
    public void SetTarget(Vector3 _target)
    {
        if(nav.enabled)
            nav.SetDestination(_target);
    }
    void EnableAgent()
    {
        nav.enabled = true;
    }
    /// <summary>
    /// The incoming _flipMe reaches Die as its crushed flag, while Die's own _flipMe is always true
    /// here, so every lethal TakeDamage counts as caused by the player.
    /// </summary>
    public void TakeDamage(int _damage, Vector3 force, bool _flipMe)
    {
        // On 30% of hits the character may reroute, though SetRandomTarget changes the destination
        // only once the agent is within 1 unit of its current target.
        if (isLive && Random.Range(0, 100) < 30)
        {
            SetRandomTarget();
        }

        if (!IsPolice)
        {
            if (health == 100)
            {
                // ranJump is 0 to 99: 0 to 14 ducks (15%), 15 to 59 runs (45%), and 60 to 99 turns
                // aggressive (40%).
                int ranJump = Random.Range(0, 100);

                if (ranJump < 15)
                {
                    Duck();
                }
                else if (ranJump < 60)
                {
                    Run();
                }
                else
                {
                    BecomeAggressive();
                }
            }
            setScream();
            if (nav.isStopped)
            {
                nav.isStopped = false;
            }

        }
        isAware = false;
        CancelInvoke("GetObjectInView");
        health -= _damage;
        if (health < 1)
        {
            Die(force, true, _flipMe);
        }
    }

    /// <summary>
    /// Runs every second. Shooters aim inside 20 units, and police aim inside 30 units when the
    /// player is in a car; farther away, or otherwise, they chase. Aggressive civilians never aim:
    /// in range, they only get the new destination.
    /// </summary>
    void SetPoliceTarget()
    {
        if ((IsPolice || policeHits) && nav.enabled)
        {
            nav.SetDestination(GameManager.Instance.player.transform.position);
            if (IsShooter)
            {
                if (hitPlayer)
                {
                    StopHitting();
                }
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 20)
                {
                    if (IsPolice)
                    {
                        AimAtPlayer();
                    }
                }
                else
                {
                    Chase();
                }
            }
            else if(GameManager.Instance.InTheCar)
            {
                if (hitPlayer)
                {
                    StopHitting();
                }
                if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) < 30)
                {
                    if (IsPolice)
                    {
                        AimAtPlayer();
                    }
                }
                else
                {
                    Chase();
                }
            }
            else
            {
                Chase();
            }
        }
    }

    void Chase()
    {
        // Acts only on a stopped agent, so repeated calls while already chasing change nothing.
        if (nav.isStopped)
        {
            StopAgent(false);
            animator.SetBool("Stand", false);
            if (IsPolice)
            {
                bat.SetActive(true);
                pistol.SetActive(false);
            }
        }
    }

    void AimAtPlayer()
    {
        // Stops the agent and swaps bat for pistol once; later calls only refresh the facing.
        if (!nav.isStopped)
        {
            StopAgent(true);
            animator.SetBool("Stand", true);
            bat.SetActive(false);
            pistol.SetActive(true);
        }
        // Pitch and roll are zeroed so the character turns only around the vertical axis.
        faceTarget = Quaternion.LookRotation(GameManager.Instance.player.transform.position - transform.position).eulerAngles;
        faceTarget.x = 0.0f;
        faceTarget.z = 0.0f;
    }

    private void Update()
    {
        if (IsPolice && nav.isActiveAndEnabled && nav.isStopped)
        {
            // At 60 fps the factor is about 0.13, so each frame closes roughly an eighth of the
            // remaining turn.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(faceTarget), Time.deltaTime * 8.0f);
        }
    }

    void RandomiseMe()
    {
        // The integer Range excludes Length, so each index is valid; each array needs at least one
        // element.
        Headwear[Random.Range(0, Headwear.Length)].SetActive(true);
        Eyewear[Random.Range(0, Eyewear.Length)].SetActive(true);
        Moustaches[Random.Range(0, Moustaches.Length)].SetActive(true);
        Beards[Random.Range(0, Beards.Length)].SetActive(true);
    }

    /// <summary>
    /// Runs before Start on first activation and again on every re-enable. It resets speed and pose
    /// and counts civilians in ActivePeopleCount, which OnDisable decrements.
    /// </summary>
    private void OnEnable()
    {
        if (!IsPolice)
        {
            nav.speed = walkSpeed;

            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0;
                nav.enabled = false;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0;
                nav.enabled = false;
            }
            else if (danceId > 0)
            {
                // Values 1 to 4 pick that dance, and 5 or more pick a random dance from 1 to 4.
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    animator.SetInteger("Dance", Random.Range(1, 5));
                }
                walkSpeed = 0;
            }
            else
            {
                Walk();
            }
            if (AIManager.Instance)
                AIManager.Instance.ActivePeopleCount++;
        }
    }
    /// <summary>
    /// Fighters stop and play the hit animation; a moving civilian tumbles, and a standing one does
    /// nothing.
    /// </summary>
    public void StartHitting()
    {
        if (policeHits)
        {
            StopAgent(true);
            animator.SetBool("HitPlayer", true);
            hitPlayer = true;
        }
        else if (nav.speed > 0 && !policeHits)
        {
            Tumble();
        }
    }

    void BecomeAggressive()
    {
        policeHits = true;
        hitTrigger.SetActive(true);
        animator.SetTrigger("Fight");
        nav.speed = runSpeed;
        // -1 sets every area bit, so the agent may path across all NavMesh areas while chasing.
        nav.areaMask = -1;
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shockSound);
        // Switches from wandering to pursuit, checked every second starting now.
        InvokeRepeating("SetPoliceTarget", 0, 1f);
        CancelInvoke("SetRandomTarget");
    }

    private void OnTriggerEnter(Collider other)
    {
        // Expects the car collider's parent to carry the car's Rigidbody and any FollowAI; police
        // ignore cars slower than 2 units per second.
        if (other.gameObject.tag == "Car")
        {
            Vector3 otherVelocity;
            if (IsPolice)
            {
                otherVelocity = other.transform.parent.GetComponent<Rigidbody>().velocity;
                if (otherVelocity.magnitude < 2f)
                {
                    return;
                }
            }
            FollowAI follow=null;
            if (other.transform.parent.GetComponent<FollowAI>()!=null)
            {
                follow = other.transform.parent.GetComponent<FollowAI>();
            }
            bool byPlayer=false;
            if (follow==null)
            {
                if (GameManager.Instance.carToDrive != null && GameManager.Instance.carToDrive.gameObject == other.transform.parent.gameObject)
                {
                    byPlayer = true;
                }
            }
            else
            {
                byPlayer = !follow.enabled;
            }
            // byPlayer is true when the car is the player's carToDrive and has no FollowAI, or when its
            // FollowAI is disabled. It reaches Die as _flipMe, which gates the wanted level and
            // the action message.
            Die(Vector3.zero, byPlayer, false);
            AudioManager.Instance.PlayRandomCarAHit();
        }
    }
    void Start()
    {
        nav.speed = walkSpeed;
        if (IsPolice)
        {
            policeHits = true;
            InvokeRepeating("SetPoliceTarget", 0, 1f);
        }
        else
        {
            if (!IsShopkeeper)
            {
                // Runs every 0.1 s, but a new target is chosen only when the agent is within 1
                // unit of its current one.
                InvokeRepeating("SetRandomTarget", 0, 0.1f);
            }
            if (UseMobile)
            {
                animator.SetTrigger("UseMobile");
                walkSpeed = 0;
            }
            else if (SitNAim)
            {
                animator.SetTrigger("SitNAim");
                walkSpeed = 0;
            }
            else if (Angry)
            {
                animator.SetTrigger("Angry");
                walkSpeed = 0;
            }
            else if (danceId > 0)
            {
                if (danceId < 5)
                {
                    animator.SetInteger("Dance", danceId);
                }
                else
                {
                    animator.SetInteger("Dance", Random.Range(1, 5));
                }
                walkSpeed = 0;
            }
            else
            {
                Walk();
            }
        }
        // Bones stay kinematic and collision-free until Die turns the ragdoll on.
        SetRagDoll(false);

        if (Randomise)
        {
            RandomiseMe();
        }
        if (IsIdle || IsShopkeeper || IsPolice)
        {
            isAware = false;
        }
        if (isAware)
        {
            // Player scans begin after 5 s and repeat every second until damage or death cancels
            // them.
            InvokeRepeating("GetObjectInView", 5f, 1f);
        }
        // The agent is enabled 0.2 s after Start. Until then SetTarget, SetRandomTarget and
        // SetPoliceTarget do nothing because of their enabled checks.
        Invoke("EnableAgent", 0.2f);
    }

    /// <summary>
    /// Returns whether the character was already running before this call, for example true when
    /// nav.speed already equals runSpeed of 7; after the first hit it returns false and does
    /// nothing.
    /// </summary>
    public bool GetScared()
    {
        bool isRunning = false;
        if (health == 100)
        {
            isRunning = nav.speed == runSpeed;
            Run();
            setScream();
        }
        return isRunning;
    }

    /// <summary>
    /// True makes the bones physical and colliding, and false freezes them for animation.
    /// </summary>
    void SetRagDoll(bool _state)
    {
        foreach (Rigidbody item in bodies)
        {
            item.isKinematic = !_state;
            item.detectCollisions = _state;
        }
    }

    public void HitPlayer()
    {
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.punch);
    }

    /// <summary>
    /// Deals damage and plays the slap only while hitPlayer is set by StartHitting.
    /// </summary>
    public void ApplyDamage()
    {
        if (hitPlayer)
        {
            GameManager.Instance.player.TakeDamage(damage);
			AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.slap);
        }
    }

    void Walk()
    {
        // A zero walkSpeed set by a pose or dance keeps the idle animation, and style 1 keeps the
        // speed already on the agent.
        if (walkSpeed != 0)
        {
            // walkStyle is 1, 2 or 3. Styles 2 and 3 walk at 2.5, and style 2 also plays the happy song.
            int walkStyle = Random.Range(1, 4);
            animator.SetInteger("Walk", walkStyle);
            if (walkStyle == 2)
            {
                nav.speed = 2.5f;
                audioSource.clip = AudioManager.Instance.happySong;
                audioSource.Play();
            }
            else if (walkStyle == 3)
            {
                nav.speed = 2.5f;
            }
        }

    }

    public void Tumble()
    {
        animator.SetTrigger("Tumble");
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(AudioManager.Instance.GetRandomFromArray(AudioManager.Instance.fearSounds));
        }


    }

    /// <summary>
    /// 1 stops the agent, and any other value resumes it.
    /// </summary>
    public void StopAgentAnim(int stop)
    {
        if (stop == 1)
        {
            nav.isStopped = true;
            Debug.Log("stop");
        }
        else
        {
            nav.isStopped = false;
            Debug.Log("start");
        }
        Debug.Log(stop);

    }

    void OnDisable()
    {
        if (!IsPolice)
        {
            AIManager.Instance.ActivePeopleCount--;
        }
    }

    /// <summary>
    /// Removes the transform from the AIManager list for its role; police and ordinary pedestrians
    /// go through the alivePeople branch.
    /// </summary>
    void GetRidOfMe()
    {
        if (IsIdle)
        {
            AIManager.Instance.idlePeople.Remove(transform);
        }
        else if (IsShopkeeper)
        {
            AIManager.Instance.shopPeople.Remove(transform);
        }
        else
        {
            AIManager.Instance.alivePeople.Remove(transform);
        }
    }

    /// <summary>
    /// A live civilian gets both rig and animator toggled, while police keep their animator; a dead
    /// body only shows or hides its rig.
    /// </summary>
    public void Optimize(bool _optimize)
    {
        if (isLive)
        {
            rig.SetActive(_optimize);
            if (!IsPolice)
            {
                animator.enabled = _optimize;
            }
        }
        else
        {
            rig.SetActive(_optimize);
        }
    }

    void Shoot()
    {
        // Range(0, 4) excludes 4, so a shot deals 0 to 3 damage; DeMuzzle hides the flash 0.1 s
        // later.
        GameManager.Instance.player.TakeDamage(Random.Range(0, 4));
        AudioManager.Instance.PlayGlobalAudio(AudioManager.Instance.shoot);
        muzzle.SetActive(true);
        Invoke("DeMuzzle", 0.1f);
    }

    public void StopHitting()
    {
        if (policeHits)
        {
            StopAgent(false);
            animator.SetBool("HitPlayer", false);
            hitPlayer = false;
        }
    }

    void DeMuzzle()
    {
        muzzle.SetActive(false);
    }

    void SetRandomTarget()
    {
        if (nav.isActiveAndEnabled && atTarget())
        {
            SetTarget(AIManager.Instance.GetRandomTarget().position);
        }
    }

    public void GetObjectInView()
    {
        int scanDistance = 15;
        // The ray starts 1.5 units up and reaches 15 units straight ahead, and it is cast only
        // while the player is within that distance.
        if (GameManager.Instance.DistanceFromPlayer(transform.position) < scanDistance)
        {
            Vector3 origin = transform.position + Vector3.up * 1.5f;
            RaycastHit hit;
            if (Physics.Raycast(origin, transform.forward, out hit, scanDistance))
            {
                if (hit.collider.tag == "Player")
                {
                    SetSayHi();
                }
            }
        }
    }

    bool atTarget()
    {
        return nav.remainingDistance < 1f;
    }

    /// <summary>
    /// The order matters: the animator, agent and capsule are switched off before the ragdoll gets
    /// its impulse. CancelInvoke stops every timer before the delayed cleanup is scheduled. _flipMe
    /// marks a player-caused death, which raises the wanted level for non-fighting civilians and
    /// shows the action message.
    /// </summary>
    public void Die(Vector3 force, bool _flipMe, bool _crushedToDeath)
    {
        if (isLive)
        {
            isLive = false;
            animator.enabled = false;
            nav.enabled = false;
            col.enabled = false;
            if (hitTrigger != null)
            {
                hitTrigger.SetActive(false);
            }
            SetRagDoll(true);
            rig.SetActive(true);
            // Car deaths pass Vector3.zero, so only weapon hits push the body.
            bodies[0].AddForce(force, ForceMode.Impulse);
            CancelInvoke();
            Invoke("EnableDestroy", 10f);
            setScream();
            if (IsPolice)
            {
                policeTrigger.gameObject.SetActive(false);
                AIManager.Instance.SubtractPolice();
            }
            else if (_flipMe && !policeHits)
            {

                GameManager.Instance.WantedLevelUp();
            }
            // Cash spawns one unit above the body for every death, police included.
            GameManager.Instance.SpawnCash(transform.position + Vector3.up);
            if (_flipMe)
            {
                UIManager.Instance.ShowActionMessage(_crushedToDeath);
            }
            GetRidOfMe();
        }
    }

    /// <summary>
    /// Ten seconds after death, this flags the body and has the child Culler check it every 3 s,
    /// starting after 3 s.
    /// </summary>
    void EnableDestroy()
    {
        DestroyItself = true;
        GetComponentInChildren<Culler>().InvokeRepeating("CheckNDestroy", 3f, 3f);
    }

    public void StopAgent(bool stop)
    {
        if (stop)
        {
            // Both branches set nav.isStopped to the argument.
            nav.isStopped = stop;
        }
        else
        {
            nav.isStopped = stop;
        }
    }

    /// <summary>
    /// Chase shows the bat and AimAtPlayer the pistol; Shoot shows the muzzle flash and DeMuzzle
    /// hides it.
    /// </summary>
    public GameObject bat;
    public GameObject pistol;
    public GameObject muzzle;
}
