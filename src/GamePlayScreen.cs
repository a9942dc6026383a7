/*
 * Keeps the in-game coin, current-score and high-score labels in step with ShopManager and
 * GameManager. OnEnable writes each value once and then subscribes to the matching update event.
 * OnDisable removes the same three handlers, so the labels follow updates only while the screen is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayScreen : MonoBehaviour {
    
    public Text CoinText;
    public Text CurrentScoreText;
    public Text HighScoreText;
    
    void Start () 
    {
        
    }
    
    void OnEnable () 
    {
        CoinsUpdated(Singleton<ShopManager>.Instance.NumberOfCoins);
        HighScoreUpdated(Singleton<GameManager>.Instance.HighScore);
        CurrentScoreUpdated(Singleton<GameManager>.Instance.CurrentScore);
        // Subscribing after the first writes means an enable never leaves a label empty while it
        // waits for its first event.
        Singleton<ShopManager>.Instance.CoinsUpdated += CoinsUpdated;
        Singleton<GameManager>.Instance.CurrentScoreUpdated += CurrentScoreUpdated;
        Singleton<GameManager>.Instance.HighScoreUpdated += HighScoreUpdated;
    }
    
    void OnDisable()
    {
        Singleton<ShopManager>.Instance.CoinsUpdated -= CoinsUpdated;
        Singleton<GameManager>.Instance.CurrentScoreUpdated -= CurrentScoreUpdated;
        Singleton<GameManager>.Instance.HighScoreUpdated -= HighScoreUpdated;
    }
    
    void CoinsUpdated(int coins)
    {
        CoinText.text = coins.ToString();
    }
    
    void HighScoreUpdated(int highScore)
    {
        HighScoreText.text = highScore.ToString();
    }
    
    void CurrentScoreUpdated(int score)
    {
        CurrentScoreText.text = score.ToString();
    }
}
