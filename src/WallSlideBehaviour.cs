/*
 * Controls vertical speed during a wall slide: no vertical input aims at a normal slide speed, up
 * input aims at a slower minimum, and down input aims at a maximum scaled by the input. Each call
 * cancels gravity and adds a correcting acceleration from CalculateAccelerationToVelocity, so the
 * vertical velocity settles at the target.
 */
using UnityEngine;

public class WallSlideBehaviour : MonoBehaviour, IWallSlideBehaviour
{
    public float normalWallSlideSpeed, maxWallSlideSpeed, minWallSlideSpeed, wallSlideAcceleration, wallSlideDecceleration;

    public PhysicMaterial inputBlockMaterial;
    public void WallSlide(Rigidbody rigidBody, float verticalInput)
    {
        if (verticalInput == 0) 
        {
            float acceleration = CalculateAccelerationToVelocity(-normalWallSlideSpeed, wallSlideAcceleration, wallSlideDecceleration, rigidBody, verticalInput);
            rigidBody.AddForce(new Vector3(0, -acceleration, 0), ForceMode.Acceleration);
            // This upward acceleration cancels gravity, so only acceleration changes the slide speed.
            rigidBody.AddForce(new Vector3(0, -Physics.gravity.y,0), ForceMode.Acceleration);
        }
        else
        {
            if (verticalInput > 0)
            {
                float acceleration = CalculateAccelerationToVelocity(-minWallSlideSpeed, wallSlideAcceleration, wallSlideDecceleration, rigidBody, verticalInput);
                rigidBody.AddForce(new Vector3(0, -acceleration, 0), ForceMode.Acceleration);
                rigidBody.AddForce(new Vector3(0, -Physics.gravity.y, 0), ForceMode.Acceleration);
            }
            else if(verticalInput < 0)
            {
                // With input -0.5 and maxWallSlideSpeed 8 the target is -4; the returned value is
                // also scaled by the input, so -0.5 applies half of it downward.
                float acceleration = CalculateAccelerationToVelocity(verticalInput * maxWallSlideSpeed, wallSlideAcceleration, wallSlideDecceleration, rigidBody, verticalInput);
                rigidBody.AddForce(new Vector3(0, verticalInput * acceleration, 0), ForceMode.Acceleration);
                rigidBody.AddForce(new Vector3(0, -Physics.gravity.y, 0), ForceMode.Acceleration);
            }
        }
    }
    /// <summary>
    /// Returns an acceleration magnitude toward targetVelocity, capped by the max rates, and the
    /// caller supplies the sign. When the body is already faster than the target and not moving
    /// against the input, this instead sets the velocity straight to the target and returns 0.
    /// </summary>
    private float CalculateAccelerationToVelocity(float targetVelocity, float maxAcceleration, float maxDeceleration, Rigidbody rigidBody, float verticalInput)
    {
        

        float speedDif = targetVelocity - rigidBody.velocity.y;

        // This is the rate that would close the gap in one frame: a target of -2, a velocity of 0
        // and deltaTime 0.02 give -100, which the max rates below cap.
        float accelRate = speedDif / Time.deltaTime;

        //wenn current EBENE * vInput <0 > Deceleration
        //                                                  sonst acceleration
        if(rigidBody.velocity.y * verticalInput < 0)
        {
            // This branch runs when the velocity opposes the input, for example rising while down
            // is held; input 0 never gets here because the product is 0.
            float deceleration = Mathf.Min(Mathf.Abs(accelRate), Mathf.Abs(maxDeceleration));
            if (Mathf.Abs(rigidBody.velocity.y) < Mathf.Abs(targetVelocity)) // accelerate wenn man unter targetVelocity ist
            {
                return deceleration;
            }
            else if(Mathf.Abs(rigidBody.velocity.y) == Mathf.Abs(targetVelocity))
            {
                return 0;
            }
            else // decellerate wenn man ueber targetVelocity ist
            {
                return -deceleration;
            }
        }
        else
        {
            float accel =  Mathf.Min(Mathf.Abs(accelRate), Mathf.Abs(maxAcceleration));
            if (Mathf.Abs(rigidBody.velocity.y) > Mathf.Abs(targetVelocity))
            {
                rigidBody.velocity += new Vector3(0,speedDif,0);   //dynamisch abbremsen wenn wir schneller als die normalMoveSpeed sind | wirkt abrupt und krass
                return 0;
            }
            else if(Mathf.Abs(rigidBody.velocity.y) == Mathf.Abs(targetVelocity))
            {
                return 0;
            }
            else
            {
                return accel;
            }
        }
    }
}
