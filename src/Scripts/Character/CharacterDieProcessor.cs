/*
 * Death state: chooses a death animation from the boss hand through a lookup table, shows the lose
 * result on the UI effect layer, and switches to the DisAppear animation after the clip ends. It
 * never changes the character state itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDieProcessor : PelbeLor.Library.IStateProcessor
{
	float m_dieTime;

	Character m_parent;

	Animator m_animator;

	string m_animationString;

	Dictionary<BossHandState, string> m_dieMotionStringData;

	public CharacterDieProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();

		string LeftStateString = "cha_die_left";
		string RightStateString = "cha_die_right";

		// Only kTwoHand, kLeft and kRight have entries; two-hand shares the left motion.
		m_dieMotionStringData = new Dictionary<BossHandState, string> ();
		m_dieMotionStringData.Add (BossHandState.kTwoHand, LeftStateString);
		m_dieMotionStringData.Add (BossHandState.kLeft, LeftStateString);
		m_dieMotionStringData.Add (BossHandState.kRight, RightStateString);
	}

	public void Begin()
	{
		m_dieTime = 0.0f;

		BossHandState bossHandState = PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentBoss ().CurrentHand;
		m_animationString = m_dieMotionStringData[bossHandState];

		m_parent.GetCharacterEffect.DisableAllEffect ();
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.EffectSetActive( EffectState.kResult, true, "_appear" );
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.uiEffect.SetResult ("lose");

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

		m_dieTime += dt;

		// m_dieTime is not reset here, so once DisAppear is current the accumulated time is
		// checked against that clip's length too, and Play is issued again on each frame where the
		// check holds.
		if( m_dieTime >= stateInfo.length )
		{
			m_animationString = "DisAppear";
			m_animator.Play(m_animationString);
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
