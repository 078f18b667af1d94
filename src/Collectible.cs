using UnityEngine;

public class Collectible : MonoBehaviour
{
    public int amount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider entering collects this, not only the player.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Singleton<RessourceManager>.Instance.AddRessource(amount);
        Destroy(gameObject);
    }
}
