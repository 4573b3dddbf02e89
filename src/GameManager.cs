using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's data, in the form SaveManager saves it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public Dictionary<string, int> cardNumber;
    public Dictionary<string, int> packNumber;
    public string useDeckName;
    public Dictionary<string, List<string>> deckPreset;
    public long money;
    public int clearCampaign;
    // A reference rather than DatabaseManager.instance, which may not be awake yet.
    [SerializeField] DatabaseManager database;
    [SerializeField] long startMoney = 1000;

    /// <summary>
    /// Loads the save, or starts a new game when there is none (0) or it can't be read (-1).
    /// </summary>
    void Awake()
    {
        instance = this;
        if (SaveManager.Load() != 1)
        {
            cardNumber = new Dictionary<string, int>();
            packNumber = new Dictionary<string, int>();
            useDeckName = "デッキ1";
            deckPreset = new Dictionary<string, List<string>> { { useDeckName, new List<string>() } };
            money = startMoney;
            clearCampaign = 0;
        }
        // Every name gets an entry, also those added after the save was made.
        foreach (var cardName in database.GetCardDatabase().Keys)
        {
            cardNumber.TryAdd(cardName, 0);
        }
        foreach (var packName in database.GetPackDatabase().Keys)
        {
            packNumber.TryAdd(packName, 0);
        }
    }
}
