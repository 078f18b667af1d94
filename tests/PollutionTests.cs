/*
 * Tests for PollutionManager's running total and change event, for particles that swap their
 * sprite as pollution changes, and for the sticky gun's pickup and shots. Pollution is raised
 * directly through PollutionChanged or by frames in which the player uses an action that pollutes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PollutionTests : SceneTest
{
    [Fact]
    public void PollutionAddsUpAndEachChangeRaisesTheEvent()
    {
        int raised = 0;
        Pollution.OnPollutionAmount += (sender, e) => raised++;

        Pollution.PollutionChanged(1.5f);
        Pollution.PollutionChanged(2);

        Assert.Equal(3.5f, Pollution.pollutionEndAmount);
        // 1.5 + 2 gives 3.5, and each of the two calls raises the event once.
        Assert.Equal(2, raised);
    }

    [Fact]
    public void ParticlesSwapTheirSpriteOnlyOnPollution()
    {
        GameObject particles = new GameObject("Particles");
        ParticleSystem system = particles.AddComponent<ParticleSystem>();
        Sprite original = new Sprite();
        system.textureSheetAnimation.SetSprite(0, original);
        ParticlePollutionReplacer replacer = particles.AddComponent<ParticlePollutionReplacer>();
        replacer.replacement = new Sprite();
        Program.Send("Start");

        Frames(50);
        // 50 frames without any pollution change keep the original sprite.
        Assert.Same(original, system.textureSheetAnimation.GetSprite(0));
        for (int i = 0; i < 200; i++)
        {
            // The amount added is 0, so the total stays 0. The swap comes from the 200 changes
            // being raised, not from the amount.
            Pollution.PollutionChanged(0);
        }

        Assert.Same(replacer.replacement, system.textureSheetAnimation.GetSprite(0));
    }

    [Fact]
    public void StickyGunPickupArmsOnlyThePlayer()
    {
        GameObject pickup = Program.Box("StickyGunPickup", Vector3.zero, Vector3.one, true);
        pickup.AddComponent<StickyGunCollect>();
        PlayerController untagged = Program.CreatePlayer(Vector3.zero);
        // This player lacks the Player tag. The pickup ignores it and stays in place.
        untagged.gameObject.tag = "Untagged";
        Physics.Simulate(Time.deltaTime);
        Assert.False(untagged.hasGun);
        Assert.True(pickup);

        PlayerController player = Program.CreatePlayer(Vector3.zero);
        Physics.Simulate(Time.deltaTime);

        Assert.True(player.hasGun);
        Assert.False(pickup);
    }

    [Fact]
    public void StickyGunShootsAlongTheLookOrInputDirectionAndPollutes()
    {
        PlayerController player = PlayerOnFloor();
        GameObject shot = new GameObject("Shot");
        // Without gravity the shots keep the speed they are fired with.
        shot.AddComponent<Rigidbody>().useGravity = false;
        player.GetComponent<StickyGun>().stickyShotPrefab = shot;
        Frames(3, "StickyGun");
        Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), b => b.name == "Shot(Clone)");
        // Without the gun, holding the button spawns no shots and adds no pollution.
        Assert.Equal(0, Pollution.pollutionEndAmount);

        player.hasGun = true;
        player.lastLookDirection = new Vector3(-1, 0, 0);
        Frames(2, "StickyGun");
        Input.SetAxis("Horizontal", 0.3f);
        // Two shots go along the look direction at −12. A small input of 0.3 turns the third to
        // +12, so any input sets the side but the speed stays 12.
        Frames(1, "StickyGun");

        Rigidbody[] shots = Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Shot(Clone)").ToArray();
        Assert.Equal(new[] { -12f, -12f, 12f }, shots.Select(b => b.velocity.x));
        // Each of the three shot frames adds pistolPollutionAmount × deltaTime.
        Assert.Equal(3 * player.pistolPollutionAmount * Time.deltaTime, Pollution.pollutionEndAmount, 5);
    }
}
