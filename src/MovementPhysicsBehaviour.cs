/*
 * Defines a ScriptableObject base for applying movement to a rigidbody, plus an asset-creatable
 * subclass that applies nothing.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "MoveWithMovePosition.asset")]
public class MoveWithMovePosition : MovementPhysicsBehaviour
{



    public override void ApplyMovement(Rigidbody rigidBody)
    {

    }
}

public abstract class MovementPhysicsBehaviour : ScriptableObject
{
    public abstract void ApplyMovement(Rigidbody rigidBody);
}
