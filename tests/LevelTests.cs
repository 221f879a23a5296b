/*
 * Checks the level components against the Game scene's hero: rooms that wake enemies and show
 * contents, a teleport with its sliding room buttons, a door, a one-way platform, a breakable
 * block and a tile that picks its sprite from its neighbours. Most tests place the hero by setting
 * his position and step once or twice before asserting.
 */
using UnityEngine;
using Xunit;
using static Build;

public class LevelTests : World
{
    static readonly Vector2 RoomSize = new Vector2(20, 20);
    /// <summary>
    /// A mask with only the player layer bit set, handed to the components that look for the hero.
    /// </summary>
    const int Hero = 1 << Scenes.PlayerLayer;

    [Fact]
    public void RoomWakesItsEnemiesAndShowsItsContentsOnlyWithTheHeroInside()
    {
        GameObject hero = Scenes.Game();
        GameObject enemies = Obj("Enemies");
        GameObject contents = Obj("Contents");
        // A 20 × 20 room at x 30 leaves the hero outside at x 0 and inside at x 30. Both
        // components are expected to follow him in and out.
        Add<checkInRoom>(Obj("Room", 30, 0), "size", RoomSize, "mask", Hero, "enemyes", enemies);
        Add<RoomCooling>(Obj("Cooling", 30, 0), "lacates", contents, "playerMask", Hero, "size", RoomSize);
        Engine.Step();
        Assert.False(enemies.activeSelf);
        Assert.False(contents.activeSelf);
        hero.transform.position = new Vector3(30, 0.5f, 0);
        Engine.Step();
        Assert.True(enemies.activeSelf);
        Assert.True(contents.activeSelf);
        hero.transform.position = new Vector3(0, 0.5f, 0);
        Engine.Step();
        Assert.False(enemies.activeSelf);
        Assert.False(contents.activeSelf);

        // With no hero left, RoomCooling is expected to show its contents again. The enemies are
        // not checked.
        Object.Destroy(hero);
        Engine.Step(2);
        Assert.True(contents.activeSelf);
    }

    [Fact]
    public void TeleportLightsUpWhenClearedAndWithTheHeroAtItSlidesTheRoomButtons()
    {
        GameObject hero = Scenes.Game();
        Obj("Check").AddComponent<canSwapRoomCheck>();
        GameObject button = Obj("Button", 5, 0);
        // One pose at y 3 with speed 50: the button at (5, 0) is expected to reach (5, 3) within
        // three steps of activation, and to be back at (5, 0) two steps after activation ends.
        RoomTeleporter teleporter = Add<RoomTeleporter>(Obj("Teleporter"), "poses", new[] { Obj("Pose", 0, 3).transform }, "startPoses", new Vector2[1], "btns", new[] { button }, "speed", 50);
        GameObject teleport = Obj("Teleport", 0, 0.5f);
        SpriteRenderer renderer = teleport.AddComponent<SpriteRenderer>();
        GameObject[] lights = { Obj("Green"), Obj("Red") };
        Sprite[] sprites = { new Sprite(), new Sprite() };
        Add<checkInRoom>(Obj("Room", 0, 0, teleport.transform), "size", RoomSize, "mask", Hero, "enemyes", Obj("Enemies"));
        Add<Teleport>(teleport, "sprites", sprites, "lights", lights, "size", RoomSize, "mask", 1 << Scenes.EnemyLayer, "playerMask", Hero,
            "checkCollideSize", new Vector2(2, 2), "startCheckCollide", teleport.transform);
        // The enemy at x 5 is on the enemy layer and within the teleport's 20 × 20 area, so the
        // teleport is expected to stay red until the enemy is destroyed.
        GameObject enemy = Box("Enemy", 5, 0.5f, Scenes.EnemyLayer);
        Engine.Step(2);
        Assert.False(lights[0].activeSelf);
        Assert.True(lights[1].activeSelf);
        Assert.Same(sprites[0], renderer.sprite);
        Assert.False(teleporter.IsActivated);

        Object.Destroy(enemy);
        Engine.Step(3);
        Assert.True(lights[0].activeSelf);
        Assert.False(lights[1].activeSelf);
        Assert.Same(sprites[1], renderer.sprite);
        Assert.True(teleporter.IsActivated);
        Assert.True(button.transform.position == new Vector3(5, 3, 0));
        // At x 8 the hero is still in the room but outside the 2 × 2 check box at the teleport,
        // and this is expected to switch the teleporter off.
        hero.transform.position = new Vector3(8, 0.5f, 0);
        Engine.Step(2);
        Assert.False(teleporter.IsActivated);
        Assert.True(button.transform.position == new Vector3(5, 0, 0));

        // Index 1 picks (40, 2). The hero and the main camera, at z -10, are expected to move
        // there at once, without a step.
        Add<TeleportToRoom>(Obj("ToRoom"), "coordinate", new[] { new Vector2(10, 0), new Vector2(40, 2) }, "i", 1).teleport();
        Assert.True(hero.transform.position == new Vector3(40, 2, 0));
        Assert.True(Camera.main.transform.position == new Vector3(40, 2, -10));
    }

