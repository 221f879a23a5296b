/*
 * Steps effect components through the engine and checks what each one leaves on sprites,
 * materials, colours, transforms, lifetimes and sound volume. Each test builds bare objects with
 * the Build helpers, adds the component under test with its fields given as name-value pairs,
 * steps the engine and asserts. The World base resets the engine before each test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;

public class EffectTests : World
{
    /// <summary>
    /// Its 4 × 8 texture is the size that SetNSize is expected to give the image in the first test.
    /// </summary>
    static readonly Sprite First = new Sprite { texture = new Texture2D(4, 8) };
    /// <summary>
    /// Its 2 × 2 texture differs from First's, so the texture assertions can tell which sprite a
    /// material followed.
    /// </summary>
    static readonly Sprite Second = new Sprite { texture = new Texture2D(2, 2) };
    static readonly Sprite Third = new Sprite();

    /// <summary>
    /// Hands back the new object so the caller can attach the component under test beside the
    /// renderer it drives.
    /// </summary>
    static SpriteRenderer Shown(Sprite sprite, out GameObject go)
    {
        go = Obj("Shown");
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    [Fact]
    public void AnimatorsShowEachSpriteForItsOwnTimeAndTexturesFollowTheSprite()
    {
        SpriteRenderer fast = Shown(null, out GameObject go);
        Add<FastAnimator>(go, "sprtes", new[] { First, Second }, "StartTime", new[] { 0.1f, 0.5f });
        // Counts steps while the renderer keeps the given sprite. The cap of 100 turns a stuck
        // animator into a failed range check instead of an endless loop.
        int Run(Sprite sprite)
        {
            int frames = 0;
            for (; fast.sprite == sprite && frames < 100; frames++)
            {
                Engine.Step();
            }
            return frames;
        }
        // The first step is expected to show Second already, hence the 1 +. The ranges then expect
        // Second's 0.5 s to last about 25 steps and First's 0.1 s about 5, with one step of slack
        // either way.
        Engine.Step();
        Assert.InRange(1 + Run(Second), 25, 27);
        Assert.InRange(Run(First), 5, 7);

        // Starting on First, three frames of 0.1 s each are expected to have ended on Third by the
        // 20 steps below.
        SpriteRenderer once = Shown(First, out go);
        Add<OneTimeAnimation>(go, "StartTime", 0.1f, "sprites", new[] { First, Second, Third });
        SpriteRenderer random = Shown(null, out go);
        Add<RandomSprite>(go, "sprite", new[] { First, Second });
        SpriteRenderer always = Shown(First, out go);
        // With Always true the material should follow each later sprite change. The default
        // component beside it is expected to keep the texture it read at the start.
        Add<SetMainTex>(go, "Always", true);
        SpriteRenderer startOnly = Shown(First, out go);
        go.AddComponent<SetMainTex>();
        // A player scale of 2 with coef 4 is expected to give the shade a scale of 0.5 on every
        // axis, matching 2 / 4.
        GameObject player = Obj("Player");
        player.transform.localScale = new Vector3(2, 2, 2);
        Material shared = new Material();
        Shades shades = Add<Shades>(Obj("Shade"), "player", player);
        shades._renderer = always;
        shades._MyRenderer = shared;
        shades.coef = 4;
        Image image = Obj("Image").AddComponent<Image>();
        image.sprite = First;
        image.gameObject.AddComponent<SetNSize>();
        Engine.Step(20);
        Assert.Same(Third, once.sprite);
        Assert.Contains(random.sprite, new[] { First, Second });
        // Both sprites change only after the start, so only a component that rereads its sprite
        // later can pass the Second texture assertion.
        always.sprite = Second;
        startOnly.sprite = Second;
        Engine.Step();
        Assert.Same(Second.texture, always.material.GetTexture("_Texture"));
        Assert.Same(First.texture, startOnly.material.GetTexture("_Texture"));
        Assert.Same(Second.texture, shared.GetTexture("_Texture"));
        Assert.True(shades.transform.localScale == new Vector3(0.5f, 0.5f, 0.5f));
        Assert.True(image.size == new Vector2(4, 8));
    }

    [Fact]
    public void ColorChangeSwingsTheMaterialColourBetweenItsTwoColours()
    {
        Image image = Obj("Glow").AddComponent<Image>();
        // The expected values are each colour times its emission factor: (1, 0.5, 0, 1) × 2 gives
        // (2, 1, 0, 2), and transparent black stays black. With swapSpeed 1 the colour is expected
        // to flip on every step.
        Add<ColorChange>(image.gameObject, "first", new Color(0, 0, 0, 0), "firstEmmis", 1, "second", new Color(1, 0.5f, 0, 1), "secondEmmis", 2,
            "GoToSecond", true, "Material", true, "name", "_Color", "swapSpeed", 1);
        Engine.Step();
        Assert.True(image.material.GetColor("_Color") == new Color(2, 1, 0, 2));
        Engine.Step();
        Assert.True(image.material.GetColor("_Color") == new Color(0, 0, 0, 0));
        Engine.Step();
        Assert.True(image.material.GetColor("_Color") == new Color(2, 1, 0, 2));
    }

    [Fact]
    public void RotatorPulseHealUnparentAndLamp()
    {
        Scenes.Game();
        Transform rotor = Add<ZRotator>(Obj("Rotor"), "speed", 90).transform;
        Transform pulse = Add<DinamicSwapDistance>(Obj("Pulse"), "adder", 1, "max", 1.5f, "IsGrade", true).transform;
        Add<HealEffect>(Obj("Heal", 1, 0.5f), "source", Prefab("HealSound"));
        Transform parent = Obj("Parent", 3, 3).transform;
        Transform child = Obj("Child", 4, 3, parent).gameObject.AddComponent<UnParent>().transform;
        Transform lamp = Obj("Lamp").transform;
        GameObject light = Obj("Light");
        Add<LampUnOrOff>(lamp.gameObject, "normalDist", 2, "Light", light);
        Engine.Step();
        // The child is expected to have left its parent after the first step and to stand at (4,
        // 3).
        Assert.Null(child.parent);
        Assert.True(child.position == new Vector3(4, 3, 0));
        // GameObject.Find sees only active objects, so a null result means Light was switched off
        // or removed. The lamp is moved first inside and then outside normalDist 2.
        lamp.position = new Vector3(1.5f, 0, 0);
        Engine.Step(25);
        Assert.Equal(1.5f, pulse.localScale.x, 1);
        Assert.NotNull(GameObject.Find("Light"));
        lamp.position = new Vector3(3, 0, 0);
        Engine.Step(24);
        // After 50 steps in all, speed 90 is expected to have given the rotor a quarter turn.
        Assert.True(rotor.right == Vector3.up);
        Assert.Equal(1, pulse.localScale.x, 1);
        Assert.Null(GameObject.Find("Light"));
        Engine.Step(5);
        Assert.Null(GameObject.Find("Heal"));
        Assert.NotNull(GameObject.Find("HealSound(Clone)"));
    }

    [Fact]
    public void TimedObjectsAppearSlowDownAndGoAway()
    {
        GameObject[] shown = { Obj("A"), Obj("B") };
        shown[0].SetActive(false);
        shown[1].SetActive(false);
        GameObject activator = Obj("Activator");
        Add<TimeActivator>(activator, "timers", new[] { 0.1f, 0.3f }, "obj", shown);
        GameObject soon = Add<AutoDestroyer>(Obj("Soon"), "time", 0.5f).gameObject;
        GameObject late = Obj("Late").AddComponent<AutoDestroyer>().gameObject;
        ParticleSystem particles = Add<StartPlayBack>(Obj("Particles"), "playBack", 5).gameObject.AddComponent<ParticleSystem>();
        GameObject point = Obj("Point");
        UnLoopingParticles unloop = Add<UnLoopingParticles>(point, "_particleSystem", new[] { point.AddComponent<ParticleSystem>() });
        // The step totals run 4, 7, 17, 30, 148, 158, 498 and 508. A is expected to appear between
        // 4 and 7 and B by 17. Soon should be gone by 30, the playback speed back to 1 by 148, the
        // unlooped point gone by 158, and Late, with its default time, only between 498 and 508.
        Engine.Step(4);
        Assert.False(shown[0].activeSelf);
        Assert.Equal(5, particles.playbackSpeed);
        Engine.Step(3);
        Assert.True(shown[0].activeSelf);
        Assert.False(shown[1].activeSelf);
        unloop.Unloop();
        Assert.False(point.GetComponent<ParticleSystem>().loop);
        Engine.Step(10);
        Assert.True(shown[1].activeSelf);
        Assert.True(activator == null);
        Engine.Step(13);
        Assert.True(soon == null);
        Assert.Equal(5, particles.playbackSpeed);
        Engine.Step(118);
        Assert.Equal(1, particles.playbackSpeed);
        Assert.True(point != null);
        Engine.Step(10);
        Assert.True(point == null);
        Engine.Step(340);
        Assert.True(late != null);
        Engine.Step(10);
        Assert.True(late == null);
    }

    [Fact]
    public void TorchVolumeFallsWithDistanceAndTheTorchGoesWithTheHero()
    {
        GameObject hero = Scenes.Game();
        AudioSource source = Obj("Torch", 2, 0.5f).AddComponent<AudioSource>();
        Add<DinamicTorchSound>(source.gameObject, "Coeff", 0.25f);
        // With Coeff 0.25, the torch at x 2 is expected to play at volume 0.5, and at x 10 to be
        // silent.
        Engine.Step();
        Assert.Equal(0.5f, source.volume, 3);
        source.transform.position = new Vector3(10, 0.5f, 0);
        Engine.Step();
        Assert.Equal(0, source.volume);
        Object.Destroy(hero);
        Engine.Step(2);
        Assert.True(source == null);
    }
}
