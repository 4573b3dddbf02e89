using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The card and pack assets the scene gives, looked up by name.
/// </summary>
public class DatabaseManager : MonoBehaviour
{
    public static DatabaseManager instance;
    [SerializeField] PackEntiy[] packs;
    [SerializeField] CardEntiy[] cards;

    void Awake()
    {
        instance = this;
    }

    public Dictionary<string, PackEntiy> GetPackDatabase()
    {
        return packs.ToDictionary(pack => pack.name);
    }

    public Dictionary<string, CardEntiy> GetCardDatabase()
    {
        return cards.ToDictionary(card => card.name);
    }
}
