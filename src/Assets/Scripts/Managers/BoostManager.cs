/*
 * Holds one on/off flag per BoostType value, indexed by the enum's integer value, so the enum
 * values must run 0, 1, 2 and so on without gaps.
 */
using UnityEngine;
using PelbeLor.Library;
using System;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class BoostManager : TMonoSingleton<BoostManager>
{
    List <bool> m_boostList;

    public override void Initialize()
    {
        m_boostList = new List<bool>();
        InitBoost();
    }

    public void InitBoost()
    {
        // Clearing before refilling lets InitBoost reset every flag to false at any time.
        m_boostList.Clear();
        
        foreach(BoostType type in System.Enum.GetValues(typeof(BoostType)))
        {
            m_boostList.Add(false);
        }
    }

    public void SetBoostUse(BoostType bType , bool isUse)
    {
        m_boostList[(int)bType] = isUse;
    }

    public bool GetBoostUse(BoostType bType)
    {
        return m_boostList[(int)bType];
    }

    /// <summary>
    /// Consumes a boost: a set flag is cleared and true is returned, while an unset flag returns
    /// false.
    /// </summary>
    public bool BoostUse(BoostType bType)
    {
        if( m_boostList[(int)bType])
        {
            m_boostList[(int)bType] = false;
            return true;
        }
        return m_boostList[(int)bType];
    }
}
