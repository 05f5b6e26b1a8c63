/*
 * Reads the spawn probability table. Each numbered entry holds SpawnType names mapped to integer
 * values, and these are stored as a list of pairs in the order the inner plist yields them, under
 * that entry's integer key.
 */
using System;
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class SpawnProbDataStorage : LogicDataStorageBase
{
    private Dictionary<int, List<KeyValuePair<SpawnType, int>>> m_spawnProbData;

    public SpawnProbDataStorage(string path)
    {
        string fileName = "SpawnProbData";

        Load(path + fileName);
    }

    public Dictionary<int, List<KeyValuePair<SpawnType, int>>> SpawnProbData
    {
        get
        {
            return m_spawnProbData;
        }
    }

    public override void Load(PList plist)
    {
        m_spawnProbData = new Dictionary<int, List<KeyValuePair<SpawnType, int>>>();

        foreach (var data in plist)
        {
            int key = int.Parse(data.Key);
            var value = new List<KeyValuePair<SpawnType, int>>();

            foreach (var item in (PList)data.Value)
            {
                // Each inner key must spell a SpawnType member exactly, or Enum.Parse throws
                // ArgumentException.
                value.Add(new KeyValuePair<SpawnType, int>((SpawnType)Enum.Parse(typeof(SpawnType), item.Key), (int)item.Value));
            }

            m_spawnProbData.Add(key, value);
        }
    }
}
