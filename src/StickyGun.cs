/*
 * While the player has the sticky gun and the StickyGun button is held, this spawns a sticky
 * projectile every frame and adds pollution scaled by frame time. Projectiles fly along the last
 * look direction, or purely left or right when horizontal input is nonzero.
 */
using UnityEngine;

public class StickyGun : MonoBehaviour
{
    public GameObject stickyShotPrefab;
    public float projectileSpeed;

    private Rigidbody playerRigidBody;
    private PlayerController playerController;
    private Vector3 shootDirection;

    private PollutionManager pollutionManager;
    // Start is called before the first frame update
    void Start()
    {
        pollutionManager = Singleton<PollutionManager>.Instance;

        playerRigidBody = GetComponent<Rigidbody>();
        playerController = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerController.hasGun && Input.GetButton("StickyGun")) // Stickyprojectile nach lastLookDirection oder horizontal
        {



            Vector3 shootDirection = playerController.lastLookDirection;
            
            // Multiplying by deltaTime keeps the pollution added per second the same at any frame
            // rate, since this runs on every frame the button is held.
            pollutionManager.PollutionChanged(playerController.pistolPollutionAmount * Time.deltaTime);
            
            if (Input.GetAxis("Horizontal") != 0)
            {
                
                shootDirection = new Vector3(Mathf.Sign(Input.GetAxis("Horizontal")), 0, 0);
            }


            GameObject stickyInstance = Instantiate(stickyShotPrefab, transform.position, transform.rotation);
            stickyInstance.GetComponent<Rigidbody>().velocity = projectileSpeed * shootDirection;

        }
    }
}
