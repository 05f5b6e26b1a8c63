/*
 * Tracks one mission's completion during play. Init fetches the mission's data from DataManager
 * and clears the flag. ClearCheck compares the game world's counter for the mission type against
 * the target. The flag only moves from false to true, through ClearCheck or MissionSkip, until
 * Init runs again, and Init must come before any other call.
 */
using PelbeLor.Library.Unity;

public class MissionInfo
{
    private MissionData m_missionData;
    private bool m_missionClear;
    public bool MissionClear
    {
        get
        {
            return m_missionClear;
        }
    }

    public MissionInfo()
    {
    }

    public void Init(int missionId)
    {
        m_missionClear = false;
        m_missionData = TMonoSingleton<DataManager>.Instance.missionDataStorage.GetMissionData(missionId);
    }

    public bool ClearCheck()
    {
        // If the counter has no entry for this mission type, the flag is returned unchanged.
        if (TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict.ContainsKey(m_missionData.missionType))
        {
            // A target of 0 clears only while the counter is exactly 0. Any other target clears
            // once the counter reaches it; for example, 7 against a target of 5 clears.
            if (m_missionData.value == 0)
            {
                if (TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[m_missionData.missionType] == 0)
                {
                    m_missionClear = true;
                }

                return m_missionClear;
            }

            if (TMonoSingleton<GameManager>.Instance.gameWorld.MissionCountDict[m_missionData.missionType] >= m_missionData.value)
            {
                m_missionClear = true;
            }
        }

        return m_missionClear;
    }

    public bool GetMissionClear()
    {
        return m_missionClear;
    }

    public string GetMissionText()
    {
        return m_missionData.text;
    }

    public MissionType GetMissionType()
    {
        return m_missionData.missionType;
    }

    public int GetMissionCost()
    {
        return m_missionData.completeCost;
    }

    public void MissionSkip()
    {
        m_missionClear = true;
    }
}
