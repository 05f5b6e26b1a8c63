/*
 * Dodge state: picks a dodge animation from the current boss hand, plays the dodge sound, hides
 * all character effects, and returns to idle once the clip's length has elapsed.
 */
using UnityEngine;

public class CharacterAvoidProcessor : PelbeLor.Library.IStateProcessor
{
	float m_avoidTime;

	Character m_parent;

	Animator m_animator;
	string m_animationString;

	public CharacterAvoidProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		m_avoidTime = 0.0f;

		BossHandState bossHandState = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().CurrentHand;
		// Two-hand and left both dodge right, right dodges left; any other hand value keeps the
		// name set by the previous Begin.
		if (bossHandState == BossHandState.kTwoHand || bossHandState == BossHandState.kLeft) {
			m_animationString = "cha_avoid_right";
		} else if (bossHandState == BossHandState.kRight) {
			m_animationString = "cha_avoid_left";
		}

		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxPlayerDodge);

		m_parent.GetCharacterEffect.DisableAllEffect();

		m_animator.Play( m_animationString );
	}

	public void Update( float dt )
	{
		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo (0);

		if (!stateInfo.IsName(m_animationString))
		{
			m_animator.Play (m_animationString);
			return;
		}

		// Counting starts only after the animator has actually switched to the dodge clip.
		m_avoidTime += dt;

		if( m_avoidTime >= stateInfo.length )
		{
			m_parent.StateController.ChangeState( CharacterState.kIdle );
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
