using UnityEngine;

/// <summary>
/// The level-select shop: a watched video gives 250 coins.
/// </summary>
public class Shop : MonoBehaviour
{
    public void CompleteReward()
    {
        Global.Coin += 250;
        PlayerPrefs.SetInt("Coin", Global.Coin);
        FindObjectOfType<EnvoirnmentSelection>().UpdateCoin();
    }
}
