/*
 * Hit state: chooses a hit animation from the boss hand, notifies the game world, plays the
 * animation with the hit sound, and returns to idle once the clip's length has passed.
 */
using UnityEngine;

public class CharacterHitProcessor : PelbeLor.Library.IStateProcessor
{
	float m_hitTime;

	Character m_parent;

	Animator m_animator;

	string m_animationString;

	public CharacterHitProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		m_hitTime = 0.0f;

		m_animationString = string.Empty;
		// Left and two-hand both use cha_hit_left and right uses hit_right; any other value leaves
		// the string empty.
		switch (PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentBoss().CurrentHand) {
		case BossHandState.kLeft:
			m_animationString = "cha_hit_left";
			break;
		case BossHandState.kRight:
			m_animationString = "hit_right";
			break;
		case BossHandState.kTwoHand:
			m_animationString = "cha_hit_left";
			break;
		}

		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.HitBossAttackIncreaseTime();

		m_animator.Play( m_animationString );

		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.PlaySound (SoundType.kFxPlayerHit);
	}

	public void Update( float dt )
	{
		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo (0);

		if (!stateInfo.IsName(m_animationString))
		{
			m_animator.Play (m_animationString);
			return;
		}

		m_hitTime += dt;

		// m_hitTime only counts frames in which the animator is already in the hit clip.
		if( m_hitTime >= stateInfo.length )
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
