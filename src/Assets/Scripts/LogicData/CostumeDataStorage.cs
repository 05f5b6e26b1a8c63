/*
 * Loads the costume table from "CostumeData" and exposes the whole dictionary through
 * CostumeDataPack. Callers get the same dictionary object the storage holds, so a change made by
 * one caller is seen by every other reader.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class CostumeDataStorage : LogicDataStorageBase
{
    Dictionary<int, CostumeData> m_costumeDataPack;
    public Dictionary<int, CostumeData> CostumeDataPack
    {
        get
        {
            return m_costumeDataPack;
        }
    }

    public CostumeDataStorage(string path)
    {
        string fileName = "CostumeData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_costumeDataPack = new Dictionary<int, CostumeData>();

        foreach (var data in plist)
        {
            // A non-numeric entry key makes int.Parse throw FormatException, and a repeated key
            // makes Add throw ArgumentException.
            int key = int.Parse(data.Key);
            CostumeData value = CostumeData.LoadFromPlist((PList)data.Value);

            m_costumeDataPack.Add(key, value);
        }
    }
}
