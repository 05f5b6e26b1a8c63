/*
 * Runs the game on saved profiles made by Player and checks missions, mission skipping, the store,
 * the sound, music and language settings, tutorial reset, the boss maker, pausing, the quit
 * prompt, the result's free coins, the gold salmon button and rate us. Each test sends Run
 * commands such as click, back, wait and touch, then reads active UI objects through Ui and Open
 * or reads the text listing from `show`. A setting counts as saved only when a second Game on the
 * first one's DataPath shows it again. Slash plays a round by aiming swipes at the idle boss or a
 * salmon until a condition holds.
 */
using UnityEngine;
using Xunit;

// issue 8, second half: missions, options, pause, the back key, free coins, rate us
public class MissionsOptionsPauseTests
{
    /// <summary>
    /// The path is looked up under "PopUp UI" first; Transform.Find gives null when the child is
    /// absent, so `??` falls back to "Main UI". If neither root has it, the `.gameObject` access
    /// throws instead of returning null, so a wrong path fails the test rather than reading as
    /// closed.
    /// </summary>
    static GameObject Ui(string path) => (GameObject.Find("PopUp UI").transform.Find(path) ?? GameObject.Find("Main UI").transform.Find(path)).gameObject;
    /// <summary>
    /// Uses activeInHierarchy, so an active child under a hidden panel reads as not open.
    /// </summary>
    static bool Open(string path) => Ui(path).activeInHierarchy;

    /// <summary> A saved profile past the tutorials, at this mission level, with these coins; the game started again on it. </summary>
    static Game Player(int missionLevel = 1, int coins = 0)
    {
        // The first Game reaches the menu so UserManager exists. The profile is edited there, and
        // a second Game on the same DataPath starts over and loads it like a returning player.
        var first = new Game().ToMenu();
        UserManager.Instance.ClearedTutorialPhase.AddRange(new[] { TutorialState.kSlice, TutorialState.kBoss });
        // Adding phases to the list changes only memory; this save is what lets the restarted game
        // see them.
        UserManager.Instance.SaveClearedTutorialPhase();
        // With the default of 0 the balance is left as it was.
        UserManager.Instance.ChangeCoin(coins);
        PlayerPrefs.SetInt("missionLevel", missionLevel);
        return new Game(first.DataPath).ToMenu();
    }

    [Fact]
    public void ARoundClearsTheNoBottleMission_TheResultShowsItAndTheMissionScreenKeepsIt()
    {
        using var game = Player(missionLevel: 13);   // 1: finish without slashing a bottle, 2: 15 green salmon, 3: 2300 points
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart");
        // The limit of 90 gives a whole round time to run out.
        game.Until(() => Open("UIPopUpMissionResult"), 90);
        // The run sends no touches, so only the no-bottle mission can be met; the green salmon
        // mission stays unchecked.
        Assert.True(Open("UIPopUpMissionResult/MissionPanel/CheckIcon0"));
        Assert.False(Open("UIPopUpMissionResult/MissionPanel/CheckIcon1"));
        game.Until(() => !Open("UIPopUpMissionResult"), 5);

        // Starting again on the same data shows the cleared mission was saved and not only held in
        // memory.
        using var again = new Game(game.DataPath).ToMenu();
        again.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickMission", "wait 1");
        Assert.Contains("popup UIMission: \"Mission\" \"Lv.13\" \"Finish a game without slashing a bottle\" \"Slash 15 green salmon\" \"340\"", again.Run("show").Output);
        // The result numbers its check icons from 0 and the mission screen from 1, so Mission1
        // here is CheckIcon0 there.
        Assert.True(Open("UIMission/PanelBack/PanelBack/MissionBack/Mission1/CheckIcon"));
        Assert.False(Open("UIMission/PanelBack/PanelBack/MissionBack/Mission2/CheckIcon"));
    }

    [Fact]
    public void SkippingTheLastOfTheLevelsMissions_GoesToTheNextLevel_AndUnlocksItsRewardOutfit()
    {
        // Three skips cost 540, which leaves the 60 that the notice shows at the end.
        using var game = Player(missionLevel: 5, coins: 600);   // three missions at 180 coins each; Panda unlocks at level 5
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickMission", "wait 1");
        Assert.Contains("\"Lv.05\"", game.Run("show").Output);
        for (int i = 0; i < 3; i++)
        {
            // Each skip waits for TouchDisabled to close, so the next click is not sent while
            // input is blocked.
            game.Run($"click UIMission.OnClickSkipButton {i}");
            game.Until(() => !Open("TouchDisabled"), 2);
        }
        game.Until(() => GameObject.Find("GetBearEffect") != null, 3);   // the stamp, then the new bear
        Assert.Contains("popup UINotice: \"60\"", game.Run("show").Output);
        // game.Output still holds the listing from the `show` just run, so the new level is
        // checked in the same text as the coins.
        Assert.Contains("\"Lv.06\"", game.Output);

        using var again = new Game(game.DataPath).ToMenu();
        // Both values are read from the managers after a restart, so the outfit unlock and the new
        // level were saved.
        Assert.True(CostumeManager.Instance.GetOutfitList[(int)OutfitType.Panda]);
        Assert.Equal(6, MissionManager.Instance.GetMissionLevel());
    }

