using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// State Controller Example Jump State의 Processor.
/// </summary>
public class StateControllerExampleJumpProcessor : IStateProcessor
{
    #region Constructor
    public StateControllerExampleJumpProcessor(StateControllerExample parent)
    {
        m_parent = parent;
        // The Animator is looked up once here, so the parent needs an Animator component because
        // Begin calls Play on it.
        m_animator = m_parent.GetComponent<Animator>();
    }
    #endregion


    #region IStateProcessor Member Method
    /// <summary>
    /// State Begin Event
    /// </summary>
    public void Begin()
    {
        Debug.Log("State Controller Example : Jump Begin");

        //Begin에서 하는 일:
        //- 애니메이션 초기화
        //- 변수 초기화
        //- 이전 State와 차별되는 독자적인 처리.

        m_jumpTime = m_kJumpTime;

        //주어진 애니메이션 플레이
        m_animator.Play( m_kJumpAnimationString );
    }

    /// <summary>
    /// State Update Event
    /// </summary>
    /// <param name="dt">Delta Time</param>
    public void Update(float dt)
    {
        //Update에서 하는 일:
        //- State의 고유한 로직 실행.

        m_jumpTime -= dt;

        // With 2 seconds and dt near 0.0167 (60 fps), this fires after about 120 frames. Any
        // overshoot below zero is dropped, not carried over.
        if (m_jumpTime <= 0)
        {
            m_parent.StateController.ChangeState(StateControllerExample.State.kStop);
        }
    }

    /// <summary>
    /// State End Event
    /// </summary>
    public void End()
    {
        Debug.Log("State Controller Example : Jump End");

        //End에서 하는 일:
        //- 시간 처리 해제 등.
    }

    /// <summary>
    /// 해당 State가 Interrupt 가능한지 여부 판정.
    /// </summary>
    /// <returns>Interrupt 가능한지 여부 반환. Interrupt를 원하면 true 반환.</returns>
    public bool IsInterruptable()
    {
        return true;
    }
    #endregion


    #region Member Variable
    /// <summary>
    /// Copied into m_jumpTime on every Begin, so entering the state again restarts the full 2
    /// seconds.
    /// </summary>
    private const float m_kJumpTime = 2.0f;

    private float m_jumpTime;

    private StateControllerExample m_parent = null;

    private Animator m_animator = null;
    /// <summary>
    /// Must match a state name in the Animator's controller for Play to find it.
    /// </summary>
    private const string m_kJumpAnimationString = "StateControllerExampleJump";
    #endregion
}
