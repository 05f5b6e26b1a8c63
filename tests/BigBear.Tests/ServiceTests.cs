/*
 * Checks the store, ads, game service reports, local notifications, friends' score rows, the
 * player's own boss and sharing, each on a new Game driven by Run commands. StartRound takes a new
 * profile into a round. PlayRound also makes the first-time tutorial swipe, and ToResult goes from
 * the continue popup to a finished result. Results are read from objects the tests can inspect,
 * such as StandInStore, Social, LocalNotification, AndroidJavaObject.Calls and Engine.Errors. A
 * second Game on the first one's DataPath shows what was saved.
 */
using System.IO;
using System.Linq;
using System.Threading;
using PelbeLor.Library;
using PelbeLor.Native;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// issue 9: store, game services, notifications, the player's own boss, friends' scores and sharing, ads
public class ServiceTests
{
    static Game StartRound(Game game) =>
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 5");

    // the round is played (the first-time tutorial salmon sliced) until its time is over and the result shows
    static Game PlayRound(Game game)
    {
        // A fixed diagonal swipe with no aiming. It depends on where the tutorial salmon is
        // thrown.
        StartRound(game).Run("touch 100 675", "move 200 725", "move 300 775", "move 400 825", "move 500 875", "move 620 935", "release");
        return ToResult(game);
    }

