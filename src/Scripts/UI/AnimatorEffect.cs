/*
 * Drives an Animator through its controller's clips, using their names and lengths as a timeline.
 * SetActive(true) plays a named state and resets timer and index. Update adds frame time, IsHit
 * compares it with the summed clip lengths up to the current index, and NextAnimation moves on or
 * hides the object after the last clip.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;

public class AnimatorEffect
{
    GameObject m_parent;
    Animator m_animator;
    int m_index;
    float m_hitTime;

    string m_animatorString;
    /// <summary>
    /// One entry per controller clip, in the controller's clip order; IsHit sums these lengths and
    /// NextAnimation plays these names by index.
    /// </summary>
    AnimationStateInfo[] m_animationStateInfo;
    public AnimatorEffect(GameObject _parent,Animator _animator,string _animatorString)
    {
        m_parent = _parent;
        m_animator = _animator;
        m_animatorString = _animatorString;
        AnimationClip[] clips = m_animator.runtimeAnimatorController.animationClips;
        m_animationStateInfo = new AnimationStateInfo[clips.Length];
        for(int i = 0; i < clips.Length;++i)
        {
            m_animationStateInfo[i] = new AnimationStateInfo(clips[i].name,clips[i].length);
        }
    }

    public void SetActive(bool _isAct,string _animatorString)
    {
        m_parent.SetActive(_isAct);
        if (!_isAct) return;
        Debug.Log("<color=darkblue>" + m_animatorString + _animatorString + "</color>");
        m_animator.Play(m_animatorString + _animatorString);
        
        m_hitTime = 0.0f;
        m_index = 0;
    }

    public Transform GetTransform()
    {
        return m_parent.transform;
    }
    public void Update(float dt)
    {
        m_hitTime += dt;
    }

    public float GetHitTime()
    {
        return m_hitTime;
    }

    public bool IsHit()
    {
        if (m_index >= m_animationStateInfo.Length)
            return false;
        float hitTime = 0.0f;
        // The threshold is cumulative: with lengths 0.5, 1.0, 0.3 and index 1, the hit comes once
        // 1.5 seconds have passed.
        for (int i = 0; i <= m_index; i++)
        {
            hitTime += m_animationStateInfo[i].StateLength;
        }
        return m_hitTime >= hitTime;
    }

    public void SetHitTime(float time)
    {
        // Needs at least three entries; the middle length is set so all three add up to time, e.g.
        // time 2.0 with 0.5 and 0.3 gives 1.2.
        m_animationStateInfo[1].StateLength = time - m_animationStateInfo[0].StateLength - m_animationStateInfo[2].StateLength;
    }

    public bool NextAnimation()
    {
        m_index++;
        if (m_index >= m_animationStateInfo.Length)
        {
            m_parent.transform.gameObject.SetActive(false);
            return false;
        }
        m_animator.Play(m_animationStateInfo[m_index].StateName);
        return true;
    }
    
    //动态效果
    public void LastAnimation()
    {
        // Rebind resets the animator before the last clip plays; index and timer are left
        // unchanged.
        m_animator.Rebind();
        m_animator.Play(m_animationStateInfo[m_animationStateInfo.Length - 1].StateName);
    }
}

public class AnimationStateInfo
{
    public string StateName;
    public float StateLength;

    public AnimationStateInfo(string _stateName,float _stateLength)
    {
        StateName = _stateName;
        StateLength = _stateLength;
    }
}
