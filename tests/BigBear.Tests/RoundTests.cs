using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// issue 6: a round — slashing thrown fish, a combo, a bottle, the idle hint, time over, the continue popup, the result;
// issue 14: the special fish, and continuing
public class RoundTests
{
    // from the menu through the boost screen (taking the boosts asked for) and Ready-Go; the profile has the slice tutorial cleared, so fish are thrown at once
    static Game ToRound(params string[] boosts)
    {
        var game = new Game().ToMenu();
        UserManager.Instance.ClearedTutorialPhase.Add(TutorialState.kSlice);
        game.Run("click UIMenu.OnClickStart", "wait 2").Run(boosts.Select(b => "click UIBoost." + b).ToArray());
        return game.Run("click UIBoost.OnClickStart", "wait 3");
    }

    static string Label(string path) => GameObject.Find("Main UI/" + path).GetComponent<Text>().text;
    static int Score => int.Parse(Label("UIGame/LbScore"));
    /// <summary>
    /// The clock is shown as two labels. They are joined with a "." and parsed invariantly, so "55"
    /// and "2" read as 55.2 under any culture.
    /// </summary>
    static float Clock => float.Parse(Label("UIGame/UITimer/LbSec") + "." + Label("UIGame/UITimer/LbMSec"), CultureInfo.InvariantCulture);
    static readonly SpawnType[] Salmon = { SpawnType.kRed, SpawnType.kPurple, SpawnType.kBlue, SpawnType.kYellow, SpawnType.kGreen };

    // a fish of one of these kinds, rising on screen
    static EnemyBase Rising(Game game, params SpawnType[] kinds)
    {
        EnemyBase fish = null;
        // Only fish still rising fast and already near the screen are taken, so the swipe that
        // follows reaches them before they fall away.
        game.Until(() => (fish = Object.FindObjectsOfType<EnemyBase>().FirstOrDefault(f => kinds.Contains(f.GetSpawnType())
            && f.GetRigidbody.velocity.y > 3 && f.transform.position.y > -3)) != null, 20);
        return fish;
    }

    // a fish of this kind thrown as GameManager.spawn throws one, once it is on screen
    static EnemyBase Thrown(Game game, SpawnType kind)
    {
        var fish = GameManager.Instance.gameWorld.Spawn(kind)[0];
        game.Until(() => fish.transform.position.y > -2, 3);
        return fish;
    }

    // one swipe: the finger lands left of the first fish, then passes through each where it is on screen
    static void Slash(Game game, params EnemyBase[] fish)
    {
        // Aims a sixtieth of a second ahead along the fish's velocity, so the finger meets the
        // fish where it will be. For example, a velocity of (6, 12) shifts the point by (0.1, 0.2)
        // world units.
        Vector3 At(EnemyBase f) => Camera.main.WorldToScreenPoint(f.transform.position + (Vector3)f.GetRigidbody.velocity / 60);
        var p = At(fish[0]);
        // The finger lands 100 px left of the fish so the swipe enters it from outside and crosses
        // its middle, which the perfect-cut score in the first test relies on.
        game.Run($"touch {p.x - 100:0} {p.y:0}");
        foreach (var f in fish) { p = At(f); game.Run($"move {p.x:0} {p.y:0}"); }
        game.Run("release", "wait 0.2");
    }

    [Fact]
    public void SlicingAThrownSalmon_AddsItsScore()
    {
        using var game = ToRound();
        Slash(game, Rising(game, Salmon));
        Assert.Equal(20 + 5, Score);   // a perfect cut through its middle, and the continuous combo
    }

    [Fact]
    public void ThreeInOneSwipe_AddTheComboScore()
    {
        using var game = ToRound();
        var three = GameManager.Instance.gameWorld.Spawn(SpawnType.kRed, 3);   // thrown as GameManager.spawn throws fish
        game.Until(() => three.All(f => f.transform.position.y > -3), 3);
        Slash(game, three.OrderBy(f => f.transform.position.x).ToArray());
        // Three fish at 20 + 5 each, plus 30 for three in one swipe, gives 105.
        Assert.Equal(3 * (20 + 5) + 30, Score);
    }

    [Fact]
    public void SlicingABottle_CostsFiveSeconds()
    {
        using var game = ToRound();
        var bottle = Thrown(game, SpawnType.kBottle);
        float before = Clock;
        Slash(game, bottle);
        Assert.Contains("\"-5.0\"", game.Run("show").Output);
        // The 5 s taken, plus the clock that runs while the slash's moves and its 0.2 s wait play
        // out.
        Assert.InRange(before - Clock, 5f, 5.6f);
    }

