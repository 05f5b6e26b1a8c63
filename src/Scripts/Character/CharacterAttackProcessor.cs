/*
 * Attack state: plays a swing animation and the attack effect mirrored according to the input
 * direction, then waits for both to finish before going back to idle, or to kInvalid if the input
 * object has been deactivated.
 */
using UnityEngine;


public class CharacterAttackProcessor : PelbeLor.Library.IStateProcessor
{
	float m_attackTime;
	ClawDirection m_currentDirection;

	Character m_parent;

	Animator m_animator;

	string m_animationString;

	public CharacterAttackProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		m_attackTime = 0.0f;
		m_currentDirection = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection;
		m_animationString = string.Empty;
		// kLeft plays attack_right with the effect at scale +1; every other direction, kNone
		// included, plays cha_attack_left with the effect mirrored to -1.
		switch (m_currentDirection) {
		case ClawDirection.kLeft:

			m_animationString = "attack_right";
			m_parent.GetCharacterEffect.AttackOpen (1);
			break;
		default:
			m_animationString = "cha_attack_left";
			m_parent.GetCharacterEffect.AttackOpen (-1);
			break;
		}
		m_animator.Play (m_animationString);

	}

	public void Update( float dt )
	{
		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo (0);

		// Time only accumulates once the animator reports this clip, so a delayed transition does
		// not shorten the attack.
		if (!stateInfo.IsName(m_animationString))
		{
			m_animator.Play (m_animationString);
			return;
		}

		m_attackTime += dt;

		// IsAttackStop comes first so that it runs every frame, advancing and possibly closing the
		// effect whatever m_attackTime is.
		if ( m_parent.GetCharacterEffect.IsAttackStop (dt) && m_attackTime >= stateInfo.length)
		{
			if (!PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.activeSelf) {
				m_parent.StateController.ChangeState (CharacterState.kInvalid);
				return;
			}
			m_parent.StateController.ChangeState (CharacterState.kIdle);
		}
	}

	public void End()
	{

	}

	public bool IsInterruptable()
	{
		return true;
	}

}
