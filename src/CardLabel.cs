/*
 * Fills a label with a name and a count shown with an x prefix, for example x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardLabel : MonoBehaviour
{
    [SerializeField] Text nameText;
    [SerializeField] Text numText;

    public void Init(string name, int num)
    {
        nameText.text = name;
        numText.text = "x" + num.ToString();
    }
}
