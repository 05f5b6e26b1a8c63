/*
 * Shows the ready-go effect while pausing the game; closing hides the effect again.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class UIStanby : UIBase {

    private GameObject m_readyGo = null;

    private const string m_animationString = "fx_text_readygo";

    public override void Initialize ()
    {
        base.Initialize();
        // ReadyGo is looked up under the scene's UIEffect root object, not under this panel.
        m_readyGo = GameObject.Find("UIEffect").transform.Find("ReadyGo").gameObject;
    }

	public override void Open()
    {
        base.Open();
        TMonoSingleton<GameManager>.Instance.Pause();
        m_readyGo.SetActive(true);
    }

    public override void Close()
    {
        m_readyGo.SetActive(false);
        base.Close();
    }
}