    [Fact]
    public void TooFewCoinsToSkip_OpensTheStore_AndTheBackKeyClosesTheStoreFirst()
    {
        // 99 coins is less than a skip needs, so the skip opens the store instead of clearing a
        // mission.
        using var game = Player(coins: 99);
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickMission", "wait 1", "click UIMission.OnClickSkipButton 0");
        Assert.True(Open("UIPurchase") && Open("UIMission"));
        game.Run("back");   // the store (depth 10) before the missions (depth 1)
        Assert.False(Open("UIPurchase"));
        Assert.True(Open("UIMission"));
        // With the uncleared mission and the "99" checked below, the failed skip took neither
        // coins nor progress.
        Assert.False(MissionManager.Instance.IsMissionClear(0));
        game.Run("back");   // the missions' own back: to the boosts
        Assert.Contains("popup UIBoost", game.Run("show").Output);
        Assert.Contains("popup UINotice: \"99\"", game.Output);
    }

    /// <summary>
    /// Matches any AudioSource under SoundBox whose clip name ends with the enum's name. Only
    /// isPlaying is read, so a source at zero volume still counts as playing.
    /// </summary>
    static bool Playing(SoundType type) =>
        System.Array.Exists(GameObject.Find("SoundBox").GetComponentsInChildren<AudioSource>(), a => a.isPlaying && a.clip.name.EndsWith(type.ToString()));

    [Fact]
    public void SoundAndMusicOff_AreKept_AndNothingPlays()
    {
        using var game = Player();
        Assert.True(Playing(SoundType.kBgmMain));
        // Turning the music off stops the main music at once, with no restart.
        game.Run("click UIMenu.OnClickOption", "click UIOption.OnClickMusic false", "click UIOption.OnClickSound false");
        Assert.False(Playing(SoundType.kBgmMain));
        Assert.Contains("popup UIOption: \"Ver 1.0.0\"", game.Run("show").Output);

        using var again = new Game(game.DataPath).ToMenu();
        again.Run("click UIMenu.OnClickOption");
        // Each setting is shown as an On and an Off button. After the restart only the Off buttons
        // are active, so both settings came back from the save.
        Assert.True(Open("UIOption/BackPanel/BtMusicOff") && Open("UIOption/BackPanel/BtSoundOff"));
        Assert.False(Open("UIOption/BackPanel/BtMusicOn") || Open("UIOption/BackPanel/BtSoundOn"));
        again.Run("back", "click UIMenu.OnClickStart");
        // With sound off, pressing Start plays no button sound, and the menu music stays silent.
        Assert.False(Playing(SoundType.kBgmMain) || Playing(SoundType.kFxButton));
        again.Run("back", "click UIMenu.OnClickOption", "click UIOption.OnClickMusic true");
        // Turning the music on again starts it at once.
        Assert.True(Playing(SoundType.kBgmMain));
    }

    [Fact]
    public void ResetTutorial_SaysSo_AndTheNextRoundTeachesAgain()
    {
        using var game = Player();
        game.Run("click UIMenu.OnClickOption", "click UIOption.OnClickResetTutorial");
        Assert.Contains("popup UIPopUpMessage: \"The tutorial will play again.\"", game.Run("show").Output);
        Assert.False(Open("UIOption") || Open("UIPopUpMessage/BackPanel/ButtonsPanel/BtCancel"));   // a message with OK only
        game.Run("click UIPopUpMessage.OnClickOk");
        Assert.False(Open("UIPopUpMessage"));

        using var again = new Game(game.DataPath).ToMenu();
        again.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart");
        // The guide arrow in the next round shows that the reset removed the cleared phases Player
        // had saved.
        again.Until(() => GameObject.Find("TutorialGuideArrow(Clone)") != null, 20);
    }

