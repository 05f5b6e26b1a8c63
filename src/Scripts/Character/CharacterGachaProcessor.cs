/*
 * Gacha state: plays the idle animation on entry and does nothing per frame, so the character
 * stays here until another state is set from outside.
 */
using UnityEngine;

public class CharacterGachaProcessor : PelbeLor.Library.IStateProcessor
{

	Character m_parent;

	Animator m_animator;

	const string m_kIdleAnimationString = "cha_idle";

	public CharacterGachaProcessor( Character parent )
	{
		m_parent = parent;
		m_animator = m_parent.transform.Find ("Character").GetComponent<Animator> ();
	}

	public void Begin()
	{
		m_animator.Play (m_kIdleAnimationString);
	}

	public void Update( float dt )
	{
	}

	public void End()
	{
	}

	public bool IsInterruptable()
	{
		return true;
	}

}
