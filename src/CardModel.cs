using UnityEngine;

/// <summary>
/// What a card view shows, taken from the card's asset.
/// </summary>
public class CardModel
{
    public string name;
    public Sprite icon;

    public CardModel(CardEntiy cardEntiy)
    {
        name = cardEntiy.name;
        icon = cardEntiy.icon;
    }
}
