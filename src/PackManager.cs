/*
 * Creates a pack view for every pack asset at start, and opens packs: it spends an owned pack or
 * else the pack's price, adds the pack's cards to the player's owned counts, then refreshes the
 * deck editor and saves.
 */
using UnityEngine;

public class PackManager : MonoBehaviour
{
    public static PackManager instance;
    [SerializeField] PackController packPrefab;
    [SerializeField] Transform packList;
    [SerializeField] MessagePanel messagePanel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        foreach (var packName in DatabaseManager.instance.GetPackDatabase().Keys)
        {
            var pack = Instantiate(packPrefab, packList);
            pack.name = packName;
            pack.Init(packName);
        }
    }

    /// <summary>
    /// Opens an owned pack when there is one, else buys one at its price; short of money nothing
    /// changes and the footer says so.
    /// </summary>
    public void OpenPack(string packName)
    {
        var packEntiy = DatabaseManager.instance.GetPackDatabase()[packName];
        var game = GameManager.instance;
        // An owned pack is always used before money, so a player holding one never pays.
        if (game.packNumber[packName] > 0)
        {
            game.packNumber[packName]--;
        }
        else if (game.money >= packEntiy.price)
        {
            game.money -= packEntiy.price;
        }
        else
        {
            messagePanel.SetFooter("お金が足りません");
            return;
        }
        foreach (var contents in packEntiy.packContents)
        {
            // Each entry adds its number to that card's count; with an entry of number 3, an owned
            // count of 1 becomes 4.
            game.cardNumber[contents.card.name] += contents.number;
        }
        messagePanel.SetFooter("");
        // Redraws the card buttons so they show the new owned counts.
        DeckEditManager.instance.UpdateDeck();
        SaveManager.Save();
    }
}
