using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Edits the selected deck, deckPreset[useDeckName].
/// </summary>
public class DeckEditManager : MonoBehaviour
{
    public static DeckEditManager instance;
    /// <summary>
    /// How many copies of each card the selected deck uses.
    /// </summary>
    public Dictionary<string, int> useNumber = new Dictionary<string, int>();
    [SerializeField] CardButton cardButtonPrefab;
    [SerializeField] ParameterPanel parameterPanel;
    string selectCardName;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateDeck();
        foreach (var cardEntiy in DatabaseManager.instance.GetCardDatabase().Values)
        {
            Instantiate(cardButtonPrefab, GameObject.Find("EditCardList").transform).Init(cardEntiy);
        }
    }

    public void SelectCard(string cardName)
    {
        selectCardName = cardName;
        var cardEntiy = DatabaseManager.instance.GetCardDatabase()[cardName];
        parameterPanel.Init(cardEntiy.icon, cardEntiy.name, cardEntiy.text);
    }

    /// <summary>
    /// Adds a copy while the deck uses fewer than are owned and fewer than CardButton's four slots.
    /// </summary>
    public void AddCard()
    {
        int num = useNumber[selectCardName];
        if (num < GameManager.instance.cardNumber[selectCardName] && num < 4)
        {
            SelectedDeck().Add(selectCardName);
            DeckChanged();
        }
    }

    public void SubCard()
    {
        if (SelectedDeck().Remove(selectCardName))
        {
            DeckChanged();
        }
    }

    /// <summary>
    /// Counts the selected deck's copies, lists them under EditUseCard and redraws every card
    /// button's icons.
    /// </summary>
    public void UpdateDeck()
    {
        var cards = DatabaseManager.instance.GetCardDatabase();
        foreach (var cardName in cards.Keys)
        {
            useNumber[cardName] = 0;
        }
        foreach (var cardName in SelectedDeck())
        {
            useNumber[cardName]++;
        }
        var useCard = GameObject.Find("EditUseCard").transform;
        foreach (Transform child in useCard)
        {
            Destroy(child.gameObject);
        }
        foreach (var pair in useNumber)
        {
            if (pair.Value > 0)
            {
                Instantiate(cardButtonPrefab, useCard).Init(cards[pair.Key]);
            }
        }
        foreach (var cardButton in FindObjectsOfType<CardButton>())
        {
            cardButton.UpdateNumber();
        }
    }

    List<string> SelectedDeck()
    {
        return GameManager.instance.deckPreset[GameManager.instance.useDeckName];
    }

    void DeckChanged()
    {
        DeckListManager.instance.ShowLabelList();
        SaveManager.Save();
    }
}
