/*
 * Adds up resources delivered by anything entering its trigger by emptying the resource manager's
 * carried count into its own total. Each frame it maps the delivered fraction of the needed amount
 * onto a UI image that shrinks as delivery progresses. Once the needed amount is reached and at
 * least three unique items are held, it shows the end screen with the final emissions value as an
 * integer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CollectibleHubTransfer : MonoBehaviour
{
    public float ressourceAmount;

    public float neededRessourceAmount;

    public Image slider;

    public TextMeshProUGUI pollutionTxt;

    public GameObject canvasEndScreen;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Example: 40 of 100 gives 0.4, so the fill becomes 0.66; below 0.33 the fill is left as
        // it is.
        if(ressourceAmount/neededRessourceAmount >= .33 && ressourceAmount / neededRessourceAmount < .66)
        {
            slider.fillAmount = .66f;

        }
        else if (ressourceAmount / neededRessourceAmount >= .66 && ressourceAmount / neededRessourceAmount <= .98)
        {
            slider.fillAmount = .33f;
        }
        else if (ressourceAmount / neededRessourceAmount >= .99)
        {
            slider.fillAmount = .0f;
        }

        if(ressourceAmount >= neededRessourceAmount && Singleton<RessourceManager>.Instance.uniqueItemList.Count >= 3)
        {
            canvasEndScreen.SetActive(true);
            pollutionTxt.text = "Emissions: " + (int)Singleton<PollutionManager>.Instance.pollutionEndAmount;
            Debug.Log("Das Raumschiff ist repariert. Der Roboter kann seine Heimreise antreten!");
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        ressourceAmount += Singleton<RessourceManager>.Instance.TransferRessources();
    }
}
