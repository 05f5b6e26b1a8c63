/*
 * Xunit tests that play the game through the Game host's script commands (click, wait, touch,
 * move, release, scroll), wait with Until for a screen or label to appear, and then check state in
 * UserManager, BoostManager, CostumeManager and GachaManager and the text of UI labels. Each test
 * opens its own Game at the menu in a using declaration, and most seed coins or won items straight
 * through UserManager before clicking. One test opens a second Game on the first one's DataPath to
 * read back what was saved. StartARound and PullTheBlindGift wrap the click sequences for entering
 * a round and for working the blind gift machine, and SliceTheTutorialSalmon gives the round a
 * score above zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// issue 8, first half: boosts, outfits and upgrades, items, the blind gift and the bingo board
public class BetweenRoundsTests
{
    // the first round's slice tutorial holds two red salmon up; these swipes slice both
    static readonly string[] SliceTheTutorialSalmon = { "wait 9", "touch 168 709", "move 300 760", "release", "touch 552 901", "move 560 800", "release" };

    /// <summary>
    /// Takes a path relative to the given UI object's transform and reads the Text component found
    /// there, so the tests compare labels as strings, such as "70".
    /// </summary>
    static string Text(Component ui, string path) => ui.transform.Find(path).GetComponent<Text>().text;
    static string RoundTime => Text(UIManager.Instance.uiGame, "UITimer/LbSec");
    /// <summary>
    /// The name of the sprite in the bear's head item slot, which names the equipped item, such as
    /// "item_10".
    /// </summary>
    static string BearItem => GameObject.Find("GameWorld/Character/Character/cha_head00/item/cha_item00").GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Each entry in boosts is the name of a UIBoost handler and is clicked in order before the
    /// start button. The method returns only once a UIGame is active, with a limit of 5.
    /// </summary>
    static void StartARound(Game game, params string[] boosts)
    {
        // The wait lets the boost screen come up before its buttons are clicked.
        game.Run("click UIMenu.OnClickStart", "wait 2");
        game.Run(boosts.Select(b => "click UIBoost." + b).Append("click UIBoost.OnClickStart").ToArray());
        game.Until(() => Game.Active<UIGame>() != null, 5);
    }

    /// <summary> Pays through the machine: the insert clip, a tap, the item shown, the bingo board, until its buttons come back. </summary>
    static void PullTheBlindGift(Game game)
    {
        var gacha = UIManager.Instance.UiGacha.transform;
        // The host presses only shown buttons, so the tap has to wait until BtScreenTouch is
        // active after the insert clip.
        game.Until(() => gacha.gameObject.activeSelf && gacha.Find("BtScreenTouch").gameObject.activeSelf, 5);
        game.Run("click UIGacha.OnClickScreen");
        // BtBack comes back only after the item and the bingo board have been shown.
        game.Until(() => gacha.Find("BtBack").gameObject.activeSelf, 10);
    }

    [Fact]
    public void Boosts_BoughtWithCoinsOrByAVideo_GiveMoreTimeAndMultiplyTheResult()
    {
        using var game = new Game().ToMenu();
        UserManager.Instance.ChangeCoin(1000);
        StartARound(game, "OnClickScoreBoostOn", "OnClickTimeBoostVideo");

        Assert.Equal(800, UserManager.Instance.GetCoin); // the score boost's 200; the video's time boost is free
        Assert.Equal("70", RoundTime); // 60 + the time boost's 10
        var boosts = UIManager.Instance.uiGame.transform.Find("BoostSet");
        // Score and stamina icons are on for the two boosts bought, and the shield icon is off
        // because the shield was not bought.
        Assert.Equal(new[] { true, true, false }, new[] { "ImageScore", "ImageStamina", "ImageShield" }.Select(i => boosts.Find(i).gameObject.activeSelf));

        game.Run(SliceTheTutorialSalmon);
        int score = GameManager.Instance.gameWorld.GetScore;
        Assert.True(score > 0);
        // The limit of 80 is longer than the 70-second round, so the continue popup has time to
        // open when the round ends.
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 80);
        game.Run("click UIPopUpContinue.OnClickGoResult");
        // The best score is the round's score times 1.2, cut to an int, so 133 gives 159.
        Assert.Equal((int)(score * 1.2f), UserManager.Instance.GetBestScore);
        // The result label counts up to its value, so the test waits for it instead of asserting
        // at once.
        game.Until(() => Text(UIManager.Instance.uiResult, "LbScore") == ((int)(score * 1.2f)).ToString(), 5);
    }

    [Fact]
    public void Boosts_TooFewCoins_OpenTheStore_AndChargeNothing()
    {
        using var game = new Game().ToMenu();
        // 300 coins cannot pay for the score and shield boosts together, so starting sends the
        // player to the store.
        UserManager.Instance.ChangeCoin(300);
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickScoreBoostOn", "click UIBoost.OnClickShieldBoostOn", "click UIBoost.OnClickStart");

        Assert.NotNull(Game.Active<UIPurchase>());
        Assert.NotNull(Game.Active<UIBoost>());
        Assert.Null(Game.Active<UIGame>());
        Assert.Equal(300, UserManager.Instance.GetCoin);
        // The score boost's toggle is turned back off, which is why nothing is charged.
        Assert.False(UIManager.Instance.UiBoost.transform.Find("BackPanel/BoostPanel/ScoreSet/Toggle/BtClicked").gameObject.activeSelf);
    }

    [Fact]
    public void Boosts_TheShieldTurnsAwayOneBottle_WithoutTheTimeItCosts()
    {
        using var game = new Game().ToMenu();
        // 150 coins are enough for the shield alone.
        UserManager.Instance.ChangeCoin(150);
        StartARound(game, "OnClickShieldBoostOn");
        game.Run(SliceTheTutorialSalmon);
        var world = GameManager.Instance.gameWorld;
        var thrown = world.Spawn(SpawnType.kBottle)[0];   // thrown as GameManager.spawn throws one
        // The bottle is given time to fly before its screen position is read.
        game.Run("wait 0.7");
        var bottle = Camera.main.WorldToScreenPoint(thrown.transform.position);
        // The time is read just before the swipe. Less than one second may pass during the swipe,
        // while the 5-second penalty for a bottle would fail the assertion.
        float time = world.GetTime;
        // The swipe runs from 100 px left and 30 px below the bottle, through it, to 100 px right
        // and 30 px above.
        game.Run($"touch {bottle.x - 100} {bottle.y - 30}", $"move {bottle.x} {bottle.y}", $"move {bottle.x + 100} {bottle.y + 30}", "release");

        Assert.True(world.GetTime > time - 1); // a bottle costs 5 s without the shield
        Assert.False(BoostManager.Instance.GetBoostUse(BoostType.kShield));
        // Once the shield is used up, its icon is dimmed to alpha 0.2.
        Assert.Equal(0.2f, UIManager.Instance.uiGame.transform.Find("BoostSet/ImageShield").GetComponent<Image>().color.a);
    }

    [Fact]
    public void Outfits_ABoughtBearIsSelectedAndKept_AnUpgradeCostsCoins_BothChangeTheNextRound()
    {
        using var game = new Game().ToMenu();
        UserManager.Instance.ChangeCoin(100);
        var outfit = UIManager.Instance.UIOutfit;
        // Scrolling to 0.45 selects the Gentle Bear, which is BearModelSet4. Buying it before the
        // store has been paid leaves it locked.
        game.Run("click UIMenu.OnClickOutFit", "scroll UIOutfit 0.45", "click UIOutfit.OnClickBuymodel", "click UIPopUpMessage.OnClickOk");
        Assert.Equal("Gentle Bear", Text(outfit, "PanelBack/PanelDescription/TextModelName"));
        Assert.True(outfit.transform.Find("PanelBack/PanelModel/ModelGrid/BearModelSet4/LockBack").gameObject.activeSelf); // unpaid: still locked

        // After MarkPaid for "Bear4", the same purchase unlocks the outfit.
        StandInStore.MarkPaid("Bear4");
        game.Run("click UIOutfit.OnClickBuymodel", "click UIPopUpMessage.OnClickOk", "click UIOutfit.OnClickStamina");
        Assert.False(outfit.transform.Find("PanelBack/PanelModel/ModelGrid/BearModelSet4/LockBack").gameObject.activeSelf);
        // Going from stamina level 1 to level 2 costs 100, which uses up all 100 coins.
        Assert.Equal("2", Text(outfit, "UpgradePanel/BtStamina/TextLevel"));
        Assert.Equal(0, UserManager.Instance.GetCoin);
        game.Run("click UIOutfit.OnClickExit");

        // The new Game reads the saved data of the first one, so the outfit and the upgrade must
        // have been kept.
        using var again = new Game(game.DataPath).ToMenu();
        StartARound(again);
        Assert.Equal("64", RoundTime); // 60 + stamina level 2's 1 + the Gentle Bear's 3
        Assert.Equal("cha_head4", GameObject.Find("GameWorld/Character/Character/cha_head00").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Outfits_AnUpgradeStopsAtLevel20()
    {
        using var game = new Game().ToMenu();
        UserManager.Instance.ChangeCoin(19000); // levels 1..19 cost 100..1900
        game.Run("click UIMenu.OnClickOutFit");
        // Nineteen clicks take the score upgrade from level 1 to level 20, at a total cost of 100
        // × (1 + … + 19) = 19000, which is every coin.
        game.Run(Enumerable.Repeat("click UIOutfit.OnClickScore", 19).ToArray());

        var score = UIManager.Instance.UIOutfit.transform.Find("UpgradePanel/BtScore");
        Assert.Equal(20, UserManager.Instance.ScoreBonusLevel);
        Assert.Equal(0, UserManager.Instance.GetCoin);
        Assert.Equal("Max", score.Find("TextGold").GetComponent<Text>().text);
        // At level 20 the button is not interactable, and its price label reads "Max".
        Assert.False(score.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Outfits_AllTwelveBingoRewards_UnlockTheLion_WhenTheOutfitScreenOpens()
    {
        using var game = new Game().ToMenu();
        // Items 37 to 48 are the twelve bingo rewards. They are added straight into the item list,
        // and until the outfit screen opens the lion stays locked.
        for (int reward = 37; reward <= 48; reward++) UserManager.Instance.AddGetItem(reward);
        Assert.False(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Lion]);

        game.Run("click UIMenu.OnClickOutFit");
        Assert.True(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Lion]);
        // Unlocking the lion also adds item 49 to the item list.
        Assert.Contains(49, UserManager.Instance.GetItemList);
    }

    [Fact]
    public void Items_BuyOneByBlindGift_EquipAnOwnedOne_ItsEffectActsInTheRound()
    {
        using var game = new Game().ToMenu();
        UserManager.Instance.ChangeCoin(500);
        UserManager.Instance.AddGetItem(10); // the Rolling Pin (stamina +2), won before
        // Scrolling to 0.5 selects an item that is not owned, so its buy button offers the Blind
        // Gift.
        game.Run("click UIMenu.OnClickOutFit", "click UIOutfit.OnClickItem", "scroll UIItemPanel 0.5");
        Assert.Equal("Blind Gift", Text(UIManager.Instance.UiItemPanel, "PanelBack/PanelDescription/Buttons/BtBuyPurchase/PurchaseText"));

        game.Run("click UIItemPanel.OnClickBuyItem");
        PullTheBlindGift(game);
        // The blind gift takes all 500 coins.
        Assert.Equal(0, UserManager.Instance.GetCoin);
        Assert.Equal(3, UserManager.Instance.GetItemList.Count);

        // Scrolling to 0.1979 selects the Rolling Pin, the item owned since the start of the test.
        game.Run("click UIGacha.OnClickBack", "scroll UIItemPanel 0.1979");
        Assert.Equal("Rolling Pin", Text(UIManager.Instance.UiItemPanel, "PanelBack/PanelDescription/TextItemName"));
        game.Run("click UIItemPanel.OnClickChange", "click UIOutfit.OnClickExit");
        StartARound(game);
        Assert.Equal("item_10", BearItem);
        // The round time is 62: 60 plus the Rolling Pin's stamina of 2.
        Assert.Equal("62", RoundTime);
    }

    [Fact]
    public void BlindGift_OnTheResult_PaysItsCoins_GivesAnItem_TheBingoBoardMarksIt()
    {
        using var game = new Game().ToMenu();
        UserManager.Instance.ChangeCoin(500);
        StartARound(game);
        game.Run(SliceTheTutorialSalmon);
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 80);
        game.Run("click UIPopUpContinue.OnClickGoResult");
        game.Until(() => UIManager.Instance.uiResult.transform.Find("BandBtSet/BtBlindGift").gameObject.activeSelf, 5);   // once the values have counted up
        // Coins are read after the result has added the round's coins, so the later check covers
        // only the 500 price.
        int coins = UserManager.Instance.GetCoin;

        game.Run("click UIResult.OnClickBlindGift");
        PullTheBlindGift(game);
        int item = GachaManager.Instance.CurrentGachaId;
        Assert.Equal(coins - 500, UserManager.Instance.GetCoin);
        Assert.Contains(item, UserManager.Instance.GetItemList);
        // The id is padded to two digits, so item 7 gives "item_07".
        Assert.Equal($"item_{item:00}", BearItem);
        // The children of the board are in item order, so item n is child n − 1.
        Assert.True(UIManager.Instance.UiBingo.transform.Find("PanelBack/PanelBingo/NormalGrid").GetChild(item - 1).GetComponent<UIBingoItem>().IsGetitem);

        game.Run("click UIGacha.OnClickBack");
        // Going back from the blind gift that was opened on the result screen leads to the boost
        // screen.
        Assert.NotNull(Game.Active<UIBoost>());
    }

    [Fact]
    public void BlindGift_AWonItemsWeightHalves_Once()
    {
        using var game = new Game().ToMenu();
        // The return value is used as the id of the won item, and the second call wins that same
        // item again.
        int won = GachaManager.Instance.getGacha(0);
        GachaManager.Instance.getGacha(won); // the same item again

        var weights = UserManager.Instance.GetItemProbList;
        // Weights are indexed by item id minus one. A second win leaves the weight at 0.5 instead
        // of halving it to 0.25.
        Assert.Equal(0.5f, weights[won - 1]);
        Assert.Equal(35, weights.Count(w => w == 1f));
    }

    [Fact]
    public void Bingo_AFullRowOrColumn_GivesItsRewardItem()
    {
        using var game = new Game().ToMenu();
        // The board has rows of six items: row 1 holds items 1 to 6, and column 1 holds items 1,
        // 7, 13, 19, 25 and 31. Everything but items 6 and 31 is seeded.
        foreach (int i in new[] { 1, 2, 3, 4, 5, 7, 13, 19, 25 }) UserManager.Instance.AddGetItem(i);

        GachaManager.Instance.getGacha(6); // row 1: items 1..6
        Assert.Contains(37, UserManager.Instance.GetItemList);
        // Completing row 1 does not give column 1's reward, 43.
        Assert.DoesNotContain(43, UserManager.Instance.GetItemList);
        GachaManager.Instance.getGacha(31); // column 1: items 1, 7, .., 31
        Assert.Contains(43, UserManager.Instance.GetItemList);
        // Row 2's reward, 38, is not given, because row 2 is incomplete.
        Assert.DoesNotContain(38, UserManager.Instance.GetItemList);
    }
}
