/*
 * Checks the shop and the rewarded-video flow by loading scenes through the Game base, driving
 * them with command strings passed to Run, and then reading object visibility, label text, Shop
 * fields and PlayerPrefs. Lock items are read through Items, which projects the first group's list
 * of lock items. Tweak lets a test change RewardedVideoController fields while Menu loads. The
 * tests cover numbering, purchases, video unlocks, timed rewards, time formatting and currency.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Game
{
    /// <summary>
    /// Rebuilt on every read, so after a reload it reflects the new scene's lock items.
    /// </summary>
    static LockItem[] Items => Shop.lockItems[0].listItems.Select(i => i.lockItem).ToArray();

    /// <summary>
    /// The callback receives the RewardedVideoController found under the name RewardedVideo and is
    /// handed to Load, so its changes are in place when the assertions read derived values.
    /// </summary>
    static void Tweak(System.Action<RewardedVideoController> tweak) => Load("Menu", () => tweak(Get<RewardedVideoController>("RewardedVideo")));

    [Fact]
    public void LockItemsAreNumberedPerGroupAndShowTheirLocks()
    {
        Load("Menu");
        Assert.Equal(new[] { 2, 3, 4, 5 }, Items.Select(i => i.realIndex));
        // itemIndex restarts after the second item, so the four items fall into separate groups
        // while realIndex keeps counting.
        Assert.Equal(new[] { 2, 3, 1, 2 }, Items.Select(i => i.itemIndex));
        Assert.Equal(new[] { true, false, false, false }, Items.Select(i => i.available));
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_2"));
        Assert.False(Active("Car1Lock"));
        Assert.True(Active("Car2Lock"));
        Run("call Car4 ShowLockDialog");
        Assert.True(Active("BuyDialog"));
        // The Car4 dialog shows a price of 7000, the buy label shows it as a negative amount, and
        // the multiplier label reads 2.
        Assert.Equal(("7000", "-7000", "2"), (Shop.currentLockItemPriceLabel.text, Text("BuyPrice"), Text("Multiplier")));
        Load("Checkpoints");
        // One frame passes before switching, so the Select controls exist when they are called.
        Run("frames 1", "call Select SwitchRight");
        Assert.True(Active("VideoLockScreen"));
        Run("call Select SwitchRight");
        Assert.True(Active("ShopLockScreen"));
        Assert.False(Active("VideoLockScreen"));
    }

    [Fact]
    public void AGroupAsLongAsTheMultipliersIsNumberedFromOne()
    {
        // Four multipliers instead of the default shift every itemIndex down by one compared with
        // the first test.
        Tweak(r => r.itemsRewardMultiplier = new[] { 1, 1.25f, 1.5f, 2 });
        Assert.Equal(new[] { 1, 2, 0, 1 }, Items.Select(i => i.itemIndex));
    }

    [Fact]
    public void BuyingSpendsThePriceRaisesTheVideoRewardAndIsRefusedWhenShort()
    {
        Load("Menu");
        Assert.Equal(new[] { 3000, 7000 }, new[] { Items[2].price, Items[3].price });
        // The start balance is 3000, so the 7000 item is denied and the balance is unchanged.
        Assert.Contains("sound: Deny", Output("call Car4 ShowLockDialog", "call RewardedVideo ShopLockDialogYes"));
        Assert.False(Items[3].available);
        Assert.Equal(3000, Shop.currency);
        // The 3000 item is affordable and spends the balance down to exactly 0.
        Assert.Contains("sound: Success", Output("call Car3 ShowLockDialog", "call RewardedVideo ShopLockDialogYes"));
        Assert.True(Items[2].available);
        Assert.False(Active("Car3Lock") || Active("BuyDialog"));
        Assert.Equal(0, Shop.currency);
        Assert.Equal(1, PlayerPrefs.GetInt("shopitem_1_quantity"));
        // A video reward of 2000 rises by a quarter to 2500 after one recorded purchase.
        Assert.Equal(2500, Shop.videoRewardAmount);
    }

    [Fact]
    public void ABoughtShopItemStaysBoughtAfterAVideoAndAReload()
    {
        Load("Checkpoints");
        // Two right switches reach the shop lock screen, where the item is bought through the shop
        // dialog.
        Run("frames 1", "call Select SwitchRight", "call Select SwitchRight", "call RewardedVideo ShowShopLockDialog", "call RewardedVideo ShopLockDialogYes");
        Run("call RewardedVideo SimpleLockDialogYes");
        Assert.True(Items[2].available);
        Assert.False(Active("ShopLockScreen"));
        // Reloading shows that the purchase and the raised reward persist, not just the in-memory
        // state.
        EngineHost.LoadLevel("Checkpoints");
        Run("frames 1");
        Assert.True(Items[2].available);
        Assert.Equal(2500, Shop.videoRewardAmount);
        Run("call Select SwitchRight", "call Select SwitchRight");
        Assert.False(Active("ShopLockScreen"));
        EngineHost.LoadLevel("Menu");
        Assert.False(Active("Car3Lock"));
        Assert.True(Active("Car4Lock"));
    }

    [Fact]
    public void VideoRewardRisesByAQuarterRoundedToTensBelowABaseOf100()
    {
        Tweak(r =>
        {
            r.videoRewardAmount = 80;
            PlayerPrefs.SetInt("shopitem_1_quantity", 1);
            PlayerPrefs.SetInt("shopitem_2_quantity", 1);
        });
        // Two recorded purchases raise a base reward of 80 to 120.
        Assert.Equal(120, Shop.videoRewardAmount);
    }

    [Fact]
    public void AVideoUnlocksTheSimpleItemShownForIt()
    {
        Load("Menu");
        int unlocked = 0;
        LockItem.LockItemUnlock count = () => unlocked++;
        // The event is static, so the handler is removed before asserting, which keeps it from
        // counting unlocks in other tests.
        LockItem.OnLockItemUnlock += count;
        Run("call Car2 ShowLockDialog");
        Assert.True(Active("VideoLockDialog"));
        Run("call RewardedVideo SimpleLockDialogYes");
        LockItem.OnLockItemUnlock -= count;
        Assert.Equal(1, unlocked);
        Assert.True(Items[1].available);
        Assert.False(Active("Car2Lock") || Active("VideoLockDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_3"));
    }

    [Fact]
    public void SettingAnItemOverAGlobalLockItemOnlyClearsIt()
    {
        Load("Checkpoints");
        Run("frames 1");
        Assert.Same(Items[0], Shop.currentLockItem);
        // The first call with a different item only clears the current global lock item, and the
        // second call sets it.
        Shop.SetLockItem(Items[1]);
        Assert.Null(Shop.currentLockItem);
        Shop.SetLockItem(Items[1]);
        Assert.Same(Items[1], Shop.currentLockItem);
    }

    [Fact]
    public void RewardsGrantTheirAmountThenWaitAcrossReloads()
    {
        Load("Menu");
        Run("click FreeReward");
        Assert.True(Active("RewardDialog"));
        Assert.Equal("+500", Text("RewardAmount"));
        Run("call RewardedVideo RewardDialogYes");
        // The free reward adds 500 to the start balance of 3000.
        Assert.Equal(3500, Shop.currency);
        Assert.False(Active("RewardDialog"));
        Assert.Equal("9m:59s", Text("FreeReward"));
        EngineHost.LoadLevel("Menu");
        // After a reload and 50 frames the cooldown is still running, so clicking opens no dialog
        // and the timer shows one second less.
        Run("frames 50", "click FreeReward");
        Assert.False(Active("RewardDialog"));
        Assert.Equal("9m:58s", Text("FreeReward"));
        Run("click VideoReward");
        Assert.Equal("+2000", Text("RewardAmount"));
        Run("call RewardedVideo RewardDialogYes");
        // The video reward adds 2000 to 3500.
        Assert.Equal(5500, Shop.currency);
        Assert.Equal("9m:59s", Text("VideoReward"));
    }

    [Fact]
    public void AFreeRewardRestoresTheLockItemWithoutItsVideoListener()
    {
        Load("Menu");
        Run("call Car2 ShowLockDialog", "click FreeReward", "call RewardedVideo RewardDialogYes");
        // A free reward taken while the Car2 dialog is open restores that lock item, but the later
        // video reward does not unlock it.
        Assert.Same(Items[1], Shop.currentLockItem);
        Run("click VideoReward", "call RewardedVideo RewardDialogYes");
        Assert.False(Items[1].available);
    }

    [Fact]
    public void SecondsToTimeDropsTheSecondsOnlyAboveAnHour()
    {
        // 125.7 seconds is shown as 2 minutes and 5 seconds; 3725 seconds is 1 hour, 2 minutes and
        // 5 seconds, and the seconds are dropped.
        Assert.Equal("2m:05s", RewardedVideoController.SecondsToTime(125.7f));
        Assert.Equal("1h:02m", RewardedVideoController.SecondsToTime(3725));
    }

    [Fact]
    public void CurrencyStartsOnceIsSavedShownAndMultipliedInsideTheArray()
    {
        Load("Menu");
        Assert.Equal(("3000", 3000), (Text("Currency"), PlayerPrefs.GetInt("shopcurrency")));
        // Index 3 doubles the 1000 and index 7 leaves it unchanged, so the balance is 3000 + 2000
        // + 1000 = 6000.
        Assert.Equal(2000, Shop.AddCurrency(1000, 3));
        Assert.Equal(1000, Shop.AddCurrency(1000, 7));
        Assert.Equal(("6000", 6000), (Text("Currency"), PlayerPrefs.GetInt("shopcurrency")));
        Assert.True(Shop.CanBuy(6000));
        Assert.False(Shop.CanBuy(6001));
        Assert.Equal(1, Shop.GetItemRewardMultiplierByIndex(1));
        EngineHost.LoadLevel("Menu");
        Assert.Equal(6000, Shop.currency);
    }

    [Fact]
    public void TheDebugGrantReplacesTheStartCurrency()
    {
        Tweak(r => r.debug = true);
        Assert.Equal(100000, Shop.currency);
    }
}
