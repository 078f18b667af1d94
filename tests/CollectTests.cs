/*
 * Tests for collecting: resource pickups, unique items laid out at a dump, and the hub that takes
 * the carried amount and opens the end screen. Each test builds its objects in the empty scene
 * SceneTest loads. Pickups happen by placing a body named Player over a box and stepping
 * Physics.Simulate, and results are read from the RessourceManager singleton. The hub tests call
 * its Update through SendMessage, so each fill band and end-screen condition is checked for one
 * chosen amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectTests : SceneTest
{
    [Fact]
    public void CollectiblesAddTheirAmountAndAreRemoved()
    {
        // The two collectibles sit 5 units apart, so the player overlaps only one of them at a
        // time.
        Collectible first = Program.Box("Ressource", Vector3.zero, Vector3.one, true).AddComponent<Collectible>();
        first.amount = 10;
        Program.Box("Ressource", new Vector3(5, 0, 0), Vector3.one, true).AddComponent<Collectible>().amount = 5;
        // Body defaults to no gravity, so the player stays exactly where it is placed between
        // steps.
        Rigidbody player = Body("Player", Vector3.zero);

        Physics.Simulate(Time.deltaTime);
        Assert.Equal(10, Ressources.ressourceAmount);
        // A destroyed Unity object tests false, so this checks that the first collectible was
        // removed after its amount was added.
        Assert.False(first);
        player.position = new Vector3(5, 0, 0);
        Physics.Simulate(Time.deltaTime);

        // The total is 15, not 5, so the second amount is added to the 10 already held rather than
        // replacing it.
        Assert.Equal(15, Ressources.ressourceAmount);
    }

    [Fact]
    public void UniqueItemsAreHeldAndLaidOutAtTheDump()
    {
        Transform pos = new GameObject("DumpPos").transform;
        pos.position = new Vector3(10, 5, 0);
        // The dump's position is (10, 5, 0), the centre the items are laid out around.
        new GameObject("Dump").AddComponent<UniqueItemDump>().pos = pos;
        UniqueCollectible[] items = new UniqueCollectible[3];
        for (int i = 0; i < 3; i++)
        {
            // The items sit at x = 0, 3 and 6, so moving the player in steps of 3 picks them up
            // one per step, in order.
            items[i] = Program.Box("UniqueItem", new Vector3(3 * i, 0, 0), Vector3.one, true).AddComponent<UniqueCollectible>();
        }
        Program.Send("Start");
        Rigidbody player = Body("Player", Vector3.zero);

        for (int i = 0; i < 3; i++)
        {
            player.position = new Vector3(3 * i, 0, 0);
            Physics.Simulate(Time.deltaTime);
        }

        // The list keeps the items in the order they were picked up.
        Assert.Equal(new[] { items[0].gameObject, items[1].gameObject, items[2].gameObject }, Ressources.uniqueItemList);
        // The three items are spaced 2 units apart around the dump position: x = 10 − 2, 10 and 10
        // + 2, all at its height of 5.
        Assert.Equal(new Vector3(8, 5, 0), items[0].transform.position);
        Assert.Equal(new Vector3(10, 5, 0), items[1].transform.position);
        Assert.Equal(new Vector3(12, 5, 0), items[2].transform.position);
    }

    /// <summary>
    /// Gives the hub a needed amount of 100 and fresh UI objects, with the end screen inactive so a
    /// test can see it switch on.
    /// </summary>
    private static CollectibleHubTransfer Hub()
    {
        CollectibleHubTransfer hub = Program.Box("Hub", Vector3.zero, Vector3.one, true).AddComponent<CollectibleHubTransfer>();
        hub.neededRessourceAmount = 100;
        hub.slider = new GameObject("Fill").AddComponent<Image>();
        hub.pollutionTxt = new GameObject("Emissions").AddComponent<TextMeshProUGUI>();
        hub.canvasEndScreen = new GameObject("EndScreen");
        hub.canvasEndScreen.SetActive(false);
        return hub;
    }

    [Fact]
    public void HubTakesTheCarriedAmountOnce()
    {
        CollectibleHubTransfer hub = Hub();
        Ressources.AddRessource(50);
        Body("Player", Vector3.zero);

        // Three frames with the player over the hub: the hub ends at 50, not 150, and the carried
        // amount at 0, so the transfer happens once.
        Frames(3);

        Assert.Equal(50, hub.ressourceAmount);
        Assert.Equal(0, Ressources.ressourceAmount);
    }

    [Fact]
    public void HubFillFollowsTheBands()
    {
        CollectibleHubTransfer hub = Hub();
        // With 100 needed, the fill shrinks as the amount grows: 20 gives 1, 50 gives .66, 66 and
        // 98 give .33, 99 gives 0. Going back to 40 gives .66 again, so the fill is recomputed
        // from the amount on each Update.
        foreach ((float amount, float fill) in new[] { (20f, 1f), (50f, .66f), (66f, .33f), (98f, .33f), (99f, 0f), (40f, .66f) })
        {
            hub.ressourceAmount = amount;
            hub.gameObject.SendMessage("Update");
            Assert.Equal(fill, hub.slider.fillAmount);
        }
    }

    [Fact]
    public void EndScreenOpensOnlyWithTheAmountAndThreeUniqueItems()
    {
        CollectibleHubTransfer hub = Hub();
        // 12.9 later shows as "Emissions: 12", so the text drops the fraction instead of rounding
        // up.
        Singleton<PollutionManager>.Instance.PollutionChanged(12.9f);
        hub.ressourceAmount = 100;
        Ressources.pos = hub.transform;
        for (int i = 0; i < 2; i++)
        {
            Ressources.AddToUniqueList(new GameObject("UniqueItem"));
        }

        // With 100 and only two unique items the screen stays shut; with three items and 99 it
        // stays shut too, so it needs both conditions.
        hub.gameObject.SendMessage("Update");
        Assert.False(hub.canvasEndScreen.activeSelf);
        Ressources.AddToUniqueList(new GameObject("UniqueItem"));
        hub.ressourceAmount = 99;
        hub.gameObject.SendMessage("Update");
        Assert.False(hub.canvasEndScreen.activeSelf);
        hub.ressourceAmount = 100;
        hub.gameObject.SendMessage("Update");

        Assert.True(hub.canvasEndScreen.activeSelf);
        Assert.Equal("Emissions: 12", hub.pollutionTxt.text);
    }
}
