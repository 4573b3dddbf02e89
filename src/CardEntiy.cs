using UnityEngine;

/// <summary>
/// Designer asset for one card: its name and what the card views show of it.
/// </summary>
[CreateAssetMenu(fileName ="CardEntry",menuName = "Create Card Entry")]
public class CardEntiy : ScriptableObject
{
    public string name;
    public Sprite icon;
    /// <summary>
    /// The description ParameterPanel shows.
    /// </summary>
    public string text;
}
