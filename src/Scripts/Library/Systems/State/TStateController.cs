using System.Collections.Generic;
using System;

namespace PelbeLor.Library
{
    /// <summary>
    /// T Type에 대한 State Controller.
    /// 템플릿 제약을 주기 위해 T가 struct를 상속받을 수 있도록 제약.
    /// </summary>
    public class TStateController<T> where T : struct
    {
        #region Constructor
        public TStateController()
        {
            m_processorMap = new Dictionary<T, IStateProcessor>();

            // The invalid state is the enum value 0, even if no member is named for it. T must be
            // an enum, or Enum.Parse throws ArgumentException.
            m_kInvalidState             = (T)Enum.Parse(typeof(T), 0.ToString());
            m_currentState              = m_kInvalidState;
        }
        #endregion


        #region Member Method
        /// <summary>
        /// 업데이트 처리를 수행한다.
        /// </summary>
        public void Update( float dt )
        {
            // current processor 업데이트.
            // Invalid State를 가리키고 있다면 처리 수행하지 않음.
            if ( m_kInvalidState.Equals(m_currentState) )
            {
                return;
            }

            // This guard also covers a current state set without a processor.
            if ( !m_processorMap.ContainsKey( m_currentState ) )
            {
                return;
            }

            m_processorMap[m_currentState].Update(dt);
        }

        /// <summary>
        /// State를 변경하는 함수.
        /// 등록되어 있지 않은 State로 전이 요청시 Assertion.
        /// 현재 State로 전이 요청 시 Assertion
        /// </summary>
        /// <param name="state">변경하고 싶은 State.</param>
        /// <returns>새로운 State.</returns>
        public IStateProcessor ChangeState( T state , bool isForce = false )
        {
            //없는 state거나 현재 state라면
            if ( !m_processorMap.ContainsKey(state) )
            {
                return null;
            }

            // Requesting the current state returns null, and Begin is not called again. Because
            // the controller starts at value 0, the 0 state cannot be entered first.
            if ( state.Equals(m_currentState) )
            {
                return null;
            }

            //- 이전 State 상태
            if ( !m_kInvalidState.Equals( m_currentState ) )
            {
                //이전 state 중간에 끊을 수 없다면 무시.
                if ( !isForce && !m_processorMap[m_currentState].IsInterruptable() )
                {
                    return null;
                }

                //이전 state의 End Event 호출.
                m_processorMap[m_currentState].End();
            }

            // End runs before the switch and Begin after it, so Begin already sees CurrentState as
            // the new state.
            m_currentState = state;

            //변경 상태
            m_processorMap[state].Begin();

            return m_processorMap[state];
        }

        /// <summary>
        /// State를 추가하는 함수.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="processor"></param>
        /// <returns>만약, state가 key로 등록되어 있으면 false 반환. 없던 key라면 추가 후 true 반환.</returns>
        public bool AddState(T state, IStateProcessor processor)
        {
            if ( m_processorMap.ContainsKey( state ) )
            {
                return false;
            }

            m_processorMap.Add(state, processor);

            return true;
        }

        /// <summary>
        /// State를 삭제하는 함수.
        /// </summary>
        /// <param name="state"></param>
        /// <returns>만약, state가 없는 key거나 현재 동작중인 state 제거 요청시 false, 그렇지 않으면 true</returns>
        public bool RemoveState(T state)
        {
            if ( !m_processorMap.ContainsKey( state ) )
            {
                return false;
            }

            //제거하기 직전 state라면 삭제 하지 않고 넘어감.
            if ( state.Equals( m_currentState ) )
            {
                return false;
            }

            m_processorMap.Remove( state );

            return true;
        }
        #endregion


        #region Property
        public T CurrentState
        {
            get
            {
                return m_currentState;
            }
        }
        #endregion


        #region Member Variable
        /// <summary>
        /// State와 Processor의 매핑 정보.
        /// </summary>
        private Dictionary<T, IStateProcessor> m_processorMap;

        /// <summary>
        /// Invalid State.
        /// </summary>
        private readonly T m_kInvalidState;
        
        /// <summary>
        /// 현재 State.
        /// </summary>
        private T m_currentState;
        #endregion
    }
}
