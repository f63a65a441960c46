/*
 * Physics and combat tests: landing and a single jump to the expected height, coin pickup,
 * throwing coins in the facing direction at the throw rate, stunning and knocking out Turnips with
 * thrown coins or a stomp, Turnips turning at walls, ledges and actors, Fran being hurt, and
 * falling into the gap. EnemyTests.FollowUntilTurn tracks a Turnip's x until its motion reverses
 * against a given direction and returns the last x before the reversal, so several tests can read
 * where the Turnip turned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsTests {
    [Fact]
    public void FranLandsAndJumpsOnceToJumpHeight() {
        Play.Start();
        PlatformActor fran = Play.Fran.GetComponent<PlatformActor>();
        Assert.True(fran.isGrounded);
        Assert.True(fran.GetComponent<Animator>().GetBool("Ground"));
        float top = 0;
        // Holds Vertical for 45 frames, recording the peak; Fran must stay airborne on every
        // frame, so holding the button does not give a second jump.
        for (int i = 0; i < 45; i++) {
            Play.Run(1, 0, "Vertical");
            top = Mathf.Max(top, Play.Fran.position.y);
            Assert.False(fran.isGrounded);
        }
        // Rest height 0.5 plus 1.5 plus 0.125 gives an expected peak of 2.125, checked to 1
        // decimal.
        Assert.Equal(0.5f + 1.5f + 0.125f, top, 1);
        Play.Run(30);
        Assert.Equal(0.5f, Play.Fran.position.y, 3);
        Assert.True(fran.isGrounded);
    }

    [Fact]
    public void WalkingOverCoinsCollectsThem() {
        Play.Start();
        Play.WalkTo(5);
        // Walking to x = 5 picks up three coins; the counter text shows "03" only after one more
        // frame.
        Assert.Equal(3, Play.Find<FranActor>().coins);
        Assert.Null(GameObject.Find("Coin"));
        Play.Run(1);
        Assert.Equal("03", Play.Text("Coins"));
    }

    [Fact]
    public void AttackThrowsCoinsTheWayFranFacesAtTheThrowRate() {
        Play.Start();
        // Attacking with no coins must throw nothing.
        Play.Run(10, 0, "Attack");
        Assert.Empty(Object.FindObjectsOfType<ProjectileActor>());

        Play.WalkTo(5);
        // Thirty frames of attack with three coins must leave one, so two coins are thrown in that
        // time.
        Play.Run(30, 0, "Attack");
        Assert.Equal(1, Play.Find<FranActor>().coins);
        Rigidbody2D[] thrown = Object.FindObjectsOfType<ProjectileActor>().Select(p => p.GetComponent<Rigidbody2D>()).ToArray();
        Assert.NotEmpty(thrown);
        // Thrown coins move at 8 units a second in the direction Fran faces.
        Assert.All(thrown, body => Assert.Equal(8f, body.velocity.x));
        Assert.All(thrown, body => Assert.NotNull(body.GetComponent<Collider2D>()));
        Assert.False(Play.Fran.GetComponent<PlatformActor>().IsStunned());

        // Walking left for 25 frames turns Fran around, so the next throw must go at -8.
        Play.Run(25, -1);
        Play.Run(1, 0, "Attack");
        Assert.Equal(-8f, Object.FindObjectsOfType<ProjectileActor>().Last().GetComponent<Rigidbody2D>().velocity.x);
        // All thrown coins must be gone within 100 frames.
        Play.Run(100);
        Assert.Empty(Object.FindObjectsOfType<ProjectileActor>());
    }

    [Fact]
    public void ThrownCoinsStunThenKnockOutATurnip() {
        PlatformActor turnip = Play.Spawn().GetComponent<PlatformActor>();
        // Twenty frames of attack stun the Turnip; thirty more knock it out, which disables its
        // collider and flips it by 180 degrees before it is destroyed.
        Play.Run(20, 0, "Attack");
        Assert.True(turnip.IsStunned());
        Play.Run(30, 0, "Attack");
        Assert.False(turnip.IsStunned());
        Assert.False(turnip.GetComponent<Collider2D>().enabled);
        Assert.Equal(180, turnip.transform.eulerAngles.z);
        Play.Run(60);
        Assert.False(turnip);
    }
}

public class EnemyTests {
    // Walks behind the Turnip at its pace, 2 units a second, or stands, until it turns back.
    static float FollowUntilTurn(Transform turnip, float direction, bool follow = true) {
        float last = turnip.position.x;
        for (int i = 0; i < 900; i++) {
            // Moves on two frames of every three (i % 3 is 0 or 1) and stands on the third; with
            // follow off it always stands.
            Play.Run(1, follow && i % 3 != 2 ? direction : 0);
            // The product turns negative once the Turnip moves against the given direction, and
            // the x from before that move is returned.
            if ((turnip.position.x - last) * direction < 0) return last;
            last = turnip.position.x;
        }
        // Fails if the Turnip keeps going the same way for 900 frames.
        throw new Xunit.Sdk.XunitException("The Turnip never turned");
    }

    [Fact]
    public void TurnipsWalkToFranAndTurnAtWallsLedgesAndActors() {
        Transform turnip = Play.Spawn().transform;
        Play.Run(30);
        Assert.Equal(0.5f, turnip.position.y, 3);
        Assert.True(turnip.position.x < 13.5f);

        Play.JumpOver(turnip, 1);
        // Going left, the Turnip must turn near x = -1.5.
        Assert.Equal(-1.5f, FollowUntilTurn(turnip, -1), 1);
        Play.JumpOver(turnip, -1);
        // Going right, the Turnip must turn between x = 18.9 and 19.5.
        Assert.InRange(FollowUntilTurn(turnip, 1), 18.9f, 19.5f);

        // Head-on into Fran, who stands still
        float nearest = FollowUntilTurn(turnip, -1, false);
        // Walking head-on into a standing Fran, the Turnip must turn about one unit from Fran's x.
        Assert.InRange(nearest - Play.Fran.position.x, 0.9f, 1.1f);
    }

    [Fact]
    public void StompingStunsATurnipAndTouchingItThenKnocksItOut() {
        PlatformActor turnip = Play.Spawn().GetComponent<PlatformActor>();
        while (turnip.transform.position.x - Play.Fran.position.x > 2.2f) Play.Run(1);
        Play.Run(1, 0, "Vertical");
        for (int i = 0; i < 60 && !turnip.IsStunned(); i++) Play.Run(1);
        Assert.True(turnip.IsStunned());
        // The stomp must bounce Fran upwards at more than 4 units a second.
        Assert.True(Play.Fran.GetComponent<Rigidbody2D>().velocity.y > 4);

        // It shakes in place while Fran moves away
        float center = turnip.transform.position.x, shake = 0;
        for (int i = 0; i < 45; i++) {
            Play.Run(1, -1);
            shake = Mathf.Max(shake, Mathf.Abs(turnip.transform.position.x - center));
        }
        Assert.True(turnip.IsStunned());
        // The stunned Turnip must move sideways at least 0.05 and at most 0.26 units from where it
        // stopped.
        Assert.InRange(shake, 0.05f, 0.26f);

        // Walks right into the stunned Turnip for up to 90 frames, until its collider turns off.
        for (int i = 0; i < 90 && turnip.GetComponent<Collider2D>().enabled; i++) Play.Run(1, 1);
        Assert.False(turnip.GetComponent<Collider2D>().enabled);
        Assert.Equal(180, turnip.transform.eulerAngles.z);
        // Touching a stunned Turnip must leave Fran's three coins untouched.
        Assert.Equal(3, Play.Find<FranActor>().coins);
        Play.Run(60);
        Assert.False(turnip);
    }

    [Fact]
    public void WalkingIntoATurnipHurtsFran() {
        Transform turnip = Play.Spawn().transform;
        FranActor fran = Play.Find<FranActor>();
        // Waits at most 100 frames for the first hit, which must cost exactly one coin.
        for (int i = 0; i < 100 && fran.coins == 3; i++) Play.Run(1);
        Assert.Equal(2, fran.coins);
        float hit = Play.Fran.position.x;
        bool flashed = false;
        for (int i = 0; i < 45; i++) {
            // Touching it again while hurt costs nothing
            if (i == 10) turnip.position = Play.Fran.position + new Vector3(0.9f, 0, 0);
            // Holds right, Vertical and Attack for 45 frames; Fran must never pass the point where
            // the hit happened, and no coin may be thrown.
            Play.Run(1, 1, "Vertical", "Attack");
            Assert.True(Play.Fran.position.x <= hit);
            // Records whether the sprite was hidden on any frame, which is how the hurt flashing
            // shows.
            flashed |= !fran.GetComponent<SpriteRenderer>().enabled;
        }
        Assert.True(flashed);
        Assert.True(Play.Fran.position.x < hit - 0.5f);
        Assert.Empty(Object.FindObjectsOfType<ProjectileActor>());
        Play.Run(10, 1);
        Assert.True(fran.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(2, fran.coins);
    }

    [Fact]
    public void FallingIntoTheGapEndsTheLevel() {
        Play.JumpOver(Play.Spawn().transform, 1);
        Play.WalkTo(20.6f);
        // At x = 20.6 Fran stands over the gap with no ground below.
        Assert.False(Play.Fran.GetComponent<PlatformActor>().isGrounded);
        // Holds right for up to 400 frames, stopping once the level has changed.
        for (int i = 0; i < 400 && Application.loadedLevelName == "Level"; i++) Play.Run(1, 1);
        Assert.Equal("GameOver", Application.loadedLevelName);
    }
}
