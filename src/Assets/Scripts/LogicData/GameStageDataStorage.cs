/*
 * Loads the stage table from "GameStageData" into a dictionary keyed by integer entry keys.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class GameStageDataStorage : LogicDataStorageBase
{
    Dictionary<int, GameStageData> m_gameStageDataPack;

    public GameStageDataStorage(string path)
    {
        string fileName = "GameStageData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_gameStageDataPack = new Dictionary<int, GameStageData>();

        foreach(var data in plist)
        {
            int key = int.Parse(data.Key);
            GameStageData value = GameStageData.LoadFromPlist((PList)data.Value);

            m_gameStageDataPack.Add(key, value);
        }
    }
    public GameStageData GetStageData(int key)
    {
        return m_gameStageDataPack[key];
    }
    /// <summary>
    /// Returns the number of stages loaded; with keys 1 to N, this is also the last valid key for
    /// GetStageData.
    /// </summary>
    public int GetMaxStage()
    {
        return m_gameStageDataPack.Count;
    }
}
