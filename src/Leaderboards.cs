/*
 * Holds per-platform leaderboard ID strings and publishes the most recently awakened component
 * through the static instance field.
 */
using UnityEngine;

public class Leaderboards : MonoBehaviour
{
    public string leaderboarIdAndroid = string.Empty;
    public string leaderboarIdIos = string.Empty;

    public static Leaderboards instance = null;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
    }

    public void ReportHightScore()
    {
    }

    private void HighScoreCheck(bool result)
    {
    }
}
