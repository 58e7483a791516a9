using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts this run's score and the coins. The best score and the coins are kept in PlayerPrefs
/// ("BestScore", "COINS").
/// </summary>
public class ScoreCounter : MonoBehaviour
{
    public static ScoreCounter instance = null;

    public Text coinsLabel;
    public Text scoreLabel;

    public int Score { get; private set; }
    public int BestScore { get; private set; }
    public uint Coins { get; set; }

    void Awake()
    {
        instance = this;
        BestScore = PlayerPrefs.GetInt("BestScore");
        Coins = (uint)PlayerPrefs.GetInt("COINS");
        coinsLabel.text = Coins + "/150";
        ResetScore();
    }

    public void AddScore()
    {
        Score++;
        scoreLabel.text = Score.ToString();
    }

    public void CollectCoin(uint price)
    {
        Coins += price;
        PlayerPrefs.SetInt("COINS", (int)Coins);
        coinsLabel.text = Coins.ToString();
        SoundController.instance.PlayCoin();
    }

    public void Buy(uint cost)
    {
        Coins -= cost;
        coinsLabel.text = Coins + "/150";
    }

    /// <summary>
    /// Keeps the best score and the coins.
    /// </summary>
    public void SaveScore()
    {
        if (Score > BestScore)
        {
            BestScore = Score;
        }
        PlayerPrefs.SetInt("BestScore", BestScore);
        PlayerPrefs.SetInt("COINS", (int)Coins);
    }

    public void ResetScore()
    {
        Score = 0;
        scoreLabel.text = Score.ToString();
    }
}
