using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's scene is one shared world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an empty scene with no input held.
/// </summary>
public abstract class SceneTest
{
    protected const int GroundMask = 1 << Program.GroundLayer;

    protected static PollutionManager Pollution => Singleton<PollutionManager>.Instance;
    protected static RessourceManager Ressources => Singleton<RessourceManager>.Instance;

    protected SceneTest()
    {
        SceneManager.LoadScene(0);
        Input.SetButtons();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    protected static void Frames(int count, params string[] buttons)
    {
        for (int i = 0; i < count; i++)
        {
            Program.Frame(buttons);
        }
    }

    /// <summary>
    /// The example's player standing on a floor box, started and settled.
    /// </summary>
    protected static PlayerController PlayerOnFloor()
    {
        Program.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 1)).layer = Program.GroundLayer;
        PlayerController player = Program.CreatePlayer(new Vector3(0, 0.5f, 0));
        Program.Send("Start");
        Frames(2);
        return player;
    }

    protected static Rigidbody Body(string name, Vector3 position, bool useGravity = false)
    {
        Rigidbody body = Program.Box(name, position, Vector3.one).AddComponent<Rigidbody>();
        body.useGravity = useGravity;
        return body;
    }
}
