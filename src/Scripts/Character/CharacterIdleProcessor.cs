/*
 * Idle state: closes any leftover attack effect. When a direction input arrives, it moves to
 * attack only if there is no boss or the boss is idle, and the game is running.
 */
using UnityEngine;

public class CharacterIdleProcessor : PelbeLor.Library.IStateProcessor
{
	Character m_parent;

	Animator m_animator;
	const string m_kIdleAnimationString = "cha_idle";

	public CharacterIdleProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		m_parent.GetCharacterEffect.AttackClose ();
		m_animator.Play (m_kIdleAnimationString);
	}

	public void Update( float dt )
	{
		if( PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.currentDirection != ClawDirection.kNone )
		{
			// Input is ignored while a boss exists and is not idle; the game-running check still
			// applies when there is no boss.
			if (PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentBoss () != null
			    && PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().StateController.CurrentState != BossState.kIdle) {
				return;
			}
			else if(PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.IsGaming == false)
			{
				return;
			}

			m_parent.StateController.ChangeState( CharacterState.kAttack );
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