    [Fact]
    public void ALanguageChosen_ChangesTheStringsAtOnce_AndIsKept()
    {
        using var game = Player();
        game.Run("click UIMenu.OnClickOption", "click UIOption.OnClickLanguage", "back");   // back: the picker closes, nothing chosen
        Assert.False(Open("UILanguage"));
        // The picker takes the language's enum value as an int. The Korean title shows on the next
        // screen without a restart.
        game.Run("click UIMenu.OnClickOption", "click UIOption.OnClickLanguage", $"click UILanguage.OnClickLanguage {(int)SupportLanguage.kKorean}", "click UIMenu.OnClickStart", "wait 2");
        Assert.Contains("popup UIBoost: \"부스트\"", game.Run("show").Output);

        using var again = new Game(game.DataPath).ToMenu();
        again.Run("click UIMenu.OnClickStart", "wait 2");
        // The Korean title after a restart shows that the choice was saved.
        Assert.Contains("popup UIBoost: \"부스트\"", again.Run("show").Output);
    }

    [Fact]
    public void MakeABoss_OpensTheBossMaker_AndLeavingItComesBackToTheMenu()
    {
        using var game = Player();
        game.Run("click UIMenu.OnClickOption", "click UIOption.OnClickMakeBoss");
        Assert.True(Open("UIFriendBear"));
        // The maker takes the place of both the menu and the options; the two back presses below
        // bring them back one at a time.
        Assert.False(Open("UIMenu") || Open("UIOption"));
        game.Run("back");          // the maker closes to the options
        Assert.True(Open("UIOption"));
        game.Run("back");          // and the options to the menu
        Assert.True(Open("UIMenu") && Open("UINotice"));
    }

    /// <summary>
    /// Throws if the object has no UI.Text.
    /// </summary>
    static string Text(string path) => Ui(path).GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void TheBackKeyPausesARound_ResumeGoesOn_RestartStartsAnew_StopLeavesForTheBoosts()
    {
        using var game = Player();
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 6", "back");
        Assert.True(Open("UIPopUpPause") && Open("UIPopUPMission"));
        // The seconds label is compared as text. Equal text after 3 s paused means the clock did
        // not run, checked to the whole second it shows.
        string paused = Text("UIGame/UITimer/LbSec");
        game.Run("wait 3");
        Assert.Equal(paused, Text("UIGame/UITimer/LbSec"));
        game.Run("click UIPopUpPause.OnClickResume", "wait 3");
        Assert.False(Open("UIPopUpPause"));
        // Lower seconds after resuming show that the clock runs again.
        Assert.True(int.Parse(Text("UIGame/UITimer/LbSec")) < int.Parse(paused));

        game.Run("back", "click UIPopUpPause.OnClickReStart", "wait 1");
        Assert.False(Open("UIPopUpPause"));
        // Restart sets the clock back to the full 60.
        Assert.Equal("60", Text("UIGame/UITimer/LbSec"));

        game.Run("wait 4", "back", "click UIPopUpPause.OnClickStop", "wait 1");
        // Stop closes both the game and the pause screen.
        Assert.False(Open("UIGame") || Open("UIPopUpPause"));
        Assert.Contains("popup UIBoost", game.Run("show").Output);
    }

