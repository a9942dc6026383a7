/*
 * Shows the coin count on the shop screen. It writes the count on enable and follows ShopManager's
 * coin updates until disabled. DeleteAllPrefs removes every PlayerPrefs key, including the flags
 * that the other screens read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : MonoBehaviour {

    public Text CoinText;
	void Start () {
        
	}
    
    void OnEnable()
    {
        CoinsUpdated(Singleton<ShopManager>.Instance.NumberOfCoins);
        Singleton<ShopManager>.Instance.CoinsUpdated += CoinsUpdated;
    }

    void OnDisable()
    {
        Singleton<ShopManager>.Instance.CoinsUpdated -= CoinsUpdated;
    }

    void CoinsUpdated(int coins)
    {
        CoinText.text = coins.ToString();
    }

    void DeleteAllPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
