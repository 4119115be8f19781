using UnityEngine;

/// <summary>
/// A reward button for one type of reward. Once its reward is taken it waits waitTime seconds before it
/// can be taken again, its label showing the time left. The wait is saved when its level unloads.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType;
    public float waitTime = 3600;
    public UILabel timerLabel;

    float timeLeft;
    string readyText;

    void Awake()
    {
        readyText = timerLabel.text;
        timeLeft = PlayerPrefs.GetFloat("rewardwait_" + rewardType);
    }

    void OnDisable()
    {
        PlayerPrefs.SetFloat("rewardwait_" + rewardType, timeLeft);
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            // Real time, so the wait also runs while the game is paused.
            timeLeft -= Time.unscaledDeltaTime;
            timerLabel.text = timeLeft > 0 ? RewardedVideoController.SecondsToTime(timeLeft) : readyText;
        }
    }

    void OnClick()
    {
        if (timeLeft <= 0)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType);
        }
    }

    public void OnVideoShown()
    {
        if (rewardType == TypeOfReward.Free)
        {
            RewardedVideoController.Instance.FreeReward();
        }
        else
        {
            RewardedVideoController.Instance.VideoReward();
        }

        timeLeft = waitTime;
    }
}
