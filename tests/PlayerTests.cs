/*
 * Tests for PlayerController's jumps, jump grace, dash, jetpack, running, air control and slope
 * movement, run frame by frame through Program.Frame with named buttons held and Input axes set.
 * Most tests start from PlayerOnFloor, resting at height 0.5 on a long floor. Jump checks read
 * triggeredJump after each frame through Jumped and PressJump. Tests that compare two runs reload
 * the scene between them, so each run starts from the same state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The player as the engine runs it: Update, FixedUpdate and Physics.Simulate each frame.
/// </summary>
public class PlayerTests : SceneTest
{
    /// <summary>
    /// Runs a frame; true when the player jumped in it.
    /// </summary>
    private static bool Jumped(PlayerController player, params string[] buttons)
    {
        Program.Frame(buttons);
        return player.triggeredJump;
    }

    /// <summary>
    /// Holds Jump1 for one frame only.
    /// </summary>
    private static bool PressJump(PlayerController player) => Jumped(player, "Jump1");

    [Fact]
    public void JumpOnTheGroundRises()
    {
        PlayerController player = PlayerOnFloor();

        Frames(10, "Jump1");

        // Holding Jump1 for 10 frames lifts the player from its rest height of 0.5 to above 1.5.
        Assert.True(player.transform.position.y > 1.5f);
    }

    [Fact]
    public void AirJumpsStopAtMaxMultiJumpCount()
    {
        PlayerController player = PlayerOnFloor();

        Assert.True(PressJump(player));
        Frames(15);
        Assert.True(PressJump(player));
        Frames(15);
        Assert.False(PressJump(player));
        // The player is still in the air, so the third press is refused because of the jump count,
        // not because the player landed.
        Assert.False(player.isGrounded);
    }

    [Fact]
    public void JumpWaitsForTheCooldown()
    {
        PlayerController player = PlayerOnFloor();
        // With no grace period, the press refused during the cooldown is dropped. Otherwise it
        // could be kept and fire during the next ten frames, putting the player in the air before
        // the final press.
        player.jumpGracePeriod = 0;

        Assert.True(PressJump(player));
        Frames(2);
        Assert.False(PressJump(player));
        Frames(10);

        Assert.True(PressJump(player));
    }

    /// <summary>
    /// Jumps, presses Jump1 again once falling below pressHeight; true when a jump follows.
    /// </summary>
    private static bool JumpsAfterPressWhileFalling(PlayerController player, float pressHeight)
    {
        Rigidbody body = player.GetComponent<Rigidbody>();
        Program.Frame("Jump1");
        // Runs frames while the body rises or is above pressHeight, at most 100. With pressHeight
        // 99 the height test is false at once, so the loop stops on the first falling frame, right
        // after the top.
        for (int i = 0; i < 100 && (body.velocity.y >= 0 || body.position.y > pressHeight); i++)
        {
            Program.Frame();
        }
        // The caller allows no air jumps, so this press cannot jump itself. Any jump in the next
        // 20 frames comes from the kept press after landing.
        Assert.False(PressJump(player));
        return Enumerable.Range(0, 20).Any(_ => Jumped(player));
    }

    [Fact]
    public void PressThatCannotJumpIsKeptForTheGracePeriod()
    {
        PlayerController player = PlayerOnFloor();
        player.jumpBehaviour.maxMultiJumpCount = 0;

        // 0.8 is only 0.3 above the rest height of 0.5, so the landing comes within the grace
        // period.
        Assert.True(JumpsAfterPressWhileFalling(player, 0.8f));
        Frames(100);
        // At the top of the jump the landing is further away than the grace period.
        Assert.False(JumpsAfterPressWhileFalling(player, 99));

        // A kept press used for a wall jump is used up: the player, drifting back to the wall,
        // does not jump again.
        Frames(100);
        player.jumpGracePeriod = 2;
        // The wall stands 2 units right of the player and reaches 4 units up. Horizontal input 1
        // drives the player toward it after the jump.
        Program.Box("Wall", player.transform.position + new Vector3(2, 2, 0), new Vector3(1, 4, 1)).layer = Program.GroundLayer;
        Input.SetAxis("Horizontal", 1);
        Assert.True(PressJump(player));
        Program.Frame();
        Assert.False(PressJump(player));
        // Exactly one jump in 100 frames: the wall jump made with the kept press.
        Assert.Equal(1, Enumerable.Range(0, 100).Count(_ => Jumped(player)));
    }

    [Fact]
    public void ReleasingJumpWhileRisingCutsTheJumpShort()
    {
        float[] heights = new float[2];
        foreach (int held in new[] { 0, 1 })
        {
            SceneManager.LoadScene(0);
            PlayerController player = PlayerOnFloor();
            Program.Frame("Jump1");
            // Run 1 keeps Jump1 held for 20 more frames and run 0 releases it. The released jump
            // must peak at least 0.5 lower.
            Frames(20, held == 1 ? new[] { "Jump1" } : new string[0]);
            heights[held] = player.transform.position.y;
        }

        Assert.True(heights[0] < heights[1] - 0.5f);
    }

    [Fact]
    public void DashGoesAlongTheInputOrTheLookDirectionThenAtGroundSpeed()
    {
        foreach (float input in new[] { 0f, -1f })
        {
            SceneManager.LoadScene(0);
            PlayerController player = PlayerOnFloor();
            Rigidbody body = player.GetComponent<Rigidbody>();
            player.lastLookDirection = Vector3.right;
            Input.SetAxis("Horizontal", input);
            // No input dashes along lastLookDirection (right, +1). Input −1 dashes left.
            float direction = input == 0 ? 1 : input;

            int frames = 0;
            // Counts frames while the x speed stays at 15 in the dash direction, always running
            // frame 0. The count includes the frame whose speed leaves 15.
            for (; frames < 20 && (frames == 0 || body.velocity.x == direction * 15); frames++)
            {
                Program.Frame("Dash");
            }

            Assert.InRange(frames, 10, 11);
            // Once the dash ends, the speed is exactly the maximum ground speed, since Horizontal
            // is held or, with no input, along the look direction.
            Assert.Equal(direction * player.maxHorizontalGroundSpeed, body.velocity.x);
        }
    }

    [Fact]
    public void HeldDashWaitsForTheCooldownAndPollutesEveryFrame()
    {
        PlayerController player = PlayerOnFloor();
        Rigidbody body = player.GetComponent<Rigidbody>();
        player.lastLookDirection = Vector3.right;

        // Records the x speed of 70 frames with Dash held throughout.
        float[] speeds = Enumerable.Range(0, 70).Select(_ => { Program.Frame("Dash"); return body.velocity.x; }).ToArray();

        Assert.Equal(15, speeds[0]);
        Assert.DoesNotContain(15f, speeds.Skip(15).Take(30));
        // No dash in frames 15–44 and a new one in frames 48–52: the cooldown ends in between.
        Assert.Contains(15f, speeds.Skip(48).Take(5));
        // Pollution equals all 70 frames × dashPollutionAmount × deltaTime, so holding Dash
        // pollutes during the cooldown too.
        Assert.Equal(70 * player.dashPollutionAmount * Time.deltaTime, Pollution.pollutionEndAmount, 3);
        player.hasDash = false;
        Frames(100);
        Frames(5, "Dash");
        // Without hasDash, after 100 frames to settle, 5 frames of Dash leave the x speed at 0.
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void JetpackLiftsThePlayerAndPollutesOnlyWithTheJetpack()
    {
        PlayerController player = PlayerOnFloor();
        player.hasJetPack = false;
        Frames(10, "Jetpack");
        // Without the jetpack the player stays at its rest height of 0.5.
        Assert.Equal(0.5f, player.transform.position.y, 3);

        player.hasJetPack = true;
        Frames(10, "Jetpack");

        Assert.True(player.transform.position.y > 0.6f);
        // Only the 10 frames with the jetpack count toward pollution.
        Assert.Equal(10 * player.jetpackPollutionAmount * Time.deltaTime, Pollution.pollutionEndAmount, 4);
    }

    [Fact]
    public void RunSpeedsUpToTheMaxAndFacesTheInput()
    {
        PlayerController player = PlayerOnFloor();
        Rigidbody body = player.GetComponent<Rigidbody>();

        Input.SetAxis("Horizontal", 1);
        Frames(1);
        // After one frame the speed is above 0 but below the maximum, so the run speeds up over
        // several frames.
        Assert.InRange(body.velocity.x, 0.1f, player.maxHorizontalGroundSpeed - 0.1f);
        foreach (float input in new[] { 1f, -1f })
        {
            Input.SetAxis("Horizontal", input);
            Frames(40);
            // After 40 frames the speed is exactly the maximum in the input's direction, and the
            // animation flags match that side.
            Assert.Equal(input * player.maxHorizontalGroundSpeed, body.velocity.x);
            Assert.Equal(input > 0, player.animationManager.moveRight);
            Assert.Equal(input < 0, player.animationManager.moveLeft);
        }
    }

    [Fact]
    public void SetVelocityMoveReachesTheInputTimesTheMaxAtOnce()
    {
        PlayerController player = PlayerOnFloor();
        player.groundMovementType = PlayerController.moveType.moveWithSetVelocity;
        Input.SetAxis("Horizontal", 0.5f);

        Frames(1);

        // This move type reaches input × maximum in one frame: 0.5 gives half the maximum ground
        // speed.
        Assert.Equal(0.5f * player.maxHorizontalGroundSpeed, player.GetComponent<Rigidbody>().velocity.x);
    }

    [Fact]
    public void InputMovesThePlayerInTheAirOnlyWhenAllowed()
    {
        // At height 50 with no floor, the player stays airborne for all ten frames.
        PlayerController player = Program.CreatePlayer(new Vector3(0, 50, 0));
        Rigidbody body = player.GetComponent<Rigidbody>();
        Program.Send("Start");
        Input.SetAxis("Horizontal", 1);
        player.allowHorizintalMoveInAir = false;
        Frames(5);
        Assert.Equal(0, body.velocity.x);

        player.allowHorizintalMoveInAir = true;
        Frames(5);

        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void SlopeNormalFromTheEngineTurnsTheMoveAlongTheSlope()
    {
        PlayerController player = PlayerOnFloor();
        // A normal tilted 30° from up (x −0.5, y cos 30° ≈ 0.866) describes ground rising to the
        // right.
        Vector3 slopeNormal = new Vector3(-0.5f, Mathf.Cos(30 * Mathf.Deg2Rad), 0);
        Input.SetAxis("Horizontal", 1);

        // Sends Update, then the slope contact, then FixedUpdate, so the contact is known before
        // the move is applied.
        Program.Send("Update");
        player.gameObject.SendMessage("OnCollisionStay", new Collision(Object.FindObjectOfType<Collider>(), slopeNormal));
        Program.Send("FixedUpdate");

        Vector3 move = player.GetComponent<Rigidbody>().velocity;
        Assert.True(move.x > 0);
        // The move follows the slope: y / x = 0.5 / 0.866 ≈ 0.577, the tangent of 30°.
        Assert.Equal(0.5f / Mathf.Cos(30 * Mathf.Deg2Rad), move.y / move.x, 3);
    }
}
