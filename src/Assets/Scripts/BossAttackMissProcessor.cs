/*
 * Plays the boss's attack-miss reaction for whichever hand is attacking, then returns the boss to
 * idle once the clip has played through. Begin opens the miss and attack effects, shows the
 * judgement text, puts the character into its avoid state and counts an avoid mission. Update
 * times the clip, and End clears all boss effects.
 */
using UnityEngine;

using PelbeLor.Library;
using PelbeLor.Library.Unity;
using System.Collections.Generic;

public class BossAttackMissProcessor : IStateProcessor
{
    private float m_hitTime;

    private Boss m_parent;
    private Animator    m_animator;
    private Dictionary<BossHandState, string> m_animationString;

    public BossAttackMissProcessor(Boss parent)
    {
        m_parent = parent;

        string _attackMissStringBase = "boss00_attackmiss_";

        string _missLeftAnimationString     = _attackMissStringBase + "left";
        string _missRightAnimationString    = _attackMissStringBase + "right";
        string _missTwoHandAnimationString    = _attackMissStringBase + "twohand";

        m_animationString = new Dictionary<BossHandState, string>();
        m_animationString.Add(BossHandState.kLeft, _missLeftAnimationString);
        m_animationString.Add(BossHandState.kRight, _missRightAnimationString);
        m_animationString.Add(BossHandState.kTwoHand, _missTwoHandAnimationString);
    }

    public void Begin()
    {
        m_animator = m_parent.BossAnimator.GetComponent<Animator>();

        m_hitTime = 0;

        // Left hand gives -1, which BossEffect.AttackMissOpen uses as the x scale to mirror the
        // miss effect; right and two-hand give 1.
        int _miss_dir = m_parent.CurrentHand == BossHandState.kLeft ? -1 : 1;
        
    
        m_parent.GetBossEffect.AttackMissOpen(_miss_dir);
        m_parent.GetBossEffect.AttackOpen(m_parent.CurrentHand);//칼날 이펙트 염 

        m_animator.Play(m_animationString[m_parent.CurrentHand]);

        TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kJudgement, true, string.Empty);
        TMonoSingleton<UIManager>.Instance.uiEffect.SetJudgementText(true);

        TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kAvoid, false);

        // Builds "BossAvoidOneHand" or "BossAvoidTwoHand"; Enum.Parse throws if the name is not a
        // MissionType member, and the counter key must already be in the dictionary.
        string _avoidMissionName = "BossAvoid";
        switch (m_parent.CurrentHand)
        {
        case BossHandState.kLeft:
        case BossHandState.kRight:
            _avoidMissionName += "OneHand";
            break;
        case BossHandState.kTwoHand:
            _avoidMissionName += "TwoHand";
            break;
        }
        MissionType _missionType = (MissionType)System.Enum.Parse(typeof(MissionType), _avoidMissionName);
        TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[_missionType]++;
    }

    public void Update(float dt)
    {
        // Play takes effect on a later animator update, so while the animator is not yet in the
        // miss state the play is repeated and no time is counted; once it is, time accumulates
        // until the clip's length.
        AnimatorStateInfo _info = m_animator.GetCurrentAnimatorStateInfo(0);
        if (!_info.IsName(m_animationString[m_parent.CurrentHand]))
        {
            m_animator.Play(m_animationString[m_parent.CurrentHand]);
        }
        else
        {
            m_hitTime += dt;

            if (m_hitTime >= _info.length)
            {
                TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive(EffectState.kJudgement, false, string.Empty);
                m_parent.StateController.ChangeState(BossState.kIdle, false);
            }
        }
    }

    public void End()
    {
        m_parent.GetBossEffect.DisableAllEffect();
    }

    public bool IsInterruptable()
    {
        return true;
    }
}
