using UnityEngine;

public class WallJumpBehaviour : MonoBehaviour, IWallJumpBehaviour
{
    public float wallCheckRadius
    {
        get { return _wallCheckRadius; }
    }
    public float _wallCheckRadius;
    public float _wallJumpForce;
    public Vector3 _wallJumpDirection;
    public bool IsOnWallCheck(LayerMask wallLayer, float minSlopeDotProduct, Vector3 contactNormal)
    {
        // Surfaces flat enough to be ground are never treated as walls.
        if (contactNormal.y >= minSlopeDotProduct)
        {
            //if we're on a slope, any "wall" is the slope, so we need to be excluded from wall jumping.
            return false;
        }


        //we have two sides to check
        bool rightCheck = Physics.Raycast(transform.position, transform.right, _wallCheckRadius,
            wallLayer);
        // Both sides are checked, so a wall on either side allows a jump.
        bool leftCheck = Physics.Raycast(transform.position, -transform.right, _wallCheckRadius,
            wallLayer);
        if (rightCheck || leftCheck)
        {
            return true;
        }
        return false;
    }

    public void WallJump(Rigidbody rigidBody, LayerMask wallLayer)
    {
        //check walls on both sides
        bool rightCheck = Physics.Raycast(transform.position, transform.right, _wallCheckRadius, wallLayer);
        bool leftCheck = Physics.Raycast(transform.position, -transform.right, _wallCheckRadius,
            wallLayer);
        int wallDirection = 0;
        // If walls are found on both sides, the transform.right wall wins.
        if (rightCheck)
        {
            wallDirection = -1;
        }
        else if (leftCheck)
        {
            wallDirection = 1;
        }

        // Only x is flipped by wall direction, so the push is always away from the wall; with no
        // wall found x becomes zero and the jump goes straight up.
        rigidBody.AddForce(
            new Vector3(_wallJumpDirection.normalized.x * wallDirection, _wallJumpDirection.normalized.y,
                _wallJumpDirection.normalized.z) * _wallJumpForce, ForceMode.Impulse
        );
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
