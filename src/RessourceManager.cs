/*
 * Singleton holding the carried resource count, which collectibles add to and the hub transfer
 * empties, and the list of unique items, lined up beside a set position.
 */
using System.Collections.Generic;
using UnityEngine;

public class RessourceManager : Singleton<RessourceManager>
{
    public List<GameObject> uniqueItemList = new List<GameObject>();

    public int ressourceAmount;

    public Transform pos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddRessource(int amount)
    {
        ressourceAmount += amount;
    }

    public void AddToUniqueList(GameObject obj)
    {
        // Starting at -1 places items at x offsets -2, 0, 2 and so on from pos, and all items are
        // placed again on each add.
        int slot = -1;
        uniqueItemList.Add(obj);
        foreach (GameObject item in uniqueItemList)
        {
            item.transform.position = pos.position + new Vector3(slot * 2, 0, 0);
            slot++;
        }
        
        
    }

    public int TransferRessources()
    {
        int transferredAmount = ressourceAmount;
        ressourceAmount = 0;
        return transferredAmount;
    }
}
