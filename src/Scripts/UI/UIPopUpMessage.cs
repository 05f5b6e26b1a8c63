/*
 * Shows a one- or two-button message popup and keeps its OK and Cancel callbacks until a button is
 * pressed. The Open overload with arguments sets the text, optional font and button layout, then
 * calls the plain Open. That registers the popup with UIManager, and Close unregisters it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPopUpMessage : UIBase
{
	private Text m_messageText;
	private Action m_okEndFunc;
	private Action m_cancelEndFunc;

    private GameObject m_btOk;
    private GameObject m_btCancel;

	public override void Initialize()
	{
		m_popUp = new UIPopUp(this.gameObject, 14, Close);
		//get components
		m_messageText = transform.Find("BackPanel/TestMessage").GetComponent<Text>();
        m_btOk = transform.Find("BackPanel/ButtonsPanel/BtOk").gameObject;
        m_btCancel = transform.Find("BackPanel/ButtonsPanel/BtCancel").gameObject;
	}

	/// <summary>
	/// Both callbacks are overwritten on every call, so passing null clears any callback left from
	/// an earlier message.
	/// </summary>
	public void Open(string message, Font font = null, MessagePopUpType mType = MessagePopUpType.Invaild,
	                 Action okEndFunc = null, Action cancelEndFunc = null)
	{
		m_messageText.text = message;
		// A null font leaves the font from the previous message in place.
		if (font != null)
		{
			m_messageText.font = font;
		}
        initTypeButtons(mType);
		m_okEndFunc = okEndFunc;
		m_cancelEndFunc = cancelEndFunc;
		Open();
	}

	/// <summary>
	/// OK is always shown. Invaild and Ok hide Cancel, and any other value leaves Cancel as it was.
	/// </summary>
	private void initTypeButtons(MessagePopUpType mType)
	{
        m_btOk.SetActive(true);

		switch (mType)
		{
            case MessagePopUpType.Invaild:
                m_btCancel.SetActive(false);
                break;
            case MessagePopUpType.Ok:
                m_btCancel.SetActive(false);
                break;
            case MessagePopUpType.OkAndCanCel:
                m_btCancel.SetActive(true);
                break;
		}
	}

    public override void Open()
	{
		UIManager.Instance.PopUpOpen();
		base.Open();
	}

    public override void Close()
	{
		UIManager.Instance.PopUpClose();
		base.Close();
	}

	#region Click Methods
	public void OnClickOk()
	{
		// Closing before the callback runs means a callback that opens another popup, or this one
		// again, is not hidden afterwards.
		Close();
		if (m_okEndFunc != null)
		{
			m_okEndFunc();
		}
	}
	public void OnClickCanCel()
	{
		Close();
		if (m_cancelEndFunc != null)
		{
			m_cancelEndFunc();
		}
	}
	#endregion
}
