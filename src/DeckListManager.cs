/*
 * Fills the deck list after every Awake has run. At Start it makes one DeckButton clone per deck
 * preset, named after its deck so that paths like Decks/B find it, then builds the card labels.
 * ShowLabelList destroys the old labels and rebuilds them from DeckEditManager's counts.
 */
using UnityEngine;

public class DeckListManager : MonoBehaviour
{
    public static DeckListManager instance;
    [SerializeField] DeckButton deckButtonPrefab;
    [SerializeField] Transform deckList;
    [SerializeField] CardLabel cardLabelPrefab;
    [SerializeField] Transform labelList;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        foreach (var deckName in GameManager.instance.deckPreset.Keys)
        {
            var deckButton = Instantiate(deckButtonPrefab, deckList);
            deckButton.name = deckName;
            deckButton.Init(deckName);
        }
        ShowLabelList();
    }

    /// <summary>
    /// Lists the selected deck's cards with their counts in place of the labels shown before; the
    /// deck editor follows the selection.
    /// </summary>
    public void ShowLabelList()
    {
        foreach (Transform label in labelList)
        {
            Destroy(label.gameObject);
        }
        // UpdateDeck first recounts useNumber from the selected deck; without this, the loop below
        // would show the previous counts.
        DeckEditManager.instance.UpdateDeck();
        foreach (var pair in DeckEditManager.instance.useNumber)
        {
            if (pair.Value > 0)
            {
                var cardLabel = Instantiate(cardLabelPrefab, labelList);
                cardLabel.name = pair.Key;
                cardLabel.Init(pair.Key, pair.Value);
            }
        }
    }
}
