/*
 * Builds the two scenes that Engine loads by name, from fresh objects each time. Menu makes a
 * SeedGeneration component and fills its fields through Build.Add by name. One of those fields is
 * the RoomFabs from Rooms: three room prefabs whose single enemy has 1, 2 and 3 hp. Game places
 * the ground, the UI images, the hero with PlayerController and PlayerHealth, and a tagged main
 * camera. Program then reads the hero, camera, hearts and enemies back by tag, name and component.
 * The layer constants are shared by the objects and by the masks, where a mask is 1 shifted left
 * by the layer.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Menu and Game scenes, built from the scripts the way the engine's scene files would hold
/// them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Ground 6 gives mask 64, Player 7 gives 128 and Enemy 8 gives 256; the floor, the hero and
    /// each enemy must keep these layers for the masks below to reach them.
    /// </summary>
    public const int GroundLayer = 6;
    public const int PlayerLayer = 7;
    public const int EnemyLayer = 8;

    public static void Register()
    {
        Engine.Scene("Menu", Menu);
        // Game returns the hero, so it is wrapped in a lambda to fit the Action that Engine.Scene
        // takes.
        Engine.Scene("Game", () => Game());
    }

    public static void Menu()
    {
        Obj("Save").AddComponent<Save>();
        LocalizationDict dict = ScriptableObject.CreateInstance<LocalizationDict>();
        dict.Ru = new[] { "Подземелье", "Играть" };
        dict.En = new[] { "Dungeon", "Play" };
        GameObject title = Obj("Title");
        title.AddComponent<TextMeshProUGUI>();
        Add<Localization>(title, "dict", dict);
        Obj("Language").AddComponent<swapLang>();
        GameObject first = Obj("FirstButtons");
        GameObject modes = Obj("ModeButtons");
        modes.SetActive(false);
        Add<PlayButton>(Obj("Play"), "firstTier", first, "playTier", modes);
        Add<ExitButton>(Obj("Exit"), "firstTier", first, "playTier", modes);
        // Nine characters is the seed length that Program's message asks for. The three seed
        // arrays match the three poses, which lie 30 apart on x, the same width each room's
        // checkInRoom is given.
        Add<SeedGeneration>(Obj("Generator"), "field", Obj("SeedField").AddComponent<TMP_InputField>(), "needChar", 9,
            "miniSeed", new string[3], "miniSeedInt", new int[3], "RandomSeed", new int[3], "roomFabs", Rooms(),
            "poses", new[] { new Vector2(0, 0), new Vector2(30, 0), new Vector2(60, 0) });
    }

    public static RoomFabs Rooms()
    {
        RoomFabs fabs = ScriptableObject.CreateInstance<RoomFabs>();
        fabs.rooms = new[] { Room("Room0", 1), Room("Room1", 2), Room("Room2", 3) };
        // 2, the index of the last of the three rooms.
        fabs.maxInt = fabs.rooms.Length - 1;
        fabs.minStr = "002";
        return fabs;
    }

    // A room: checkInRoom over an inactive "enemies" child that holds one enemy.
    static GameObject Room(string name, int enemyHp)
    {
        GameObject room = Obj(name);
        GameObject enemies = Obj("enemies", 0, 0, room.transform);
        // Inactive, so its enemy is not live and gets no Awake or Update from Engine until this
        // child is activated.
        enemies.SetActive(false);
        GameObject enemy = Box("Enemy", 4, 0.5f, EnemyLayer, "Enemy", enemies.transform);
        Add<EnemyHealth>(enemy, "hp", enemyHp, "Self", enemy, "dieEffect", Prefab("DieEffect"), "DiePrefab", Prefab("Remains"),
            "Red", Color.red, "Normal", Color.white, "renderer", enemy.AddComponent<SpriteRenderer>());
        // The player mask, 128, matches the layer the hero gets in Game.
        Add<checkInRoom>(room, "size", new Vector2(30, 20), "mask", 1 << PlayerLayer, "enemyes", enemies);
        // Taking the room out of the scene leaves only its clones, named "Room0(Clone)" and so on,
        // which Program looks for.
        return Engine.Prefab(room);
    }

    // The hero on a Ground floor, the main camera that follows him, and the way back to the menu.
    public static GameObject Game()
    {
        // Scaled 100 along x around x 30, the middle pose, so a unit box would span -20 to 80,
        // under all three rooms.
        Box("Ground", 30, -0.5f, GroundLayer).transform.localScale = new Vector3(100, 1, 1);
        Image ult = Obj("UltFill").AddComponent<Image>();
        ult.tag = "FirstCharUltFill";
        ult.fillAmount = 0;
        Obj("ParryIcon").AddComponent<Image>().tag = "ParryIcon";
        GameObject dieScreen = Obj("DieScreen");
        dieScreen.SetActive(false);
        // Named Heart0 to Heart2 because FullHearts finds them by these names.
        Image[] hearts = { Obj("Heart0").AddComponent<Image>(), Obj("Heart1").AddComponent<Image>(), Obj("Heart2").AddComponent<Image>() };

        GameObject hero = Box("Hero", 0, 0.5f, PlayerLayer, "Player");
        hero.AddComponent<Rigidbody2D>();
        Animator animator = hero.AddComponent<Animator>();
        foreach (string attack in new[] { "attakRight", "attakUp", "attakDown" })
        {
            // Each attack trigger enters a state of its own name for 0.2 s, that is 10 frames of
            // Engine's 0.02 s step, before the entry state returns.
            Engine.Clip(animator, attack, attack, 0.2f);
        }
        // The Ult trigger enters FirstCharUlt for 1 s, or 50 frames. activateUltVelocity fires on
        // the first step, whose span covers time 0. CastArrow fires on the step whose span reaches
        // 0.5 s, about 25 steps in.
        Engine.Clip(animator, "Ult", "FirstCharUlt", 1, (0, "activateUltVelocity"), (0.5f, "CastArrow"));
        hero.AddComponent<SpriteRenderer>();
        // The animation names here must match the triggers given clips above; the masks are 64 for
        // the ground and 256 for hits.
        Add<PlayerController>(hero, "speed", 5, "jumpForce", 10, "keys", ScriptableObject.CreateInstance<Keys>(),
            "_rayPos", Obj("RayPos", 0, 0, hero.transform).transform, "Ground", 1 << GroundLayer, "checkGroundDistance", new Vector2(0.8f, 0.2f),
            "JumpSource", Prefab("JumpSource"), "HitMask", 1 << EnemyLayer, "damageCoeff", 1, "attackKnockBack", 100,
            "RightAttackPosition", Obj("RightAttack", 1, 0.5f, hero.transform).transform, "RightAttackSize", new Vector2(1.5f, 1),
            "UpAttackPosition", Obj("UpAttack", 0, 1.5f, hero.transform).transform, "UpAttackSize", new Vector2(1, 1.5f),
            "DownAttackPosition", Obj("DownAttack", 0, -0.5f, hero.transform).transform, "DownAttackSize", new Vector2(1, 1.5f),
            "HitSound", Sound("HitSound", hero), "HitOrb", HitOrb(), "rightAnim", "attakRight", "upAnim", "attakUp", "downAnim", "attakDown");
        // Three hp, one per heart image; the full sprite is named FullHeart, the name FullHearts
        // counts.
        Add<PlayerHealth>(hero, "TakeDamageCoeff", 1, "DieScreen", dieScreen, "MaxHp", 3, "curHp", 3, "Herts", hearts,
            "fullHp", new Sprite { name = "FullHeart" }, "emptyHp", new Sprite { name = "EmptyHeart" }, "UnDamageblTime", 1, "normal", Color.white, "frame", Color.red,
            "parrySource", Prefab("ParrySource"), "parryResetSource", Prefab("ParryReady"), "resetParryTime", 0.5f, "resetColor", Color.red, "activeColor", Color.white, "Emmision", 1,
            "teleportpointSpawn", TeleportPoint(), "TpEffect", Prefab("TpEffect"), "TpImage", Obj("TpImage").AddComponent<Image>(), "resetTpSpeed", 0.5f,
            "NormalDistamceToTeleport", 15, "tpSound", Prefab("TpSound"), "DashStreight", 1000, "DashTime", 0.2f, "StartDashTime", 0.2f,
            "DashImage", Obj("DashImage").AddComponent<Image>(), "DashResetSpeed", 0.5f, "DashEffect", Prefab("DashEffect"), "DashSound", Sound("DashSound", hero),
            "NeedHitForHeal", 3, "HealHeartSound", Sound("HealSound", hero), "salaryForHit", 0.25f, "needToUseFirstCharUlt", 1, "Spine", SpinePrefab());

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1.5f, -10);
        camera.AddComponent<Camera>();
        // Layer 9 gives mask 512.
        Add<CameraMoover>(camera, "speed", 5, "YOffset", 1, "BoxSize", new Vector2(1, 1), "mask", 1 << 9);
        Obj("BackButton").AddComponent<BackToMenu>();
        return hero;
    }

    // The hearts of the Game scene that show full.
    public static int FullHearts()
    {
        // Works only while the Game scene's three heart objects exist, since each is found by name
        // and read at once.
        return Enumerable.Range(0, 3).Count(i => GameObject.Find("Heart" + i).GetComponent<Image>().sprite.name == "FullHeart");
    }

    static AudioSource Sound(string name, GameObject owner)
    {
        return Obj(name, 0, 0, owner.transform).AddComponent<AudioSource>();
    }

    // The orb that flies to the hero after a hit; its sound object goes after a second.
    static GameObject HitOrb()
    {
        GameObject orb = Prefab("HitOrb");
        Add<HealEffect>(orb, "source", Add<AutoDestroyer>(Prefab("HealSource"), "time", 1).gameObject);
        return orb;
    }

    static GameObject TeleportPoint()
    {
        GameObject point = Prefab("TeleportPoint");
        Add<UnLoopingParticles>(point, "_particleSystem", new[] { point.AddComponent<ParticleSystem>() });
        return point;
    }

    static GameObject SpinePrefab()
    {
        GameObject spine = Prefab("Spine");
        // A trigger, so Engine's physics step reports its overlaps with enemy colliders through
        // OnTriggerEnter2D; the body lets it move by its velocity.
        spine.AddComponent<BoxCollider2D>().isTrigger = true;
        spine.AddComponent<Rigidbody2D>();
        // The mask 256 is the enemy layer, the same one the room enemies are built on.
        Add<Spine>(spine, "speed", 10, "size", new Vector2(0.5f, 0.5f), "mask", 1 << EnemyLayer, "damage", 2, "active", true,
            "start", spine.AddComponent<AudioSource>(), "hitSource", spine.AddComponent<AudioSource>());
        return spine;
    }
}
