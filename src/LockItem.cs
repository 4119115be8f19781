using UnityEngine;

/// <summary>
/// Attach to any object that needs to be initially locked and can be unlocked later via a 
/// rewarded video or bought in the shop
/// </summary>
public class LockItem : MonoBehaviour
{
    public delegate void LockItemUnlock();
    public static event LockItemUnlock OnLockItemUnlock;

    public TypeOfLock typeLock;
    public bool lockOnStart;

    public bool available;
    public int itemIndex;
    public int realIndex;
    public GameObject localLockUI;
    public RewardedVideoController RVC;

    [HideInInspector]
    public bool isInitialized;

    /// <summary>
    /// PlayerPrefs key for this item, where 1 means unlocked. Simple items use
    /// "lockitem_&lt;itemIndex&gt;" and shop items use "shopitem_&lt;itemIndex&gt;_quantity".
    /// </summary>
    private string prefName;

    public bool useGlobalLock = true;
    public int price = 100;

    void OnEnable()
    {
        InitLockItem();

        if (useGlobalLock)
        {
            // After each rewarded video the state is reloaded from PlayerPrefs and the item
            // becomes the current one again.
            AdMob.OnRewardedVideoShown += InitLockItem;
        }
    }

    void OnDisable()
    {
        RVC.CloseLockUI(typeLock);
        RVC.ClearLockItem();

        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown -= InitLockItem;
        }
    }

    public void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;

        if (typeLock == TypeOfLock.Simple)
        {
            prefName = "lockitem_" + itemIndex;
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            prefName = "shopitem_" + itemIndex + "_quantity";
        }

        available = PlayerPrefs.GetInt(prefName, 0) == 1;

        // The first call only marks the item as initialized. The lock state and UI are applied
        // from the second call on.
        if (isInitialized)
        {
            if (useGlobalLock)
            {
                RVC.SetLockItem(this);
            }

            // With lockOnStart, an item saved as unlocked stays as it is. Without lockOnStart, the
            // item is always unlocked and saved as unlocked.
            if (lockOnStart && !available)
            {
                Lock();
            }
            else if (!lockOnStart)
            {
                Unlock();
            }
        }
        else
        {
            isInitialized = true;
        }
    }

    private void UpdateLockUI(bool flag)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
            {
                RVC.UpdateLockUI(typeLock, flag);
            }
        }
        else
        {
            if (localLockUI != null)
            {
                // The local lock UI is shown while the item is locked, that is while flag is
                // false.
                localLockUI.SetActive(!flag);
            }
            else
            {
                Debug.LogWarning("Item's local LockUI not found!");
            }
        }
    }

    public void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);

            if (typeLock == TypeOfLock.Simple)
            {
                RVC.ShowSimpleLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }
    }

    public void Unlock()
    {
        // This saves the unlock, drops the video listener so a later video cannot unlock again,
        // and then notifies subscribers.
        available = true;

        PlayerPrefs.SetInt(prefName, 1);
        UpdateLockUI(available);

        //We're removing this listener after reward
        AdMob.OnRewardedVideoShown -= Unlock;

        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock();
        }
    }

    public void Lock()
    {
        available = false;

        PlayerPrefs.SetInt(prefName, 0);
        UpdateLockUI(available);
    }

    public virtual void Buy()
    {
        // Price is spent through AddCurrency(-price), which saves the new total. No multiplier
        // applies, because no item index is passed.
        if (RVC.CanBuy(price))
        {
            RVC.AddCurrency(-price);
            Unlock();
        }
    }
}
