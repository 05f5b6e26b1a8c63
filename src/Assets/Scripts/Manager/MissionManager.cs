/*
 * Tracks a mission level from 1 to kMaxLevel and kMissionCount MissionInfo slots, and keeps the
 * level and each slot's clear flag in PlayerPrefs. Initialize creates the slots and calls
 * LoadProperty. LoadProperty reads the level, configures the slots through MissionSetting,
 * reapplies saved clears as skips, then calls LevelUp. LevelUp advances the level when every slot
 * is clear and always saves. The remaining methods query or mark a single slot by index, or all
 * slots at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class MissionManager : TMonoSingleton<MissionManager>
{
    public const int kMissionCount = 3; // 현재 최대 3개까지
    public const int kMaxLevel = 30; // 레벨 최대 30

    private const string m_kMissionLevelString = "missionLevel";
    /// <summary>
    /// One PlayerPrefs key per slot, indexed like m_missionInfo, so its length must match
    /// kMissionCount.
    /// </summary>
    private readonly string[] m_kMissionString = {"mission1", "mission2", "mission3"};

    /// <summary>
    /// Starts at 1 when nothing is saved; LevelUp stops raising it at kMaxLevel.
    /// </summary>
    private int m_missionLevel;

    private MissionInfo[] m_missionInfo;

    #region Override TMonoSingleton
    public override void Initialize()
    {
        m_missionInfo = new MissionInfo[kMissionCount];
        for (int i = 0; i < kMissionCount; i++)
        {
            m_missionInfo[i] = new MissionInfo();
        }

        LoadProperty();
    }
    #endregion

    #region SaveLoad
    public void LoadProperty()
    {
        if (!PlayerPrefs.HasKey(m_kMissionLevelString))
        {
            PlayerPrefs.SetInt(m_kMissionLevelString, 1);

            m_missionLevel = 1;
        }
        else
        {
            // HasKey has already confirmed the key, so the default argument is not used here.
            m_missionLevel = PlayerPrefs.GetInt(m_kMissionLevelString, m_missionLevel);
        }

        // Slots are configured for the loaded level before the saved flags are applied, so the
        // skip marks land on this level's missions.
        MissionSetting();

        int isSkip = 0;
        for (int i = 0; i < kMissionCount; i++)
        {
            if (!PlayerPrefs.HasKey(m_kMissionString[i]))
            {
                // A slot with no saved key gets its current MissionClear stored as 0 or 1.
                PlayerPrefs.SetInt(m_kMissionString[i], Convert.ToInt32(m_missionInfo[i].MissionClear));
            }
            else
            {
                // isSkip is overwritten on each pass; only a stored 1 marks the slot as skipped,
                // and 0 leaves it as Init set it.
                isSkip = PlayerPrefs.GetInt(m_kMissionString[i], isSkip);
                if (isSkip == 1)
                {
                    m_missionInfo[i].MissionSkip();
                }
            }
        }

        // LevelUp also saves, so every load writes the level and flags back.
        LevelUp();
    }

    public void SaveProperty()
    {
        PlayerPrefs.SetInt(m_kMissionLevelString, m_missionLevel);

        for (int i = 0; i < kMissionCount; i++)
        {
            PlayerPrefs.SetInt(m_kMissionString[i], Convert.ToInt32(m_missionInfo[i].MissionClear));
        }
    }
    #endregion

    #region Mission Control
    public void MissionSetting()
    {
        // Each level takes three consecutive mission numbers, counting down. For example, level 2
        // gives missionIndex 6, and the slots receive 6, 5 and 4; level 1 gives 3, 2 and 1.
        int missionIndex = m_missionLevel * kMissionCount;
        int count = 0;
        
        foreach (MissionInfo mission in m_missionInfo)
        {
            mission.Init(missionIndex - count);
            count++;
        }
    }

    public int[] GetMissionSkipCost()
    {
        int[] returnValue = new int[kMissionCount];
        // count only moves on non-null slots; a single null slot makes the whole result null
        // rather than a partly filled array.
        int count = 0;
        foreach (MissionInfo mission in m_missionInfo)
        {
            if (mission != null)
            {
                returnValue[count] = mission.GetMissionCost();
                count++;
            }
            else
            {
                Debug.Log("missionInfo is null check failed");
                return null;
            }
        }

        return returnValue;
    }

    public string[] GetMissionText()
    {
        string[] returnValue = new string[kMissionCount];
        int count = 0;
        foreach (MissionInfo mission in m_missionInfo)
        {
            if (mission != null)
            {
                returnValue[count] = mission.GetMissionText();
                count++;
            }
            else
            {
                Debug.Log("missionInfo is null check failed");
                return null;
            }
        }

        return returnValue;
    }

    public string GetMissionText(int index)
    {
        // Has no null or range check; an index outside 0 to kMissionCount - 1 throws.
        return m_missionInfo[index].GetMissionText();
    }
    #endregion

    #region Mission Clear Method
    public bool IsMissionClear(int index)
    {
        if (m_missionInfo[index] != null)
        {
            return m_missionInfo[index].MissionClear;
        }
        else
        {
            Debug.Log("missionInfo is null check failed index = " + index);
            return false;
        }
    }

    public bool IsMissionAllClear()
    {
        // A slot that is not clear sets false, but the loop keeps going, so a later null slot
        // still returns false through the null branch.
        bool returnValue = true;
        foreach (MissionInfo mission in m_missionInfo)
        {
            if (mission != null)
            {
                if (!mission.MissionClear)
                {
                    returnValue = false;
                }
            }
            else
            {
                Debug.Log("missionInfo is null check failed");
                return false;
            }
        }
        
        return returnValue;
    }

    public void LevelUp()
    {
        // At kMaxLevel the level and missions stay as they are, even when all are clear; the state
        // is still saved below.
        if (IsMissionAllClear() && m_missionLevel != kMaxLevel)
        {
            m_missionLevel++;
            TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxLevelUp);
            MissionSetting();
        }
        else
        {
            Debug.Log("Mission is not all clear");
        }

        // Runs on both branches, so new missions and their clear flags are stored right after a
        // level-up.
        SaveProperty();
    }
    #endregion

    public int GetMissionLevel()
    {
        return m_missionLevel;
    }
    
    public void MissionSkip(int index)
    {
        if (m_missionInfo[index] != null)
        {
            m_missionInfo[index].MissionSkip();
        }
        else
        {
            Debug.Log("missionInfo is null check failed index = " + index);
            return;
        }
    }

    public Sprite GetSprite(int index)
    {
        if (m_missionInfo[index] != null)
        {
            // The sprite path is "Mission/" plus the name of the mission type; a null slot falls
            // back to "Mission/default".
            return ResourceManager.Instance.Load<Sprite>("Mission/" + m_missionInfo[index].GetMissionType().ToString());
        }
        else
        {
            return ResourceManager.Instance.Load<Sprite>("Mission/default");
        }
    }
    
    public bool GetClear(int index)
    {
        return m_missionInfo[index].GetMissionClear();
    }
    
    /// <summary>
    /// Compares each slot's GetMissionClear with its ClearCheck result and checks every slot
    /// without stopping early. It returns true if any slot disagrees.
    /// </summary>
    public bool CheckClearChange()
    {
        bool isChange = false;
        for (int i = 0; i < kMissionCount; i++)
        {
            if (m_missionInfo[i].GetMissionClear() != m_missionInfo[i].ClearCheck())
            {
                isChange = true;
            }
        }
        return isChange;
    }
}
