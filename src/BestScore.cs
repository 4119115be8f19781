using UnityEngine;

/// <summary>
/// Shows the round's score and keeps the best score of each game type in PlayerPrefs.
/// </summary>
public class BestScore : MonoBehaviour
{
    public static BestScore Instance;

    public UILabel[] scoreLabels;
    public UILabel recordLabel;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateCurrentScore(int score, int index)
    {
        scoreLabels[index].text = score.ToString();
    }

    public void SaveRecords(int score)
    {
        GameType gameType = VRGame.Instance.gameType;
        string key = "bestscore_" + gameType;
        int record = PlayerPrefs.GetInt(key, score);

        // For Checkpoints the score is the time taken, so lower is better. A first score is always the record.
        if (!PlayerPrefs.HasKey(key) || (gameType == GameType.Checkpoints ? score < record : score > record))
        {
            record = score;
            PlayerPrefs.SetInt(key, record);
        }

        recordLabel.text = record.ToString();
    }
}
