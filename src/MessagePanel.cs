/*
 * Header and footer message bars that fade in while a message is set and fade out when it is the
 * empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour
{
    string headerMsg = "";
    string footerMsg = "";
    [SerializeField] CanvasGroup headerCanvas;
    [SerializeField] Text headerText;
    [SerializeField] CanvasGroup footerCanvas;
    [SerializeField] Text footerText;

    void Start()
    {
    }

    void Update()
    {
        // Alpha moves a share of 10 times the frame time toward its target each frame, so at 60
        // fps about a sixth of the remaining gap closes per frame.
        if (footerMsg != "")
        {
            footerCanvas.alpha = Mathf.Lerp(footerCanvas.alpha, 1, Time.deltaTime * 10);
        }
        else
        {
            footerCanvas.alpha = Mathf.Lerp(footerCanvas.alpha, 0, Time.deltaTime * 10);
        }
        if (headerMsg != "")
        {
            headerCanvas.alpha = Mathf.Lerp(headerCanvas.alpha, 1, Time.deltaTime * 10);
        }
        else
        {
            headerCanvas.alpha = Mathf.Lerp(headerCanvas.alpha, 0, Time.deltaTime * 10);
        }
    }

    public void SetFooter(string msg)
    {
        footerMsg = msg;
        footerText.text = msg;
    }

    public void SetHeader(string msg)
    {
        headerMsg = msg;
        headerText.text = msg;
    }
}
