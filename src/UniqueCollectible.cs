using UnityEngine;

public class UniqueCollectible : MonoBehaviour
{

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each trigger entry adds this object again. The object is not destroyed.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Singleton<RessourceManager>.Instance.AddToUniqueList(gameObject);
    }
}
