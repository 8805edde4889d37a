/*
 * Plays the game through xUnit tests. Each test builds a scene with Scenes.Build, optionally with
 * a selected spell and a mute flag, and drives it with text commands such as "right 30" or "wait
 * 60" passed to Program.Run. It then inspects objects found by name in Engine.Objects. xUnit makes
 * a new instance per test, so the constructor resets the shared statics before every test. Find
 * returns null for a missing name, so At, Place and Health throw on objects that are gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each played in the example's scenes through its typed commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Resets every static these tests assert on; exact checks such as six coins or GAME_MODE
    /// depend on starting from these values rather than from what an earlier test left.
    /// </summary>
    public JobTests()
    {
        GameMaster.GAME_MODE = "PLAYING";
        GameMaster.COIN_AMT = 0;
        GameMaster.hasKey = false;
        StatList.COINS = 0;
        DragonBossHandler.DragonGrounded = false;
        MainMenuController.At_Screen = "MENU";
        PlayerControll.canJump = false;
    }

    /// <summary>
    /// Commands run in the given order, one Program.Run each; a command word is followed by its
    /// frame count, as the last test's "wait needs a number of frames" message shows.
    /// </summary>
    private static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Takes the first object with exactly this name; spawned objects are looked up under names
    /// ending in "(Clone)", such as "DeathBolt(Clone)".
    /// </summary>
    private static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    private static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    private static Vector3 At(string name) => Find(name).transform.position;

    /// <summary>
    /// The default y of 0.1 is the resting height the jump test asserts after landing.
    /// </summary>
    private static void Place(string name, float x, float y = 0.1f) => Find(name).transform.position = new Vector3(x, y);

    /// <summary>
    /// Throws when the object is gone or has no Entity, so call it only while the object still
    /// exists.
    /// </summary>
    private static int Health(string name) => Find(name).GetComponent<Entity>().Health;

    [Fact]
    public void TouchButtonsWalkThePlayerWallsStopHimAndClutterLetsHimThrough()
    {
        Scenes.Build("level");
        // Thirty frames right moves 0.5, about 0.0167 a frame; fifteen frames left then removes
        // 0.25, leaving 0.25.
        Play("right 30");
        Assert.Equal(0.5, At("Player").x, 2);
        Play("left 15");
        Assert.Equal(0.25, At("Player").x, 2);
        Play("right 60");
        Assert.True(At("Player").x > 1.1f, "the clutter box at 1 still blocks");

        // Unblocked, 60 frames left from -2.5 would end near -3.5; the narrow range near -2.73
        // means a wall stopped him.
        Place("Player", -2.5f);
        Play("left 60");
        Assert.InRange(At("Player").x, -2.76f, -2.7f);
    }

    [Fact]
    public void ButtonAJumpsAndThePlayerLandsAndJumpsAgain()
    {
        Scenes.Build("level");
        Play("wait 2");
        float top = 0;
        // Holds A one frame at a time and keeps the highest y seen across the 60 frames.
        for (int frame = 0; frame < 60; frame++)
        {
            Play("jump 1");
            top = System.Math.Max(top, At("Player").y);
        }
        // Holding A longer does not carry him higher
        Assert.InRange(top, 0.3f, 0.7f);
        // Sixty idle frames must bring him back to 0.1, so the second jump shows a landed player
        // can jump again.
        Play("wait 60");
        Assert.Equal(0.1, At("Player").y, 2);
        Play("jump 10");
        Assert.True(At("Player").y > 0.3f);
    }

    [Fact]
    public void ButtonBAndSpaceCastTheSelectedSpell()
    {
        // Each Cast rebuilds the level, so these checks are independent: no spell leaves the
        // Berserk at 3 health and FIREBALL at 1, DEATHBOLTUPDATE gives two bolts from one press,
        // and a second MINION cast 30 frames later adds none.
        Cast(null, "left 1", "cast 1", "wait 40");
        Assert.Equal(3, Health("Berserk"));
        Cast("FIREBALL", "left 1", "cast 1", "wait 40");
        Assert.Equal(1, Health("Berserk"));
        Cast("DEATHBOLTUPDATE", "wait 1", "cast 1");
        Assert.Equal(2, Count("DeathBolt(Clone)"));
        Cast("MINION", "wait 1", "cast 1", "wait 30", "cast 1");
        Assert.Equal(1, Count("minion(Clone)"));
        Cast("SPEED", "wait 1", "space", "right 1");
        Assert.True(At("Player").x > 1);
    }

    /// <summary>
    /// A null spell builds the level with no spell selected.
    /// </summary>
    private static void Cast(string spell, params string[] commands)
    {
        Scenes.Build("level", spell);
        Play(commands);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TouchingFoesCostsHealthAndAtZeroThePlayerDiesWithHisCoins(bool mute)
    {
        Scenes.Build("level", null, mute);
        Play("wait 1");
        // Coins are set after the first frame, so the death must move all 6 into StatList.COINS
        // and leave COIN_AMT at 0.
        GameMaster.COIN_AMT = 6;
        // Starting 0.2 right of the archer, eight frames left are enough for one touch, which
        // leaves 2 health.
        Place("Player", At("Archer").x + 0.2f);
        Play("left 8");
        Assert.Equal(2, Health("Player"));

        // The back-and-forth walking touches the archer until health runs out; one death-sound
        // object must appear only when not muted.
        Play("right 10", "left 15", "right 10", "left 15", "wait 15");
        Assert.Null(Find("Player"));
        Assert.Equal("GAMEOVER", GameMaster.GAME_MODE);
        Assert.Equal(6, StatList.COINS);
        Assert.Equal(0, GameMaster.COIN_AMT);
        Assert.Equal(mute ? 0 : 1, Count("deadSound(Clone)"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheRunSoundPlaysWhileThePlayerRunsUnlessMuted(bool mute)
    {
        Scenes.Build("level", null, mute);
        // The AudioSource is taken before any frame runs; one frame without input must stop it
        // again.
        AudioSource sound = Find("Player").GetComponent<AudioSource>();
        Play("wait 1", "left 5");
        Assert.Equal(!mute, sound.isPlaying);
        Play("wait 1");
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void AKnightPatrolsAndTurnsAtAWallOrALedge()
    {
        Scenes.Build("level");
        // After 240 frames the knight has reached the left wall, so the next 30 frames must carry
        // it to the right.
        Play("wait 240");
        float x = At("Knight").x;
        Play("wait 30");
        Assert.True(At("Knight").x > x, "the knight did not turn at the left wall");

        // On top of the wall it turns at each of its edges
        Place("Knight", -2.9f, 1.1f);
        Play("wait 120");
        // Placed at y 1.1 on the wall, it must stay within 0.15 of x -2.9 for 120 frames instead
        // of walking off.
        Assert.InRange(At("Knight").x, -3.05f, -2.75f);
    }

    [Fact]
    public void AKnightTurnsToAPlayerSeenCloseAndHitsHimAndABerserkCharges()
    {
        Scenes.Build("level");
        Play("wait 1");
        // Moving the Berserk to x 2 keeps it out of the knight check.
        Place("Berserk", 2);
        Place("Player", At("Knight").x + 0.3f);
        Entity player = Find("Player").GetComponent<Entity>();
        Play("wait 2");
        // The player stands 0.3 to the knight's right, so the turned knight must have scale x 1.
        Assert.Equal(1, Find("Knight").transform.localScale.x);
        Play("wait 60");
        // More than the one touch: the knight's hits
        Assert.True(player.Health < 2);

        Scenes.Build("level");
        Play("wait 1");
        Place("Player", At("Berserk").x - 0.3f);
        Play("wait 1");
        float x = At("Berserk").x;
        Play("wait 6");
        // The player is 0.3 to the Berserk's left, and six frames must move it 0.08 that way.
        Assert.Equal(-0.08, At("Berserk").x - x, 2);
    }

    [Fact]
    public void ATankKnightBlocksAfterAHitAndWalksOnAfterTheBlock()
    {
        Scenes.Build("level");
        Play("wait 1");
        Place("Berserk", 2);
        Place("Player", At("Knight").x + 0.6f);
        // One cast brings the knight to 2; a second cast within 40 frames leaves it at 2 and
        // unmoved, and it walks again 110 frames later.
        Play("left 1", "cast 1", "wait 25");
        Assert.Equal(2, Health("Knight"));
        float x = At("Knight").x;
        Play("cast 1", "wait 40");
        Assert.Equal(2, Health("Knight"));
        Assert.Equal(x, At("Knight").x);

        Play("wait 110");
        Assert.NotEqual(x, At("Knight").x);
    }

    [Fact]
    public void AnArcherStopsAndShootsAPlayerAhead()
    {
        Scenes.Build("level");
        Play("wait 1");
        // With the player at 1.2, the archer must keep its x for 90 frames while its shot leaves
        // him at 2 health.
        Place("Player", 1.2f);
        Play("wait 10");
        float x = At("Archer").x;
        Play("wait 90");
        Assert.Equal(x, At("Archer").x);
        Assert.Equal(2, Health("Player"));
    }

    [Fact]
    public void AFoeAtZeroHealthIsDestroyedAndPaysSixCoins()
    {
        Scenes.Build("level");
        // A bolt cast on the first frames kills the archer within 80 frames and pays its 6 coins
        // into COIN_AMT.
        Play("wait 1", "cast 1", "wait 80");
        Assert.Null(Find("Archer"));
        Assert.Equal(6, GameMaster.COIN_AMT);
    }

    [Fact]
    public void AMinionExplodesAtAFoeOrAfterFourSecondsAndFreesItsSlot()
    {
        Scenes.Build("level", "MINION");
        Play("wait 1");
        // The Berserk at 0.45 is met within 30 frames; the blast kills it, pays 6 coins and
        // removes the minion.
        Place("Berserk", 0.45f);
        Play("cast 1", "wait 30");
        Assert.Null(Find("Berserk"));
        Assert.Equal(6, GameMaster.COIN_AMT);
        Assert.Equal(0, Count("minion(Clone)"));

        // Cast away from any foe, the minion still exists 230 frames later and is gone 15 frames
        // after that.
        Play("left 1", "cast 1", "wait 230");
        Assert.Equal(1, Count("minion(Clone)"));
        Play("wait 15");
        Assert.Equal(0, Count("minion(Clone)"));
        // Both blasts are counted: the one that killed the Berserk and the timed one.
        Assert.Equal(2, Count("Explosion(Clone)"));
        // The freed slot lets the next cast make a minion at once.
        Play("cast 1");
        Assert.Equal(1, Count("minion(Clone)"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ThePlayerTakesTheKey(bool mute)
    {
        Scenes.Build("level", null, mute);
        Play("right 30");
        Assert.True(GameMaster.hasKey);
        Assert.Null(Find("Key"));
        Assert.Equal(1, Count("pickup(Clone)"));
        Assert.Equal(mute ? 0 : 1, Count("pickupSound(Clone)"));
    }

    [Fact]
    public void ARestingDragonFliesOffWhenThePlayerComesClose()
    {
        Scenes.Build("level");
        Play("right 30");
        // The dragon stays exactly at 0.6 until the player comes close, then rises above 0.65
        // within 30 frames.
        Assert.Equal(0.6f, At("Dragon").y);
        Play("right 30", "wait 30");
        Assert.True(At("Dragon").y > 0.65f);
    }

    [Fact]
    public void AHuntingDragonChasesThePlayerAndCostsOneHealthPerTouch()
    {
        Scenes.Build("boss");
        // After 120 frames the dragon has touched the player once, leaving 2; each further run
        // costs one, and the third touch ends the game.
        Play("wait 120");
        Assert.Equal(2, Health("Player"));
        Play("left 60", "wait 60");
        Assert.Equal(1, Health("Player"));
        Play("left 60", "wait 80");
        Assert.Equal("GAMEOVER", GameMaster.GAME_MODE);
    }

    [Fact]
    public void ABossDragonHitByABoltFliesDownAndIsGrounded()
    {
        Scenes.Build("boss");
        Play("wait 1", "cast 1", "wait 60");
        Assert.Null(Find("Dragon"));
        Assert.True(DragonBossHandler.DragonGrounded);
    }

    [Fact]
    public void AMenuDragonFliesItsPointsInALoop()
    {
        Scenes.Build("menu");
        GameObject dragon = Find("Dragon");
        GameObject[] points = dragon.GetComponent<Dragon>().points;
        int reached = 0;
        // Points are expected in the order 0, 1, 2, 0; a fourth hit means the dragon came back to
        // its first point. Up to 1600 frames are allowed.
        for (int frame = 0; frame < 1600 && reached < 4; frame++)
        {
            Play("wait 1");
            if (Vector2.Distance(dragon.transform.position, points[reached % 3].transform.position) < 0.5f)
                reached++;
        }
        Assert.Equal(4, reached);
    }

    [Fact]
    public void TheBackButtonSwellsWhilePressedAndGoesBackToTheMenu()
    {
        Scenes.Build("menu");
        // While held for 30 frames, the button's scale x must pass 1.05.
        Play("wait 1", "press", "wait 30");
        Assert.True(Find("BackButton").transform.localScale.x > 1.05f);
        Play("release", "wait 1");
        Assert.Equal("MENU", MainMenuController.At_Screen);
        Assert.True(Find("MENU").activeSelf);
        Assert.False(Find("LEVELSELECT").activeSelf);
        Assert.False(Find("LevelSelect").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void TheRotWormRayFadesInPulsesAndIsGone()
    {
        Scenes.Build("menu");
        Play("wait 1");
        SpriteRenderer ray = Find("RotWormRay").GetComponent<SpriteRenderer>();
        // Alpha starts at 0, is near half after 15 frames with scale x above 1.5, and the ray
        // disappears between frames 126 and 128.
        Assert.Equal(0, ray.color.a);
        Play("wait 15");
        Assert.InRange(ray.color.a, 0.3f, 0.7f);
        Assert.True(Find("RotWormRay").transform.localScale.x > 1.5f);
        Play("wait 110");
        Assert.NotNull(Find("RotWormRay"));
        Play("wait 2");
        Assert.Null(Find("RotWormRay"));
    }

    [Theory]
    [InlineData("level", "DEATHBOLT")]
    [InlineData("level", "MINION")]
    [InlineData("boss", null)]
    public void WhilePausedFoesMinionsBoltsAndDragonsStandStill(string scene, string spell)
    {
        Scenes.Build(scene, spell);
        Play("wait 1");
        // Close to the level's resting dragon, so that it flies off
        Place("Player", 1.2f);
        // Pausing two frames after the cast means bolts, minions and the flying dragon already
        // exist when play stops.
        Play("left 1", "cast 1", "wait 2", "pause");
        // Every scripted object except the player is recorded; 30 paused frames must leave each
        // position unchanged.
        var scripted = Engine.Objects.Where(o => o.GetComponent<MonoBehaviour>() != null && o.tag != "Player").ToList();
        var places = scripted.Select(o => o.transform.position).ToList();
        Play("wait 30");
        Assert.Equal(places, scripted.Select(o => o.transform.position));
        Assert.True(Find("Player").rigidbody2D.isKinematic);
    }

    [Fact]
    public void HoldingBCastsOncePerCooldownAndABoltEndsAtAWall()
    {
        Scenes.Build("level");
        // Holding B for ten frames must still yield one bolt.
        Play("wait 1", "cast 10");
        Assert.Equal(1, Count("DeathBolt(Clone)"));

        Scenes.Build("level");
        Play("wait 1");
        // At -2.5 facing left, the bolt reaches the left wall and is gone within ten frames.
        Place("Player", -2.5f);
        Play("left 1", "cast 1", "wait 10");
        Assert.Equal(0, Count("DeathBolt(Clone)"));
    }

    [Fact]
    public void AnUnknownCommandOrOneWithoutItsFramesIsToldAndRunsNoFrame()
    {
        Scenes.Build("menu");
        // Console output goes to a StringWriter so the messages can be read; Time.frameCount
        // staying 0 shows no command ran a frame.
        var output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        Play("left", "wait x", "fly 3");
        Assert.Equal(0, Time.frameCount);
        Assert.Contains("wait needs a number of frames", output.ToString());
        Assert.Contains("unknown command: fly 3", output.ToString());
    }
}
