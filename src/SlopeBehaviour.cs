/*
 * Ground-contact helpers for a Rigidbody character on slopes: a walkable-normal threshold comes
 * from maxSlopeAngle, ground normals are gathered by raycasting toward nearby colliders, a contact
 * normal is chosen, and velocity is pinned to the ground when leaving a ramp unless the escape
 * checks release it. minGroundDotProduct is set in Start and OnValidate and read by every normal
 * filter. ResolveGroundPin calls GetSlopeContactNormal before PinToGround because PinToGround
 * reads the _previousNormal field that call updates. Gizmo rays are stored during calls and drawn
 * in the editor.
 */
using System;
using UnityEngine;

public class SlopeBehaviour : MonoBehaviour
{



    [SerializeField]
    [Range(0, 90)]
    public float maxSlopeAngle;
    public bool disableSlidingOnSlope;
    public bool negateGravityOnSlope;
    public float escapeVelocity;
    public float groundPinForce;
    public PhysicMaterial slopeReplacementphysMaterial;

    [MinMaxSlider(0, 360)]
    public Vector2 escapeVelocityPinAngleRange;

    private Ray gizmoRay;
    private Ray gizmoGroundNormalRay;
    private Ray gizmoGroundTangentRay;

    public float minGroundDotProduct;
    private Vector3 contactNormal;
    public Vector3 _previousNormal;

  

