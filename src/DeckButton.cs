/*
 * Lists one deck preset: clicking makes it the deck in use and refreshes the label list, and each
 * frame the select marker shows on whichever button matches GameManager.useDeckName.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DeckButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] Text nameText;
    string deckName;
    [SerializeField] GameObject select;

    [SerializeField] GameObject error;

    public void OnPointerClick(PointerEventData eventData)
    {
        GameManager.instance.useDeckName = deckName;
        DeckListManager.instance.ShowLabelList();
    }

    public void Init(string newName)
    {
        deckName = newName;
        nameText.text = deckName;
        int num = GameManager.instance.deckPreset[deckName].Count;
        // The error mark shows when the card count is outside 40 to 60 inclusive, so 39 shows it
        // and 60 does not.
        error.SetActive(num > 60 || num < 40);
    }

    void Update()
    {
        select.SetActive(deckName == GameManager.instance.useDeckName);
        
    }
}
