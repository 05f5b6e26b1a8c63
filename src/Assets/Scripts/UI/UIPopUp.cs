using System;
using UnityEngine;

public class UIPopUp : IUIPopUp
{
    GameObject m_obj;
    int m_depth;
    Action m_backPressed;

    public UIPopUp(GameObject _obj, int _depth, Action _backPressed)
    {
        m_obj = _obj;
        m_depth = _depth;
        m_backPressed = _backPressed;
    }

    public int GetDepth()
    {
        return m_depth;
    }

    public bool IsActive()
    {
        return m_obj.activeSelf;
    }

    public bool OnBackPressed()
    {
        if (IsActive())
        {
            m_backPressed();
            return true;
        }

        return false;
    }
}
