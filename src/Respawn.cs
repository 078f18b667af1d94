/*
 * Moves any collider named exactly Player that enters this trigger to the spawn point.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public Transform spawnPoint;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            other.transform.position = spawnPoint.position;
        }
    }
}
