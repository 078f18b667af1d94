using UnityEngine;

public class DashBehaviour : MonoBehaviour
{
    public float dashDuration;
    public float dashCooldown;
    public float dashSpeed;

    /// <summary>
    /// A level dash along dashDirection; returns the dash time left. The step that ends the dash
    /// leaves the body at maxHorizontalGroundSpeed along the direction.
    /// </summary>
    public float Use(Rigidbody rigidBody, Vector3 dashDirection, float currentDashTime, float maxHorizontalGroundSpeed)
    {
        rigidBody.velocity = dashDirection * dashSpeed;
        currentDashTime -= Time.deltaTime;
        if (currentDashTime <= 0)
        {
            rigidBody.velocity = dashDirection * maxHorizontalGroundSpeed;
        }
        return currentDashTime;
    }

    public float HandleCooldown(float currentDashCooldown, Rigidbody rigidBody, float horizontalInput, float maxHorizontalGroundSpeed)
    {
        return currentDashCooldown - Time.deltaTime;
    }
}
