/*
 * Shows a CardModel by copying its name and icon into the serialized text and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardView : MonoBehaviour
{
    [SerializeField] Text nameText;
    [SerializeField] Image icon;

    public void Show(CardModel cardModel)
    {
        nameText.text = cardModel.name;
        icon.sprite = cardModel.icon;
    }
}
