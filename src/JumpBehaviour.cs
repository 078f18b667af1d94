using UnityEngine;

public class JumpBehaviour : MonoBehaviour
{
    public bool useGroundNormalForJump;
    public int maxMultiJumpCount;
    public float jumpForce;
    public float lowJumpMultiplier;

    /// <summary>
    /// Returns the count plus one; PlayerController undoes that for ground and wall jumps.
    /// </summary>
    public int Jump(Rigidbody rigidBody, Vector3 jumpDirection, int currentMultiJumpCount)
    {
        rigidBody.AddForce(jumpDirection.normalized * jumpForce, ForceMode.Impulse);
        return currentMultiJumpCount + 1;
    }

    /// <summary>
    /// Extra gravity while rising without the jump button, so a short press gives a low jump.
    /// </summary>
    public void ApplyLowerJumpMultiplier(Rigidbody rigidBody)
    {
        rigidBody.velocity += Vector3.up * Physics.gravity.y * lowJumpMultiplier * Time.deltaTime;
    }

    public float HandleJumpCooldown(float currentJumpCooldown)
    {
        return Mathf.Max(currentJumpCooldown - Time.deltaTime, 0);
    }
}
