/*
 * Fills a panel's icon, name text and body text from the three values passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParameterPanel : MonoBehaviour
{
    [SerializeField] Image icon;
    [SerializeField] Text nameText;
    [SerializeField] Text textText;
    public void Init(Sprite sprite,string name, string text)
    {
        icon.sprite = sprite;
        nameText.text = name;
        textText.text = text;
    }
}
