/*
 * Loads the outfit table from "OutfitData" into OutfitDataPack. This is a public field that
 * callers read directly, and each Load call replaces it with a new dictionary.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class OutfitDataStorage : LogicDataStorageBase
{
    public Dictionary<int, OutfitData> OutfitDataPack;

    public OutfitDataStorage(string path)
    {
        string fileName = "OutfitData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        OutfitDataPack = new Dictionary<int, OutfitData>();

        foreach (var data in plist)
        {
            int key = int.Parse(data.Key);
            OutfitData value = OutfitData.LoadFromPlist((PList)data.Value);

            OutfitDataPack.Add(key, value);
        }
    }
}