    // time over: from the continue popup to the result, whose values count up in real time
    static Game ToResult(Game game)
    {
        // The limit of 120 lets the whole round run out.
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 120);
        game.Run("click UIPopUpContinue.OnClickGoResult");
        // The `?.` ends the whole chain while no UIResult is active, and `== true` turns that null
        // into false. A UIResult without a BtGotoMain child would still throw.
        game.Until(() => Game.Active<UIResult>()?.transform.Find("BtGotoMain").gameObject.activeSelf == true, 5);
        return game;
    }

    /// <summary>
    /// Labels come in hierarchy order, so callers pick them by position.
    /// </summary>
    static string[] Texts(Component c) => c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    static int Coins => UserManager.Instance.GetCoin;

    [Fact]
    public void Store_OpensWithTheRegisteredPacks_AnUnpaidPurchaseKeepsTheCoins_APaidOneAddsThem()
    {
        using var game = new Game().ToMenu().Run("click UIMenu.OnClickStore");
        // Only the labels at positions 0 and 6 are compared: a price and a coin amount.
        Assert.Equal(new[] { "$0.99", "1000" }, Texts(Game.Active<UIPurchase>()).Where((t, i) => i == 0 || i == 6));

        // Without MarkPaid the purchase does not pay, so the coins stay at 0 and the store stays
        // open.
        game.Run("click UIPurchase.OnClickUnityCoinItem 1", "click UIPopUpMessage.OnClickOk");
        Assert.Equal(0, Coins);
        Assert.NotNull(Game.Active<UIPurchase>());

        // Marking "Coin1" paid makes the next purchase of item 1 succeed, which adds 1000 and
        // closes the store.
        StandInStore.MarkPaid("Coin1");
        game.Run("click UIPurchase.OnClickUnityCoinItem 1", "click UIPopUpMessage.OnClickOk");
        Assert.Equal(1000, Coins);
        Assert.Null(Game.Active<UIPurchase>());
    }

    [Fact]
    public void Store_ThePaidNoAdsPack_AddsItsCoinsOnce_AndStopsTheInterstitials()
    {
        using var game = new Game().ToMenu();
        // The same pack is paid for and bought twice, and the balance must still end at 5000.
        for (int paid = 0; paid < 2; paid++)
        {
            StandInStore.MarkPaid("Coin3");
            game.Run("click UIMenu.OnClickStore", "click UIPurchase.OnClickUnityCoinItem 3", "click UIPopUpMessage.OnClickOk");
        }
        Assert.Equal(5000, Coins);
        // Three store closes reach the count at which the Ads test gets an interstitial; a count
        // of 0 shows the paid pack turned them off.
        for (int i = 0; i < 3; i++) game.Run("click UIMenu.OnClickStore", "click UIPurchase.Close");
        Assert.Equal(0, DRABEROAdManager.Instance.InterstitialCount);
    }

    [Fact]
    public void Store_APaidItem_IsGivenByTheGachaMachine()
    {
        using var game = new Game().ToMenu().Run("click UIMenu.OnClickOutFit", "click UIOutfit.OnClickItem", "scroll UIItemPanel 0.823");
        StandInStore.MarkPaid("Item4");
        game.Run("click UIItemPanel.OnClickBuyItem", "click UIPopUpMessage.OnClickOk");
        Assert.Contains(40, UserManager.Instance.GetItemList);
        Assert.NotNull(Game.Active<UIGacha>());
    }

    [Fact]
    public void Ads_EveryThirdCloseOfTheStoreOrOutfits_ShowsAnInterstitial_AndTheExitPopupABanner()
    {
        using var game = new Game().ToMenu();
        // Store closes and outfit exits share one count. Two closes give no interstitial; the
        // third, a store close, gives one.
        game.Run("click UIMenu.OnClickStore", "click UIPurchase.Close", "click UIMenu.OnClickOutFit", "click UIOutfit.OnClickExit");
        Assert.Equal(0, DRABEROAdManager.Instance.InterstitialCount);
        game.Run("click UIMenu.OnClickStore", "click UIPurchase.Close");
        Assert.Equal(1, DRABEROAdManager.Instance.InterstitialCount);

        // Back on the menu opens the exit popup, which brings up the banner; pressing No hides it.
        game.Run("back");
        Assert.NotNull(Game.Active<UIPopUpExit>());
        Assert.True(DRABEROAdManager.Instance.IsBannerShown);
        game.Run("click UIPopUpExit.OnClickNo");
        Assert.False(DRABEROAdManager.Instance.IsBannerShown);
    }

    [Fact]
    public void GameServices_AfterARound_ReportAchievementsAndLeaderboards_WhichTheButtonsShow()
    {
        using var game = PlayRound(new Game().ToMenu());
        int fish = UserManager.Instance.AchievementList[(int)AchievementType.kTotalSalmon];
        Assert.True(fish > 0);
        // Achievement progress must be a tenth of the fish count, to 3 decimals; for example, 4
        // fish gives 0.4.
        Assert.Equal(fish * 0.1f, Social.Achievements["salmon_catcher"], 3);
        long sliced = 0;
        // The callback must have run before the assertion below, or sliced would still be 0.
        Social.LoadScores("sliced_fishes", scores => sliced = scores.Single().value);
        Assert.Equal(fish, sliced);

        game.Run("click UIResult.OnClickGoToMain", "click UIBoost.OnClickBack", "click UIMenu.OnClickGameService",
                 "click UIGameService.OnClickLeaderBoard", "click UIGameService.OnClickAchievement");
        // Social.Shown lists the opened views in click order.
        Assert.Equal(new[] { "Leaderboard", "Achievements" }, Social.Shown);
    }

    [Fact]
    public void GameServices_EveryAchievementUnlocked_GivesTheCowAtSignIn()
    {
        using var first = new Game().ToMenu();
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestBossCountOnce, 7, false);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestComboCountOnce, 150, false);
        UserManager.Instance.UpdateAchievementList(AchievementType.kBestScore, 10001, false);
        // The cow is not given in the run that sets the bests; it appears only after the next
        // start.
        Assert.False(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Cow]);

        using var again = new Game(first.DataPath).ToMenu();
        Assert.True(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Cow]);
    }

    [Fact]
    public void Notifications_OnQuit_TheComebackAndDailyFreeCoinRemindersAreScheduled()
    {
        using var game = new Game().ToMenu();
        Assert.Empty(LocalNotification.Scheduled);
        UserManager.Instance.UpdateDailyFreeCoinTime();    // the daily free coins were taken just now
        game.Run("quit");

        // Reminders are keyed by whole days from now, so one 23.9 hours ahead gives 1. Two
        // reminders on the same day would make ToDictionary throw.
        var days = LocalNotification.Scheduled.ToDictionary(n => (int)System.Math.Round((n.time - System.DateTime.UtcNow).TotalDays), n => n.message);
        Assert.Equal("Big Bear is missing you. Come back and get a free prize.", days[1]);
        Assert.Equal("Big Bear is missing you.", days[3]);
        Assert.Equal("Big Bear is missing you.", days[7]);
    }

    [Fact]
    public void FriendsScores_OnTheResult_ShowThePlayersOwnRowFromTheLeaderboard_Marked()
    {
        using var game = PlayRound(new Game().ToMenu());
        var row = Game.Active<UIFBScorePanel>();
        Assert.Equal(new[] { "1", UserManager.Instance.GetBestScore.ToString(), Social.localUser.userName }, Texts(row));
        // The row has the colour at BackPanelColor[0], which marks the player's own row.
        Assert.Equal(UIManager.Instance.UIFriendScore.BackPanelColor[0], row.GetComponent<Image>().color);
        Assert.DoesNotContain("userScore NULL", Engine.Errors);

        // the same rows from the menu's rank button, once the board's login is pressed; a best of a thousand or more
        // (made on another device) comes from the board grouped, "1,234"
        Social.ReportScore(1234, "YOUR_LEADERBOARD_ID", null);
        game.Run("click UIResult.OnClickGoToMain", "wait 1", "click UIBoost.OnClickBack", "wait 1", "click UIMenu.OnClickFaceBookRank");
        // The rank screen shows no score row before its login is pressed.
        Assert.Null(Game.Active<UIFBScorePanel>());
        game.Run("click UIFaceBookFriend.OnClickLogin");
        Assert.Same(UIManager.Instance.UIFaceBookFriend, Game.Active<UIFBScorePanel>().GetComponentInParent<UIFaceBookFriend>());
        Assert.Equal(new[] { "1", "1234", Social.localUser.userName }, Texts(Game.Active<UIFBScorePanel>()));
    }

    [Fact]
    public void OwnBoss_MadeOnce_ComesAtStageThreeWithItsFaceAndName_AndSharingItsDefeatUnlocksTheLion()
    {
        // An 8 by 6 PNG is written to a temp file and handed over as the picked image. The path is
        // cleared and the file deleted once the maker has loaded it.
        string photo = Path.GetTempFileName();
        File.WriteAllBytes(photo, new Texture2D(8, 6).EncodeToPNG());
        DraberoNative.PickedImagePath = photo;
        using var first = new Game().ToMenu().Run("click UIMenu.OnClickOption", "click UIOption.OnClickMakeBoss", "scroll UIFriendBear 0.67",
            "click UIFriendBear.OnClickLoadPhoto", "click UIFriendBear.OnDownButton 1", "wait 0.5", "click UIFriendBear.OnUpButton");
        DraberoNative.PickedImagePath = null;
        File.Delete(photo);
        var shown = Game.Active<ImageEvent>().GetComponent<RawImage>();
        // The texture keeps the photo's 8 pixel width, and the scale above 2 enlarges it on
        // screen.
        Assert.Equal(8, shown.texture.width);    // the photo, scaled up
        Assert.True(shown.transform.lossyScale.x > 2);
        first.Run("type Grumpy Ted", "click UIFriendBear.OnClickSavePhoto", "click UIPopUpMessage.OnClickOk", "click UIFriendBear.OnClickExit");

        using var game = new Game(first.DataPath).ToMenu();
        // The phases are added only in memory, which is enough for this run.
        UserManager.Instance.ClearedTutorialPhase.AddRange(new[] { TutorialState.kSlice, TutorialState.kBoss });
        StartRound(game);
        for (int stage = 1; stage < 3; stage++)
        {
            BossTests.ToBoss(game);
            BossTests.Beat(game);
            // After each win the test waits for the next stage, 2 and then 3.
            game.Until(() => GameManager.Instance.CurrentStage == stage + 1, 5);
        }
        var bar = UIManager.Instance.uiGame.GetUIBossBar.transform.Find("Bear/UserBear").GetComponent<RawImage>();
        Assert.True(bar.gameObject.activeInHierarchy);
        // The saved face is 128 wide, not 8, so the copy stored with the profile is not the raw
        // photo.
        Assert.Equal(128, bar.texture.width);    // the saved face

        BossTests.ToBoss(game);
        Assert.True(Game.Active<Boss>().transform.Find("Boss102").gameObject.activeSelf);    // the pig mask
        Assert.Equal("Grumpy Ted", UIManager.Instance.uiGame.GetUIBossState.transform.Find("Boss/TextName").GetComponent<Text>().text);
        BossTests.Beat(game);
        game.Until(() => GameManager.Instance.IsClearUserBoss, 10);
        // The share is clicked, then the app is suspended as if it had gone to the share screen.
        // The text must name the boss and carry the result's score label.
        ToResult(game).Run("click UIResult.OnClickKamcord", "wait 0.1", "suspend");
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("putExtra(null, I beat Grumpy Ted in Big Bear with " + UIManager.Instance.uiResult.transform.Find("LbScore").GetComponent<Text>().text + " points!)"));
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.Calls);
        Thread.Sleep(3100);    // the share screen is left after more than 3 s
        game.Run("resume");
        // Resuming after more than 3 s away is what unlocks the lion.
        Assert.True(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Lion]);
    }

    [Fact]
    public void Sharing_AfterARoundWithoutTheOwnBoss_SendsAPictureOfTheScreen_AndUnlocksNothing()
    {
        using var game = PlayRound(new Game().ToMenu());
        game.Run("click UIResult.OnClickKamcord", "wait 0.1", "suspend");
        string best = UserManager.Instance.GetBestScore.ToString();
        // With no own boss, the text gives the best score for both numbers. The profile is new, so
        // its first round's score is also its best.
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith($"putExtra(null, I scored {best} in Big Bear! My best is {best}.)"));
        // Substring(17, Length - 18) removes the 17 characters of "new java.io.File(" and the
        // closing bracket, and the file at that path must exist.
        Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("new java.io.File(") && File.Exists(c.Substring(17, c.Length - 18)));
        Thread.Sleep(3100);
        game.Run("resume");
        Assert.False(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Lion]);
    }
}
