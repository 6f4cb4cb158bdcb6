/*
 * Drives the scene's pedestrians through the xUnit GameTest harness. Each test finds scene objects
 * by name, triggers collisions through Program.Press or calls ManAI methods directly, and advances
 * time with Wait. It then checks Animator parameters, NavMeshAgent state, played audio clips and
 * the AIManager lists. The Panicked helper reads any Animator bool, so it serves for greetings and
 * tumbles as well as panic reactions. The tests rely on the scene's starting layout, such as the
 * people named Person1 to Person3 and a player standing near them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PeopleTests : GameTest
{
    /// <summary>
    /// Returns the named bool parameter of the man's Animator; the name is reused for non-panic
    /// parameters such as "Hi", "Tumble" and "HitPlayer".
    /// </summary>
    static bool Panicked(ManAI man, string trigger)
    {
        return man.GetComponent<Animator>().GetBool(trigger);
    }

    [Fact]
    public void PeopleDressWalkDanceAndGreet()
    {
        ManAI walker = Find<ManAI>("Person2");
        // The walker's NavMeshAgent destination must equal the position of one of the AIManager
        // targets.
        Assert.Contains(AIManager.Instance.targets, t => t.position.Equals(walker.GetComponent<NavMeshAgent>().destination));
        Assert.InRange(walker.GetComponent<Animator>().GetInteger("Walk"), 1, 3);
        Assert.Equal(2, Find<Animator>("Person3").GetInteger("Dance"));
        Assert.Equal(0, Find<NavMeshAgent>("Person3").speed);
        Assert.True(walker.Headwear[0].activeSelf);
        Assert.Equal(3, AIManager.Instance.ActivePeopleCount);
        // The first ragdoll body stays kinematic while the person is alive; the run-over test
        // checks that death turns this off.
        Assert.True(walker.bodies[0].isKinematic);

        // After Wait(4.5f), Person1 is expected to have greeted, with "Hi" set and the "hiThere"
        // clip played, while the walker has not.
        Wait(4.5f);
        Assert.True(Panicked(Find<ManAI>("Person1"), "Hi"));
        Assert.Contains(Find<ManAI>("Person1").GetComponent<AudioSource>().played, c => c.name == "hiThere");
        Assert.False(Panicked(walker, "Hi"));
    }

    [Fact]
    public void PersonRunOverIsKilledAndTakenAway()
    {
        ManAI man = Find<ManAI>("Person1");
        // One body-trigger contact is enough to kill: it raises the wanted level to 1, shows
        // "Killed!", plays a "carHit" clip, removes the man from alivePeople, releases the ragdoll
        // and disables the agent.
        Program.Press("Person1.OnTriggerEnter:Body");
        Assert.Equal(1, Game.wantedLevel);
        Assert.Equal("Killed!", UIManager.Instance.actionMessageText.text);
        Assert.Contains(Heard(), c => c.StartsWith("carHit"));
        Assert.DoesNotContain(man.transform, AIManager.Instance.alivePeople);
        Assert.False(man.bodies[0].isKinematic);
        Assert.False(man.GetComponent<NavMeshAgent>().enabled);
        Wait(0.1f);
        // The dropped cash appears after a short wait, at (-3, 1, 0) in this scene.
        Assert.Equal(new Vector3(-3, 1, 0), Find("Cash(Clone)").transform.position);

        // Further damage to the corpse must not raise the wanted level a second time.
        man.TakeDamage(100, Vector3.zero, false);
        Assert.Equal(1, Game.wantedLevel);
        Wait(13.5f, 0.5f);
        // After Wait(13.5f, 0.5f) the man is flagged for removal but still exists while the player
        // is near. Only after the player moves to x = 100 and another wait is the object
        // destroyed, dropping ActivePeopleCount from 3 to 2.
        Assert.True(man.DestroyItself);
        Assert.True(man);
        Game.player.transform.position = new Vector3(100, 1, 0);
        Wait(3, 0.5f);
        Assert.False(man);
        Assert.Equal(2, AIManager.Instance.ActivePeopleCount);
    }

    [Fact]
    public void OnlyTheFirstHitPanicsIntoDuckRunOrFight()
    {
        // Twenty copies of Person2 give enough draws that each of the three reactions is expected
        // to appear at least once.
        ManAI[] people = Enumerable.Range(0, 20).Select(i => Object.Instantiate(Find<ManAI>("Person2"))).ToArray();
        Wait(0.5f);
        foreach (ManAI man in people)
        {
            man.TakeDamage(10, Vector3.zero, false);
        }
        ManAI[] ducked = people.Where(m => Panicked(m, "Duck")).ToArray();
        ManAI[] ran = people.Where(m => Panicked(m, "Run1") || Panicked(m, "Run2")).ToArray();
        ManAI[] fought = people.Where(m => Panicked(m, "Fight")).ToArray();
        // The three group sizes must add up to 20, one reaction per man.
        Assert.Equal(20, ducked.Length + ran.Length + fought.Length);
        Assert.NotEmpty(ducked);
        Assert.NotEmpty(ran);
        Assert.NotEmpty(fought);
        Assert.All(ducked, m => Assert.Equal(0, m.GetComponent<NavMeshAgent>().speed));
        Assert.All(ran, m => Assert.Equal(m.runSpeed, m.GetComponent<NavMeshAgent>().speed));
        Assert.All(fought, m => Assert.True(m.hitTrigger.activeSelf));
        // An areaMask of -1 is NavMesh.AllAreas, so fighters may path over every area.
        Assert.All(fought, m => Assert.Equal(-1, m.GetComponent<NavMeshAgent>().areaMask));

        Program.Press("HitTrigger.OnTriggerEnter:Player");
        // Exactly one fighter is expected to react to the player entering a HitTrigger, and that
        // fighter's agent is stopped.
        ManAI fighter = fought.Single(m => Panicked(m, "HitPlayer"));
        Assert.True(fighter.GetComponent<NavMeshAgent>().isStopped);

        ducked[0].TakeDamage(10, Vector3.zero, false);
        // A second hit on a man who already ducked must not switch him to running or fighting.
        Assert.False(Panicked(ducked[0], "Run1") || Panicked(ducked[0], "Run2") || Panicked(ducked[0], "Fight"));
        fought[0].TakeDamage(100, Vector3.zero, false);
        // Killing a fighter leaves the wanted level at 0, while killing a runner raises it to 1.
        Assert.Equal(0, Game.wantedLevel);
        ran[0].TakeDamage(100, Vector3.zero, false);
        Assert.Equal(1, Game.wantedLevel);
    }

    [Fact]
    public void CarsKillBystandersButPoliceOnlyWhenFast()
    {
        Game.WantedLevelUp();
        Wait(0.5f);
        ManAI police = Find<ManAI>("Police(Clone)");
        // The first contact happens with DriveCar at rest and leaves the officer at full health.
        // Only after its velocity is set to 5 on z does the same contact kill, disable the
        // Animator, lower policeCount to 1 and remove the PoliceTrigger child.
        Program.Press("Police(Clone).OnTriggerEnter:Body");
        Assert.True(police.health == 100 && police.GetComponent<Animator>().enabled);
        Find<Rigidbody>("DriveCar").velocity = new Vector3(0, 0, 5);
        Program.Press("Police(Clone).OnTriggerEnter:Body");
        Assert.False(police.GetComponent<Animator>().enabled);
        Assert.Equal(1, AIManager.Instance.policeCount);
        Assert.False(police.GetComponentInChildren<PoliceTrigger>());

        // With a FollowAI component added, DriveCar still kills the bystander Person2 on contact,
        // and the wanted level stays at 1.
        Find("DriveCar").AddComponent<FollowAI>();
        Program.Press("Person2.OnTriggerEnter:Body");
        Assert.False(Find<Animator>("Person2").enabled);
        Assert.Equal(1, Game.wantedLevel);
    }

    [Fact]
    public void UpkeepCalls()
    {
        ManAI man = Find<ManAI>("Person2");
        // Optimize(false) switches off the rig and the Animator; Optimize(true) switches both back
        // on.
        man.Optimize(false);
        Assert.False(man.rig.activeSelf);
        Assert.False(man.GetComponent<Animator>().enabled);
        man.Optimize(true);
        Assert.True(man.rig.activeSelf && man.GetComponent<Animator>().enabled);
        man.StopAgentAnim(1);
        Assert.True(man.GetComponent<NavMeshAgent>().isStopped);
        Assert.Contains("stop", log.ToString());
        man.StopAgent(false);
        Assert.False(man.GetComponent<NavMeshAgent>().isStopped);
        man.Tumble();
        Assert.True(Panicked(man, "Tumble"));
        Assert.Contains(man.GetComponent<AudioSource>().played, c => c.name.StartsWith("fear"));

        // Person2 is moved to x = 200 between entering and leaving the car. On leaving, that far
        // man is optimized away, while Person1, still near, keeps its rig.
        Game.EnterOrExitCar();
        Game.CarPanYes();
        man.transform.position = new Vector3(200, 0, 0);
        Game.EnterOrExitCar();
        Assert.False(man.rig.activeSelf);
        Assert.True(Find<ManAI>("Person1").rig.activeSelf);
    }

    [Fact]
    public void ScaringCountsOnlyPeopleNotYetRunning()
    {
        // The first scare without the flag sets Person1's agent speed to 7 and plays no run music.
        Game.ScarePeople(Game.player.transform.position, false);
        Assert.DoesNotContain("runMusic", Heard());
        Assert.Equal(7, Find<NavMeshAgent>("Person1").speed);
        // With the agents already running, the flagged scare finds nobody new and stays silent.
        // Once Person2's speed is dropped to 1, it counts as not yet running, so the next flagged
        // scare plays "runMusic" once and Person2 screams.
        Game.ScarePeople(Game.player.transform.position, true);
        Assert.DoesNotContain("runMusic", Heard());
        Find<NavMeshAgent>("Person2").speed = 1;
        Game.ScarePeople(Game.player.transform.position, true);
        Assert.Single(Heard(), "runMusic");
        Assert.Contains(Find<AudioSource>("Person2").played, c => c.name.StartsWith("scream"));
    }

    [Fact]
    public void CashDropsAndDespawns()
    {
        Game.SpawnCash(new Vector3(1, 2, 3));
        Wait(0.1f);
        Rigidbody cash = Find<Rigidbody>("Cash(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), cash.transform.position);
        // The cash is thrown upward at 4 or 6 and sideways within ±2.2, and it is gone after
        // Wait(40, 0.5f).
        Assert.Contains(cash.velocity.y, new[] { 4f, 6f });
        Assert.InRange(cash.velocity.x, -2.2f, 2.2f);
        Wait(40, 0.5f);
        Assert.False(cash);
    }

    [Fact]
    public void NavCheckLogsWhetherTheAgentIsOnTheMesh()
    {
        Find("Person2").AddComponent<NavMeshCheck>();
        Wait(0.1f);
        // On Person2 the check's last log line ends with "True"; after adding it to Crate, the log
        // is expected to contain "NullReferenceException".
        Assert.EndsWith("True", log.ToString().Trim());
        Find("Crate").AddComponent<NavMeshCheck>();
        Wait(0.1f);
        Assert.Contains("NullReferenceException", log.ToString());
    }
}
