/*
 * Tests for the player's wall jump, wall slide and slope behaviour objects. Each is called
 * directly with chosen normals, velocities and inputs instead of through frames, so every rule is
 * checked alone. The checks use GroundMask and walls put on Program.GroundLayer.
 */
using UnityEngine;
using Xunit;

public class WallAndSlopeTests : SceneTest
{
    [Fact]
    public void WallJumpFindsAWallOnEitherSideAndPushesAwayFromIt()
    {
        PlayerController player = Program.CreatePlayer(Vector3.zero);
        Rigidbody body = player.GetComponent<Rigidbody>();
        // With no wall nearby and a zero normal there is no wall.
        Assert.False(player.wallJumpBehviour.IsOnWallCheck(GroundMask, 0.7f, Vector3.zero));

        foreach (float side in new[] { 1f, -1f })
        {
            GameObject wall = Program.Box("Wall", new Vector3(side, 0, 0), Vector3.one);
            wall.layer = Program.GroundLayer;
            // The unit wall's centre is 1 unit to the side, and the normal points from the wall
            // back toward the player.
            Assert.True(player.wallJumpBehviour.IsOnWallCheck(GroundMask, 0.7f, new Vector3(-side, 0, 0)));
            // A contact flat enough to be ground is never a wall.
            Assert.False(player.wallJumpBehviour.IsOnWallCheck(GroundMask, 0.7f, new Vector3(0.6f, 0.8f, 0)));

            body.velocity = Vector3.zero;
            player.wallJumpBehviour.WallJump(body, GroundMask);
            // The jump pushes away from the wall's side and upward.
            Assert.Equal(-side, Mathf.Sign(body.velocity.x));
            Assert.True(body.velocity.y > 0);
            Object.Destroy(wall);
        }
    }

    [Theory]
    [InlineData(-4f, 0f, -2f)]
    [InlineData(-4f, 1f, -1f)]
    [InlineData(-0.5f, 1f, -1f)]
    [InlineData(-4f, -1f, -6f)]
    public void WallSlideDrivesTheFallSpeedToTheTargetOfItsInput(float startSpeed, float verticalInput, float target)
    {
        PlayerController player = Program.CreatePlayer(Vector3.zero);
        Rigidbody body = player.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, startSpeed, 0);

        // 100 calls with one physics step each give the speed time to settle.
        for (int i = 0; i < 100; i++)
        {
            player.wallSlideBehaviour.WallSlide(body, verticalInput);
            Physics.Simulate(Time.deltaTime);
        }

        Assert.Equal(target, body.velocity.y, 2);
    }

    [Fact]
    public void AverageGroundNormalCountsOnlyFacesFlatEnoughToBeGround()
    {
        PlayerController player = PlayerOnFloor();
        // The wall's faces that touch the player's area are vertical, so they should not count as
        // ground.
        GameObject wall = Program.Box("Wall", new Vector3(1, 1, 0), new Vector3(1, 2, 1));
        wall.layer = Program.GroundLayer;
        Collider[] touched = { Object.FindObjectOfType<Collider>(), wall.GetComponent<Collider>() };

        Vector3 normal = player.slopeBehaviour.GetAverageGroundNormal(touched, player.transform.position, 0.1f, GroundMask);

        // The average is exactly up, so only the floor's top face was counted.
        Assert.Equal(Vector3.up, normal);
        Assert.True(player.slopeBehaviour.IsOnSlopeCheck(normal));
        // (0.8, 0.6) is about 53° from up and is rejected, as is a zero normal.
        Assert.False(player.slopeBehaviour.IsOnSlopeCheck(new Vector3(0.8f, 0.6f, 0)));
        Assert.False(player.slopeBehaviour.IsOnSlopeCheck(Vector3.zero));
    }

    [Fact]
    public void SlidingMaterialIsSwappedInOnlyWhenDisabledAndWithoutInput()
    {
        SlopeBehaviour slope = Program.CreatePlayer(Vector3.zero).slopeBehaviour;
        PhysicMaterial playerMaterial = new PhysicMaterial();
        slope.slopeReplacementphysMaterial = new PhysicMaterial();

        // A last argument of 1 keeps the player's material, and so does a first argument of false.
        // Only true with both numbers 0 returns the replacement.
        Assert.Same(playerMaterial, slope.HandleSliding(true, playerMaterial, 0, 1));
        Assert.Same(playerMaterial, slope.HandleSliding(false, playerMaterial, 0, 0));
        Assert.Same(slope.slopeReplacementphysMaterial, slope.HandleSliding(true, playerMaterial, 0, 0));
    }

    [Fact]
    public void GroundPinHoldsBelowTheAngleRangeAndLetsGoAboveItOrWhenFastEnough()
    {
        PlayerController player = PlayerOnFloor();
        Rigidbody body = player.GetComponent<Rigidbody>();

        // With ground and reference both up, a rise of 0.5 over 5 (about 6°) stays pinned.
        body.velocity = new Vector3(5, 0.5f, 0);
        Assert.True(player.slopeBehaviour.ResolveGroundPin(Vector3.up, Vector3.up, body));

        body.velocity = new Vector3(1, 5, 0);
        // A steep rise of 5 over 1 lets go and leaves the velocity untouched.
        Assert.False(player.slopeBehaviour.ResolveGroundPin(Vector3.up, Vector3.up, body));
        Assert.Equal(new Vector3(1, 5, 0), body.velocity);

        body.velocity = new Vector3(2, 2, 0);
        // 45° also lets go. A rise of 0.8 over 4 (about 11°) is pinned, and pinning clears the
        // vertical speed to give (4, 0, 0).
        Assert.False(player.slopeBehaviour.ResolveGroundPin(Vector3.up, Vector3.up, body));
        body.velocity = new Vector3(4, 0.8f, 0);
        Assert.True(player.slopeBehaviour.ResolveGroundPin(Vector3.up, Vector3.up, body));
        Assert.Equal(new Vector3(4, 0, 0), body.velocity);
    }
}
