using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One group of lock items. Group i gets indices i*10 + n.
/// </summary>
[System.Serializable]
public class ListOfList
{
    public List<ListItem> listItems = new List<ListItem>();
}

[System.Serializable]
public class ListItem
{
    public LockItem lockItem;
    /// <summary>
    /// Filled by position from itemsRewardMultiplier in InitListItems.
    /// </summary>
    public float multiplier;
    public int price;
    public bool useMultiplier = true;
}

/// <summary>
/// Controller for rewarded videos
/// settings and stuff
/// </summary>
public class RewardedVideoController : MonoBehaviour 
{
    public static RewardedVideoController Instance;

    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart;
    public bool debug;

    [Header("LockItem Settings")]
    public bool noLockItems;
    public List<ListOfList> lockItems = new List<ListOfList>();
    /// <summary>
    /// Multiplier per position in a group. It is also read by that position in SetLockItem and by
    /// the itemIndex argument of AddCurrency.
    /// </summary>
    public float[] itemsRewardMultiplier = new float[] { 1, 1.25f, 1.25f, 2f, 3, 4, 5 };

    public LockItem currentLockItem;

    [Header("Shop Settings")]
    public bool autogenerateShopPrices = false;
    public bool useCustomCurrency;
    public int currency;
    public bool dontUseMultipliers;
    public UILabel multiplierLabel;
    public UILabel currencyLabel;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    [Header("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    [Header("Shop Lock UI")]
    public GameObject shopLockUI;
    public GameObject shopLockDialogUI;

    [Header("Reward Settings")]
    public GameObject rewardDialogUI;
    public UILabel rewardAmountLabel;

    public int videoRewardAmount = 2000;
    public int freeRewardAmount = 500;

    private TimeBasedItem currentTimeBasedItem;

    //Audio-related variables
    [Header("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;

    private AudioSource aSource;

    private int startVideoRewardAmount;
    private TypeOfReward currentRewardType;
    /// <summary>
    /// The Inspector value of currency. It is granted once, on first run, when useCustomCurrency is
    /// set.
    /// </summary>
    private int startCurrency;

    //Shop Items List
    private List<LockItem> shopItems = new List<LockItem>();

    //Callback for when the rewardedvideocontroller is completely loaded
    public delegate void RVLoadedEvent();
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;

    public void FreeReward()
    {
        AddCurrency(freeRewardAmount);
    }

    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }

    void OnDestroy()
    {
        //Removing listeners
        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }

	/// <summary>
	/// Order matters here. freeRewardAmount and startVideoRewardAmount must be set before
	/// InitLockItems, which prices shop items with them and raises videoRewardAmount.
	/// </summary>
	void Awake()
    {
        Instance = this;

        //Adding listeners.
        AdMob.OnRewardedVideoShown += PlaySuccess;
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        startVideoRewardAmount = videoRewardAmount;
        // The free reward is a quarter of the Inspector video reward, e.g. 2000 gives 500. This
        // replaces the Inspector value of freeRewardAmount.
        freeRewardAmount = videoRewardAmount / 4;
        UpdateRewardLabel();

        //Checking for AdMob rewarded videos
        CheckForVideoAds();

        //Initializing AudioSource for sounds
        InitAudioSource();

        //Initializing list items with multipliers and other data
        InitListItems();

        //If we're using LockItems
        InitLockItems();

        startCurrency = currency;
        // The saved total replaces the Inspector value. startCurrency keeps the Inspector value.
        currency = PlayerPrefs.GetInt("shopcurrency", 0);

        //Giving some currency to player in debug mode
        if (debug && currency == 0)
        {
            AddCurrency(100000);
        }

        // The debug grant above already saves the key, so in that case no starting currency is
        // added.
        if (useCustomCurrency && !PlayerPrefs.HasKey("shopcurrency"))
        {
            AddCurrency(startCurrency);
        }

        UpdateCurrencyUI();

        if (dontUseMultipliers && multiplierLabel)
        {
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Start runs after all Awake calls, so listeners see prices and currency already set up.
        if (OnRewardedVideoControllerLoad != null)
        {
            OnRewardedVideoControllerLoad();
        }
    }

    private void CheckForVideoAds()
    {
        if (AdMob.Instance != null)
        {
            // The controller is switched off only when an AdMob instance exists and has rewarded
            // video turned off.
            if (!AdMob.Instance.useRewardBasedVideo)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void InitListItems()
    {
        for (int i = 0; i < lockItems.Count; i++)
        {
            int j = 0;

            foreach (ListItem item in lockItems[i].listItems)
            {
                item.useMultiplier = !dontUseMultipliers;

                if (j < itemsRewardMultiplier.Length)
                {
                    item.multiplier = itemsRewardMultiplier[j];
                    j++;
                }
                else
                {
                    // Items past the end of the multiplier array keep their previous multiplier.
                    Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                }
            }
        }
    }

    private void InitLockItems()
    {
        if (!noLockItems)
        {
            if (lockItems.Count == 0)
            {
                Debug.LogError("Lock items array is empty!");
            }
            else
            {
                //Going through lists
                for (int i = 0; i < lockItems.Count; i++)
                {
                    int itemIndex = 1;
                    int realItemIndex = 1;

                    // Numbering starts at 2 instead of 1 when the group is shorter than the
                    // multiplier array. For example, with 7 multipliers a group of 3 starts at
                    // i*10 + 2.
                    if (lockItems[i].listItems.Count < itemsRewardMultiplier.Length)
                    {
                        itemIndex++;
                        realItemIndex++;
                    }

                    foreach (ListItem item in lockItems[i].listItems)
                    {
                        //Item and Indexes
                        LockItem lockItem = item.lockItem;

                        // Both indices are the position in the group, e.g. the third item of group
                        // 1 (start 1) gets 13.
                        lockItem.realIndex = lockItem.itemIndex = i * 10 + realItemIndex;

                        if (lockItem.typeLock == TypeOfLock.Shop)
                        {
                            // Shop items are renumbered by counting shop items only. InitLockItem
                            // comes after this, so it builds the PlayerPrefs key from this index.
                            lockItem.itemIndex = i * 10 + itemIndex - 1;

                            //Generating shop prices
                            if (autogenerateShopPrices)
                            {
                                float multiplier = 1;

                                if (item.useMultiplier)
                                {
                                    multiplier = item.multiplier;
                                }

                                // Example: free 500, base video 2000, itemIndex 2, multiplier 1.25
                                // gives 500*1 + (int)(1000*2.5) = 3000. Note that 2000/2 is
                                // integer division.
                                item.price = lockItem.price = freeRewardAmount * (itemIndex - 1) + (int)(startVideoRewardAmount / 2 * (itemIndex * multiplier));
                            }

                            shopItems.Add(lockItem);
                            itemIndex++;
                        }

                        lockItem.InitLockItem();
                        realItemIndex++;
                    }
                }
            }

            // Runs after all shop items are loaded, so already-bought items raise the video
            // reward.
            CheckForVideoRewardIncrease();
        }
    }

    private void InitAudioSource()
    {
        aSource = gameObject.AddComponent<AudioSource>();
        // A spatialBlend of 0 plays the sounds in 2D, the same wherever the listener is.
        aSource.spatialBlend = 0;
    }

    public void SetLockItem(LockItem item)
    {
        // When a global-lock item is already current, this call only clears it and does not store
        // the new item. Another call is needed to set it.
        if (currentLockItem != null && currentLockItem.useGlobalLock)
        {
            ClearLockItem();
        }
        else
        {
            currentLockItem = item;

            if (currentLockItem.typeLock == TypeOfLock.Simple)
            {
                // A Simple item unlocks on the next rewarded video. ClearLockItem removes this
                // subscription.
                AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
            }
            else if (currentLockItem.typeLock == TypeOfLock.Shop)
            {
                currentLockItemPriceLabel.text = currentLockItem.price.ToString();
                buyPriceLabel.text = "-" + currentLockItem.price.ToString();
            }

            //Showing multiplier label, read by the item's place in its group as InitListItems gives it
            int place = item.realIndex / 10 < lockItems.Count ? lockItems[item.realIndex / 10].listItems.FindIndex(l => l.lockItem == item) : -1;
            if (!dontUseMultipliers && multiplierLabel && place > 0 && place < itemsRewardMultiplier.Length)
            {
                multiplierLabel.text = itemsRewardMultiplier[place].ToString();
                multiplierLabel.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    public void ClearLockItem()
    {
        if (currentLockItem != null)
        {
            //Removing Unlock() from OnRewardedVideoShown to avoid multiple additions
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = null;
        }
    }

    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;
        // ClearTimeBasedItem removes this subscription when the reward dialog closes or the simple
        // lock dialog is confirmed.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }

    private void ClearTimeBasedItem()
    {
        if (currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }

    public void ShowVideoBanner()
    {
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowVideoBanner();
        }
        else
        {
            // Without AdMob this only logs, and no reward event fires.
            Debug.Log("Video Show");
        }
    }

    private void CheckForVideoRewardIncrease()
    {
        int amount = 0;
        int divider = 100;

        // Each bought shop item adds a quarter of the base reward, rounded down to a multiple of
        // 100, or of 10 when the base is below 100. Base 2000 with 2 bought gives 3000; base 150
        // adds 30 per item.
        if (startVideoRewardAmount < divider)
            divider = divider / 10;

        foreach (LockItem item in shopItems)
        {
            if (item.available)
            {
                amount += (startVideoRewardAmount / 4 / divider) * divider;
            }
        }

        videoRewardAmount = startVideoRewardAmount + amount;
        UpdateRewardLabel();
    }

    private void UpdateRewardLabel(int value = -1)
    {
        // -1 means "show videoRewardAmount", so the value -1 itself can never be displayed.
        if (value == -1)
        {
            rewardAmountLabel.text = "+" + videoRewardAmount;
        }
        else
        {
            rewardAmountLabel.text = "+" + value;
        }
    }

    public void UpdateLockUI(TypeOfLock typeLock, bool flag)
    {
        if (typeLock == TypeOfLock.Simple)
        {
            simpleLockUI.SetActive(!flag);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(!flag);
        }
    }

    public void CloseLockUI(TypeOfLock typeLock)
    {
        if (typeLock == TypeOfLock.Simple)
        {
            simpleLockUI.SetActive(false);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(false);
        }

        if (multiplierLabel)
        {
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);

        // Only local-lock items are cleared on close. A global-lock item stays current.
        if (currentLockItem != null && !currentLockItem.useGlobalLock)
        {
            ClearLockItem();
        }
    }

    public void SimpleLockDialogYes()
    {
        ClearTimeBasedItem();
        ShowVideoBanner();
    }

    public void ShowShopLockDialog()
    {
        shopLockDialogUI.SetActive(true);
    }

    public void CloseShopLockDialog()
    {
        shopLockDialogUI.SetActive(false);
    }

    public void ShopLockDialogYes()
    {
        // Funds are checked here and again inside Buy.
        if (CanBuy(currentLockItem.price))
        {
            CloseShopLockDialog();
            currentLockItem.Buy();

            UpdateCurrencyUI();
            CheckForVideoRewardIncrease();

            PlaySound(successSound);
        }
        else
        {
            PlaySound(denySound);
        }
    }

    public void ShowRewardDialog(TypeOfReward rewardType)
    {
        currentRewardType = rewardType;

        if (rewardType == TypeOfReward.Free)
        {
            UpdateRewardLabel(freeRewardAmount);
        }
        else if (rewardType == TypeOfReward.Video)
        {
            UpdateRewardLabel(videoRewardAmount);
        }

        rewardDialogUI.SetActive(true);
    }

    public void CloseRewardDialog()
    {
        ClearTimeBasedItem();
        rewardDialogUI.SetActive(false);
    }

    public void RewardDialogYes()
    {
        // Clearing removes the Simple unlock listener, so a video shown from here cannot unlock
        // the item. Only the free path restores the item afterwards, and it does so without the
        // listener.
        var item = currentLockItem;
        ClearLockItem();

        if (currentRewardType == TypeOfReward.Video)
        {
            ShowVideoBanner();
        }
        else if (currentRewardType == TypeOfReward.Free)
        {
            // Needs SetTimeBasedItem to have been called first. CloseRewardDialog then clears the
            // item.
            currentTimeBasedItem.OnVideoShown();
            CloseRewardDialog();
            PlaySuccess();

            currentLockItem = item;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        aSource.PlayOneShot(clip);
    }

    private void PlayDeny()
    {
        PlaySound(denySound);
    }

    private void PlaySuccess()
    {
        PlaySound(successSound);
    }

    static string result = string.Empty;
    static float microsecs = 0;
    static private int secs = 0;
    static private int mins = 0;
    static private int hours = 0;

    /// <summary>
    /// Above 3600 s the result shows hours and minutes and drops the seconds, e.g. 3725 gives
    /// "1h:02m". Exactly 3600 gives "60m:00s", and 125.7 gives "2m:05s".
    /// </summary>
    public static string SecondsToTime(float seconds)
    {
        microsecs = seconds - (int)seconds;

        if (seconds > 3600)
        {
            hours = (int)seconds / 3600;
            mins = ((int)seconds / 60) - (hours * 60);

            result = string.Format("{0:0}h:{1:00}m", hours, mins);
        }
        else
        {
            secs = (int)seconds % 60;
            mins = (int)seconds / 60;

            result = string.Format("{0:0}m:{1:00}s", mins, secs);
        }

        return result;
    }

    public int AddCurrency(int value, int itemIndex = -1)
    {
        float multiplier = 1;

        // The multiplier applies only when multipliers are on and itemIndex is inside the array.
        // For example, (1000, 3) with the default multipliers adds 2000. A negative value spends
        // currency.
        if (!dontUseMultipliers && itemIndex != -1 && itemIndex < itemsRewardMultiplier.Length)
        {
            multiplier = itemsRewardMultiplier[itemIndex];
        }

        currency += (int)(value * multiplier);

        SaveCurrency();
        UpdateCurrencyUI();

        if (itemIndex != -1)
        {
            return (int)(value * multiplier);
        }

        return value;
    }

    public int GetItemRewardMultiplierByIndex(int itemIndex)
    {
        // The cast truncates, so a multiplier of 1.25 returns 1.
        return (int)itemsRewardMultiplier[itemIndex];
    }

    public bool CanBuy(int price)
    {
        // Having exactly the price is enough.
        if (currency >= price)
        {
            return true;
        }

        return false;
    }

    public void UpdateCurrencyUI()
    {
        currencyLabel.text = currency.ToString();
    }

    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("shopcurrency", currency);
    }
}
