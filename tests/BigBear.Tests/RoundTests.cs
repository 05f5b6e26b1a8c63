using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// issue 6: a round — slashing thrown fish, a combo, a bottle, the idle hint, time over, the continue popup, the result
public class RoundTests
{
    // from the menu through the boost screen and Ready-Go; the profile has the slice tutorial cleared, so fish are thrown at once
    static Game ToRound()
    {
        var game = new Game().ToMenu();
        UserManager.Instance.ClearedTutorialPhase.Add(TutorialState.kSlice);
        return game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 3");
    }

    static string Label(string path) => GameObject.Find("Main UI/" + path).GetComponent<Text>().text;
    static int Score => int.Parse(Label("UIGame/LbScore"));
    static float Clock => float.Parse(Label("UIGame/UITimer/LbSec") + "." + Label("UIGame/UITimer/LbMSec"), CultureInfo.InvariantCulture);
    static readonly SpawnType[] Salmon = { SpawnType.kRed, SpawnType.kPurple, SpawnType.kBlue, SpawnType.kYellow, SpawnType.kGreen };

    // a fish of one of these kinds, rising on screen
    static EnemyBase Rising(Game game, params SpawnType[] kinds)
    {
        EnemyBase fish = null;
        game.Until(() => (fish = Object.FindObjectsOfType<EnemyBase>().FirstOrDefault(f => kinds.Contains(f.GetSpawnType())
            && f.GetRigidbody.velocity.y > 3 && f.transform.position.y > -3)) != null, 20);
        return fish;
    }

    // one swipe: the finger lands left of the first fish, then passes through each where it is on screen
    static void Slash(Game game, params EnemyBase[] fish)
    {
        Vector3 At(EnemyBase f) => Camera.main.WorldToScreenPoint(f.transform.position + (Vector3)f.GetRigidbody.velocity / 60);
        var p = At(fish[0]);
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
        Assert.Equal(3 * (20 + 5) + 30, Score);
    }

    [Fact]
    public void SlicingABottle_CostsFiveSeconds()
    {
        using var game = ToRound();
        var bottle = GameManager.Instance.gameWorld.Spawn(SpawnType.kBottle)[0];
        game.Until(() => bottle.transform.position.y > -2, 3);
        float before = Clock;
        Slash(game, bottle);
        Assert.Contains("\"-5.0\"", game.Run("show").Output);
        Assert.InRange(before - Clock, 5f, 5.6f);
    }

    [Fact]
    public void WithoutATouchFor5s_TheGuideFingerShows_UntilATouch()
    {
        using var game = ToRound();
        var finger = TutorialManager.Instance.GuideFinger;
        game.Until(() => Clock < 55.2f, 10);   // the round's 60 s have run for 4.8 s
        Assert.False(finger.activeSelf);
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

        using var again = new Game(game.DataPath).ToMenu();
        Assert.Contains($"popup UINotice: \"2\" \"{score}\"", again.Run("show").Output);
    }
}
