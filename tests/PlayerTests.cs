/*
 * Plays the hero with keys and checks his movement, attacks, damage, dash, teleport, healing, ult,
 * the camera and the gun. The constructor builds the scene and steps once, so each test starts
 * after one frame. Hold keeps a key down over a number of steps, and Enemy adds a target with five
 * hit points on the enemy layer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;

// The hero of the example's Game scene: PlayerController and PlayerHealth as the scene joins them.
public class PlayerTests : World
{
    readonly GameObject hero;
    readonly Rigidbody2D body;
    readonly Animator animator;
    readonly PlayerHealth health;

    public PlayerTests()
    {
        hero = Scenes.Game();
        body = hero.GetComponent<Rigidbody2D>();
        animator = hero.GetComponent<Animator>();
        health = hero.GetComponent<PlayerHealth>();
        Engine.Step();
    }

    /// <summary>
    /// The key is released only after the last step, so it counts as held during each of them.
    /// </summary>
    static void Hold(KeyCode key, int frames = 1)
    {
        Engine.Press(key);
        Engine.Step(frames);
        Engine.Release(key);
    }

    bool InState(string state)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    EnemyHealth Enemy(float x, float y)
    {
        GameObject enemy = Box("Enemy", x, y, Scenes.EnemyLayer, "Enemy");
        return Add<EnemyHealth>(enemy, "hp", 5, "renderer", enemy.AddComponent<SpriteRenderer>());
    }

    [Fact]
    public void ArrowsRunAndTurnAndZJumpsOnlyFromTheGround()
    {
        // Ten steps at 10 units per second are expected to carry the hero 2 units.
        Hold(KeyCode.RightArrow, 10);
        Assert.Equal(10, body.velocity.x);
        Assert.Equal(2, hero.transform.position.x, 3);
        Hold(KeyCode.LeftArrow);
        Assert.Equal(-1, hero.transform.localScale.x);

        Hold(KeyCode.Z);
        Assert.Equal(20, body.velocity.y, 3);
        Assert.True(InState("JumpUp"));
        Assert.NotNull(GameObject.Find("JumpSource(Clone)"));
        // Ten steps later the hero is off the ground, so pressing Z with his velocity zeroed is
        // expected to give no jump.
        Engine.Step(10);
        body.velocity = Vector2.zero;
        Hold(KeyCode.Z);
        Assert.Equal(0, body.velocity.y);
    }

    [Fact]
    public void XStrikesTheEnemyInItsBoxWhileItsClipPlaysAndUpOrDownXPushTheHero()
    {
        EnemyHealth enemy = Enemy(10, 0.5f);
        // An attack with nothing in reach, followed by ten steps, shows that moving the enemy into
        // the box after the clip has ended does no damage.
        Hold(KeyCode.X);
        Engine.Step(10);
        enemy.transform.position = new Vector3(1.5f, 0.5f, 0);
        Engine.Step();
        Assert.Equal(5, enemy.hp);

        Hold(KeyCode.X);
        Assert.True(InState("attakRight"));
        Engine.Step();
        Assert.Equal(4, enemy.hp);
        Assert.Equal(0.25f, health.FirstCharUltFill.fillAmount);
        Assert.True(Find<AudioSource>("HitSound").isPlaying);
        Assert.NotNull(GameObject.Find("HitOrb(Clone)"));
        Assert.True(body.velocity.x < 0);
        Assert.True(InState("OffAttak"));

        enemy.transform.position = new Vector3(0, -0.5f, 0);
        // Down with X against an enemy below is expected to bounce the hero up at 20, the jump
        // speed. Up with X against an enemy above is expected to push him down at 10.
        Engine.Press(KeyCode.DownArrow);
        Hold(KeyCode.X, 2);
        Assert.Equal(3, enemy.hp);
        Assert.Equal(20, body.velocity.y, 3);

        Engine.Release(KeyCode.DownArrow);
        body.velocity = Vector2.zero;
        enemy.transform.position = hero.transform.position + new Vector3(0, 1.5f, 0);
        Engine.Press(KeyCode.UpArrow);
        Hold(KeyCode.X, 2);
        Assert.Equal(2, enemy.hp);
        Assert.Equal(-10, body.velocity.y, 3);
    }

    [Fact]
    public void HitsTakeHeartsParryBlocksOneAndDeathHoldsTheHero()
    {
        // Coefficient 2 turns a 1-point hit into two hearts, taking 3 down to 1. A second hit
        // straight after is expected to be ignored, and the 51 steps wait that window out.
        health.TakeDamageCoeff = 2;
        health.TakeDamage(1);
        Engine.Step();
        Assert.Equal(1, Scenes.FullHearts());
        health.TakeDamage(1);
        Engine.Step();
        Assert.Equal(1, Scenes.FullHearts());

        Engine.Step(51);
        // A parry just before the hit is expected to absorb it completely.
        Hold(KeyCode.S);
        health.TakeDamage(1);
        Engine.Step();
        Assert.Equal(1, Scenes.FullHearts());
        Assert.NotNull(GameObject.Find("ParrySource(Clone)"));

        Engine.Step(51);
        health.TakeDamage(1);
        Engine.Step();
        Assert.Equal(0, Scenes.FullHearts());
        Assert.NotNull(GameObject.Find("DieScreen"));
        Assert.False(hero.GetComponent<PlayerController>().CanMoove);
        Engine.Step();
        Vector3 died = hero.transform.position;
        body.velocity = new Vector2(5, 5);
        Engine.Step(5);
        Assert.True(hero.transform.position == died);
    }

    [Fact]
    public void CDashesAndAReturnsToTheTeleportPoint()
    {
        // The dash is expected to empty its cooldown image, carry the hero 2 units in about five
        // steps and end within fifteen.
        Hold(KeyCode.C);
        Assert.True(health.dashing);
        Assert.Equal(0, Find<Image>("DashImage").fillAmount);
        Engine.Step(5);
        Assert.Equal(2, hero.transform.position.x, 3);
        Engine.Step(10);
        Assert.False(health.dashing);

        // The first A drops a teleport point. The second returns the hero to it and stops its
        // particles looping.
        Hold(KeyCode.A);
        Transform point = GameObject.Find("TeleportPoint(Clone)").transform;
        Hold(KeyCode.RightArrow, 10);
        Hold(KeyCode.A);
        Assert.True(hero.transform.position == point.position);
        Assert.False(point.GetComponent<ParticleSystem>().loop);
        Assert.Equal(0, Find<Image>("TpImage").fillAmount, 1);
    }

    [Fact]
    public void HealEveryFourthHitAndWCastsTheUltThatPinsTheHeroAndSendsAnArrow()
    {
        health.TakeDamage(1);
        // Three heals after a hit restore nothing. The fourth is expected to bring the heart back.
        for (int i = 0; i < 3; i++)
        {
            health.Heal();
        }
        Engine.Step();
        Assert.Equal(2, Scenes.FullHearts());
        health.Heal();
        Engine.Step();
        Assert.Equal(3, Scenes.FullHearts());
        Assert.True(Find<AudioSource>("HealSound").isPlaying);

        EnemyHealth enemy = Enemy(3, 0.5f);
        health.FirstCharUltFill.fillAmount = 1;
        // A full bar lets W start the ult and empties it. For the ult's duration the hero is
        // expected to stay pinned, while the enemy loses two points and carries the spine clone.
        Hold(KeyCode.W, 2);
        Assert.True(InState("FirstCharUlt"));
        Assert.Equal(0, health.FirstCharUltFill.fillAmount);
        Vector3 pinned = hero.transform.position;
        Hold(KeyCode.RightArrow, 45);
        Assert.True(hero.transform.position == pinned);
        Assert.Equal(3, enemy.hp);
        Assert.Same(enemy.transform, GameObject.Find("Spine(Clone)").transform.parent);
        Assert.Same(GameObject.Find("Spine(Clone)"), enemy.spine);
        Hold(KeyCode.RightArrow, 10);
        Assert.False(InState("FirstCharUlt"));
        // Ten more steps of running are expected to move the hero only 1 unit once the ult ends.
        Assert.Equal(pinned.x + 1, hero.transform.position.x, 3);
    }

    [Fact]
    public void CameraFollowsTheHeroUnlessBlockedAndTheGunAimsAtTheMouse()
    {
        Transform camera = Camera.main.transform;
        hero.transform.position = new Vector3(10, 0.5f, 0);
        Engine.Step();
        // One step is expected to close a tenth of the 10-unit gap. After 200 steps the camera
        // should sit 1 above the hero, at z -10.
        Assert.Equal(1, camera.position.x, 3);
        Engine.Step(200);
        Assert.True(camera.position == new Vector3(10, 1.5f, -10));

        // A box on layer 9 at x 10 is expected to stop the camera from following the hero to x 20.
        Box("Stop", 10, 0.5f, 9);
        hero.transform.position = new Vector3(20, 0.5f, 0);
        Engine.Step(5);
        Assert.Equal(10, camera.position.x, 3);

        Transform gunPos = Obj("GunPos", 10, 4.5f).transform;
        Transform gun = Add<PlayerGunCenture>(Obj("Gun"), "lerp", 50).transform;
        // With lerp 50, two steps are expected to bring the gun onto GunPos, facing up.
        Engine.Mouse = new Vector3(960, 540, 0);
        Engine.Step(2);
        Assert.True(gun.position == gunPos.position);
        Assert.True(gun.right == Vector3.up);
    }
}
