// Stand-in for the AdMob ad service, not rebuilt: no ad shows, and a rewarded video counts as watched to its end.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;
    public bool useRewardBasedVideo = true;

    public delegate void AdMobEvent();
    public static event AdMobEvent OnRewardedVideoShown;
    public static event AdMobEvent OnRewardedVideoNotShown;

    void Awake()
    {
        Instance = this;
    }

    public void ShowVideoBanner()
    {
        Debug.Log("rewarded video watched");
        OnRewardedVideoShown?.Invoke();
    }
}
