using UnityEngine;

public class negateGravity : MonoBehaviour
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
    /// ForceMode.Acceleration ignores mass, so this offsets gravity exactly at any mass.
    /// </summary>
    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForce(-Physics.gravity, ForceMode.Acceleration);
    }
}
