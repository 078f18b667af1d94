/*
 * Builds a main menu, clicks its Start button, then lays out a level in code and drives it from
 * standard input, one command line per batch of frames. Each frame sets the held buttons, sends
 * Update and then FixedUpdate to every active object, and steps the physics by Time.deltaTime, so
 * scripts read the frame's input before bodies move. After each command it prints the player's
 * rigidbody, the RessourceManager and PollutionManager singletons and the hub's progress.
 * CreatePlayer and BuildLevel set every tuning value and reference by hand, and Box supplies the
 * colliders that shape the level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part, which the engine does in the game: loads the menu and scene 1 in code, feeds
/// the input read from standard input and runs the frames. One command a line: a number of
/// frames, then axes as Name=value and the buttons held (Jump1, Dash, Jetpack, StickyGun).
/// </summary>
public static class Program
{
    public const int GroundLayer = 6;

    public static void Main()
    {
        // The invariant culture makes float.Parse read axis values such as 0.5 with a dot, and
        // makes the F2 figures in the printout use a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        GameObject menu = new GameObject("MainMenu");
        MainMenuManager menuManager = menu.AddComponent<MainMenuManager>();
        menuManager.levelNumberToLoad = 1;
        MenuAudioPlayScript menuAudio = menu.AddComponent<MenuAudioPlayScript>();
        menuAudio.audio1 = menu.AddComponent<AudioSource>();
        Send("Start");
        // The Start button's click.
        menuAudio.Audio1Play();
        menuManager.LoadLevel();
        Console.WriteLine("menu: click sound playing " + menuAudio.audio1.isPlaying);

        CollectibleHubTransfer hub = BuildLevel();
        Rigidbody player = GameObject.FindObjectOfType<PlayerController>().GetComponent<Rigidbody>();
        Send("Start");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so runs of spaces are fine; blank lines and lines
            // beginning with # run no frames.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // Horizontal and Vertical go back to 0 on each command unless the line names them; any
            // other axis keeps its last value, since SetAxis holds a value until it is set again.
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
            // Words after the first that contain '=' are axes: Horizontal=-1 sets Horizontal to -1
            // for every frame of the command. A value that float.Parse cannot read throws and ends
            // the run.
            foreach (string[] axis in words.Skip(1).Where(w => w.Contains('=')).Select(w => w.Split('=')))
            {
                Input.SetAxis(axis[0], float.Parse(axis[1]));
            }
            // The other words are the buttons held for all frames of the command. SetButtons gets
            // the same set every frame, so a button counts as pressed only in the first frame, and
            // not at all if the previous command held it too: two lines in a row with Jump1 give
            // one press.
            string[] buttons = words.Skip(1).Where(w => !w.Contains('=')).ToArray();
            // The first word is the frame count; 0 runs no frames but still prints, and a word
            // that is not an integer throws.
            for (int frame = int.Parse(words[0]); frame > 0; frame--)
            {
                Frame(buttons);
            }

            RessourceManager ressources = Singleton<RessourceManager>.Instance;
            Console.WriteLine($"pos {player.position} vel {player.velocity} " +
                $"grounded {player.GetComponent<PlayerController>().isGrounded} ressources {ressources.ressourceAmount} " +
                $"unique {ressources.uniqueItemList.Count} pollution {Singleton<PollutionManager>.Instance.pollutionEndAmount:F2} " +
                $"hub {hub.ressourceAmount}/{hub.neededRessourceAmount} fill {hub.slider.fillAmount:F2} " +
                $"endscreen {(hub.canvasEndScreen.activeSelf ? "open: " + hub.pollutionTxt.text : "closed")}");
        }
    }

    /// <summary>
    /// Sends the message to every active object, as the engine does with Start and each frame.
    /// </summary>
    public static void Send(string message)
    {
        // FindObjectsOfType returns a snapshot of the active objects, so an object created during
        // the broadcast first gets the next message, and inactive ones, such as the end screen
        // until it is shown, get none.
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
        {
            gameObject.SendMessage(message);
        }
    }

    public static void Frame(params string[] buttons)
    {
        // Buttons are set before Update so that GetButtonDown sees this frame's presses; each
        // Update is followed by one FixedUpdate and one physics step of deltaTime, which is 0.02
        // by default.
        Input.SetButtons(buttons);
        Send("Update");
        Send("FixedUpdate");
        Physics.Simulate(Time.deltaTime);
    }

    /// <summary>
    /// The player, named and tagged "Player", with every behaviour that PlayerController holds.
    /// </summary>
    public static PlayerController CreatePlayer(Vector3 position)
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = position;
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        GameObject feet = new GameObject("Feet");
        // The feet sit half a unit below the player's centre. The position is set before
        // parenting, and the parent setter keeps the world position, so the local offset becomes
        // (0, -0.5, 0) and the feet then follow the player.
        feet.transform.position = position + Vector3.down * 0.5f;
        feet.transform.parent = player.transform;

        PlayerController controller = player.AddComponent<PlayerController>();
        controller.wallJumpBehviour = player.AddComponent<WallJumpBehaviour>();
        controller.wallJumpBehviour._wallCheckRadius = 0.6f;
        controller.wallJumpBehviour._wallJumpForce = 8;
        controller.wallJumpBehviour._wallJumpDirection = new Vector3(1, 1, 0);
        controller.wallSlideBehaviour = player.AddComponent<WallSlideBehaviour>();
        controller.wallSlideBehaviour.normalWallSlideSpeed = 2;
        controller.wallSlideBehaviour.maxWallSlideSpeed = 6;
        controller.wallSlideBehaviour.minWallSlideSpeed = 1;
        controller.wallSlideBehaviour.wallSlideAcceleration = 30;
        controller.wallSlideBehaviour.wallSlideDecceleration = 30;
        controller.jumpBehaviour = player.AddComponent<JumpBehaviour>();
        controller.jumpBehaviour.jumpForce = 8;
        controller.jumpBehaviour.lowJumpMultiplier = 2;
        controller.jumpBehaviour.maxMultiJumpCount = 1;
        controller.slopeBehaviour = player.AddComponent<SlopeBehaviour>();
        controller.slopeBehaviour.maxSlopeAngle = 45;
        controller.slopeBehaviour.escapeVelocity = 1;
        controller.slopeBehaviour.escapeVelocityPinAngleRange = new Vector2(10, 60);
        controller.jetPackBehaviour = player.AddComponent<JetPackBehaviour>();
        // JetPackBehaviour.Use adds 70 upward as an acceleration on each call, whatever the body's
        // mass.
        controller.jetPackBehaviour.thrust = 70;
        controller.dashBehaviour = player.AddComponent<DashBehaviour>();
        // At the default deltaTime of 0.02, a dashDuration of 0.2 lasts about 10 calls of
        // DashBehaviour.Use at a speed of 15, which is roughly 3 units of travel.
        controller.dashBehaviour.dashDuration = 0.2f;
        controller.dashBehaviour.dashCooldown = 1;
        controller.dashBehaviour.dashSpeed = 15;
        controller.animationManager = player.AddComponent<AnimationManager>();
        player.AddComponent<StickyGun>().projectileSpeed = 12;

        // The scene file's part: the private serialized curves.
        foreach (string curve in new[] { "accelerationCurve", "decelerationCurve" })
        {
            // Reflection reaches the non-public instance fields; if PlayerController loses either
            // name, GetField gives null and this throws. Both curves are flat at 1, so they
            // evaluate to 1 at any time.
            typeof(PlayerController).GetField(curve, BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(controller, new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
        }
        controller.maxHorizontalGroundSpeed = 5;
        controller.horizontalGroundAcceleration = 40;
        controller.horizontalGroundDeceleration = 40;
        controller.maintainGroundIntertia = true;
        controller.zeroGroundInputDecelerates = true;
        controller.groundDetectionRadius = 0.1f;
        // The mask 1 << 6 = 64 selects layer 6, the layer given to Floor, Wall and HiddenWall.
        controller.groundLayer = 1 << GroundLayer;
        controller.jumpCooldown = 0.2f;
        controller.jumpGracePeriod = 0.1f;
        controller.allowHorizintalMoveInAir = true;
        controller.maxHorizontalAirSpeed = 5;
        controller.horizontalAirAcceleration = 20;
        controller.horizontalAirDeceleration = 20;
        controller.maintainAirIntertia = true;
        controller.fallingMultiplier = 1;
        controller.feetPosition = feet.transform;
        controller.dashPollutionAmount = 5;
        controller.jetpackPollutionAmount = 2;
        controller.pistolPollutionAmount = 1;
        controller.hasJetPack = true;
        controller.hasDash = true;
        return controller;
    }

    /// <summary>
    /// Layer stays 0 unless the caller sets it, so only boxes given GroundLayer match the player's
    /// ground mask.
    /// </summary>
    public static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger = false)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// Scene 1, laid out along x: the player walks right from 0 to the hub at 44.
    /// </summary>
    private static CollectibleHubTransfer BuildLevel()
    {
        // The floor spans x -10 to 50 with its top at y 0; the wall spans x -3.5 to -2.5 and y 0
        // to 4, just left of the start.
        Box("Floor", new Vector3(20, -0.5f, 0), new Vector3(60, 1, 1)).layer = GroundLayer;
        Box("Wall", new Vector3(-3, 2, 0), new Vector3(1, 4, 1)).layer = GroundLayer;
        PlayerController player = CreatePlayer(new Vector3(0, 0.5f, 0));

        GameObject shot = new GameObject("StickyShot");
        shot.transform.position = new Vector3(0, -50, 0);
        shot.AddComponent<Rigidbody>().useGravity = false;
        player.GetComponent<StickyGun>().stickyShotPrefab = shot;
        Box("StickyGunPickup", new Vector3(2, 0.5f, 0), Vector3.one, true).AddComponent<StickyGunCollect>();

        foreach (float x in new[] { 4f, 6f, 8f })
        {
            // Three resources of 10 make 30, exactly the hub's neededRessourceAmount.
            Box("Ressource", new Vector3(x, 0.5f, 0), Vector3.one, true).AddComponent<Collectible>().amount = 10;
        }
        foreach (Vector3 position in new[] { new Vector3(10, 0.5f, 0), new Vector3(12, 0.5f, 0), new Vector3(16, 3, 0) })
        {
            Box("UniqueItem", position, Vector3.one, true).AddComponent<UniqueCollectible>();
        }
        GameObject dumpPos = new GameObject("UniqueItemDumpPos");
        dumpPos.transform.position = new Vector3(44, 8, 0);
        new GameObject("UniqueItemDump").AddComponent<UniqueItemDump>().pos = dumpPos.transform;

        Wind wind = Box("WindZone", new Vector3(20, 1.5f, 0), new Vector3(4, 3, 1), true).AddComponent<Wind>();
        wind.windDirection = new Vector3(1, 0, 0);
        wind.strength = 20;

        GameObject spawnPoint = new GameObject("SpawnPoint");
        spawnPoint.transform.position = new Vector3(0, 0.5f, 0);
        Box("RespawnZone", new Vector3(20, -10, 0), new Vector3(100, 2, 10), true).AddComponent<Respawn>().spawnPoint = spawnPoint.transform;

        GameObject hiddenWall = Box("HiddenWall", new Vector3(26, 1, 0), new Vector3(1, 2, 1));
        hiddenWall.layer = GroundLayer;
        hiddenWall.AddComponent<MeshRenderer>().enabled = false;
        hiddenWall.AddComponent<WandErscheinenLassen>();

        GameObject floating = Box("FloatingCrate", new Vector3(34, 5, 0), Vector3.one);
        floating.AddComponent<Rigidbody>();
        floating.AddComponent<negateGravity>();

        GameObject particles = new GameObject("PollutionParticles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticlePollutionReplacer>().replacement = new Sprite { name = "Smog" };

        // The hub spans x 43 to 45. The end screen starts inactive, so broadcasts skip it and the
        // printout shows closed until something activates it.
        CollectibleHubTransfer hub = Box("Hub", new Vector3(44, 1, 0), new Vector3(2, 2, 1), true).AddComponent<CollectibleHubTransfer>();
        hub.neededRessourceAmount = 30;
        hub.slider = new GameObject("HubFill").AddComponent<Image>();
        hub.pollutionTxt = new GameObject("EmissionsText").AddComponent<TextMeshProUGUI>();
        hub.canvasEndScreen = new GameObject("EndScreen");
        hub.canvasEndScreen.SetActive(false);
        return hub;
    }
}
