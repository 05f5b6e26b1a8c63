/*
 * Owns the character's visual effects: an attack effect with its own timer, and three toggleable
 * effects (surprise, shine, fever) kept as CharacterEffectData in a dictionary. Every effect
 * starts hidden. AttackOpen shows the attack, and IsAttackStop, polled each frame by the attack
 * state, closes it when its clip ends. DisableAllEffect hides them all at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterEffect
{
	Dictionary<CharacterEffectState, CharacterEffectData> m_characterEffectData;

	Transform m_attack;
	Animator m_attackAnimator;

	/// <summary>
	/// Used both as the child object name under Attack and as the animator state to play and check.
	/// </summary>
	const string m_attackAnimationString = "fx_attack";

	/// <summary>
	/// Reset to zero only by AttackClose, which IsAttackStop, the idle state's Begin and
	/// DisableAllEffect all reach, so each attack is timed from zero.
	/// </summary>
	float m_attackElapsedTime;

	public CharacterEffect( Character parent )
	{
		m_attack = parent.transform.Find ("Attack");
		m_attackAnimator = m_attack.Find (m_attackAnimationString).GetComponent<Animator> ();

		m_attack.gameObject.SetActive (false);
		m_attackElapsedTime = 0.0f;


		Transform surpriseTransform = parent.transform.Find( "Surprise" );
		Transform shineTransform = parent.transform.Find( "Shine" );
		Transform feverTransform = parent.transform.Find ( "Fever" );

		string surpriseAniString = "fx_surprise";
		string shineAniString = "fx_win_belt";
		string feverAniString = "fx_fever";
		Animator surpriseAnimator = surpriseTransform.Find (surpriseAniString).GetComponent<Animator> ();
		Animator shineAnimator = shineTransform.Find (shineAniString).GetComponent<Animator> ();
		Animator feverAnimator = feverTransform.Find (feverAniString).GetComponent<Animator> ();

		m_characterEffectData = new Dictionary<CharacterEffectState, CharacterEffectData> ();
		m_characterEffectData.Add(CharacterEffectState.kSuprise, new CharacterEffectData( surpriseTransform.gameObject, surpriseAnimator, surpriseAniString ));
		m_characterEffectData.Add(CharacterEffectState.kShine, new CharacterEffectData( shineTransform.gameObject, shineAnimator, shineAniString ));
		m_characterEffectData.Add(CharacterEffectState.kFever, new CharacterEffectData( feverTransform.gameObject, feverAnimator, feverAniString ));
	}

	public void AttackOpen( int dir )
	{
		// dir becomes the x scale: 1 keeps the effect's facing and -1 mirrors it horizontally.
		m_attack.transform.localScale = new Vector3 (dir, 1.0f, 1.0f);
		m_attack.gameObject.SetActive (true);
		m_attackAnimator.Play (m_attackAnimationString);
	}

	public void AttackClose()
	{
		m_attack.gameObject.SetActive (false);
		m_attackElapsedTime = 0.0f;
	}

	/// <summary>
	/// Adds dt before it checks. Example: a 0.5 s clip with dt 0.016 stays open for 31 calls (0.496
	/// s) and closes on the 32nd (0.512 s). It also closes at once if the animator is not in
	/// fx_attack.
	/// </summary>
	public bool IsAttackStop( float dt )
	{
		m_attackElapsedTime += dt;

		AnimatorStateInfo stateInfo = m_attackAnimator.GetCurrentAnimatorStateInfo (0);
		if (!stateInfo.IsName (m_attackAnimationString) || stateInfo.length <= m_attackElapsedTime) {
			AttackClose ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// _state must be kSuprise, kShine or kFever, the only keys added in the constructor.
	/// </summary>
	public void CharacterEffectSetActive(CharacterEffectState _state, bool _isAct)
	{
		if( _isAct )
		{
			m_characterEffectData[_state].Open();
		}
		else
		{
			m_characterEffectData[_state].Close();
		}
	}

	public void DisableAllEffect()
	{
		AttackClose ();

		foreach (KeyValuePair<CharacterEffectState, CharacterEffectData> data in m_characterEffectData) {
			data.Value.Close ();
		}
	}
}

/// <summary>
/// Pairs an effect object with its animator and the state replayed each time the effect opens; the
/// object is hidden as soon as it is constructed.
/// </summary>
public class CharacterEffectData
{
	public  GameObject m_gameObject;
	public Animator m_animator;

	string m_animationString;

	public CharacterEffectData( GameObject _gameObject, Animator _animator, string _animationString )
	{
		m_gameObject = _gameObject;
		m_animator = _animator;
		m_animationString = _animationString;

		m_gameObject.SetActive (false);
	}

	public void Open()
	{
		m_gameObject.SetActive (true);
		m_animator.Play (m_animationString);
	}

	public void Close()
	{
		m_gameObject.SetActive (false);
	}
}
