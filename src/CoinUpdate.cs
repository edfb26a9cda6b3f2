/*
 * Copies Global.Coin into the Text on the same object every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUpdate : MonoBehaviour
{
    private Text txt;

    void Start()
    {
        txt = GetComponent<Text>();
    }

    void Update()
    {
        txt.text = Global.Coin.ToString();
    }
}
