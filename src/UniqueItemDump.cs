using UnityEngine;

public class UniqueItemDump : MonoBehaviour
{
    public Transform pos;
    // Start is called before the first frame update
    void Start()
    {
        // This must run before any unique item is collected, since layout uses pos.
        Singleton<RessourceManager>.Instance.pos = pos;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
