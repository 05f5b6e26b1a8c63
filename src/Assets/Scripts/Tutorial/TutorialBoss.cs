public enum TutorialBossState
{
    kTryOneHandAttackAvoide,    // 한 손 공격: 공을 반대쪽으로 끌어 피하기
    kTryTwoHandsAttackAvoide,   // 두 손 공격: 숫자를 차례로 눌러 피하기
}

/// <summary>
/// 첫 보스전 튜토리얼. 보스를 때리라는 안내를 보이고, 공격 준비 때 Boss.GetHand 가 지금 단계의 손을 고른다.
/// 한 손 공격을 피하면 두 손 공격으로, 두 손 공격도 피하면 끝나고 저장된다. 맞으면 같은 공격을 다시 한다.
/// </summary>
public class TutorialBoss : ITutorial
{
    public TutorialBossState GetTutorialBossState { get { return m_tutorialBossState; } }

    private TutorialBossState m_tutorialBossState;
    private BossState m_preBossState;

    public void Initialize()
    {
        m_tutorialBossState = TutorialBossState.kTryOneHandAttackAvoide;
        // kInvalid here makes the very first kAttackMiss frame count as a new miss.
        m_preBossState = BossState.kInvalid;

        showGuide(BossState.kInvalid);
    }

    public void ReStart()
    {
        Initialize();

        TutorialManager.Instance.CurrentTutorialInputActive = true;
    }

    public void Update(float dt)
    {
        Boss boss = GameManager.Instance.GetCurrentBoss();
        // With no boss, the guides and the previous state stay as they are.
        if (null == boss)
        {
            return;
        }

        BossState bossState = boss.StateController.CurrentState;

        // 피했다
        if (BossState.kAttackMiss == bossState && BossState.kAttackMiss != m_preBossState)
        {
            // The first avoided attack moves to the two-hands stage. The second one finishes the
            // tutorial.
            if (TutorialBossState.kTryTwoHandsAttackAvoide == m_tutorialBossState)
            {
                End();
                return;
            }

            m_tutorialBossState = TutorialBossState.kTryTwoHandsAttackAvoide;
        }

        m_preBossState = bossState;
        showGuide(bossState);
    }

    public void End()
    {
        // The phase is recorded and saved before the manager is cleared.
        UserManager.Instance.ClearedTutorialPhase.Add(TutorialState.kBoss);
        UserManager.Instance.SaveClearedTutorialPhase();

        showGuide(BossState.kInvalid);
        TutorialManager.Instance.Clear();
    }

    // 보스가 가만히 있을 때 때리기 안내, 공격 준비 때 지금 단계의 피하기 안내
    private void showGuide(BossState bossState)
    {
        bool isOneHand = TutorialBossState.kTryOneHandAttackAvoide == m_tutorialBossState;

        // At most one guide shows. In every other boss state all three are hidden.
        TutorialManager.Instance.BossAttack.SetActive(BossState.kIdle == bossState && isOneHand);
        TutorialManager.Instance.BossOneHand.SetActive(BossState.kReady == bossState && isOneHand);
        TutorialManager.Instance.BossTwoHands.SetActive(BossState.kReady == bossState && !isOneHand);
    }
}
