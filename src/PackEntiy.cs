/*
 * Asset describing a card pack: display name, icon, price, and which cards it holds with a number
 * for each.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="PackEntry",menuName = "Create Pack Entry")]
public class PackEntiy : ScriptableObject
{
    public string name;
    public Sprite icon;
    public int price;
    public PackContents[] packContents;
}
[System.Serializable]
public class PackContents
{
    public CardEntiy card;
    public int number;
}
