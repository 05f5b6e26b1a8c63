using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// StateController 작성법 예시 클래스.
/// </summary>
public class StateControllerExample : MonoBehaviour
{
    /// <summary>
    /// State Controller가 고려할  State에 대한 enum
    /// </summary>
    public enum State
    {
        /// <summary>
        /// kInvalid is 0, the enum's default value, and no processor is registered for it.
        /// </summary>
        kInvalid = 0,           //Invalid State
        kWalk,                  //걸어다니는 State
        kStop,                  //Stand
    };


    #region MonoBehaviour Method
    /// <summary>
    /// Both processors are registered before the first ChangeState, so kWalk already has a
    /// processor when it is entered.
    /// </summary>
    void Awake()
    {
        //1. Create
        m_stateController = new TStateController<State>();

        //2. Register State
        m_stateController.AddState(State.kWalk , new StateControllerExampleWalkProcessor(this));
        m_stateController.AddState(State.kStop , new StateControllerExampleStopProcessor(this));

        //3. Go to init state
        m_stateController.ChangeState(State.kWalk);
    }

    void Update()
    {
        // Time.deltaTime is in seconds, so each processor's countdown runs in seconds whatever the
        // frame rate.
        m_stateController.Update(Time.deltaTime);
    }
    #endregion


    #region StateController Propery
    public TStateController<State> StateController
    {
        get
        {
            return m_stateController;
        }
    }
    #endregion


    #region Member Variable
    private TStateController<State> m_stateController;
    #endregion
}
