/*
 * Drives one pack button: Init looks the pack up by name in the database, BuyButton passes that
 * name to PackManager, and Update relabels the button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackController : MonoBehaviour
{
    [SerializeField] Image icon;
    [SerializeField] Text buttonText;
    PackEntiy packEntiy;
    string setPackName;

    public void Init(string packName)
    {
        packEntiy = DatabaseManager.instance.GetPackDatabase()[packName];
        setPackName = packEntiy.name;
        icon.sprite = packEntiy.icon;
    }

    public void BuyButton()
    {
        PackManager.instance.OpenPack(setPackName);
    }

    private void Update()
    {
        string text = "";
        // Init must run first, and setPackName must be a key in packNumber or the lookup throws.
        var num = GameManager.instance.packNumber[setPackName];
        // Held packs show their count; otherwise the button shows the price.
        if(num > 0)
        {
            text = "所持数 " + num;
        }
        else
        {
            text = "購入 " + packEntiy.price;
        }
        buttonText.text = text;
    }
}
