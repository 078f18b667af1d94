/*
 * Gives the gun to a Player-tagged collider's PlayerController on touch, then removes this pickup.
 */
using UnityEngine;

public class StickyGunCollect : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponentInChildren<PlayerController>().hasGun = true;
            Destroy(gameObject);
        }
    }
}
