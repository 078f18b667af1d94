using UnityEngine;

/// <summary>
/// The animation state that the engine's animator reads.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public bool moveLeft;
    public bool moveRight;
    public bool jumping;
}
