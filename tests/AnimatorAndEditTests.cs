/*
 * Tests that drive the game frame by frame through the Play helpers and then check what the
 * scripts left behind. The animator tests cover Fran's exit sequence and the Turnip's animator
 * layer across a pause. The edit-mode tests share Edit, which loads "Level" with
 * Application.isPlaying off and captures the error stream for one frame. Because Edit restores
 * that stream, loads "GameOver" and turns play mode back on in its finally block, each test starts
 * from play mode even when an assertion or the scene build throws.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimatorTests {
    [Fact]
    public void FranAtTheExitPosesClimbsAndEndsTheLevel() {
        Play.JumpOver(Play.Spawn().transform, 1);
        Play.WalkTo(19.6f);
        Play.Run(40, 1, "Vertical");
        Play.WalkTo(27.2f);
        FranActor fran = Play.Find<FranActor>();
        Rigidbody2D body = fran.GetComponent<Rigidbody2D>();
        Assert.True(fran.enabled);
        // Holds right for at most 20 frames and stops as soon as Fran disables itself, so the next
        // assert shows the exit was reached within that bound.
        for (int i = 0; i < 20 && fran.enabled; i++) Play.Run(1, 1);
        Assert.False(fran.enabled);
        Assert.True(body.isKinematic);
        Assert.InRange(fran.transform.position.x, 27.5f, 28.5f);

        // The pose holds for 1 s whatever is held, then Fran climbs
        Vector3 pose = fran.transform.position;
        Play.Run(45, 1, "Vertical");
        // Positions are compared as text, so holding Vertical for these 45 frames must leave the
        // printed position unchanged.
        Assert.Equal(pose.ToString(), fran.transform.position.ToString());
        Play.Run(25);
        Assert.True(fran.transform.position.y > pose.y + 0.2f);
        Assert.Equal(pose.x, fran.transform.position.x);
        // Waits at most 150 frames and stops as soon as the loaded level is no longer "Level".
        for (int i = 0; i < 150 && Application.loadedLevelName == "Level"; i++) Play.Run(1);
        Assert.Equal("GameOver", Application.loadedLevelName);
    }

    [Fact]
    public void TurnipsShowTheirLayerAfterSpawningAndPausing() {
        Animator animator = Play.Spawn().GetComponent<Animator>();
        int layer = animator.GetLayerIndex("Turnip");
        Assert.Equal(1, animator.GetLayerWeight(layer));
        // Pause, one paused frame, then unpause; the layer weight must still be 1 after the round
        // trip.
        Play.Run(1, 0, "Pause");
        Play.Run(1);
        Play.Run(1, 0, "Pause");
        Assert.Equal(1, animator.GetLayerWeight(layer));
        Assert.True(animator.GetComponent<TurnipActor>().enabled);
    }
}

public class EditModeTests {
    // Builds "Level" in edit mode and runs one frame; returns the log. The scene left behind in
    // edit mode has nothing awake that play mode would update.
    static string Edit(System.Action before = null) {
        TextWriter log = System.Console.Error;
        StringWriter written = new StringWriter();
        // Switched off before loading so that the scene is built in edit mode.
        Application.isPlaying = false;
        try {
            Play.Load("Level");
            before?.Invoke();
            // Redirected only around the one frame, so the returned log holds that frame's output
            // and not messages from the load.
            System.Console.SetError(written);
            Play.Run(1);
        } finally {
            System.Console.SetError(log);
            // Replacing the edit-mode scene keeps its objects out of the tests that run next.
            Play.Load("GameOver");
            Application.isPlaying = true;
        }
        return written.ToString();
    }

    [Fact]
    public void SpawnerShowsWhatItSpawnsInEditModeOnly() {
        SpriteRenderer sprite = null;
        // The renderer is captured inside the callback, while the edit-mode scene still exists;
        // the asserts then read it after Edit has loaded another scene.
        Edit(() => sprite = Play.Find<SpawnerActor>().GetComponent<SpriteRenderer>());
        Assert.Equal("Turnip Spawner", sprite.name);
        Assert.Equal("Turnip", sprite.sprite.name);
        // An alpha of 128 out of 255, compared to 3 decimals.
        Assert.Equal(128 / 255f, sprite.color.a, 3);

        // The same scene in play mode must leave the spawner without a SpriteRenderer.
        Play.Load("Level");
        Play.Run(1);
        Assert.Null(Play.Find<SpawnerActor>().GetComponent<SpriteRenderer>());
    }

    [Fact]
    public void FadeFollowsItsInspectorAlpha() {
        Image fade = null;
        Edit(() => {
            // Sets the field by name before the frame runs; with alpha 0.6 the fade image is
            // expected to show "Fade 2".
            Engine.Set(Play.Find<PixelGradient>(), "alpha", 0.6f);
            fade = Play.Find<Image>();
        });
        Assert.Equal("Fade 2", fade.sprite.name);
    }

    [Fact]
    public void GizmosDrawTheCameraRegionsAndTheSpawn() {
        string log = Edit();
        // Each expected line gives a wire cube's centre and size, as printed in the log.
        Assert.Contains("Gizmo WireCube (14.00, 3.50, 0.00) (32.00, 9.00, 0.00)", log);
        Assert.Contains("Gizmo WireCube (3.00, 3.50, 0.00) (4.00, 5.00, 0.00)", log);
        Assert.Contains("Gizmo WireCube (3.00, 3.50, 0.00) (12.00, 11.00, 0.00)", log);
        Assert.Contains("Gizmo WireCube (14.00, 1.00, 0.00) (1.00, 1.00, 0.00)", log);
        Assert.Contains("Gizmo Icon (14.00, 1.00, 0.00) Spawner.png", log);
        Assert.Contains("Gizmo Line (14.00, 1.00, 0.00) (13.00, 1.00, 0.00)", log);
    }
}
