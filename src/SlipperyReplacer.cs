using UnityEngine;

public class SlipperyReplacer : MonoBehaviour
{
    public Sprite replacement;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
