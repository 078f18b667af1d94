/*
 * Declares two interfaces: one for wall jumping with a wall-contact check and radius, one for
 * input-driven wall sliding.
 */
using UnityEngine;

public interface IWallJumpBehaviour
{
    float wallCheckRadius { get; }

    void WallJump(Rigidbody rigidBody, LayerMask wallLayerMask);

    bool IsOnWallCheck(LayerMask wallLayerMask, float minSlopeDotProduct, Vector3 contactNormal);

    
}

public interface IWallSlideBehaviour
{
    
    void WallSlide(Rigidbody rigidBody, float verticalInput);
    

}
