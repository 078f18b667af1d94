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
    /// The default ForceMode.Force is divided by mass, so this offsets gravity exactly only at mass
    /// 1.
    /// </summary>
    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForce(-Physics.gravity);
    }
}
