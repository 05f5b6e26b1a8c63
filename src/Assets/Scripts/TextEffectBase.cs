/*
 * Pooled text popup driven by a child Animator: Initialize shows and restarts it, and IsHit,
 * polled each frame, reports when its clip has fully played.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity; 
public class TextEffectBase : MonoBehaviour, ITextEffect, IObjectPool
{
	#region Data
	float 			m_hitTime;

	Animator		m_animator;
	public Animator GetAnimator{
		get {
			return m_animator;
		}
	}
	const string 	m_animationString ="fx_text_perpect";
	public string GetAnimationString
	{
		get{
			return m_animationString;
		}
	}

	#endregion

	public virtual void InitbasicInfo()
	{
		// Needs a child named after the clip; without it Find returns null and this line throws.
		m_animator = transform.Find(m_animationString).GetComponent<Animator>();
	}

	public virtual void Initialize(Vector3 _pos,int _activeTextCount)
	{
		m_hitTime = 0.0f;
		transform.position = _pos;
		gameObject.SetActive(true);
		m_animator.Play(m_animationString);
	}

	public bool IsHit()
	{
		AnimatorStateInfo _currentState = m_animator.GetCurrentAnimatorStateInfo (0);

        // Until the clip is playing with a known length, it is restarted and no time is counted.
        if ((_currentState.IsName(m_animationString) == false) ||
			 _currentState.length == 0)
        {
			m_animator.Play (m_animationString);

			return false;
        }

		m_hitTime+=Time.deltaTime;
		
		if(m_hitTime >= _currentState.length)
			return true;

		return false;

	}

	public bool isReusable()
	{
		return !gameObject.activeSelf;
	}
}
