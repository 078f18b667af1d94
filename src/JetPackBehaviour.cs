/*
 * Pushes a rigidbody upward by thrust on each call, ignoring its mass.
 */
using UnityEngine;

public class JetPackBehaviour : MonoBehaviour
{
    public float thrust;

    public void Use(Rigidbody rigidBody)
    {
        rigidBody.AddForce(Vector3.up * thrust, ForceMode.Acceleration);
    }
}
