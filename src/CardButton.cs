/*
 * Shows one card in the deck editor and reacts to clicks on it. Init sets the card name, draws it
 * through CardView and fills four count icons from DeckEditManager's and GameManager's counts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] CardView view;
    [SerializeField] Image[] useIcons;
    [SerializeField] Sprite[] icons;
    string cardName;
    public void OnPointerClick(PointerEventData eventData)
    {
        DeckEditManager.instance.SelectCard(cardName);
        // Every click selects the card first; a right click then calls AddCard or SubCard,
        // depending on which list the button sits under.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if(transform.parent == GameObject.Find("EditCardList").transform)
            {
                DeckEditManager.instance.AddCard();
            }
            else if(transform.parent == GameObject.Find("EditUseCard").transform)
            {
                DeckEditManager.instance.SubCard();
            }
        }
    }

    public void Init(CardEntiy cardEntiy)
    {
        gameObject.name = cardEntiy.name;
        cardName = cardEntiy.name;
        view.Show(new CardModel(cardEntiy));
        UpdateNumber();
    }

    void Start()
    {
        
    }

    public void UpdateNumber()
    {
        if (cardName == null) return;
        int useNum = DeckEditManager.instance.useNumber[cardName];
        int haveNum = GameManager.instance.cardNumber[cardName];
        // Each slot takes the highest tier it reaches: in use, else owned, else empty. With 3
        // owned and 1 in use, the slots get icons 2, 1, 1, 0.
        for (int i = 0; i < 4; i++)
        {
            var icon = icons[0];
            if (i < haveNum)
            {
                icon = icons[1];
            }
            if (i < useNum)
            {
                icon = icons[2];
            }
            useIcons[i].sprite = icon;
        }
    }
}
