/*
 * Plays the boss's death animation, mirrored by the last claw direction, then hides the boss,
 * clears UI effects, makes the character win and parks the boss in the invalid state. End
 * deactivates the boss object itself.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class BossLoseProcessor : IStateProcessor
{
    private float m_loseTime;
    private string m_animationString;

    private Boss m_parent;
    private Animator    m_animator;

    public BossLoseProcessor(Boss parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_animator    = m_parent.BossAnimator.GetComponent<Animator>();

        m_loseTime = 0f;
        ClawDirection _direction = TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection;
        // Only a right swipe picks the right-side death clip; every other direction, including
        // none, uses the left one.
        switch(_direction)
        {
        case ClawDirection.kRight:
            m_animationString = "boss00_die_right";
            break;
        default:
            m_animationString = "boss00_die_left";
            break;
        }
        m_animator.Play(m_animationString);

        // For a user-created boss, a screenshot is started with the swipe direction and the boss
        // is marked cleared.
        if (TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss)
        {
            TMonoSingleton<UserBossManager>.Instance.startScreenShot(TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection);
            TMonoSingleton<GameManager>.Instance.setClearBoss();
        }
        m_parent.GetBossEffect.DisableAllEffect();
    }

    public void Update(float dt)
    {
        AnimatorStateInfo _info = m_animator.GetCurrentAnimatorStateInfo(0); // Animator 에서 AnimationInfo
        // Until the animator is in the death state the clip is replayed, and the user-boss
        // screenshot, clear mark and effect shutdown are issued again on each such frame.
        if(!_info.IsName(m_animationString))
        {
            m_animator.Play(m_animationString);

            if (TMonoSingleton<GameManager>.Instance.IsCurrentUserBoss)
            {
                TMonoSingleton<UserBossManager>.Instance.startScreenShot(TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection);
                TMonoSingleton<GameManager>.Instance.setClearBoss();
            }
            m_parent.GetBossEffect.DisableAllEffect();
        }
        else
        {
            m_loseTime += dt;
            // After one clip length of time in the death state, the boss finishes losing.
            if (m_loseTime >= _info.length)
            {
                m_parent.SetBossImgActive(false);

                TMonoSingleton<UIManager>.Instance.uiEffect.DisableAll(false);

                TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kWin, false);
                m_parent.StateController.ChangeState(BossState.kInvalid, false);
            }
        }
    }

    public void End()
    {
        m_parent.gameObject.SetActive(false);
    }

    public bool IsInterruptable()
    {
        return true;
    }
}
