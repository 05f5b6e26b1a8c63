/*
 * Plays a boss fight end to end through the game host, using only touch, move and release commands
 * at screen points worked out from the live objects' world positions. Each test first calls Round,
 * which starts a run from the menu, and then ToBoss, which fills the gauge until the boss stands
 * idle. After that, Slash, Dodge and Beat send the input. The static helpers read the GameManager
 * singleton on every access, so they only work while a Game is running. All waiting goes through
 * Game.Until, which steps frames until its condition holds or fails with "timed out".
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// issue 7: the boss battle, played with the real input (swipes, the ball dragged, the points tapped)
public class BossTests
{
    static GameWorld World => GameManager.Instance.gameWorld;
    static Boss Boss => GameManager.Instance.GetCurrentBoss();
    static BossState State => Boss.StateController.CurrentState;
    /// <summary>
    /// Boss is checked first because State dereferences it, and Boss is null outside a battle.
    /// </summary>
    static bool IsBoss(BossState s) => Boss != null && State == s;

    /// <summary> A round started from the menu; the slice tutorial (and the boss tutorial unless asked for) marked cleared in the profile. </summary>
    static Game Round(bool bossTutorial = false)
    {
        var g = new Game().ToMenu();
        // The cleared phases are saved before Start is clicked, so the round reads them and skips
        // those tutorials.
        UserManager.Instance.ClearedTutorialPhase.Add(TutorialState.kSlice);
        if (!bossTutorial) UserManager.Instance.ClearedTutorialPhase.Add(TutorialState.kBoss);
        UserManager.Instance.SaveClearedTutorialPhase();
        g.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart");
        // Waits until the input system's object is active, so the touch commands that follow have
        // something to reach.
        g.Until(() => World.IsGaming && World.GetInputSystem.gameObject.activeSelf, 10);
        return g;
    }

    /// <summary> Fills the gauge with what a slice does (Salmon.DoEffect: the combo, then the fish count); the boss comes out and stands idle. </summary>
    internal static void ToBoss(Game g)
    {
        // Each pass adds what one slice adds and then checks again, so the loop stops on the first
        // pass that starts the boss battle.
        while (!GameManager.Instance.IsBossBattle()) { World.GetInputSystem.IncreaseContinuousComboCnt(); World.IncreaseFishCount(); }
        g.Until(() => IsBoss(BossState.kIdle), 10);
    }

    /// <summary>
    /// The result is in pixels; only x and y are used, and the commands round them to whole
    /// numbers.
    /// </summary>
    static Vector3 OnScreen(Transform t) => Camera.main.WorldToScreenPoint(t.position);

    static void Drag(Game g, Vector3 from, params Vector3[] to)
    {
        // The short wait lets the press register before any move arrives.
        g.Run($"touch {from.x:0} {from.y:0}", "wait 0.05");
        foreach (var p in to) g.Run($"move {p.x:0} {p.y:0}");
        g.Run("release");
    }

    /// <summary> One finger swiped back and forth across the idle boss. </summary>
    static void Slash(Game g, int times)
    {
        var at = OnScreen(Boss.transform);
        // The factor i % 16 < 8 ? i % 8 : 8 - i % 8 runs 1..7, 8, 7..1, 0 and then repeats, so x
        // swings between at-240 and at+240 in 60-pixel steps. Each 8 moves is one crossing, so
        // times = 3 gives 24 moves: right, left, right.
        var path = Enumerable.Range(1, times * 8).Select(i => at + new Vector3((i % 16 < 8 ? i % 8 : 8 - i % 8) * 60 - 240, 0));
        Drag(g, at - new Vector3(240, 0), path.ToArray());
    }

    /// <summary> Waits for the boss's next attack to get ready: the ball, or the points. </summary>
    static bool NextAttackIsOneHand(Game g)
    {
        g.Until(() => World.character.GetBall.IsAct() || World.character.GetPoint.IsAct(), 20);
        // Returns false when the points came up instead, since the wait has already made sure one
        // of the two is active.
        return World.character.GetBall.IsAct();
    }

    /// <summary> Drags the ball towards the other side (1: all the way), and lets go. </summary>
    static void DragBall(Game g, float part)
    {
        var from = OnScreen(World.character.GetBall.transform);
        // At step i the x is from.x + (720 - 2·from.x)·part·i/12. With part 1 the last point is
        // 720 - from.x, the mirror image across x 360. For example, from.x = 100 ends at 620, and
        // part 0.5 ends at 360.
        Drag(g, from, Enumerable.Range(1, 12).Select(i => new Vector3(from.x + (720 - 2 * from.x) * part * i / 12, from.y)).ToArray());
    }

    /// <summary>
    /// Keeps the shown, enabled points and sorts them by where their sprite sits in NumSet. That is
    /// the order Dodge taps them in, and a sprite missing from NumSet would sort first with -1.
    /// </summary>
    static Transform[] NumberedPoints() => World.character.GetPoint.transform.Cast<Transform>()
        .Where(p => p.gameObject.activeSelf && p.GetComponent<SpriteRenderer>().enabled)
        .OrderBy(p => Array.IndexOf(World.character.GetPoint.NumSet, p.GetComponent<SpriteRenderer>().sprite)).ToArray();

    static void Tap(Game g, Transform point) { var p = OnScreen(point); g.Run($"touch {p.x:0} {p.y:0}", "wait 0.05", "release"); }

    static void Dodge(Game g)
    {
        if (NextAttackIsOneHand(g)) DragBall(g, 1);
        else foreach (var p in NumberedPoints()) Tap(g, p);
        // Both kinds of dodge end back in idle, so Beat can decide on its next step from the
        // state.
        g.Until(() => IsBoss(BossState.kIdle), 10);
    }

    internal static void Beat(Game g)
    {
        // Slashes while the boss is idle and dodges otherwise, until its HP reaches 0.
        while (Boss.GetBossHP > 0)
            if (IsBoss(BossState.kIdle)) Slash(g, 4); else Dodge(g);
    }

    [Fact]
    public void AFullGauge_BringsTheBossOutOfTheLeftTree_WithSurpriseTalkAndBattleBanner()
    {
        using var g = Round();
        // One slice's worth on its own must not start the battle yet.
        World.GetInputSystem.IncreaseContinuousComboCnt();
        World.IncreaseFishCount();
        Assert.False(GameManager.Instance.IsBossBattle());
        while (!GameManager.Instance.IsBossBattle()) { World.GetInputSystem.IncreaseContinuousComboCnt(); World.IncreaseFishCount(); }

        // it peeks out of the tree, small, to the tree's 00; the bear is surprised, then the boss talks
        Assert.True(IsBoss(BossState.kAppear));
        g.Run("wait 0.02");
        float peek = float.MinValue;
        bool surprised = false;
        // Keeps the boss's largest x and whether the surprise mark ever existed while it waits for
        // the talk box.
        g.Until(() => { peek = Math.Max(peek, Boss.transform.position.x); surprised |= GameObject.Find("GameWorld/Character/Surprise") != null; return GameObject.Find("UIGame/BossTalkBox") != null; }, 3);
        float tree = GameObject.Find("NewBackground/Tree/Left/00").transform.position.x;
        // The peek stops at the tree's x or at most 0.2 left of it.
        Assert.InRange(peek, tree - 0.2f, tree);
        Assert.Equal(0.3f, Boss.transform.localScale.x);
        Assert.True(surprised);
        Assert.Null(GameObject.Find("GameWorld/Character/Surprise"));   // the bear's mark hides at the end of its clip, as the boss's
        Assert.NotNull(GameObject.Find("UIGame/UIBossState"));
        // it jumps in at full size; "battle"; then it stands idle at full HP
        g.Until(() => GameObject.Find("/UIEffect/Result/fx_result/ingame00") != null, 3);
        Assert.Equal(1f, Boss.transform.localScale.x);
        g.Until(() => IsBoss(BossState.kIdle), 3);
        // Once idle, the boss stands within half a pixel of x 360, the centre line DragBall
        // mirrors across.
        Assert.Equal(360, OnScreen(Boss.transform).x, 0.5f);
        Assert.Equal(1f, GameObject.Find("UIBossState/BossHP/HP").transform.localScale.x);
    }

    [Fact]
    public void SwipesAcrossTheIdleBoss_LowerItsHp_AndCountTheHitCombo()
    {
        using var g = Round();
        ToBoss(g);
        Slash(g, 3);

        float hp = Boss.GetBossHP;
        // Three crossings take 3 to 6 points off the boss's HP.
        Assert.InRange(hp, 14, 17);
        // The bar's scale is HP/20 to three decimal places, so a full bar is 20 HP.
        Assert.Equal(hp / 20, GameObject.Find("UIBossState/BossHP/HP").transform.localScale.x, 3);
        // The boss combo mission counts one for each HP lost.
        Assert.Equal(20 - hp, World.MissionCountDict[MissionType.BossCombo]);
    }

    [Fact]
    public void AOneHandAttack_DodgedByDraggingTheBallAcross_CostsNoTime_AndABallLeftShortCostsTheBossAttackPower()
    {
        using var g = Round();
        ToBoss(g);
        while (!NextAttackIsOneHand(g)) Dodge(g);
        // the ball let go before its charge is full: the charge stops, and the ball waits as it was
        var ball = World.character.GetBall;
        var at = OnScreen(ball.transform);
        // A plain tap with no drag, released before the charge is full.
        g.Run($"touch {at.x:0} {at.y:0}", "wait 0.05", "release", "wait 0.3");
        Assert.True(ball.transform.Find("StartPoint").gameObject.activeSelf);
        // The ball stays at 0.39 alpha, the look it has before a drag.
        Assert.Equal(0.39f, ball.GetComponent<SpriteRenderer>().color.a, 3);
        float time = World.GetTime;
        DragBall(g, 0.5f);
        // The boss is already in Ready on the release after a half drag.
        Assert.True(IsBoss(BossState.kReady));
        g.Until(() => IsBoss(BossState.kAttack), 5);
        Assert.Equal(CharacterState.kHit, World.character.StateController.CurrentState);
        // One hit takes exactly AttackPower off the time.
        Assert.Equal(time - Boss.AttackPower, World.GetTime);

        while (!NextAttackIsOneHand(g)) Dodge(g);
        DragBall(g, 1);
        // A full drag makes the attack miss at once.
        Assert.True(IsBoss(BossState.kAttackMiss));
        Assert.Equal(CharacterState.kAvoid, World.character.StateController.CurrentState);
        g.Until(() => IsBoss(BossState.kIdle), 5);
        // The time is still what the earlier hit left, so the dodge cost nothing.
        Assert.Equal(time - Boss.AttackPower, World.GetTime);
    }

    [Fact]
    public void ATwoHandAttack_DodgedByTappingThePointsInOrder_AndATapOutOfOrderIsHit()
    {
        using var g = Round();
        ToBoss(g);
        while (NextAttackIsOneHand(g)) Dodge(g);
        float time = World.GetTime;
        foreach (var p in NumberedPoints()) Tap(g, p);
        Assert.True(IsBoss(BossState.kAttackMiss));
        g.Until(() => IsBoss(BossState.kIdle), 5);
        // Tapping every point in order costs no time.
        Assert.Equal(time, World.GetTime);

        while (NextAttackIsOneHand(g)) Dodge(g);
        // Starting with the last point counts as out of order, and the attack lands at once.
        Tap(g, NumberedPoints().Last());
        Assert.True(IsBoss(BossState.kAttack));
        Assert.Equal(time - Boss.AttackPower, World.GetTime);
    }

    [Fact]
    public void ABeatenBoss_GivesTheClearBonusScoreTimeGoldAndStars_ThenTheNextStage()
    {
        using var g = Round();
        g.Run("wait 15");
        ToBoss(g);
        // The boss's coin reward is read before the fight.
        int coin = DataManager.Instance.BossModelDataStorage.BossModelDataPack[GameManager.Instance.BossModelId].Coin;
        Beat(g);
        Assert.Equal(BossState.kLose, State);
        // Score, gold and time are captured as the boss loses, before the win adds its bonuses.
        int score = World.GetScore, gold = World.BonusGold;
        float time = World.GetTime;
        g.Until(() => World.character.StateController.CurrentState == CharacterState.kWin, 5);

        // a quick win (within bossBestTime 10 s): addScore 500 + 10 a second under addTime 10, all of addTime, 3 stars
        Assert.InRange(World.GetScore - score, 500, 560);
        Assert.Equal(time + 10, World.GetTime, 3);
        Assert.Equal(gold + coin, World.BonusGold);
        // The third result star reaches its "fx_result_star01" state, which checks the three
        // stars.
        g.Until(() => GameObject.Find("/UIEffect/Result/Star/fx_result_star2").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fx_result_star01"), 2);

        g.Until(() => Game.Active<UIBossBar>() != null, 3);
        Assert.Equal(2, GameManager.Instance.CurrentStage);
        Assert.False(GameManager.Instance.IsBossBattle());
        // The next stage's enemies spawn again.
        g.Until(() => Game.Active<EnemyBase>() != null, 5);
    }

    [Fact]
    public void TimeRunningOutUnderTheBossAttacks_TheBossWins_AndTheRoundIsOver()
    {
        using var g = Round();
        g.Run("wait 50");
        ToBoss(g);
        g.Until(() => IsBoss(BossState.kWin), 30);   // no dodge: 10 s left, 5 a hit
        Assert.Equal(0, World.GetTime);
        Assert.NotNull(GameObject.Find("/UIEffect/Result/fx_result/ingame01"));
        g.Until(() => Game.Active<UIPopUpContinue>() != null, 10);
        // The round ended because of the boss, not because of some other death.
        Assert.Equal(DeadType.kBoss, World.character.GetDeadType);
    }

    [Fact]
    public void TheFirstBoss_TeachesTheOneHandThenTheTwoHandDodge_AndIsSavedAsLearnt()
    {
        using var g = Round(bossTutorial: true);
        ToBoss(g);
        g.Run("wait 0.02");
        Assert.NotNull(GameObject.Find("TutorialBossAtrtack(Clone)"));
        Assert.True(NextAttackIsOneHand(g));
        Assert.NotNull(GameObject.Find("TutorialOneHandAttackAvoide(Clone)"));
        DragBall(g, 1);
        g.Until(() => IsBoss(BossState.kIdle), 5);

        // The second tutorial attack is always the two-hand one.
        Assert.False(NextAttackIsOneHand(g));
        Assert.NotNull(GameObject.Find("TutorialTwoHandsAttackAvoide(Clone)"));
        var points = NumberedPoints();
        // The NumSet order makes "6" the first point to tap.
        Assert.Equal(new[] { "6", "2" }, points.Select(p => p.name));
        Tap(g, points[1]);
        // In the tutorial a wrong tap only leaves the boss in Ready, where outside it the attack
        // lands.
        Assert.True(IsBoss(BossState.kReady));
        Tap(g, points[0]);
        Tap(g, points[1]);
        Assert.True(IsBoss(BossState.kAttackMiss));
        g.Run("wait 0.1");
        Assert.False(TutorialManager.Instance.IsOnTutorial());

        // A new Game on the same data folder loads the profile that was saved to disk.
        using var again = new Game(g.DataPath).ToMenu();
        Assert.Contains(TutorialState.kBoss, UserManager.Instance.ClearedTutorialPhase);
    }
}
