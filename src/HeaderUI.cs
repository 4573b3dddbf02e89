/*
 * Shows the money total, easing the displayed number toward GameManager's value each frame and
 * printing it rounded with group separators.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeaderUI : MonoBehaviour
{
    [SerializeField] private Text moneyText;

    private float money;

    void Start()
    {
        money = GameManager.instance.money;
    }

    void Update()
    {
        money = Mathf.Lerp(money, GameManager.instance.money, Time.deltaTime * 5);
        moneyText.text = Math.Round(money).ToString("N0");
    }
}
