/*
 * Wraps a popup GameObject with a stacking depth and a back-press action, so back or escape
 * handling can ask whether the popup is showing and, if so, run its action.
 */
using System;
using UnityEngine;

public class UIPopUp : IUIPopUp
{
    GameObject m_popUpObject;
    int m_depth;
    Action m_backPressed;

    // OnEscapDown, EscActionType 팝업의 깊이는 2: 결과·아이템 화면(0, 1) 위, 옵션(4)·상점(10)·메시지(14) 아래
    public enum OnEscapDown { Close, Allow }
    public enum EscActionType { Close }

    /// <summary>
    /// Every overload funnels into the int-depth constructor; here the PopUpButtonType value itself
    /// becomes the depth.
    /// </summary>
    public UIPopUp(GameObject _popUpObject, PopUpButtonType _type, Action _backPressed) : this(_popUpObject, (int)_type, _backPressed) { }
    /// <summary>
    /// The enum argument is ignored and depth is fixed at 2.
    /// </summary>
    public UIPopUp(GameObject _popUpObject, OnEscapDown _escDown, Action _backPressed) : this(_popUpObject, 2, _backPressed) { }
    public UIPopUp(GameObject _popUpObject, EscActionType escActionType, Action closeCallBack) : this(_popUpObject, 2, closeCallBack) { }

    public UIPopUp(GameObject _popUpObject, int _depth, Action _backPressed)
    {
        m_popUpObject = _popUpObject;
        m_depth = _depth;
        m_backPressed = _backPressed;
    }

    public int GetDepth()
    {
        return m_depth;
    }

    public bool IsActive()
    {
        return m_popUpObject.activeSelf;
    }

    public bool OnBackPressed()
    {
        // Only the GameObject's own activeSelf flag is checked, so an inactive popup returns false
        // without running the callback.
        if (IsActive())
        {
            m_backPressed();
            return true;
        }

        return false;
    }
}
