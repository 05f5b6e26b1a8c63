/*
 * Loads the mission table from "MissionData" into a dictionary keyed by integer entry keys;
 * MissionInfo.Init looks missions up here by id.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class MissionDataStorage : LogicDataStorageBase
{
    Dictionary<int, MissionData> m_MissionDataPack;
    const int m_kMissionDataCount = 3;

    public MissionDataStorage(string path)
    {
        string fileName = "MissionData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_MissionDataPack = new Dictionary<int, MissionData>();

        foreach(var data in plist)
        {
            int key = int.Parse(data.Key);
            MissionData value = MissionData.LoadFromPlist((PList)data.Value);

            m_MissionDataPack.Add(key, value);
        }
    }

    /// <summary>
    /// A missing id throws KeyNotFoundException, and MissionInfo.Init passes that exception on.
    /// </summary>
    public MissionData GetMissionData(int key)
    {
        return m_MissionDataPack[key];
    }
}
