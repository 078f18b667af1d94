/*
 * Tests for level pieces: the menu that plays a sound and loads a scene, wind zones, gravity
 * negation, respawn zones, walls that appear on contact, and a full scripted playthrough. Physics
 * is stepped by hand with Physics.Simulate or through Frames. The walkthrough test feeds a file to
 * Program.Main through the console and reads its status lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void MenuClickPlaysTheSoundAndLoadsTheLevel()
    {
        GameObject menu = new GameObject("Menu");
        MainMenuManager manager = menu.AddComponent<MainMenuManager>();
        manager.levelNumberToLoad = 3;
        MenuAudioPlayScript audio = menu.AddComponent<MenuAudioPlayScript>();
        audio.audio1 = menu.AddComponent<AudioSource>();

        audio.Audio1Play();
        manager.LoadLevel();

        Assert.True(audio.audio1.isPlaying);
        // levelNumberToLoad 3 becomes build index 3, so LoadLevel loads by that field.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WindPushesAlongItsDirectionByStrengthWhateverTheMass()
    {
        Wind wind = Program.Box("Wind", Vector3.zero, new Vector3(4, 4, 4), true).AddComponent<Wind>();
        // The direction has length 2 and the body has mass 5. The expected speed below contains
        // neither value, only the strength 3.
        wind.windDirection = new Vector3(0, 2, 0);
        wind.strength = 3;
        Rigidbody body = Body("Crate", Vector3.zero);
        body.mass = 5;

        Physics.Simulate(Time.deltaTime);
        Physics.Simulate(Time.deltaTime);

        // After two steps the vertical speed is 3 × deltaTime, a single step of the strength, with
        // no sideways push.
        Assert.Equal(3 * Time.deltaTime, body.velocity.y, 5);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void NegateGravityKeepsABodyOfMassOneAtItsHeight()
    {
        // A gravity body at height 3 with the default mass of 1.
        Rigidbody body = Body("Crate", new Vector3(0, 3, 0), true);
        body.gameObject.AddComponent<negateGravity>();

        Frames(50);

        // After 50 frames the height is still 3 to four places, so the component cancels gravity
        // for this mass.
        Assert.Equal(3, body.position.y, 4);
    }

    [Fact]
    public void RespawnMovesOnlyAnObjectNamedPlayer()
    {
        Transform spawnPoint = new GameObject("SpawnPoint").transform;
        spawnPoint.position = new Vector3(5, 1, 0);
        // The player and the crate both start inside the 2-unit zone at the origin.
        Program.Box("RespawnZone", Vector3.zero, new Vector3(2, 2, 2), true).AddComponent<Respawn>().spawnPoint = spawnPoint;
        Rigidbody player = Body("Player", Vector3.zero);
        Rigidbody crate = Body("Crate", Vector3.zero);

        Physics.Simulate(Time.deltaTime);

        Assert.Equal(spawnPoint.position, player.position);
        // Only the object named Player is sent to the spawn point. The crate stays at the origin.
        Assert.Equal(Vector3.zero, crate.position);
    }

    [Fact]
    public void HiddenWallShowsWhenSomethingCollidesWithIt()
    {
        GameObject wall = Program.Box("HiddenWall", Vector3.zero, Vector3.one);
        MeshRenderer mesh = wall.AddComponent<MeshRenderer>();
        mesh.enabled = false;
        wall.AddComponent<WandErscheinenLassen>();
        // The crate's centre is 1.5 above the unit wall, leaving a 0.5 gap, so it must fall for
        // several frames before it touches.
        Body("Crate", new Vector3(0, 1.5f, 0), true);

        Physics.Simulate(Time.deltaTime);
        Assert.False(mesh.enabled);
        Frames(30);

        // After 30 frames the crate has hit the wall and the renderer is on.
        Assert.True(mesh.enabled);
    }

    [Fact]
    public void WalkthroughPlaysTheLevelToTheEndScreen()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // The walkthrough text becomes the console input that Program.Main reads.
        Console.SetIn(new StringReader(File.ReadAllText("walkthrough.txt")));
        Console.SetOut(output);
        try
        {
            Program.Main();
        }
        finally
        {
            // Restored in finally so output stays captured only for this run, even if Main throws.
            Console.SetOut(console);
        }

        // Only lines starting with "pos" are status lines. The last two show the screen closed and
        // then open with 3 unique items and the hub at 30/30.
        string[] status = output.ToString().Split('\n').Where(l => l.StartsWith("pos")).ToArray();
        Assert.Contains("endscreen closed", status[^2]);
        Assert.Contains("unique 3", status[^1]);
        Assert.Contains("hub 30/30", status[^1]);
        Assert.Contains("endscreen open: Emissions: ", status[^1]);
    }
}
