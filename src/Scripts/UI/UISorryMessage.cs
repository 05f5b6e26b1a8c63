/*
 * Shows an apology popup that grants a fixed coin reward when it closes.
 */
using UnityEngine;
using System;
using PelbeLor.Library.Unity;
using UnityEngine.UI;

public class UISorryMessage : UIBase
{
    private const int m_kRewardCoin = 3000;

    public override void Initialize()
    {
        m_popUp = new UIPopUp(gameObject, 5,  new Action(Close));
    }

    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.PopUpOpen();
        base.Open();
    }

    public override void Close()
    {
        // Every close path, including the OK button and the popup's own close action, pays 3000
        // coins, marks the reward as given and refreshes the coin display.
        TMonoSingleton<UserManager>.Instance.ChangeCoin(m_kRewardCoin);
        TMonoSingleton<UserManager>.Instance.SetSorryRewardTrue();
        TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(null, 0.6f);
        TMonoSingleton<UIManager>.Instance.PopUpClose();
        base.Close();
    }

    public void OnClickOk()
    {
        this.Close();
    }
}
