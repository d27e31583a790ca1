/*
 * Drives the game through Program.Type, one typed line at a time, and checks the scene name,
 * object places, sprite flags, animator values and prompt text that follow. Load resets the static
 * time scale and quit flag, registers and loads a scene, then runs one empty frame so that the
 * scene's Start calls have run before the first input. Frames are 1/60 s, so a line such as "D 30"
 * holds D for half a second, and a bare number waits with no key held. The helpers read active
 * objects by name.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// What the player does, played from typed lines through the example's scenes and the engine's frames,
// then the rules behind it. The engine is one global, so these run one after another.
public class GameTests
{
    // to the wall lizard: stun the timer lizard and pass it, wait until the wall lizard turns away, walk in
    static readonly string[] ToWallLizard = { "D 30", "D Space", "D 200", "150", "D 70" };
    /// <summary>
    /// Carries on from ToWallLizard with two rounds of a spit while walking right, more walking and
    /// a one-second wait.
    /// </summary>
    static readonly string[] ToElevator = ToWallLizard.Concat(new[] { "D Space", "D 100", "D 30", "60", "D Space", "D 100", "D 30", "60" }).ToArray();

    static void Load(string scene)
    {
        // A test that pauses leaves the scale at 0 and one that quits leaves quit set; either
        // would stop the frames of the next test.
        Time.timeScale = 1f;
        Engine.quit = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // One frame runs the new objects' Start before any input.
        Program.Type("");
    }

    static void Type(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Type(line);
        }
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static Transform Player => GameObject.Find("Player").transform;
    static MovementManager Movement => Player.GetComponent<MovementManager>();
    /// <summary>
    /// Reads 0 for an animator that never set MOVE, since the engine's Animator gives the default.
    /// </summary>
    static int Move(string name) => GameObject.Find(name).GetComponent<Animator>().GetInteger("MOVE");
    static bool Shown(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().enabled;
    /// <summary>
    /// Null while no active Dialogue object exists, since Find skips inactive ones.
    /// </summary>
    static string Prompt => GameObject.Find("Dialogue")?.GetComponent<TextMeshPro>().text;
    /// <summary>
    /// Counts only active objects, clones included under their (Clone) name.
    /// </summary>
    static int Count(string name) => Engine.All().Count(o => o.name == name);

    [Fact]
    public void MenuStartLoadsTheFirstLevelAndQuitEnds()
    {
        Load("Menu");
        Type("click Start");
        Assert.Equal("scene1", Scene);
        Load("Menu");
        Type("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WalkingMovesAndFacesThatWayButNotUpOrDown()
    {
        Load("scene1");
        Type("D 30");
        // 400 units a second for 29 frames: 400 × 29 / 60 ≈ 193.3, checked to one decimal.
        Assert.Equal(400f * 29 / 60, Player.position.x, 1);
        Assert.True(Player.localScale.x > 0f);
        Assert.Equal(1, Move("Player"));
        Type("A 10", "5");
        Assert.True(Player.localScale.x < 0f);
        float x = Player.position.x;
        Type("W 10", "S 10");
        Assert.Equal(x, Player.position.x);
        Assert.Equal(0f, Player.position.y);
        Assert.Equal(0, Move("Player"));
    }

    [Fact]
    public void SpitFliesTheWayThePlayerFacesAndVanishesAfterThreeSeconds()
    {
        Load("scene1");
        Type("A", "Space");
        float x = GameObject.Find("Spit(Clone)").transform.position.x;
        Type("10");
        // More than 100 units in 10 frames is over 600 units a second, to the left as the player
        // faced.
        Assert.True(GameObject.Find("Spit(Clone)").transform.position.x < x - 100f);
        // With the 11 frames before, 191 frames pass, a little over the three seconds.
        Type("180");
        Assert.Null(GameObject.Find("Spit(Clone)"));
    }

    [Fact]
    public void SpitStunsALizardForThreeSeconds()
    {
        Load("scene1");
        Type("D 30", "D Space", "40");
        float timerLizardX = GameObject.Find("TimerLizard").transform.position.x;
        Type("120");
        Assert.Equal(timerLizardX, GameObject.Find("TimerLizard").transform.position.x);
        // Restarts scene1 so that the route to the wall lizard begins from the start.
        Type("R");
        Type(ToWallLizard);
        Type("D Space", "30");
        Assert.Null(GameObject.Find("Spit(Clone)"));
        float x = GameObject.Find("WallLizard").transform.position.x;
        // Counting from the spit, the lizard stands still through frame 150 (2.5 s) and has moved
        // by frame 210 (3.5 s), around the three-second stun.
        Type("120");
        Assert.Equal(x, GameObject.Find("WallLizard").transform.position.x);
        Type("60");
        Assert.NotEqual(x, GameObject.Find("WallLizard").transform.position.x);
    }

    [Fact]
    public void HidingPutsTheShellAtTheFeetUntilQIsReleased()
    {
        Load("scene1");
        Type("Q 5");
        Assert.False(Shown("Player"));
        Assert.True(Shown("OffShell"));
        Assert.Equal(-30f, GameObject.Find("OffShell").transform.position.y);
        // An empty line runs one frame with Q released.
        Type("");
        Assert.True(Shown("Player"));
        Assert.True(Shown("OnShell"));
        Assert.False(Shown("OffShell"));
    }

    [Fact]
    public void EPlacesTheShellAtTheSpotAndTakesItBack()
    {
        Load("scene1");
        Type("D 30", "5");
        Assert.Equal("E", Prompt);
        Type("E");
        var shell = GameObject.Find("OffShell");
        Assert.Equal(Player.position.x + 60f, shell.transform.position.x);
        Assert.Equal(Player.position.y - 30f, shell.transform.position.y);
        Assert.True(shell.GetComponent<AudioSource>().isPlaying);
        Type("40");
        Assert.False(Shown("OnShell"));
        Assert.Equal("E", Prompt);
        Type("E", "5");
        Assert.True(Movement.hasShell);
        Assert.True(Shown("OnShell"));
        Assert.False(Shown("OffShell"));
    }

    [Fact]
    public void WalkingIntoThePutDownShellSlidesAlongIt()
    {
        Load("scene1");
        Type("D 30", "5", "E", "40", "D 20");
        Assert.True(Player.position.y > 0f);
    }

    [Fact]
    public void RRestartsTheLevel()
    {
        Load("scene1");
        Type("D 30", "R");
        Assert.Equal("scene1", Scene);
        Assert.Equal(0f, Player.position.x);
    }

    [Fact]
    public void LizardsPatrolByTimerOrWallsAndTheStaticOneStays()
    {
        Load("scene1");
        Type("60");
        Assert.Equal(650f, GameObject.Find("TimerLizard").transform.position.x, 0);
        Type("90");
        Assert.True(GameObject.Find("TimerLizard").transform.localScale.x < 0f);
        Assert.True(GameObject.Find("WallLizard").transform.localScale.x < 0f);
        Assert.Equal(3300f, GameObject.Find("StaticLizard").transform.position.x);
    }

    [Fact]
    public void ALizardThatSeesThePlayerSpitsAtThemAndTheSpitKills()
    {
        Load("scene1");
        Type("D 40");
        // Waits frame by frame, up to 200, until the first enemy spit appears; without one, the
        // Find below returns null and the test throws.
        for (int i = 0; i < 200 && GameObject.Find("EnemySpit(Clone)") == null; i++)
        {
            Type("");
        }
        var spit = GameObject.Find("EnemySpit(Clone)").transform;
        float x = spit.position.x;
        Type("5");
        // The spit moves toward smaller x, toward the player, who stands to its left.
        Assert.True(spit.position.x < x);
        Type("60");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TouchingALizardFromBehindSendsThePlayerToTheMenu()
    {
        Load("scene1");
        Type("D 120");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheElevatorRisesWhileTouchedStopsAtMaxDistanceAndGoesBack()
    {
        Load("scene1");
        Type(ToElevator);
        var elevator = GameObject.Find("Elevator").transform;
        Assert.Equal(3753f, Player.position.x, 0);
        Assert.Equal(183.3f, elevator.position.y, 1);
        Type("D 40");
        Assert.Equal(0f, elevator.position.y);
    }

    [Fact]
    public void TheExitLoadsTheNextLevel()
    {
        Load("scene1");
        Type(ToElevator);
        Type("D 80");
        Assert.Equal("scene2", Scene);
    }

    [Fact]
    public void EscapePausesAndResumesAndQuitGoesToTheMenu()
    {
        Load("scene1");
        // The empty line releases Escape, so the next Escape line is a fresh press for GetKeyDown.
        Type("Escape", "");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Menu"));
        Type("D 10");
        // With time scale 0 the engine runs no FixedUpdate or physics step and deltaTime is 0, so
        // holding D leaves the player at 0.
        Assert.Equal(0f, Player.position.x);
        Type("Escape", "");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Menu"));
        Type("Escape", "", "click Quit");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheCameraFollowsThePlayerSmoothly()
    {
        Load("scene1");
        Type("D 30");
        float x = GameObject.Find("Main Camera").transform.position.x;
        Assert.InRange(x, 100f, Player.position.x - 10f);
        Type("60");
        Assert.Equal(Player.position.x, GameObject.Find("Main Camera").transform.position.x, 0);
    }

    [Fact]
    public void LeavingAPausedLevelByQuitOrRestartLeavesTimeRunning()
    {
        Load("scene1");
        // Had time stayed stopped, the 30 frames of D would leave x at 0; over 100 shows it runs
        // again.
        Type("Escape", "", "click Quit", "click Start", "D 30");
        Assert.True(Player.position.x > 100f);
        Type("Escape", "", "R", "D 30");
        Assert.True(Player.position.x > 100f);
    }

    // the rules behind it

    [Fact]
    public void EDoesNothingWhenFacingAwayFromTheSpot()
    {
        Load("scene1");
        // A turns the player left, away from the spot that lies ahead on the right.
        Type("D 30", "A", "E");
        Assert.True(Movement.hasShell);
        Assert.False(Shown("OffShell"));
        Assert.Null(Prompt);
    }

    [Fact]
    public void NoSecondSpitWithinASecond()
    {
        Load("scene1");
        // The empty line between releases Space, so the second is a new press two frames after the
        // first.
        Type("A", "Space", "", "Space");
        Assert.Equal(1, Count("Spit(Clone)"));
        // 70 frames is over a second, so this press spits.
        Type("70", "Space");
        Assert.Equal(2, Count("Spit(Clone)"));
    }

    [Fact]
    public void SpitStopsAtAWall()
    {
        Load("scene1");
        Type("D 30", "D Space", "D 200", "Space", "40");
        Assert.Null(GameObject.Find("Spit(Clone)"));
    }

    [Fact]
    public void AHiddenPlayerSurvivesALizardsTouchAndSpit()
    {
        Load("scene1");
        Type("D 70");
        bool spat = false, touched = false;
        // 170 frames holding Q; only the first is a press, as each later line keeps it held.
        for (int i = 0; i < 170; i++)
        {
            Type("Q");
            spat |= GameObject.Find("EnemySpit(Clone)") != null;
            // A gap under 70 units is taken as the lizard touching the player.
            touched |= System.Math.Abs(GameObject.Find("TimerLizard").transform.position.x - Player.position.x) < 70f;
        }
        Assert.True(spat && touched);
        Assert.Equal("scene1", Scene);
    }

    [Fact]
    public void AStunnedLizardNeitherKillsNorShoots()
    {
        Load("scene1");
        Type("D 40", "100", "Space");
        for (int i = 0; i < 180; i++)
        {
            // Two seconds standing, then one second walking right into the lizard, with no enemy
            // spit allowed in any frame.
            Type(i < 120 ? "" : "D");
            Assert.Null(GameObject.Find("EnemySpit(Clone)"));
        }
        Assert.Equal("scene1", Scene);
        Assert.InRange(GameObject.Find("TimerLizard").transform.position.x - Player.position.x, -70f, 70f);
    }
}