    private void Start()
    {
        minGroundDotProduct = CalculateMinGroundDotProduct(maxSlopeAngle);
    }
    private void OnValidate()
    {
        minGroundDotProduct = CalculateMinGroundDotProduct(maxSlopeAngle);
    }
    public float CalculateMinGroundDotProduct(float maxSlopeAngle)
    {
        // A normal counts as ground when its y is at least the cosine of the limit, e.g. 45
        // degrees gives about 0.707, 0 allows only flat ground and 90 gives 0; the field is also
        // assigned here.
        return (minGroundDotProduct = Mathf.Cos(maxSlopeAngle * Mathf.Deg2Rad));
    }
    public Vector3 GetGroundAxis(Vector3 groundNormal)
    {
        // World right projected onto the ground plane is the slope tangent: normal (-0.707, 0.707,
        // 0) gives (0.5, 0.5, 0), normalized to (0.707, 0.707, 0), rising to the right.
        Vector3 groundAxis = ProjectOntoGround(Vector3.right, groundNormal).normalized;
        gizmoGroundTangentRay = new Ray(transform.position - Vector3.right / 2, groundAxis);
        return groundAxis;
    }
    public float GetAxisAlignedVelocity(Vector3 velocity, Vector3 axis)
    {
        return Vector3.Dot(velocity, axis);
    }
    public Vector3 ProjectOntoGround(Vector3 vector, Vector3 groundNormal)
    {
        //normal here being ground.normal aka point of collision with the ground normal
        return vector - (groundNormal * Vector3.Dot(vector, groundNormal));
    }
    public PhysicMaterial HandleSliding(bool disabled, PhysicMaterial playerPhysMat, float currentVelocityX, float horizontalInput)
    {
        //keep the player's material while there is horizontal input
        if (Mathf.Abs(horizontalInput) > 0)
        {
            return playerPhysMat;
        }

        // The replacement material is returned only when there is no horizontal input and sliding
        // is disabled.
        if (!disabled)
        {
            return playerPhysMat;
        }
        return slopeReplacementphysMaterial;
    }
    /// <summary>
    /// returns the opposite of the scaled gravity, projected onto the ground plane
    /// </summary>
    public Vector3 NegateGravity(Vector3 groundNormal, float currentGravityMultiplier)
    {
        // Only the along-slope part of the reversed gravity is kept, so the part pressing into the
        // surface is left to the contact.
        Vector3 gravity = Vector3.ProjectOnPlane(-Physics.gravity * currentGravityMultiplier, groundNormal);
        Debug.Log("negating Gravity: " + gravity);
        return gravity;
    }
    public Vector3 GetAverageGroundNormal(Collider[] groundColliders, Vector3 rayCastOrigin, float groundDetectionRadius, LayerMask groundLayer)
    {
        Vector3 slopeNormal = Vector3.zero;
        foreach (Collider groundColl in groundColliders)
        {
            Vector3 slopeColliderClosestPoint =
                groundColl.ClosestPoint(rayCastOrigin);
            gizmoRay = new Ray(rayCastOrigin, slopeColliderClosestPoint - rayCastOrigin);

            // The ray is cast toward the collider's closest point with length radius plus one, and
            // only hits on that same collider with a walkable normal are summed.
            RaycastHit[] hits = Physics.RaycastAll(rayCastOrigin, slopeColliderClosestPoint - rayCastOrigin,
                groundDetectionRadius + 1, groundLayer);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider == groundColl && hit.normal.y >= minGroundDotProduct)
                {
                    slopeNormal +=
                        hit.normal;
                }
            }
        }

        gizmoGroundNormalRay = new Ray(rayCastOrigin, -slopeNormal.normalized);
        // With no colliders or no walkable hits the sum stays zero and normalizes to zero.
        return slopeNormal.normalized;
    }
    public Vector3 GetSlopeContactNormal(Vector3 groundCollisionNormal, Rigidbody rigidBody)
    {
        // The old contact normal is kept for PinToGround before a new one is chosen.
        _previousNormal = contactNormal;
        contactNormal = Vector3.zero;
        if (groundCollisionNormal.y <= minGroundDotProduct && groundCollisionNormal != Vector3.zero)
        {
            //slopeNormal is not a ground contact point, bail out
            contactNormal = Vector3.zero;
            return contactNormal;
        }
        if (groundCollisionNormal == Vector3.zero)
        {
            // A zero input normal means no collision normal was supplied, so an unbounded downward
            // ray is used; on a miss the hit normal stays zero.
            RaycastHit groundHit;
            Physics.Raycast(rigidBody.position, Vector3.down, out groundHit);
            contactNormal = groundHit.normal;
        }
        else if (Vector3.Dot(groundCollisionNormal, rigidBody.transform.up) > 0)
        {
            // Normals facing along the body's up are accepted, anything else yields zero.
            contactNormal = groundCollisionNormal;
        }
        else
        {
            contactNormal = Vector3.zero;
        }
        return contactNormal;
    }

    private void PinToGround(Vector3 contactNormal, Vector3 previousNormal, Rigidbody rigidBody)
    {
        // Speed is measured in the plane of the normal stored by the last GetSlopeContactNormal
        // call.
        float velocityMagnitudeOnSlopeBeforeNormalFlip = Vector3.ProjectOnPlane(rigidBody.velocity, _previousNormal).magnitude;

        //calculate the components of the velocity vectors that affect the movement on the slope, and its associated vals.
        Vector3 speedAlongOldNormal = rigidBody.velocity - Vector3.ProjectOnPlane(rigidBody.velocity, _previousNormal);
        Vector3 speedOfOldNormalOnSlope = Vector3.ProjectOnPlane(speedAlongOldNormal, contactNormal);
        Vector3 speedOfOldNormalAlongNewNormal = speedAlongOldNormal - speedOfOldNormalOnSlope;

        float velocityAwayFromGround = Vector3.Dot(rigidBody.velocity, contactNormal);

        // When moving away from the new surface, that component is removed, the rest is rescaled
        // to the speed held on the old slope, then the old normal's motion lying in the new plane
        // is added back.
        if (velocityAwayFromGround > 0) //are we trying to move (at least a little) in the ground's opposite direction
        {
            //the player's velocity is changed twice here
            rigidBody.velocity = ((rigidBody.velocity - (contactNormal * velocityAwayFromGround)).normalized * velocityMagnitudeOnSlopeBeforeNormalFlip);
            Debug.Log("speedOfOldNormalAlongNewNormal: " + speedOfOldNormalAlongNewNormal);
            rigidBody.velocity += (speedOfOldNormalOnSlope);
        }
    }
    /// <summary>
    /// Resolve vertical sticking to the ground as the character moves off of a ramp.
    /// </summary>
    public bool ResolveGroundPin(Vector3 groundCollisionNormal, Vector3 previousGroundCollisionNormal, Rigidbody rigidBody)
    {

        Vector3 contactNormal = GetSlopeContactNormal(groundCollisionNormal, rigidBody);
        // The reference is the ground tangent in the direction of horizontal travel: with normal
        // up and positive x velocity it is (1,0,0), so moving along flat ground gives 0 degrees.
        float escapeAngle = Vector3.Angle(rigidBody.velocity, Vector3.Cross(contactNormal, Vector3.forward * Mathf.Sign(rigidBody.velocity.x))); //how far off the hill the player is moving.
        // Below the lower bound the body is always pinned, above the upper bound it is always
        // released, and between them only speed along the normal greater than escapeVelocity lets
        // it leave.
        if (escapeAngle < escapeVelocityPinAngleRange.x)
        {
            PinToGround(contactNormal, previousGroundCollisionNormal, rigidBody);
            return true;
        }
        else if (escapeAngle > escapeVelocityPinAngleRange.y)
        {
            return false;
        }
        else if (Vector3.Dot(rigidBody.velocity, contactNormal) > escapeVelocity) //is our velocity directed away from the ground fast enough to escape
        {
            return false;
        }
        else
        {
            PinToGround(contactNormal, groundCollisionNormal, rigidBody);
            return true;
        }
    }
    public bool IsOnSlopeCheck(Vector3 groundNormal)
    {
        // A zero normal means no contact and is never treated as ground.
        if (groundNormal.y >= minGroundDotProduct && groundNormal != Vector3.zero)
        {
            return true;
        }
        return false;
    }
    private void OnDrawGizmos()
    {
        // Rays show the values from the most recent normal and tangent calls; the tangent ray
        // starts half a unit left of the transform.
        Gizmos.DrawRay(gizmoGroundNormalRay);
        Gizmos.DrawRay(gizmoGroundTangentRay);
    }

}