    [Fact]
    public void TheBackKeyOnTheMenuAsksToQuit_NoStays_YesQuits()
    {
        using var game = Player();
        game.Run("back");
        Assert.True(Open("UIPopUpExit"));
        game.Run("back");   // its own back: no
        Assert.False(Open("UIPopUpExit"));
        Assert.True(Open("UIMenu"));
        game.Run("back", "click UIPopUpExit.OnClickYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OnTheResult_TheDailyFreeCoins_ThenTheVideosFreeCoins_ThenTheTimeToTheNextDaily()
    {
        using var game = Player();
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart");
        // The round is played with no touches. When it ends, the result first offers only the
        // daily free coins, with the video button hidden.
        game.Until(() => Open("UIResult/BandBtSet/BtDailyFreeCoin"), 90);
        Assert.False(Open("UIResult/BandBtSet/BtFreeCoin"));
        int coins = UserManager.Instance.GetCoin;
        // true takes the daily coins, which adds 300 to the balance read just before.
        game.Run("click UIResult.OnClickFreeCoin true");
        game.Until(() => Open("UIResult/BandBtSet/BtFreeCoin"), 3);
        Assert.Contains($"popup UINotice: \"{coins + 300}\"", game.Run("show").Output);
        Assert.False(Open("UIResult/BandBtSet/BtDailyFreeCoin"));

        // false takes the video's coins, 100 more, which makes coins + 400. The daily button then
        // gives way to its image and the countdown to the next daily coins.
        game.Run("click UIResult.OnClickFreeCoin false");
        game.Until(() => Open("UIResult/BandBtSet/ImgDailyFreeCoin"), 3);
        Assert.False(Open("UIResult/BandBtSet/BtFreeCoin"));
        Assert.Contains($"popup UINotice: \"{coins + 400}\"", game.Run("show").Output);
        Assert.Contains("\"free coins in 23:59\"", game.Output);
    }

    [Fact]
    public void TheGoldSalmonOnTheMenu_GivesAVideosCoins_CannotBePressedHidden_AndComesBackOnlyAfterItsTime()
    {
        using var first = Player();
        // The time is written before the second Game starts so that start reads it. At 11 minutes
        // back, the button shows on the restarted menu.
        PlayerPrefs.SetInt("LastGoldSalmonTime", PelbeLor.Library.Utility.ConvertToUnixTimestamp(System.DateTime.UtcNow.AddMinutes(-11)));   // last seen 11 minutes ago
        using var game = new Game(first.DataPath).ToMenu();
        Assert.True(Open("UIMenu/Bottom/BtGoldSalmon"));
        game.Run("click UIMenu.OnClickGoldSalmon");
        game.Until(() => !Open("TouchDisabled"), 2);
        Assert.False(Open("UIMenu/Bottom/BtGoldSalmon"));
        // neither its hidden button nor a manager's method can be pressed
        Assert.Contains("not shown", game.Run("click UIMenu.OnClickGoldSalmon", "wait 1").Output);
        Assert.Contains("not a screen or popup", game.Run("click UserManager.ChangeCoin 5000").Output);
        // A balance of exactly 100 means only the video's coins arrived, and the refused
        // ChangeCoin 5000 added nothing.
        Assert.Contains("popup UINotice: \"100\"", game.Run("show").Output);

        using var again = new Game(first.DataPath).ToMenu();
        // The button stays hidden after a restart, so the time of the press was saved.
        Assert.False(Open("UIMenu/Bottom/BtGoldSalmon"));
    }

    /// <summary> Plays as a player reading `show`: strokes through the boss while it stands idle, else through a salmon, until the condition holds. </summary>
    static void Slash(Game game, System.Func<bool> until)
    {
        // Camera.main is read once and reused for every stroke.
        var camera = Camera.main;
        // Loops until the condition holds. The assertion stops the test after 5000 strokes or once
        // the continue popup shows, which means the round ended first.
        for (int strokes = 0; !until(); strokes++)
        {
            Assert.True(strokes < 5000 && !Open("UIPopUpContinue"), "the round ended first");
            var boss = Object.FindObjectOfType<Boss>();
            // Only kinds whose enum value comes before kBomb count as fish to cut. Each must also
            // sit between 200 and 1200 pixels up the screen, so a fish just entering or leaving is
            // not aimed at.
            var fish = System.Array.Find(Object.FindObjectsOfType<EnemyBase>(), e => e.GetSpawnType() < SpawnType.kBomb && camera.WorldToScreenPoint(e.transform.position).y is > 200 and < 1200);
            bool atBoss = boss != null && boss.StateController.CurrentState == BossState.kIdle;
            var target = atBoss ? boss.transform : fish?.transform;
            // With no idle boss and no fish in range, the loop waits 0.05 and looks again.
            if (target == null) { game.Run("wait 0.05"); continue; }
            var p = camera.WorldToScreenPoint(target.position);
            int reach = atBoss ? 150 : 60;
            // The swipe runs from reach pixels left of the target, through it, to reach pixels
            // right. For example, a fish at x 400 gives touch 340, move 400, move 460, release;
            // the boss gets 150 on each side.
            game.Run($"touch {p.x - reach} {p.y}", $"move {p.x} {p.y}", $"move {p.x + reach} {p.y}", "release");
        }
    }

    [Fact]
    public void ANewBestOf1200WithThreeBossesBeaten_ShowsRateUs_WhichOpensTheStorePage()
    {
        using var game = Player();
        var user = UserManager.Instance;
        // The loop runs 19 times, with i from 1 through 19.
        for (int i = 1; i < 20; i++) { user.IncreaseScoreBonus(); user.IncreaseAttackDamage(); }   // scores x1.95, the boss falls sooner
        user.UpdateAchievementList(AchievementType.kBossCount, 2);   // two bosses beaten before
        user.UpdateDailyFreeCoinTime();                              // today's free coins taken
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 4");
        // Plays until the world's boss count is 1, which with the two counted before makes three
        // bosses beaten.
        Slash(game, () => GameManager.Instance.gameWorld.GetBossCount == 1);
        game.Until(() => Open("UIResult/BtGotoMain"), 90);
        Assert.True(Open("UIResult/BandBtSet/BtRateUs"));
        game.Run("click UIResult.OnClickRateUs");
        // Assert.Single also requires that exactly one URL was opened.
        Assert.Equal("market://details?id=com.example.game", Assert.Single(Application.OpenedUrls));
        Assert.False(Open("UIResult/BandBtSet/BtRateUs"));
    }
}
