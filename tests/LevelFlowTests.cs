/*
 * Scene-flow tests: the title screen leading into the level, the level's fade-in and READY text,
 * pause, the camera following Fran and scanning for spawns and leavers, the UI counters, the
 * return from GameOver to the title, scenery culling, the camera rect, pixel snapping and the
 * debug system. Each test loads or starts its own scene and then advances it with Play.Run. The
 * checks read the scene name, the fade sprite's name, UI texts and transforms.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests {
    [Fact]
    public void TitleFadesOutAndLoadsTheLevelOnAttack() {
        Play.Load("Concept");
        // A single frame with Attack held starts the fade-out; the level is then expected to load
        // between 95 and 105 frames later.
        Play.Run(1, 0, "Attack");
        Assert.Equal("Fade 0", Play.Fade());
        Play.Run(50);
        Assert.Equal("Fade 2", Play.Fade());
        Play.Run(45);
        Assert.Equal("Concept", Application.loadedLevelName);
        Play.Run(10);
        Assert.Equal("Level", Application.loadedLevelName);
    }

    [Fact]
    public void LevelStartFadesInThenLetsFranGo() {
        Play.Load("Level");
        // A freshly loaded level starts fully faded ("Fade 4"), with Fran disabled and READY
        // shown.
        Assert.Equal("Fade 4", Play.Fade());
        Assert.False(Play.Find<FranActor>().enabled);
        Assert.Equal("READY", Play.Text("CenterText"));
        Play.Run(101);
        Assert.Equal("Fade 0", Play.Fade());
        Assert.Null(Play.Text("CenterText"));
        Assert.True(Play.Find<FranActor>().enabled);
    }

    [Fact]
    public void PauseFreezesTheActorsUntilPressedAgain() {
        Play.Start();
        // An actor without an Animator pauses too
        new GameObject("Crate").AddComponent<PlatformActor>().transform.position = new Vector3(-1.2f, 0.5f, 0);
        float x = Play.Fran.position.x;
        Play.Run(1, 0, "Pause");
        // Holds right for 20 paused frames; Fran's x must not change.
        Play.Run(20, 1);
        Assert.Equal(x, Play.Fran.position.x);
        Assert.Equal("PAUSE", Play.Text("CenterText"));
        Play.Run(1, 0, "Pause");
        Assert.Null(Play.Text("CenterText"));
        Play.Run(20, 1);
        // Twenty unpaused frames of holding right must move Fran 1.2 units, that is 0.06 a frame,
        // to 3 decimals.
        Assert.Equal(x + 1.2f, Play.Fran.position.x, 3);
    }

    [Fact]
    public void CameraFollowsFranAndScansForSpawnsAndLeavers() {
        Play.Start();
        Transform camera = Camera.main.transform;
        // Walks right for up to 400 frames until a Turnip appears, requiring Fran never to be more
        // than 2 units (plus a small tolerance) right of the camera.
        for (int i = 0; i < 400 && Play.Turnips().Length == 0; i++) {
            Play.Run(1, 1);
            Assert.True(Play.Fran.position.x <= camera.position.x + 2.001f);
        }
        // The spawner at x = 14 is 1 unit beyond the view's half-width of 5
        Assert.Equal(8, camera.position.x, 1);
        TurnipActor turnip = Assert.Single(Play.Turnips());
        // The new Turnip starts walking left, towards Fran.
        Assert.Equal(-1, turnip.GetComponent<Animator>().GetFloat("Horizontal"));

        // Jump over it and the gap, leaving it behind; the camera stops at maxBounds
        Play.Run(60, 1, "Vertical");
        Play.WalkTo(19.6f);
        Play.Run(40, 1, "Vertical");
        // On every frame the camera must stay at or left of x = 25, its stopping point.
        while (Play.Fran.position.x < 27.2f) {
            Play.Run(1, 1);
            Assert.True(camera.position.x <= 25);
        }
        Assert.Equal(25, camera.position.x);
        // Relies on Unity's bool conversion of a destroyed object, so the Turnip left behind must
        // have been destroyed.
        Assert.False(turnip);
        Assert.Empty(Play.Turnips());
    }

    [Fact]
    public void CountersShowCoinsAndTime() {
        Play.Start();
        Assert.Equal("00", Play.Text("Coins"));
        Assert.Matches(@"^\d\d:\d\d$", Play.Text("Clock"));
        // The clock shows local time as hours and minutes.
        Assert.Equal(DateTime.Now.ToString("HH:mm"), Play.Text("Clock"));

        // Without Fran the coin counter goes at the end of its first frame
        Play.Load("GameOver");
        // A coin counter added to a scene without Fran must destroy its own object after one
        // frame.
        new GameObject("Coins").AddComponent<UICoinCounter>();
        Play.Run(1);
        Assert.Null(GameObject.Find("Coins"));
    }

    [Fact]
    public void GameOverFadesOutAndReturnsToTheTitle() {
        Play.Load("GameOver");
        Assert.Equal("Fade 0", Play.Fade());
        // After 101 frames the fade is full, but the level change comes within the next 5 frames.
        Play.Run(101);
        Assert.Equal("Fade 4", Play.Fade());
        Assert.Equal("GameOver", Application.loadedLevelName);
        Play.Run(5);
        Assert.Equal("Concept", Application.loadedLevelName);
        Assert.Equal("PRESS ATTACK", Play.Text("CenterText"));
    }

    [Fact]
    public void SceneryFarFromTheCameraIsHidden() {
        Play.Load("Level");
        Play.Run(1);
        SceneryBehavior[] scenery = UnityEngine.Object.FindObjectsOfType<SceneryBehavior>();
        // Results are in FindObjectsOfType order: the first piece of scenery stays visible and the
        // second is hidden.
        Assert.Equal(new[] { true, false }, scenery.Select(s => s.GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void CameraRectFitsTheIntendedResolution() {
        Play.Load("Level");
        Play.Run(1);
        Rect rect = Camera.main.rect;
        // Each value is rounded to 3 decimals before the comparison.
        Assert.Equal(new[] { 0.208f, 0.033f, 0.583f, 0.933f }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => MathF.Round(v, 3)));
    }

    [Fact]
    public void PixelPerfectMoverSnapsToPixels() {
        Play.Load("Level");
        Transform scenery = Play.Find<PixelPerfectMover>().transform;
        // An off-grid x, and a z that the snap must reset.
        scenery.position = new Vector3(2.404f, 3.6f, 0.2f);
        Play.Run(1);
        // 4.5 units on 1080 rows: 120 pixels a unit
        Assert.Equal(2.4f, scenery.position.x, 4);
        Assert.Equal("(2.40, 3.60, 0.00)", scenery.position.ToString());
    }

    [Fact]
    public void DebugSystemStaysInDebugBuildsAndTakesScreenshots() {
        Play.Load("Concept");
        Play.Run(1);
        DebugSystem debug = UnityEngine.Object.FindObjectsOfType<DebugSystem>().Last();
        Play.Load("GameOver");
        // The DebugSystem created by the title scene must still exist after another scene has
        // loaded.
        Assert.True(debug);
        // Removing the folder first means the screenshot found below must have been written by
        // this P press.
        if (Directory.Exists("Assets")) Directory.Delete("Assets", true);
        Play.Run(1, 0, "P");
        Assert.NotEmpty(Directory.GetFiles("Assets/Media/Screenshots", "gameplay_sshot*.png"));

        // In a non-debug build, a newly loaded Concept scene adds one DebugSystem, and that one
        // must be gone after a frame; the finally block restores the flag for the other tests.
        Debug.isDebugBuild = false;
        try {
            int kept = UnityEngine.Object.FindObjectsOfType<DebugSystem>().Length;
            Play.Load("Concept");
            Assert.Equal(kept + 1, UnityEngine.Object.FindObjectsOfType<DebugSystem>().Length);
            Play.Run(1);
            Assert.Equal(kept, UnityEngine.Object.FindObjectsOfType<DebugSystem>().Length);
        } finally {
            Debug.isDebugBuild = true;
        }
    }
}