    [Fact]
    public void DoorOpensOnceWhenTheHeroTouchesIt()
    {
        GameObject hero = Scenes.Game();
        GameObject door = Box("Door", 5, 0.5f);
        SpriteRenderer renderer = door.AddComponent<SpriteRenderer>();
        Sprite open = new Sprite();
        Add<Door>(door, "openDoor", open, "mask", Hero, "size", new Vector2(1, 1), "BoxCastStart", door.transform, "Outline", Obj("Outline"),
            "Ruins", new[] { Obj("Ruin", 6, 1) }, "poddonEffect", Prefab("Poddon"), "PoddonSource", Prefab("PoddonSource"), "PunchDoorSource", Prefab("Punch"));
        Engine.Step();
        Assert.NotNull(GameObject.Find("Outline"));

        // Touching the door is expected to do everything in one step: swap the sprite, disable the
        // collider, flip the scale, remove the outline and the ruin, and spawn the poddon at the
        // ruin's position.
        hero.transform.position = new Vector3(4.5f, 0.5f, 0);
        Engine.Step();
        Assert.Same(open, renderer.sprite);
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(-1, door.transform.localScale.x);
        Assert.Null(GameObject.Find("Outline"));
        Assert.Null(GameObject.Find("Ruin"));
        Assert.True(GameObject.Find("Poddon(Clone)").transform.position == new Vector3(6, 1, 0));
        Assert.NotNull(GameObject.Find("PoddonSource(Clone)"));
        // The first punch clone is renamed, so any clone found after the next step would be a
        // second one, which would mean the door opened twice.
        GameObject.Find("Punch(Clone)").name = "Punched";
        Engine.Step();
        Assert.Null(GameObject.Find("Punch(Clone)"));
    }

    [Fact]
    public void PlatformHoldsTheHeroAboveAndLetsHimThroughFromBelowOrOnDown()
    {
        GameObject hero = Scenes.Game();
        // Layer collision is switched off beforehand, so the first assertion shows that Platform
        // is expected to turn it back on.
        Physics2D.IgnoreLayerCollision(3, 8);
        GameObject platform = Box("Platform", 0, 2);
        Add<Platform>(platform, "HeighestPoint", Obj("Top", 0, 2.5f).transform);
        Collider2D own = platform.GetComponent<Collider2D>();
        Collider2D heroes = hero.GetComponent<Collider2D>();
        Engine.Step();
        Assert.False(Physics2D.GetIgnoreLayerCollision(3, 8));
        Assert.True(Physics2D.GetIgnoreCollision(own, heroes));
        // Above the top at y 2.5 the collision is expected to be back on. Pressing down should
        // ignore it again.
        hero.transform.position = new Vector3(0, 3, 0);
        Engine.Step();
        Assert.False(Physics2D.GetIgnoreCollision(own, heroes));
        Engine.Press(KeyCode.DownArrow);
        Engine.Step();
        Assert.True(Physics2D.GetIgnoreCollision(own, heroes));
    }

    [Fact]
    public void BlockStepsThroughItsSpritesAndBreaksPastTheLast()
    {
        GameObject block = Obj("Block");
        SpriteRenderer renderer = block.AddComponent<SpriteRenderer>();
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        BlockHealth health = Add<BlockHealth>(block, "sprites", sprites);
        // The sprite index tracks the total damage: 1 shows sprite 1, 3 shows sprite 3, and 4,
        // past the last sprite, is expected to destroy the block after a step.
        health.TakeDamage(1);
        Assert.Same(sprites[1], renderer.sprite);
        health.TakeDamage(2);
        Assert.Same(sprites[3], renderer.sprite);
        health.TakeDamage(1);
        Engine.Step();
        Assert.True(block == null);
    }

    [Fact]
    public void TileTakesTheSpriteOfItsNeighbours()
    {
        Sprite lone = new Sprite();
        Sprite leftUp = new Sprite();
        SpriteRenderer Tile(float x)
        {
            GameObject tile = Obj("Tile", x, 0);
            Add<blockRespriter>(tile, "Base", lone, "LeftUp", leftUp, "block", 1 << 10, "leftPos", Obj("Left", x - 1, 0).transform,
                "rightPos", Obj("Right", x + 1, 0).transform, "upPos", Obj("Up", x, 1).transform, "downPos", Obj("Down", x, -1).transform);
            return tile.AddComponent<SpriteRenderer>();
        }
        SpriteRenderer alone = Tile(0);
        SpriteRenderer corner = Tile(10);
        // Only layer-10 boxes count for mask 1 << 10. The corner tile gets left and up neighbours,
        // while the lone tile's neighbour sits on layer 0 and is ignored.
        Box("LeftBlock", 9, 0, 10);
        Box("UpBlock", 10, 1, 10);
        Box("Neighbour", 1, 0, 0);
        Engine.Step();
        Assert.Same(lone, alone.sprite);
        Assert.Same(leftUp, corner.sprite);
    }
}
