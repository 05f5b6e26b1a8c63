/*
 * Idle boss state between attacks: it waits a randomly chosen standby time from the boss data,
 * lets the player hit the boss meanwhile, and moves to the ready state when the wait runs out.
 * Begin registers Hit as the boss's hit callback and shows the hit effect timed to the wait.
 * Update drives that effect, counts down and times the hit animation, and End unregisters the
 * callback and hides the effect.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class BossIdleProcessor : IStateProcessor
{
    private float m_hitTime;
    private float m_attackStandbyTime;

    private bool m_hit;

    private Boss m_parent;
    private Animator m_animator;
    private string m_hitAnimationString;

    private const string m_kIdleanimationString = "boss00_idle";

    public BossIdleProcessor(Boss parent)
    {
        m_parent = parent;
    }

    private string m_lastTouchHitWay = "boss00_hit_right";

    public void Begin()
    {
        m_animator = m_parent.BossAnimator;

        m_attackStandbyTime = GetAttackStandbyTime();
        m_animator.Play(m_kIdleanimationString);
        m_parent.SetHitCallback = Hit;
        m_parent.HitAct(true);
        m_hit = false;

        TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kHit, true, string.Empty);
        TMonoSingleton<UIManager>.Instance.uiEffect.GetEffectInfo(EffectState.kHit).SetHitTime(m_attackStandbyTime);
    }

    public void Update(float dt)
    {
        // Hit Effect
        TMonoSingleton<UIManager>.Instance.uiEffect.GetEffectInfo(EffectState.kHit).Update(dt);
        if(TMonoSingleton<UIManager>.Instance.uiEffect.GetEffectInfo(EffectState.kHit).IsHit())
        {
            TMonoSingleton<UIManager>.Instance.uiEffect.GetEffectInfo(EffectState.kHit).NextAnimation();
        }

        m_attackStandbyTime -= dt;
        // The countdown is checked before hit handling, so a hit in progress is cut off when the
        // wait expires.
        if (m_attackStandbyTime <= 0)
        {
            m_parent.StateController.ChangeState(BossState.kReady, false);
        }
        else
        {
            if (m_hit)
            {
                AnimatorStateInfo _info = m_animator.GetCurrentAnimatorStateInfo(0);

                m_animator.Play(m_hitAnimationString);
                // The hit clip is timed only after the animator reports the hit state; it then
                // returns to idle after one clip length.
                if(!_info.IsName(m_hitAnimationString))
                {
                    return;
                }
                    m_hitTime += dt;
                    if (m_hitTime >= _info.length)
                    {
                        m_animator.Play(m_kIdleanimationString);
                        m_hit = false;
                        m_hitTime = 0.0f;
                    }
            }
        }       
        
    }
    public void End()
    {
        m_parent.HitAct(false);
        m_parent.SetHitCallback = null;
        TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kHit, false, string.Empty);
    }

    public bool IsInterruptable()
    {
        return true;
    }

    public float GetAttackStandbyTime()
    {
        float[] _AttackPeriod =  TMonoSingleton<DataManager>.Instance.bossDataStorage.GetBossData(TMonoSingleton<GameManager>.Instance.GetBossID()).attackPeriod;
        // Random.Range with ints excludes the upper bound, so each entry of attackPeriod is
        // equally likely; the array must not be empty.
        int _index = Random.Range(0, _AttackPeriod.Length);
        return _AttackPeriod[_index];
    }

    public void Hit()
    {
        switch (TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection)
        {
        case ClawDirection.kLeft:
            m_hitAnimationString = "boss00_hit_left";
            break;
        case ClawDirection.kRight:
            m_hitAnimationString = "boss00_hit_right";
            break;
        default:
            // Input without a left or right direction alternates hit sides, starting with left
            // because the last side begins as right.
            if(m_lastTouchHitWay == "boss00_hit_right")
            {
                m_hitAnimationString = "boss00_hit_left";
                m_lastTouchHitWay = "boss00_hit_left";
            }
            else
            {
                m_hitAnimationString = "boss00_hit_right";
                m_lastTouchHitWay = "boss00_hit_right";
            }
            break;
        }
        m_animator.Play(m_hitAnimationString);
        TMonoSingleton<GameManager>.Instance.gameWorld.GetBossBonus();
        m_hit = true;
        // Resetting the timer lets a new hit restart the clip's timing even mid-animation.
        m_hitTime = 0.0f;

    }
}
