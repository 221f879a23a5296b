/*
 * Exercises enemy and boss behaviours by building small scenes in code, stepping the engine and
 * asserting on positions, hit points, active flags, animator states and the hero's full hearts.
 * Sphere and Enemy build the pieces several tests reuse. TakeAll collects spawned clones by name
 * and renames them, so each call sees only clones spawned since the previous one. Boss fills the
 * borders, hands and bar fields that the boss tests and AssertBorders read, so it must run before
 * those are used. Movement asserts imply each step advances 0.02 s of game time: at speed 5, ten
 * steps move a fly one unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;
using static Build;

public class EnemyTests : World
{
    /// <summary>
    /// Builds a buff sphere at (x, 0) with its own Light2D, optionally parented. Its layerMask
    /// holds only the enemy layer bit, so it acts on enemies alone, and lightCoeff 3 is what the
    /// heal test expects as the light's outer radius.
    /// </summary>
    static EnemyBuff Sphere(float x, Transform parent = null)
    {
        GameObject sphere = Obj("Sphere", x, 0, parent);
        return Add<EnemyBuff>(sphere, "sizeCoeff", 0.5f, "layerMask", 1 << Scenes.EnemyLayer, "DestroyTime", 2, "light", sphere.AddComponent<Light2D>(), "lightCoeff", 3);
    }

    /// <summary>
    /// Builds an enemy box at (x, 0) on the enemy layer, tagged Enemy, starting at hp points. It
    /// carries its own SpriteRenderer, which the damage test reads for the red flash.
    /// </summary>
    static EnemyHealth Enemy(float x, int hp)
    {
        GameObject enemy = Box("Enemy", x, 0, Scenes.EnemyLayer, "Enemy");
        return Add<EnemyHealth>(enemy, "hp", hp, "Self", enemy, "renderer", enemy.AddComponent<SpriteRenderer>());
    }

    // Every object of that name, renamed as it is taken.
    static List<Vector3> TakeAll(string name)
    {
        List<Vector3> found = new List<Vector3>();
        // GameObject.Find returns an active object of that name, so renaming each hit is what lets
        // the loop move on. Without the rename the loop would never end, and later calls would
        // count the same objects again.
        for (GameObject go; (go = GameObject.Find(name)) != null; go.name = "taken")
        {
            found.Add(go.transform.position);
        }
        return found;
    }

    /// <summary>
    /// One hit takes hp from 3 to 2 and flashes red until 25 steps later. A lethal hit then
    /// replaces the enemy at (2, 0) with its remains and effect, and lets go of both children.
    /// </summary>
    [Fact]
    public void EnemyFlashesRedAndDiesIntoItsRemainsFreeingSpineAndSphere()
    {
        EnemyHealth enemy = Enemy(2, 3);
        // The sphere is made a child of the enemy so the test can check that death unparents it.
        Set(enemy, "DiePrefab", Prefab("Remains"), "dieEffect", Prefab("DieEffect"), "Red", Color.red, "Normal", Color.white, "headeche", true, "sphere", Sphere(9, enemy.transform).gameObject);
        GameObject spine = Box("Spine", 2, 0);
        spine.transform.parent = enemy.transform;
        // The spine starts as a frozen trigger inside the enemy; the asserts after death check
        // that each of these settings is undone.
        spine.GetComponent<BoxCollider2D>().isTrigger = true;
        Rigidbody2D spineBody = spine.AddComponent<Rigidbody2D>();
        spineBody.freezeRotation = true;
        spineBody.constraints = RigidbodyConstraints2D.FreezeAll;
        enemy.spine = spine;
        // One step first, so the components have started before damage arrives.
        Engine.Step();
        enemy.TakeDamage(1);
        Assert.Equal(2, enemy.hp);
        SpriteRenderer renderer = enemy.GetComponent<SpriteRenderer>();
        Assert.True(renderer.color == Color.red);
        Engine.Step(25);
        Assert.True(renderer.color == Color.white);
        Assert.Equal(2, enemy.hp);
        // fullHeal brings hp back to 3, the value the enemy started with, not just the point lost.
        enemy.fullHeal();
        Assert.Equal(3, enemy.hp);

        // Three damage against hp 3 is lethal, and the enemy is gone one step later.
        enemy.TakeDamage(3);
        Engine.Step();
        // Unity's overloaded == reports a destroyed object as null, which is how destruction is
        // checked throughout.
        Assert.True(enemy == null);
        Assert.True(GameObject.Find("Remains(Clone)").transform.position == new Vector3(2, 0, 0));
        Assert.True(GameObject.Find("DieEffect(Clone)").transform.position == new Vector3(2, 0, 0));
        // The spine stays in the scene but is unparented and freed: rotation unfrozen, no
        // constraints and no longer a trigger.
        Assert.Null(spine.transform.parent);
        Assert.False(spineBody.freezeRotation);
        Assert.Equal(RigidbodyConstraints2D.None, spineBody.constraints);
        Assert.False(spine.GetComponent<BoxCollider2D>().isTrigger);
        // The sphere outlives the enemy, detached, and is destroyed within 30 further steps.
        GameObject sphere = GameObject.Find("Sphere");
        Assert.Null(sphere.transform.parent);
        Engine.Step(30);
        Assert.True(sphere == null);
    }

    /// <summary>
    /// The sphere at x 0 heals the enemy 1.5 units away back to its full 5, but not the one 3 units
    /// away. It then shrinks away once destroySphere is called.
    /// </summary>
    [Fact]
    public void BuffSphereHealsEnemiesInItsRadiusAndShrinksAway()
    {
        EnemyBuff sphere = Sphere(0);
        EnemyHealth inside = Enemy(1.5f, 5);
        EnemyHealth outside = Enemy(3, 5);
        // The first step lets every component start; lowering hp only afterwards makes the next
        // step's heal observable.
        Engine.Step();
        inside.hp = 1;
        outside.hp = 1;
        Engine.Step();
        Assert.Equal(5, inside.hp);
        Assert.Equal(1, outside.hp);
        // The light's outer radius is expected to equal lightCoeff 3.
        Assert.Equal(3, sphere.GetComponent<Light2D>().pointLightOuterRadius);

        sphere.destroySphere();
        Engine.Step(10);
        // Ten steps after destroySphere the scale is down to 0.6, and the sphere is destroyed
        // within twenty more.
        Assert.Equal(0.6f, sphere.transform.localScale.x, 3);
        Engine.Step(20);
        Assert.True(sphere == null);
    }

    /// <summary>
    /// The chaser, left at its default logic, moves toward the hero. The guard, switched to enemy
    /// logic, heads for its pose at (0, 0.5) and stings, costing the hero one heart.
    /// </summary>
    [Fact]
    public void PapaFlyClosesOnTheHeroOrPatrolsToItsPoseAndStings()
    {
        Scenes.Game();
        Transform chaser = Add<PapaFly>(Obj("Chaser", 5, 0.5f), "speed", 5).transform;
        PapaFly guard = Add<PapaFly>(Obj("Guard", 0, 3), "speed", 5, "poses", new[] { Obj("Pose", 0, 0.5f).transform },
            "damage", 1, "attackSize", new Vector2(1, 1), "mask", 1 << Scenes.PlayerLayer);
        guard.logic = PapaFly.Logic.enemy;
        // At speed 5, ten steps move each fly one unit: the chaser from x 5 to 4 and the guard
        // from y 3 to 2. No heart is lost yet.
        Engine.Step(10);
        Assert.Equal(4, chaser.position.x, 3);
        Assert.Equal(2, guard.transform.position.y, 3);
        Assert.Equal(3, Scenes.FullHearts());
        // Thirty more steps put the guard exactly on its pose, and by then it has stung once.
        Engine.Step(30);
        Assert.True(guard.transform.position == new Vector3(0, 0.5f, 0));
        Assert.Equal(2, Scenes.FullHearts());
    }

    /// <summary>
    /// Tiers 0, 1 and 2 pick from BossesFirstTier, BossesSexondTier and BossesThirdTier. Each
    /// spawner places exactly one boss, at its own position.
    /// </summary>
    [Fact]
    public void BossSpawnerPlacesABossOfItsTier()
    {
        RoomFabs fabs = ScriptableObject.CreateInstance<RoomFabs>();
        fabs.BossesFirstTier = new[] { Prefab("FirstBoss") };
        fabs.BossesSexondTier = new[] { Prefab("SecondBoss") };
        fabs.BossesThirdTier = new[] { Prefab("ThirdBoss") };
        Add<BossSpawner>(Obj("First", 1, 2), "Tier", 0).bosses = fabs;
        Add<BossSpawner>(Obj("Second", 5, 2), "Tier", 1).bosses = fabs;
        Add<BossSpawner>(Obj("Third", 9, 2), "Tier", 2).bosses = fabs;
        Engine.Step();
        Assert.Equal(new[] { new Vector3(1, 2, 0) }, TakeAll("FirstBoss(Clone)"));
        Assert.Equal(new[] { new Vector3(5, 2, 0) }, TakeAll("SecondBoss(Clone)"));
        Assert.Equal(new[] { new Vector3(9, 2, 0) }, TakeAll("ThirdBoss(Clone)"));
    }

    /// <summary>
    /// xUnit makes a new instance for every test, so these fields set by Boss never carry over
    /// between tests.
    /// </summary>
    GameObject[] borders;
    GameObject[] hands;
    Image bar;

    /// <summary>
    /// Builds a boss at (x, 0.5) with hp 100 and stage thresholds 75, 50 and 25. Turret poses sit
    /// at x ± 3 and rocket poses at x ± 1, with the counter at (x, 2); these are where the attack
    /// test expects each spawn.
    /// </summary>
    OmegaBoss Boss(float x)
    {
        // The borders and the bar are never handed to the boss, so its code can only reach them
        // through these tags.
        borders = new[] { Obj("Full"), Obj("Second"), Obj("Third") };
        borders[0].tag = "BossBarTvBossfull";
        borders[1].tag = "BossBarTvBoss2";
        borders[2].tag = "BossBarTvBoss3";
        bar = Obj("Bar").AddComponent<Image>();
        bar.tag = "BossBarFieldTvBoss";
        GameObject boss = Obj("Boss", x, 0.5f);
        boss.AddComponent<Animator>();
        // One hand sits 4 units right of the boss and the other at a fixed x of 0.5. Both start
        // inactive, as triggers carrying the hand damage component.
        hands = new[] { Box("Hand", x + 4, 0.5f), Box("Hand", 0.5f, 0.5f) };
        foreach (GameObject hand in hands)
        {
            hand.GetComponent<BoxCollider2D>().isTrigger = true;
            hand.AddComponent<HandAttakTvBossDamage>();
            hand.SetActive(false);
        }
        return Add<OmegaBoss>(boss, "BaseWaitTime", 1, "health", Add<EnemyHealth>(boss, "hp", 100), "firstStagehp", 75, "twoStageHp", 50, "threeStageHp", 25,
            "turrelAttak", Prefab("Turret"), "TurrelPoses", new[] { Obj("T0", x - 3, 3).transform, Obj("T1", x + 3, 3).transform },
            "rocket", Prefab("Rocket"), "rocketInstEffect", Prefab("RocketEffect"), "RocketSpawnPoses", new[] { Obj("R0", x - 1, 2).transform, Obj("R1", x + 1, 2).transform },
            "CounterPref", Prefab("Counter"), "CounterSpawnPos", Obj("C", x, 2).transform, "staticElectric", Obj("Static").AddComponent<AudioSource>(),
            "pointDeathZone", Obj("DeathZone", -20, 0).transform, "sizeDeathZone", new Vector2(2, 2), "playerMask", 1 << Scenes.PlayerLayer,
            "oneShotSource", boss.AddComponent<AudioSource>(), "HandAttakHits", hands, "HandAttakSource", Prefab("HandSource"),
            "HandAttackTrigger", new Vector2(3, 3), "handAttakResetStart", 2);
    }

    /// <summary>
    /// Compares the three borders' activeSelf in the order full, second, third.
    /// </summary>
    void AssertBorders(params bool[] shown)
    {
        Assert.Equal(shown, new[] { borders[0].activeSelf, borders[1].activeSelf, borders[2].activeSelf });
    }

    /// <summary>
    /// Fill is hp over 100. At 100 the fill is 1 and only the full border shows. At 60 it is 0.6
    /// and the second border shows, being below 75. At 30 the third shows, being below 50. At 10,
    /// below 25, all three show.
    /// </summary>
    [Fact]
    public void BossBarFollowsHpAndShowsTheBorderOfItsStage()
    {
        Scenes.Game();
        EnemyHealth health = Boss(10).GetComponent<EnemyHealth>();
        Engine.Step();
        Assert.Equal(1, bar.fillAmount);
        AssertBorders(true, false, false);
        health.hp = 60;
        Engine.Step();
        Assert.Equal(0.6f, bar.fillAmount, 3);
        AssertBorders(false, true, false);
        health.hp = 30;
        Engine.Step();
        AssertBorders(false, false, true);
        health.hp = 10;
        Engine.Step();
        AssertBorders(true, true, true);
    }

    [Fact]
    public void BossAttacksWithTurretsRocketsOrACounterThatHurtsBack()
    {
        Scenes.Game();
        OmegaBoss boss = Boss(10);
        EnemyHealth health = boss.GetComponent<EnemyHealth>();
        Animator animator = boss.GetComponent<Animator>();
        HashSet<string> seen = new HashSet<string>();
        // Each cycle clears old clones, zeroes WaitTime to force the next attack and steps once.
        // It runs at most 60 cycles, stopping once all three attack states have been seen.
        for (int cycle = 0; cycle < 60 && seen.Count < 3; cycle++)
        {
            foreach (string clone in new[] { "Turret(Clone)", "Rocket(Clone)", "RocketEffect(Clone)" })
            {
                // Clearing leftovers first means the TakeAll checks below only count clones from
                // this cycle's attack.
                TakeAll(clone);
            }
            Set(boss, "WaitTime", 0f);
            Engine.Step();
            // seen.Add returns false for a state already checked, so each attack's assertions run
            // only on its first appearance.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Turrel") && seen.Add("Turrel"))
            {
                // Turrets land on TurrelPoses at 10 ± 3, y 3.
                Assert.Equal(new[] { new Vector3(7, 3, 0), new Vector3(13, 3, 0) }, TakeAll("Turret(Clone)"));
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsName("handRocket") && seen.Add("handRocket"))
            {
                // Rockets land on RocketSpawnPoses at 10 ± 1, y 2, with one effect each.
                Assert.Equal(new[] { new Vector3(9, 2, 0), new Vector3(11, 2, 0) }, TakeAll("Rocket(Clone)"));
                Assert.Equal(2, TakeAll("RocketEffect(Clone)").Count);
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsName("counter") && seen.Add("counter"))
            {
                // The counter appears exactly on the 50th step, at CounterSpawnPos (10, 2), with
                // the static sound playing.
                Engine.Step(49);
                Assert.Null(GameObject.Find("Counter(Clone)"));
                Engine.Step();
                Assert.True(GameObject.Find("Counter(Clone)").transform.position == new Vector3(10, 2, 0));
                Assert.True(Find<AudioSource>("Static").isPlaying);
                // Hitting the boss during the counter takes hp from 100 to 90. It reads 140 one
                // step later and 100 the step after, and the hero loses a heart.
                health.hp -= 10;
                Engine.Step();
                Assert.Equal(140, health.hp);
                Engine.Step();
                Assert.Equal(100, health.hp);
                Assert.Equal(2, Scenes.FullHearts());
            }
        }
        Assert.Equal(3, seen.Count);
        // From Idle the boss stays put for at least 45 steps and leaves within 55. This brackets
        // BaseWaitTime 1 at 0.02 s a step.
        animator.Play("Idle");
        Engine.Step(45);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Engine.Step(10);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
    }

    /// <summary>
    /// With the boss at x 1.5 instead of 10, the hand attack state is reached within two steps and
    /// spawns its sound source.
    /// </summary>
    [Fact]
    public void BossHandAttackHurtsOnTouchAndItsDeathZoneKillsForGood()
    {
        Scenes.Game();
        OmegaBoss boss = Boss(1.5f);
        Animator animator = boss.GetComponent<Animator>();
        Engine.Step(2);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("handAttak"));
        Assert.NotNull(GameObject.Find("HandSource(Clone)"));
        // handAttak(0) leaves the hand at x 5.5 off, while handAttak(1) turns on the hand at x
        // 0.5. Touching that hand leaves the hero one full heart two steps later.
        boss.handAttak(0);
        boss.handAttak(1);
        Assert.False(hands[0].activeSelf);
        Assert.True(hands[1].activeSelf);
        Engine.Step(2);
        Assert.Equal(1, Scenes.FullHearts());
        boss.offHandAttak();
        // Find only returns active objects, so null means offHandAttak switched both hands off.
        Assert.Null(GameObject.Find("Hand"));

        // Moving the death zone from x -20 to (0, 0.5) empties every heart in one step, plays
        // KillPlayer and starts the one-shot sound.
        Transform deathZone = GameObject.Find("DeathZone").transform;
        deathZone.position = new Vector3(0, 0.5f, 0);
        Engine.Step();
        Assert.Equal(0, Scenes.FullHearts());
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("KillPlayer"));
        Assert.True(boss.GetComponent<AudioSource>().isPlaying);
        // Even with the zone moved away, WaitTime zeroed and 60 steps run, the boss stays in Idle
        // after the kill.
        deathZone.position = new Vector3(-20, 0, 0);
        animator.Play("Idle");
        Set(boss, "WaitTime", 0f);
        Engine.Step(60);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
    }

    /// <summary>
    /// Five steps are 0.1 s; times sliderCoeff 2, that gives a slider of 0.2 while the laser is
    /// still off. Past TimeToStartLazer 0.3, at 15 steps, the laser is on by step 18. Its line runs
    /// from the laser straight down to the first collider, expected at y 1, with the particle moved
    /// onto that hit point.
    /// </summary>
    [Fact]
    public void TurretFadesInFiresItsLaserOnTheFirstColliderBelowAndFadesOut()
    {
        Scenes.Game();
        GameObject turret = Obj("Turret", 0, 5);
        Material material = turret.AddComponent<SpriteRenderer>().material;
        GameObject lazer = Obj("Lazer", 0, 5, turret.transform);
        lazer.SetActive(false);
        Transform particle = Obj("Particle", 0, 5, lazer.transform).AddComponent<ParticleSystem>().transform;
        LineRenderer line = Obj("Line", 0, 5, lazer.transform).AddComponent<LineRenderer>();
        Add<Lazer>(lazer, "startPos", lazer.transform);
        Add<turrel>(turret, "lifeTime", 0.2f, "sliderName", "_Slider", "sliderCoeff", 2, "TimeToStartLazer", 0.3f, "lazer", lazer);
        Engine.Step(5);
        Assert.Equal(0.2f, material.GetFloat("_Slider"), 3);
        Assert.False(lazer.activeSelf);
        Engine.Step(13);
        Assert.True(lazer.activeSelf);
        Assert.True(line.GetPosition(0) == new Vector3(0, 5, 0));
        Assert.True(line.GetPosition(1) == new Vector3(0, 1, 0));
        Assert.True(particle.position == new Vector3(0, 1, 0));
        Assert.Equal(2, Scenes.FullHearts());
        // At x 500 there is nothing below. The step must log no errors, and the line's start still
        // follows the laser.
        turret.transform.position = new Vector3(500, 5, 0);
        Engine.Step();
        Assert.Empty(Engine.Errors);
        Assert.True(line.GetPosition(0) == new Vector3(500, 5, 0));
        // The turret is destroyed within 30 more steps.
        Engine.Step(30);
        Assert.True(turret == null);

        // LineScripts draws its line from its own position to the target's.
        LineRenderer link = Add<LineScripts>(Obj("Link", 1, 1), "target", Obj("Target", 4, 5).transform).gameObject.AddComponent<LineRenderer>();
        Engine.Step();
        Assert.True(link.GetPosition(0) == new Vector3(1, 1, 0));
        Assert.True(link.GetPosition(1) == new Vector3(4, 5, 0));
    }

    [Fact]
    public void NukeFliesAtTheHeroAndBlastsHimOnceAndAMissileHomesIn()
    {
        // Scenes.Game returns the hero that both the nuke and the missile aim at.
        GameObject hero = Scenes.Game();
        GameObject blast = Prefab("Blast");
        Add<NukeDetonate>(blast, "size", 2, "mask", 1 << Scenes.PlayerLayer);
        Transform nuke = Add<Nuke>(Obj("Nuke", 0, 10), "speed", 5, "speedBoostCoeff", 0.5f, "maxSpeedByRotate", 100, "offset", -90,
            "size", new Vector2(0.5f, 0.5f), "DetonateSource", blast, "DetonateEfffect", Prefab("Flash")).transform;
        Engine.Step();
        // One step turns the nuke so its up axis points straight down, toward the hero below it.
        Assert.True(nuke.up == new Vector3(0, -1, 0));
        float start = nuke.position.y;
        Engine.Step(10);
        // 5.08 to 5.44 units a second.
        Assert.Equal(1.052f, start - nuke.position.y, 2);
        // Within 90 more steps the nuke detonates, with its flash near y 1. The blast takes
        // exactly one heart, and none is lost over the next 60 steps.
        Engine.Step(90);
        Assert.True(nuke == null);
        Assert.Equal(1.25f, GameObject.Find("Flash(Clone)").transform.position.y, 0);
        Assert.Equal(2, Scenes.FullHearts());
        Engine.Step(60);
        Assert.Equal(2, Scenes.FullHearts());

        // The homing missile starts 8.5 units up and is expected to be 7 units from the hero after
        // ten steps.
        Transform missile = Add<homingMssiles>(Obj("Missile", 0, 8.5f), "rotationSpeed", 50, "speed", 5).transform;
        Engine.Step(10);
        Assert.Equal(7, Vector2.Distance(missile.position, hero.transform.position), 3);
    }
}
