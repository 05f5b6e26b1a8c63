/*
 * Owns the boss's visual effects: a surprise burst, an attack-miss flash and per-hand attack
 * slashes, all found as children of the boss and hidden at construction. Open methods activate an
 * effect's object and play its clip, close methods only deactivate it, and DisableAllEffect closes
 * all of them. BossAttackAnimationData wraps one slash, records its clip length and can time it
 * frame by frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossEffect
{
    private Dictionary<BossHandState, BossAttackAnimationData>  m_bossAttackData;

    private Transform                   m_attackMiss;
    private Transform                   m_surprise;
    private const string                m_surpriseAnimationString   = "fx_surprise";
    private const string                m_attackMissAnimationString = "fx_attackmiss_boss";

    private Animator m_surpriseAnimator;
    private Animator m_attackMissAnimator;

    public BossEffect(Boss parent)
    {
        m_surprise              = parent.transform.Find("Surprise");
        m_attackMiss            = parent.transform.Find("attackMiss");

        m_surpriseAnimator      = m_surprise.Find(m_surpriseAnimationString).GetComponent<Animator>();
        m_attackMissAnimator    = m_attackMiss.Find(m_attackMissAnimationString).GetComponent<Animator>();

        m_surprise.gameObject.SetActive(false);
        m_attackMiss.gameObject.SetActive(false);

        string _attackStringBase = "fx_attack_boss";

        Transform _attackLeftTransform  = parent.transform.Find("attackLeft");
        Transform _attackRightTransform = parent.transform.Find("attackRight");

        m_bossAttackData = new Dictionary<BossHandState, BossAttackAnimationData>();
        // Only left and right have entries; two-hand is handled in AttackOpen by opening both, and
        // AttackClose always closes both.
        m_bossAttackData.Add(BossHandState.kLeft, new BossAttackAnimationData(_attackLeftTransform, _attackStringBase));
        m_bossAttackData.Add(BossHandState.kRight, new BossAttackAnimationData(_attackRightTransform, _attackStringBase));
    }

    // Effect Controll
    public bool IsSurpriseOpen()
    {
        // Reports whether the surprise object is active; the appear sequence polls this to open
        // the boss talk once it has gone inactive.
        return m_surprise.gameObject.activeSelf;
    }
    public void SurpriseOpen()
    {
        m_surprise.gameObject.SetActive(true);
        m_surpriseAnimator.Play(m_surpriseAnimationString);
    }
    public void SurpriseClose()
    {
        m_surprise.gameObject.SetActive(false);        
    }
    public void AttackMissOpen(int _dir)
    {
        // An x scale of -1 mirrors the miss effect for left-hand attacks; 1 keeps it as authored.
        m_attackMiss.localScale = new Vector3(_dir, 1, 1);
        m_attackMiss.gameObject.SetActive(true);

        m_attackMissAnimator.Play(m_attackMissAnimationString);
        
    }
    public void AttackMissClose()
    {
        m_attackMiss.gameObject.SetActive(false);
    }

    public void DisableAllEffect()
    {
        AttackClose();
        AttackMissClose();
        SurpriseClose();
    }

    public void AttackOpen(BossHandState _state)
    {
        if(_state == BossHandState.kTwoHand)
        {
            m_bossAttackData[BossHandState.kLeft].Open();
            m_bossAttackData[BossHandState.kRight].Open();
        }
        else
        {
            m_bossAttackData[_state].Open();
        }
    }
    public void AttackClose()
    {
        m_bossAttackData[BossHandState.kLeft].Close();
        m_bossAttackData[BossHandState.kRight].Close();
    }
}

public class BossAttackAnimationData
{
	public Transform	Attack;
	public Animator		AttackAnimator;
	public string		AnimationString;

	public float 		AttackElapsedTime;
	public float		AttackHitTime;

    public BossAttackAnimationData(Transform _attack, string _animationString)
    {
        Attack          = _attack;
        AnimationString = _animationString;
        // The animator sits on a child named after the animation, and the controller's first clip
        // sets how long IsAttackStop waits.
        AttackAnimator  = Attack.Find(AnimationString).GetComponent<Animator>();

        AnimationClip[] clips = AttackAnimator.runtimeAnimatorController.animationClips;
        AttackHitTime   = clips[0].length;
		Attack.gameObject.SetActive(false);
    }

    public void Open()
    {
        Attack.gameObject.SetActive(true);
        AttackElapsedTime = 0.0f;
        AttackAnimator.Play(AnimationString);
    }
    public void Close()
    {
		Attack.gameObject.SetActive(false);
    }
	/// <summary>
	/// Called per frame after Open: until the animator enters the slash state it replays and counts
	/// nothing, then it accumulates dt and, once elapsed time reaches the clip length, closes the
	/// slash and returns true.
	/// </summary>
	public bool IsAttackStop(float dt)
	{
		if(!AttackAnimator.GetCurrentAnimatorStateInfo(0).IsName(AnimationString))
		{
			AttackAnimator.Play(AnimationString);
		}
		else
		{
			AttackElapsedTime += dt;
			if(AttackHitTime <= AttackElapsedTime)
			{
				Close();
				return true;
			}
		}
		return false;
	}
}
