/*
 * Loads per-level spawn settings from "GameLevelData" into a dictionary keyed by integer entry
 * keys.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class GameLevelDataStorage : LogicDataStorageBase
{
    Dictionary<int, GameLevelData> m_gameLevelDataPack;

    public GameLevelDataStorage(string path)
    {
        string fileName = "GameLevelData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_gameLevelDataPack = new Dictionary<int, GameLevelData>();

        foreach(var data in plist)
        {
            int key = int.Parse(data.Key);
            GameLevelData value = GameLevelData.LoadFromPlist((PList)data.Value);

            m_gameLevelDataPack.Add(key, value);
        }
    }

    public GameLevelData GetDataPerLevel(int key)
    {
        return m_gameLevelDataPack[key];
    }

    /// <summary>
    /// Counts the entries rather than finding the largest key. With keys 1, 2 and 3 it returns 3;
    /// with keys 0 to 2 it also returns 3, although key 3 is absent.
    /// </summary>
    public int GetMaxLevel()
    {
        return m_gameLevelDataPack.Count;
    }
}
