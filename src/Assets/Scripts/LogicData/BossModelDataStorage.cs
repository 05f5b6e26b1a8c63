/*
 * Loads the boss model table into the public BossModelDataPack dictionary, keyed by the integer
 * parsed from each plist key, with values built by BossModelData.LoadFromPlist. A reload replaces
 * the dictionary, and duplicate or non-numeric keys throw.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class BossModelDataStorage : LogicDataStorageBase 
{
	public Dictionary<int, BossModelData> BossModelDataPack;

	public BossModelDataStorage( string path )
	{
        string location = "BossModelData";
        Load(path + location);
	}

    public override void Load(PList plist)
    {
        BossModelDataPack = new Dictionary<int, BossModelData>();

        foreach (KeyValuePair<string, object> pair in plist)
        {
            int id = int.Parse(pair.Key);
            BossModelData bossModelData = BossModelData.LoadFromPlist((PList)pair.Value);
            BossModelDataPack.Add(id, bossModelData);
        }
    }
}
