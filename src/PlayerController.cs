/*
 * Moves a rigidbody player along world X, or along a slope axis, and handles jumping, dashing,
 * wall and slope behaviour. Update reads axes and buttons into fields and charges pollution for a
 * held dash or jetpack. FixedUpdate then reads those fields, runs the ground, wall and slope
 * checks, and applies dash, slope handling, horizontal movement, fall and jump shaping, buffered
 * jumps, wall sliding and cooldowns. OnCollisionStay supplies a contact normal and input-block
 * flags; the end of FixedUpdate clears them, so they only describe contacts reported since the
 * previous step. Ground and air tuning is copied into two MoveSettings values, which
 * MoveHorizontal uses to pick and run one movement strategy.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Names the strategies MoveHorizontal switches on; ground and air each pick one through
    /// groundMovementType and airMovementType.
    /// </summary>
    public enum moveType
    {
        moveWithAddConstantForce,
        moveWithAddImpulseForce,
        moveWithSetVelocity,
        moveWithAddVelocity,
        moveWithMovePosition,
        moveWithSetTransform
    }
    [SerializeField]
    private MovementPhysicsBehaviour moveBehaviour;
    [SerializeField]
    private AnimationCurve accelerationCurve;
    [SerializeField]
    private AnimationCurve decelerationCurve;
    [SerializeField]
    public WallJumpBehaviour wallJumpBehviour;
    public WallSlideBehaviour wallSlideBehaviour;
    public JumpBehaviour jumpBehaviour;
    public SlopeBehaviour slopeBehaviour;
    public JetPackBehaviour jetPackBehaviour;
    public DashBehaviour dashBehaviour;
    public AnimationManager animationManager;




    [Header("GroundMovement")]
    public moveType groundMovementType;
    public float maxHorizontalGroundSpeed; //changes to maxSpeed - unused force settings
    private float maxVerticalGroundSpeed;
    public float horizontalGroundAcceleration; //changes to speed - unused force settings
    private float verticalGroundAcceleration;
    public float horizontalGroundDeceleration; //changes to speed - unused force settings
    private float verticalGroundDeceleration;
    /// <summary>
    /// When false, MoveHorizontal zeroes X and Z velocity every physics step before moving, so no
    /// horizontal speed carries over between steps.
    /// </summary>
    public bool maintainGroundIntertia = false;
    /// <summary>
    /// When true, the force multiplier is 1 instead of |input|, so with no input the constant-force
    /// mode still pushes velocity toward a target of zero.
    /// </summary>
    public bool zeroGroundInputDecelerates = false;
    /// <summary>
    /// When true, X velocity is zeroed as soon as the input sign opposes the current X velocity.
    /// </summary>
    public bool instantaniousGroundDirectionChange = false;
    /// <summary>
    /// Used as the radius of the grounded overlap sphere at feetPosition, and also passed to the
    /// slope code for ground-normal averaging.
    /// </summary>
    public float groundDetectionRadius;
    public LayerMask groundLayer;

    [Header("JumpSettings")]
    public float jumpCooldown;
    /// <summary>
    /// Set to jumpCooldown on the step a jump triggers, then counted down by
    /// jumpBehaviour.HandleJumpCooldown; CanJump refuses any jump while it is above zero.
    /// </summary>
    private float currentJumpCooldown;
    public float jumpGracePeriod;
    /// <summary>
    /// Jump buffer: a press that cannot jump sets this to jumpGracePeriod, and later steps retry
    /// the jump until it runs out.
    /// </summary>
    private float currentJumpGracePeriod;


    [Header("AirMovement")]
    public moveType airMovementType = moveType.moveWithAddConstantForce;
    public bool allowHorizintalMoveInAir = false;
    private bool allowVerticalMoveInAir = false;
    public float maxHorizontalAirSpeed; //changes to maxSpeed - unused force settings
    private float maxVerticalAirSpeed;
    public bool maintainAirIntertia = false;
    public bool zeroAirInputDecelerates = false;
    public float horizontalAirAcceleration; //changes to speed - unused force settings
    private float verticalAirAcceleration;
    public float horizontalAirDeceleration; //changes to speed - unused force settings
    private float verticalAirDeceleration;
    public bool instantaniousAirDirectionChange = false;
    /// <summary>
    /// Adds extra gravity while falling freely. For example, with gravity y of -9.81, a multiplier
    /// of 2 and dt of 0.02, about -0.39 is added to velocity y each step, on top of normal gravity.
    /// </summary>
    public float fallingMultiplier;



    [Header("General")]
    public Transform feetPosition;
    public bool useRawInputAxis;

    private float horizontalInput;
    private float verticalInput;

    /// <summary>
    /// Latched true by Update and cleared only when FixedUpdate consumes it, so a press between
    /// physics steps is not lost.
    /// </summary>
    private bool jumpInputDown;
    private bool jumpInputHold;
    private bool dashInput;
    private bool jetpackInput;

    private Rigidbody rigidBody;

    [Header("Pollution Amounts")]
    public float dashPollutionAmount;
    public float jetpackPollutionAmount;
    public float pistolPollutionAmount;

    [Header("PlayerStates for Debugging")]
    public bool isGrounded;
    public bool isOnWall;
    public bool isWallSliding;
    public int currentMultiJumpCount;
    public bool isJumping;
    public bool didJump;
    public bool isGroundColliding;
    public bool isOnSlope;

    public bool isInputBlocked;
    public bool isWallJupedBlocked;

    public bool hasJetPack;
    public bool hasGun;
    public bool hasDash;


    /// <summary>
    /// Snapshots of the inspector fields, rebuilt in Start and in every Update, so inspector edits
    /// apply while the game runs.
    /// </summary>
    private MoveSettings airMoveSettings;
    private MoveSettings groundMoveSettings;

    /// <summary>
    /// Filled by IsGroundedCheck each step and handed to the slope code to average ground normals.
    /// </summary>
    private Collider[] groundColliders;

    private Vector3 groundNormal;
    /// <summary>
    /// The contact normal from the end of the last completed step, used to detect a sign flip in X
    /// and for ground pinning.
    /// </summary>
    private Vector3 previousGroundNormal;
    private float previousVelocityMagnitude;
    /// <summary>
    /// Normal of the first contact reported by OnCollisionStay; it is reset to zero at the end of
    /// each full FixedUpdate, so a zero value means no contact was reported since then.
    /// </summary>
    private Vector3 groundCollisionNormal;

    /// <summary>
    /// The collider's starting material, restored when the slope code is not swapping in a sliding
    /// material.
    /// </summary>
    private PhysicMaterial playerPhysMat;
    private Collider playerCollider;

    /// <summary>
    /// Each trigger flag is true only during the physics step in which its action starts, and is
    /// reset early in every FixedUpdate.
    /// </summary>
    public bool triggeredDash;
    public bool triggeredJump;
    private PollutionManager pollutionManager;

    /// <summary>
    /// Both dash timers are counted in seconds: the cooldown blocks a new dash, and the dash time
    /// keeps FixedUpdate in dash mode.
    /// </summary>
    private float currentDashCooldown;
    private float currentDashTime;

    /// <summary>
    /// A unit vector of +X or -X taken from the sign of the last nonzero X velocity; it is the dash
    /// and animation direction when there is no input.
    /// </summary>
    public Vector3 lastLookDirection;

    private void OnValidate()
    {
    }

    void Start()
    {
        pollutionManager = Singleton<PollutionManager>.Instance;
        playerCollider = GetComponent<Collider>();

        // Keep the original material so that slope sliding can replace it and later restore it.
        playerPhysMat = GetComponent<Collider>().material;



        rigidBody = GetComponent<Rigidbody>();

        // Initial snapshots; Update overwrites them every frame before any physics step uses them.
        groundMoveSettings = new MoveSettings
        {
            moveType = groundMovementType,
            maxHorizontalSpeed = maxHorizontalGroundSpeed,
            maxVerticalSpeed = maxVerticalGroundSpeed,
            maintainIntertia = maintainGroundIntertia,
            zeroInputDecelerates = zeroGroundInputDecelerates,
            horizontalAcceleration = horizontalGroundAcceleration,
            verticalAcceleration = verticalGroundAcceleration,
            horizontalDeceleration = horizontalGroundDeceleration,
            verticalDeceleration = verticalGroundDeceleration,
            instantaniousDirectionChange = instantaniousGroundDirectionChange
        };



        airMoveSettings = new MoveSettings
        {
            moveType = airMovementType,
            maxHorizontalSpeed = maxHorizontalAirSpeed,
            maxVerticalSpeed = maxVerticalAirSpeed,
            maintainIntertia = maintainAirIntertia,
            zeroInputDecelerates = zeroAirInputDecelerates,
            horizontalAcceleration = horizontalAirAcceleration,
            verticalAcceleration = verticalAirAcceleration,
            horizontalDeceleration = horizontalAirDeceleration,
            verticalDeceleration = verticalAirDeceleration,
            instantaniousDirectionChange = instantaniousAirDirectionChange
        };
    }

    void OnCollisionStay(Collision collision)
    {
        // Only contact 0 is kept, so when the player touches both floor and wall, whichever comes
        // first decides the normal.
        groundCollisionNormal = collision.GetContact(0).normal;

        // Touching a collider whose shared material matches the wall-slide block material sets
        // both block flags. FixedUpdate clears them at its end, so they stay set only while that
        // contact keeps being reported.
        if (collision.collider.sharedMaterial && collision.collider.sharedMaterial.Equals(wallSlideBehaviour.inputBlockMaterial))
        {
            isInputBlocked = true;
            isWallJupedBlocked = true;
        }
    }
    void Update()
    {
        // Rebuilt every frame so tuning changes made in the inspector take effect at once.
        groundMoveSettings = new MoveSettings
        {
            moveType = groundMovementType,
            maxHorizontalSpeed = maxHorizontalGroundSpeed,
            maxVerticalSpeed = maxVerticalGroundSpeed,
            maintainIntertia = maintainGroundIntertia,
            zeroInputDecelerates = zeroGroundInputDecelerates,
            horizontalAcceleration = horizontalGroundAcceleration,
            verticalAcceleration = verticalGroundAcceleration,
            horizontalDeceleration = horizontalGroundDeceleration,
            verticalDeceleration = verticalGroundDeceleration,
            instantaniousDirectionChange = instantaniousGroundDirectionChange
        };

        airMoveSettings = new MoveSettings
        {
            moveType = airMovementType,
            maxHorizontalSpeed = maxHorizontalAirSpeed,
            maxVerticalSpeed = maxVerticalAirSpeed,
            maintainIntertia = maintainAirIntertia,
            zeroInputDecelerates = zeroAirInputDecelerates,
            horizontalAcceleration = horizontalAirAcceleration,
            verticalAcceleration = verticalAirAcceleration,
            horizontalDeceleration = horizontalAirDeceleration,
            verticalDeceleration = verticalAirDeceleration,
            instantaniousDirectionChange = instantaniousAirDirectionChange
        };
         
        // GetAxis gives smoothed values between -1 and 1; GetAxisRaw gives unsmoothed values,
        // usually -1, 0 or 1 for digital input.
        if (!useRawInputAxis)
        {
            horizontalInput = Input.GetAxis("Horizontal");
            verticalInput = Input.GetAxis("Vertical");
        }
        else
        {
            horizontalInput = Input.GetAxisRaw("Horizontal");
            verticalInput = Input.GetAxisRaw("Vertical");
        }

        if (hasDash)
        {
            dashInput = Input.GetButton("Dash");
        }

        // Only ever set here; FixedUpdate is what clears it.
        if (Input.GetButtonDown("Jump1"))
        {
            jumpInputDown = true;
        }
        if (hasJetPack)
        {
            jetpackInput = Input.GetButton("Jetpack");
        }

        jumpInputHold = Input.GetButton("Jump1");

        // Scaled by deltaTime so the amounts are per second: holding for one second adds about
        // dashPollutionAmount in total.
        if (dashInput)
        {
            pollutionManager.PollutionChanged(dashPollutionAmount * Time.deltaTime);
        }
        if(jetpackInput)
        {
            pollutionManager.PollutionChanged(jetpackPollutionAmount * Time.deltaTime);
        }

    }

    private void OnDrawGizmos()
    {
        // Draws the grounded check sphere; feetPosition must be assigned or this throws in the
        // editor.
        Gizmos.DrawSphere(feetPosition.position, groundDetectionRadius);
    }

    void FixedUpdate()
    {
        // An X velocity of exactly zero leaves the previous facing unchanged.
        if (rigidBody.velocity.x != 0)
        {
            lastLookDirection = new Vector3(Mathf.Sign(rigidBody.velocity.x), 0, 0);
        }
        // Order matters: the ground check fills groundColliders for the normal averaging below,
        // and the wall-slide check reads isGrounded and isOnWall set just before it.
        isGrounded = IsGroundedCheck(out groundColliders);
        isOnWall = wallJumpBehviour.IsOnWallCheck(groundLayer, slopeBehaviour.minGroundDotProduct, groundCollisionNormal);
        isWallSliding = IsWallSlidingCheck();
        groundNormal = slopeBehaviour.GetAverageGroundNormal(groundColliders, transform.position, groundDetectionRadius, groundLayer);

        // isJumping turns true on press or hold and stays true until a contact is reported while
        // the button is up.
        isJumping = IsJumpingCheck(isJumping);
        didJump = DidJumpCheck(jumpInputHold, rigidBody.velocity);

        isOnSlope = slopeBehaviour.IsOnSlopeCheck(groundCollisionNormal);

        if (groundCollisionNormal != Vector3.zero)
        {
            isGroundColliding = true;
        }
        else
        {
            isGroundColliding = false;
        }

        // If the previous and current normals lean opposite ways in X, for example 0.3 and -0.2
        // (product -0.06), the averaged normal is replaced with straight up for this step. A jump
        // that uses the ground normal then goes vertical at a crest or valley.
        if (previousGroundNormal.x * groundNormal.x < 0)
        {
            groundNormal = Vector3.up;

            Debug.Log("groundnormal changing direction");
        }

        // Resets air jumps on ground or wall; the same reset after the jump logic means a jump
        // taken while grounded leaves the count at 0.
        if (isGrounded || isOnWall)
        {
            currentMultiJumpCount = 0;
        }

        // The dash behaviour both lowers the cooldown and may act on the rigidbody while it runs.
        if (currentDashCooldown > 0)
        {
            currentDashCooldown = dashBehaviour.HandleCooldown(currentDashCooldown, rigidBody, horizontalInput, maxHorizontalGroundSpeed);
        }

        triggeredDash = false;
        
        // Starts a dash. Clearing dashInput keeps this reading from starting another dash in a
        // second physics step before Update reads the button again.
        if (dashInput && currentDashCooldown <= 0)
        {
            dashInput = false;
            currentDashTime = dashBehaviour.dashDuration;
            currentDashCooldown = dashBehaviour.dashCooldown;
            triggeredDash = true;
        }

        // While dash time remains, the method returns here. Movement, jumps, slopes, cooldown
        // ticks and the end-of-step clearing all skip that step, and a latched jump press waits.
        if (currentDashTime > 0)
        {
            Vector3 dashDirection = lastLookDirection;
            if (horizontalInput != 0)
            {
                dashDirection = new Vector3(Mathf.Sign(horizontalInput), 0, 0);
            }

            currentDashTime = dashBehaviour.Use(rigidBody, dashDirection, currentDashTime, maxHorizontalGroundSpeed);
            return;
        }
        else
        {
            // Animation faces the input direction, or the last look direction without input; both
            // flags clear when velocity is exactly zero.
            Vector3 moveDirection = lastLookDirection;
            if (horizontalInput != 0)
            {
                moveDirection = new Vector3(Mathf.Sign(horizontalInput), 0, 0);
            }
            if (moveDirection == -Vector3.right)
            {
                animationManager.moveLeft = true;
                animationManager.moveRight = false;

            }
            else if (moveDirection == Vector3.right)
            {
                animationManager.moveRight = true;
                animationManager.moveLeft = false;
            }

            if (rigidBody.velocity == Vector3.zero)
            {
                animationManager.moveRight = false;
                animationManager.moveLeft = false;
            }
        }


        // Movement runs along world X unless the player is on a slope, where the slope's ground
        // axis replaces it.
        Vector3 horizontalAxis = Vector3.right;

        // Ground pinning is skipped while jumping or on a wall, so it does not fight upward or
        // wall motion.
        if (isJumping == false && isOnWall == false)
        {
            slopeBehaviour.ResolveGroundPin(groundCollisionNormal, previousGroundNormal, rigidBody);
        }

        if (isOnSlope)
        {
            horizontalAxis = slopeBehaviour.GetGroundAxis(groundCollisionNormal);

            if (isOnSlope && groundCollisionNormal != Vector3.up)
            {
                // On a tilted contact, HandleSliding picks the collider material from the velocity
                // along the slope and the input; flat contact restores the original material.
                playerCollider.material = slopeBehaviour.HandleSliding(slopeBehaviour.disableSlidingOnSlope, playerPhysMat, slopeBehaviour.GetAxisAlignedVelocity(rigidBody.velocity, groundCollisionNormal), horizontalInput);

                if (slopeBehaviour.negateGravityOnSlope)
                {
                    // Applied with ForceMode.Acceleration, so the counter-gravity does not depend
                    // on mass.
                    var negatedGravity = slopeBehaviour.NegateGravity(groundCollisionNormal, 1);

                    rigidBody.AddForce(negatedGravity, ForceMode.Acceleration);
                }
            }
            else
            {
                playerCollider.material = playerPhysMat;
            }
        }

        if (jetpackInput)
        {
            jetPackBehaviour.Use(rigidBody);
        }

        // Air settings apply only with no ground overlap, no reported contact and air control
        // enabled. Any reported contact, even a wall, counts as colliding and selects the ground
        // settings.
        if (isGrounded == false && isGroundColliding == false && allowHorizintalMoveInAir)
        {
            MoveHorizontal(airMoveSettings, horizontalAxis);
        }

        if (isGrounded || isGroundColliding)
        {
            MoveHorizontal(groundMoveSettings, horizontalAxis);
        }

        if (rigidBody.velocity.y < 0 && isOnWall == false && isGrounded == false && isOnSlope == false)
        {
            rigidBody.velocity += Vector3.up * Physics.gravity.y * (fallingMultiplier) * Time.deltaTime;
        }

        // Rising without holding jump lets the jump behaviour cut the ascent, which gives short
        // hops for quick taps.
        if (rigidBody.velocity.y > 0 && jumpInputHold == false && isGrounded == false && isOnWall == false && isOnSlope == false)
        {
            jumpBehaviour.ApplyLowerJumpMultiplier(rigidBody);
        }

        triggeredJump = false;

        // The latched press is consumed here whether or not a jump happens.
        if (jumpInputDown)
        {
            jumpInputDown = false;
            if (CanJump())
            {
                triggeredJump = true;
                // A wall jump needs a wall contact, no ground and no block. Otherwise a normal
                // jump happens unless the player is both blocked and on a wall, in which case
                // triggeredJump is already set and only the cooldown starts.
                if (isOnWall && isGrounded == false && isWallJupedBlocked == false)
                {
                    wallJumpBehviour.WallJump(rigidBody, groundLayer);
                    currentJumpGracePeriod = 0;
                }
                else if (isWallJupedBlocked == false || isOnWall == false)
                {
                    
                    if (jumpBehaviour.useGroundNormalForJump)
                    {
                        currentMultiJumpCount = jumpBehaviour.Jump(rigidBody, groundNormal, currentMultiJumpCount);
                        currentJumpGracePeriod = 0;
                        animationManager.jumping = true;
                    }
                    else
                    {
                        currentMultiJumpCount = jumpBehaviour.Jump(rigidBody, Vector3.up, currentMultiJumpCount);
                        currentJumpGracePeriod = 0;
                        animationManager.jumping = true;
                    }

                }
            }
            else
            {
                // A press that cannot jump now arms the buffer, so a jump fires if it becomes
                // possible within jumpGracePeriod.
                currentJumpGracePeriod = jumpGracePeriod;

            }
        }
        else
        {
            // Without a new press, the buffered jump is retried; that path always jumps along
            // Vector3.up.
            HandleJumpGracePeriod();
        }

        if (isGrounded || isOnWall)
        {
            currentMultiJumpCount = 0;
        }

        if (isWallSliding)
        {
            wallSlideBehaviour.WallSlide(rigidBody, verticalInput);
        }

        // The cooldown is set and then ticked in the same step.
        if (triggeredJump)
        {
            currentJumpCooldown = jumpCooldown;
        }
        currentJumpCooldown = jumpBehaviour.HandleJumpCooldown(currentJumpCooldown);

        // The current normal is saved before clearing, and clearing it means OnCollisionStay must
        // report contact again for the next step to see it.
        previousGroundNormal = groundCollisionNormal;

        groundCollisionNormal = Vector3.zero;
        previousVelocityMagnitude = rigidBody.velocity.magnitude;
        isInputBlocked = false;
        isWallJupedBlocked = false;
    }

    /// <summary>
    /// Changes horizontal velocity along horizontalAxis using the strategy in
    /// moveSettings.moveType. The resets for direction change and inertia run first, then a force
    /// multiplier is chosen from the input and the settings.
    /// </summary>
    private void MoveHorizontal(MoveSettings moveSettings, Vector3 horizontalAxis)
    {
        float currentHorizontalAcceleration;

        // Negative when the input opposes X motion; for example, a velocity of 3 with input -1
        // gives -3.
        float compToHInput = rigidBody.velocity.x * horizontalInput;

        if (moveSettings.instantaniousDirectionChange && compToHInput < 0)
        {
            rigidBody.velocity = new Vector3(0, rigidBody.velocity.y, 0);
        }

        if (moveSettings.maintainIntertia == false)
        {
            rigidBody.velocity = new Vector3(0, rigidBody.velocity.y, 0);
        }

        float compToMoveMagnitude;

        // A blocked input uses |input| just like the default case, so zeroInputDecelerates only
        // applies when there is no block.
        if (isInputBlocked)
        {
            compToMoveMagnitude = Mathf.Abs(horizontalInput);
        }
        else if (moveSettings.zeroInputDecelerates)
        {
            compToMoveMagnitude = 1;
        }
        else
        {
            compToMoveMagnitude = Mathf.Abs(horizontalInput);
        }

        switch (moveSettings.moveType)
        {
            case moveType.moveWithAddConstantForce:

                // The velocity component along horizontalAxis, which is the slope direction on a
                // slope.
                float angleVelocity = slopeBehaviour.GetAxisAlignedVelocity(rigidBody.velocity, horizontalAxis);    // This differs from the velocity because I was unable to obtain the axis aligned velocity without doing it this way and it doesn't work on its own.
                Vector3 inputOrientedToGround = slopeBehaviour.ProjectOntoGround(rigidBody.velocity, horizontalAxis);

                // For example, an axis speed of 4 with a max of 8 samples the curve at 0.5, and
                // the result times horizontalAcceleration gives this step's cap.
                float currentHAcc = (accelerationCurve.Evaluate(Mathf.Abs(angleVelocity) / moveSettings.maxHorizontalSpeed)) * moveSettings.horizontalAcceleration;   // This is here direction issues - changed to with respect to angle velocity from rigidbody velocity
                float currentHDecc = (decelerationCurve.Evaluate(Mathf.Abs(angleVelocity) / moveSettings.maxHorizontalSpeed)) * moveSettings.horizontalDeceleration;

                // The target is input times max speed; ForceMode.Force lets the physics engine
                // apply mass and the timestep.
                currentHorizontalAcceleration = CalculateAccelerationToVelocity(angleVelocity, horizontalInput * moveSettings.maxHorizontalSpeed, currentHAcc, currentHDecc);  // This also differs from the velocity because I was unable to obtain the axis aligned velocity without doing it this way and it doesn't work on its own.
                                                                                                                                                       // From MovementPhysicsBehaviour -> MoveWithConstantForce. Translated for 3D space.
                rigidBody.AddForce((horizontalAxis * currentHorizontalAcceleration * compToMoveMagnitude), ForceMode.Force);

                break;
            case moveType.moveWithSetVelocity:
                // Sets X directly to input times max speed, so response is instant and
                // acceleration settings are ignored.
                rigidBody.velocity = new Vector3(horizontalInput * moveSettings.maxHorizontalSpeed, rigidBody.velocity.y, rigidBody.velocity.z);
                break;
            case moveType.moveWithMovePosition:
                // For example, with a speed of 2, an acceleration of 1 and a max of 5, the speed
                // is 3; with input 1 and dt 0.02, x moves 0.06. Z is forced to 0.
                float targetSpeed = Mathf.Min(Mathf.Abs(rigidBody.velocity.x) + moveSettings.horizontalAcceleration, Mathf.Abs(moveSettings.maxHorizontalSpeed));
                rigidBody.MovePosition(new Vector3(transform.position.x + (horizontalInput * targetSpeed * Time.deltaTime), transform.position.y, 0));
                break;
            case moveType.moveWithAddImpulseForce:

                // Mathf.Sign(0) is 1, so zero input targets +max, but the |input| factor below
                // then makes the impulse zero.
                currentHorizontalAcceleration = CalculateAccelerationToVelocity(rigidBody.velocity.x, (Mathf.Sign(horizontalInput) * moveSettings.maxHorizontalSpeed), moveSettings.horizontalAcceleration, moveSettings.horizontalDeceleration);
                currentHorizontalAcceleration *= Time.deltaTime;

                rigidBody.AddForce(new Vector3(Mathf.Abs(horizontalInput) * currentHorizontalAcceleration, verticalInput * moveSettings.verticalAcceleration * 0, 0), ForceMode.Impulse);
                break;
            case moveType.moveWithAddVelocity:
                // The acceleration times dt is added straight to velocity, so mass plays no part,
                // unlike the force modes.
                currentHorizontalAcceleration = CalculateAccelerationToVelocity(rigidBody.velocity.x, (Mathf.Sign(horizontalInput) * moveSettings.maxHorizontalSpeed), moveSettings.horizontalAcceleration, moveSettings.horizontalDeceleration);

                currentHorizontalAcceleration *= Time.deltaTime;

                var velocityChange = new Vector3(Mathf.Abs(horizontalInput) * (currentHorizontalAcceleration), 0, 0);

                rigidBody.velocity += velocityChange;

                break;
        }
    }

    /// <summary>
    /// Returns true when any collider on groundLayer overlaps the sphere at the feet; the colliders
    /// are returned for normal averaging.
    /// </summary>
    private bool IsGroundedCheck(out Collider[] groundColliders)
    {
        groundColliders = Physics.OverlapSphere(feetPosition.position, groundDetectionRadius, groundLayer);

        if (groundColliders.Length != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any jump press or hold means jumping; otherwise a reported contact ends it; otherwise the
    /// previous state is kept.
    /// </summary>
    private bool IsJumpingCheck(bool previousState)
    {
        if (jumpInputDown || jumpInputHold)
        {
            return true;
        }
        if (isGroundColliding)
        {
            return false;
        }


        return previousState;
    }

    /// <summary>
    /// Checks run in order: cooldown blocks everything, then ground or slope, then remaining air
    /// jumps, then wall. With maxMultiJumpCount 1 and count 0, an airborne press is allowed.
    /// </summary>
    private bool CanJump()
    {
        if (currentJumpCooldown > 0)
        {
            return false;
        }
        if (isGrounded || isOnSlope)
        {
            return true;
        }
        if (currentMultiJumpCount < jumpBehaviour.maxMultiJumpCount)
        {
            return true;
        }
        if (isOnWall)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Retries a buffered jump each step. The timer only counts down while a jump is impossible. If
    /// a jump is allowed but the player is blocked on a wall, nothing fires and the timer is kept.
    /// </summary>
    private void HandleJumpGracePeriod()
    {
        if (currentJumpGracePeriod > 0)
        {
            if (CanJump())
            {
                triggeredJump = true;
                if (isOnWall && isGrounded == false && isWallJupedBlocked == false)
                {
                    wallJumpBehviour.WallJump(rigidBody, groundLayer);
                    currentJumpGracePeriod = 0f;
                    return;
                }
                else if (isWallJupedBlocked == false || isOnWall == false)
                {
                    currentMultiJumpCount = jumpBehaviour.Jump(rigidBody, Vector3.up, currentMultiJumpCount);
                    currentJumpGracePeriod = 0f;
                    animationManager.jumping = true;
                    return;
                } 
            }
            else
            {
                currentJumpGracePeriod -= Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// True only when on a wall, not grounded and not rising; a velocity y of exactly 0 counts.
    /// </summary>
    private bool IsWallSlidingCheck()
    {
        if (isGrounded)
        {
            return false;
        }
        if (!isOnWall)
        {
            return false;
        }
        if (rigidBody.velocity.y > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when jump is held while velocity y is zero or falling.
    /// </summary>
    private bool DidJumpCheck(bool jumpHold, Vector3 velocity)
    {
        if (jumpHold && velocity.y <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The ideal value is (target - current) / dt. For example, going from 2 to 8 with dt 0.02
    /// gives 300; capped at an acceleration of 50, it returns 50. The deceleration cap is used when
    /// current velocity is zero or opposes the horizontalInput field, and an exact match with the
    /// target returns 0.
    /// </summary>
    private float CalculateAccelerationToVelocity(float currentVelocity, float targetVelocity, float maxAcceleration, float maxDeceleration)
    {
        float idealAcceleration = (targetVelocity - currentVelocity) / Time.deltaTime;
        float currentHorizontalAcceleration;
        if ((currentVelocity) * horizontalInput <= 0)
        {
            currentHorizontalAcceleration = Mathf.Min(Mathf.Abs(idealAcceleration), Mathf.Abs(maxDeceleration));
        }
        else
        {
            currentHorizontalAcceleration = Mathf.Min(Mathf.Abs(idealAcceleration), Mathf.Abs(maxAcceleration));
        }

        if (currentVelocity != targetVelocity)
        {
            return currentHorizontalAcceleration * (Mathf.Sign(idealAcceleration));
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// A value-type snapshot of one movement profile, copied into MoveHorizontal for each call.
    /// </summary>
    struct MoveSettings
    {
        public moveType moveType;
        public bool allowHorizintalMove;
        public bool allowVerticalMove;
        public float maxHorizontalSpeed;
        public float maxVerticalSpeed;
        public bool maintainIntertia;
        public bool zeroInputDecelerates;
        public float horizontalAcceleration;
        public float verticalAcceleration;
        public float horizontalDeceleration;
        public float verticalDeceleration;
        public bool instantaniousDirectionChange;
    }
}
