using UnityEngine;

public class Wind : MonoBehaviour
{
    public Vector3 windDirection;
    public float strength;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay(Collider other)
    {
        // Acceleration mode ignores mass. Normalizing means only strength sets the magnitude, and
        // a zero direction gives no force.
        other.attachedRigidbody.AddForce(windDirection.normalized * strength, ForceMode.Acceleration);
    }
}
