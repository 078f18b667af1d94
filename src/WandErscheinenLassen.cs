using UnityEngine;

public class WandErscheinenLassen : MonoBehaviour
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
    /// Any collision makes the mesh visible, and it is never hidden again here.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        GetComponent<MeshRenderer>().enabled = true;
    }
}
