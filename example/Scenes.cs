/*
 * Places the objects of each scene straight into the stub engine and fills the public fields their
 * scripts read: animation frames, prefabs, health and flags. Build clears the engine and sets the
 * spell and mute statics first, so they are in place when the scripts' Start runs on the first
 * frame. Make creates every object, with a SpriteRenderer and, given a width, a box. Prefab runs
 * an object through Engine.Prefab so it stays out of the scene and only its Instantiate copies
 * play. The level and boss scenes share Ground and Player.
 */
using UnityEngine;

/// <summary>
/// The host's part that Unity's scenes play: builds the objects the scripts need. Sprites are blank
/// placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Two blank sprites serve as every animation. EntityAnimationPlay indexes them modulo the
    /// array's length, so an empty array would divide by zero.
    /// </summary>
    private static readonly Sprite[] Frames = { new Sprite(), new Sprite() };

    /// <summary>Empties the scene and builds "level", "boss" or "menu".</summary>
    public static void Build(string scene, string spell = null, bool mute = false)
    {
        // Clear resets the objects, physics and frame count but not the game's statics: GAME_MODE,
        // COIN_AMT and hasKey keep their values across builds in one process, and only Menu sets
        // At_Screen.
        Engine.Clear();
        StatList.SECONDARY_SPELL = spell;
        StatList.IS_MUTED = mute;
        switch (scene)
        {
            case "level":
                Level();
                break;
            case "boss":
                Ground();
                Player();
                Dragon dragon = Make("Dragon", 2.5f, 0.5f, "Enemy", 0.75f, 0.75f).AddComponent<Dragon>();
                dragon.IdleAnim = dragon.FlyingAnim = Frames;
                dragon.hunt_mode = dragon.boss_mode = true;
                break;
            case "menu":
                Menu();
                break;
            default:
                throw new System.ArgumentException("unknown scene: " + scene);
        }
    }

    private static void Level()
    {
        Ground();
        Player();
        Key key = Make("Key", 0.5f, 0.1f, "Untagged", 0.1f, 0.1f, true).AddComponent<Key>();
        key.keyAnimate = Frames;
        key.pickup = Prefab("pickup");
        key.pickupSound = Prefab("pickupSound");
        Make("Clutter", 1f, 0.15f, "Clutter", 0.1f, 0.3f);
        Dragon dragon = Make("Dragon", 1.6f, 0.6f).AddComponent<Dragon>();
        dragon.IdleAnim = dragon.FlyingAnim = Frames;
        dragon.points = new[] { Make("Point", 1.6f, 1.6f) };

        EnemyArcher archer = Make("Archer", 2.4f, 0.1f, "Enemy", 0.1f, 0.2f).AddComponent<EnemyArcher>();
        archer.EnemyRun = archer.EnemyHit = Frames;
        archer.arrow = Prefab("Arrow", "Untagged", 0.1f, 0.05f, true);
        archer.arrow.AddComponent<Arrow>();
        Knight("Berserk", -0.8f, 4, false);
        Knight("Knight", -1.6f, 3, true);
    }

    private static void Knight(string name, float x, int health, bool isTank)
    {
        EnemyKnight knight = Make(name, x, 0.1f, "Enemy", 0.1f, 0.2f).AddComponent<EnemyKnight>();
        knight.EnemyRun = knight.EnemyHit = Frames;
        knight.health = health;
        knight.isTank = isTank;
        // Spawned from a prefab, as "NAME(Clone)"
        Object.Instantiate(Engine.Prefab(knight.gameObject), knight.transform.position, Quaternion.identity);
    }

    // A floor with its top at 0 and a wall at each end
    private static void Ground()
    {
        // The 6 by 0.2 floor, centred at y -0.1, spans x -3 to 3 with its top at 0. Each wall
        // spans 2.8 to 3 on its side and y 0 to 1.
        Make("Floor", 0, -0.1f, "Floor", 6, 0.2f);
        Make("Wall", -2.9f, 0.5f, "Floor", 0.2f, 1);
        Make("Wall", 2.9f, 0.5f, "Floor", 0.2f, 1);
    }

    private static void Player()
    {
        // The player's 0.2-high box starts exactly on the floor. In the first frame gravity gives
        // it a velocity of -9.81 / 60 ≈ -0.16 and sinks it about 0.003. The vertical overlap is
        // then the shallower one, so the box is pushed back to y 0.1 and its vertical speed is set
        // to 0.
        GameObject body = Make("Player", 0, 0.1f, "Player", 0.1f, 0.2f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<AudioSource>();
        PlayerControll player = body.AddComponent<PlayerControll>();
        player.health = 3;
        player.runSound = new AudioClip();
        player.idleAnimation = player.runningAnimation = player.jumpingAnimation = Frames;
        player.fallingAnimation = player.touchGroundAnimation = Frames;
        player.DeathBolt = Bolt("DeathBolt", 0.1f);
        player.FireBall = Bolt("FireBall", 0.1f);
        player.minion = Prefab("minion");
        Minion minion = player.minion.AddComponent<Minion>();
        minion.run = Frames;
        minion.Explosion = Prefab("Explosion");
        minion.shootSound = Prefab("shootSound");
        minion.HitCollsion = Bolt("HitCollsion", 0.3f);
        player.minionParticle = Prefab("minionParticle");
        player.jumpSound = Prefab("jumpSound");
        player.deadSound = Prefab("deadSound");
        // GameMaster.instance is set only in its Start, during the first frame.
        Make("GameMaster", 0, 0).AddComponent<GameMaster>().Player = body;
    }

    // A DeathBolt on a trigger box, still where dir stays 0
    private static GameObject Bolt(string name, float size)
    {
        GameObject bolt = Prefab(name, "DeathBolt", size, size, true);
        bolt.AddComponent<DeathBolt>();
        return bolt;
    }

    private static void Menu()
    {
        GameObject menu = Make("MENU", 0, 0);
        // The MENU screen starts inactive, so it gets no Start or Update until UpdateScreen or
        // SetActive shows it.
        menu.SetActive(false);
        MainMenuController.At_Screen = "LEVELSELECT";
        Make("MainMenu", 0, 0).AddComponent<MainMenuController>().screens = new[] { menu, Make("LEVELSELECT", 0, 0) };
        Make("LevelSelect", 0, 0).AddComponent<LevelSelect>().isVisible = true;
        Make("BackButton", -2, 1.5f).AddComponent<BackButtonMenu>();
        Dragon dragon = Make("Dragon", 0, 0.4f).AddComponent<Dragon>();
        dragon.IdleAnim = dragon.FlyingAnim = Frames;
        dragon.animateForMenu = true;
        dragon.points = new[] { Make("Point", 0.8f, 1), Make("Point", 0, 1.8f), Make("Point", -0.8f, 1) };
        Make("RotWormRay", 1.5f, 0.5f).AddComponent<RotWormRay>();
    }

    /// <summary>
    /// Make adds the object to the scene and Engine.Prefab takes it out again. Without a width it
    /// has no box.
    /// </summary>
    private static GameObject Prefab(string name, string tag = "Untagged", float width = 0, float height = 0, bool trigger = false) =>
        Engine.Prefab(Make(name, 0, 0, tag, width, height, trigger));

    // An object at (x, y) with a sprite and, given a size, a box
    private static GameObject Make(string name, float x, float y, string tag = "Untagged", float width = 0, float height = 0, bool trigger = false)
    {
        var obj = new GameObject(name, typeof(SpriteRenderer)) { tag = tag };
        obj.transform.position = new Vector3(x, y);
        if (width > 0)
        {
            BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
        }
        return obj;
    }
}