    [Fact]
    public void WithoutATouchFor5s_TheGuideFingerShows_UntilATouch()
    {
        using var game = ToRound();
        var finger = TutorialManager.Instance.GuideFinger;
        game.Until(() => Clock < 55.2f, 10);   // the round's 60 s have run for 4.8 s
        Assert.False(finger.activeSelf);
        // Another 0.4 s takes the time without a touch from 4.8 s to 5.2 s, past the 5 s mark.
        game.Run("wait 0.4");
        Assert.True(finger.activeSelf);
        game.Run("touch 360 900", "release");
        Assert.False(finger.activeSelf);
    }

    [Fact]
    public void TimeOver_OpensTheContinuePopup_DecliningItShowsTheResult_AndSavesCoinsAndBestScore()
    {
        using var game = ToRound();
        for (int i = 0; i < 4; i++) Slash(game, Rising(game, Salmon));   // 4 fish, 2 coins
        int score = Score;
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 70);
        game.Run("click UIPopUpContinue.OnClickGoResult");
        game.Until(() => Label("UIResult/LbCoin") == "2", 3);
        Assert.Equal(score.ToString(), Label("UIResult/LbScore"));

        // A new game on the same data path reads back only what the first one saved.
        using var again = new Game(game.DataPath).ToMenu();
        Assert.Contains($"popup UINotice: \"2\" \"{score}\"", again.Run("show").Output);
    }

    [Fact]
    public void SpecialFish_FeverWaves_DoubleScore_SlowTime_AddedTime_AndTheBombKillsTheBear_UnlessTheShieldTurnsItAway()
    {
        using var game = ToRound("OnClickShieldBoostVideo");   // the shield, for watching a video
        var world = GameManager.Instance.gameWorld;

        // the gold salmon: "fever", and waves of salmon, every other one dropped straight down from the top of the screen
        Slash(game, Thrown(game, SpawnType.kFever));
        Assert.Contains("effect FeverText", game.Run("show").Output);
        game.Until(() => Object.FindObjectsOfType<EnemyBase>().Any(f => Salmon.Contains(f.GetSpawnType())
            && f.transform.position.y > f.CameraSize.y - 0.5f && f.GetRigidbody.velocity.x == 0), 2);

        // the catfish: "double", and a salmon sliced now scores twice
        Slash(game, Thrown(game, SpawnType.kDouble));
        Assert.Contains("effect DoubleText", game.Run("show").Output);
        int score = Score;
        Slash(game, Thrown(game, SpawnType.kRed));
        Assert.Equal(score + 2 * (20 + 5), Score);

        // the turtle: "slow", ice, and the clock stands for its 4 s; the eel adds 5 s to it (once the round has 5 s to give back)
        game.Until(() => Clock < 50, 10);
        Slash(game, Thrown(game, SpawnType.kSlow));
        Assert.Contains("effect SlowText", game.Run("show").Output);
        Assert.Contains("effect Ice", game.Output);
        float clock = Clock;
        game.Run("wait 1");
        // An exact match, because the clock does not move at all while the slow effect lasts.
        Assert.Equal(clock, Clock);
        Slash(game, Thrown(game, SpawnType.kTime));
        Assert.Contains("\"+5.0\"", game.Run("show").Output);
        // Compared to one decimal place: the clock it stood at, plus 5 s.
        Assert.Equal(clock + 5, Clock, 1);

        // the bomb: the shield turns the first away; the second kills the bear, and the round is over
        Slash(game, Thrown(game, SpawnType.kBomb));
        Assert.Contains("effect ShieldEffect", game.Run("show").Output);
        // kInvalid means the bear has not died.
        Assert.Equal(DeadType.kInvalid, world.character.GetDeadType);
        Slash(game, Thrown(game, SpawnType.kBomb));
        Assert.Equal(DeadType.kBomb, world.character.GetDeadType);
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 5);
    }

    // time over: continuing sets the clock to 15 s, for 300 coins or for watching a video
    [Fact]
    public void Continuing_ForCoinsOrByAVideo_TheRoundGoesOnWith15s_AndTheCoinsAreTaken()
    {
        using var game = ToRound();
        UserManager.Instance.ChangeCoin(300);   // the continue's price
        game.Until(() => Game.Active<UIPopUpContinue>() != null, 70);
        game.Run("click UIPopUpContinue.OnClickContinueCoins");
        game.Until(() => Game.Active<UIPopUpContinue>() == null, 3);   // once the coins paid have counted down, in real time
        // The 300 coins given above, less the 300 the continue costs.
        Assert.Equal(0, UserManager.Instance.GetCoin);
        Assert.Contains("\"15\" \"0\" \"+15.0\"", game.Run("show").Output);

        using var again = ToRound();
        again.Until(() => Game.Active<UIPopUpContinue>() != null, 70);
        again.Run("click UIPopUpContinue.OnClickContinueAds");
        Assert.Null(Game.Active<UIPopUpContinue>());
        Assert.Equal(15f, Clock);
        again.Run("wait 3");   // Ready-Go, then a second of the round
        // The lower bound leaves room for the frames between the wait ending and the label being
        // read.
        Assert.InRange(Clock, 13.8f, 14f);
    }
}
