/*
 * Loads the character table from the "CharactorData" asset under the given path and keeps it in a
 * dictionary keyed by the plist's numeric entry keys. The base class reads the file and then calls
 * the Load override below, so the table is filled before the constructor returns.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class CharacterDataStorage : LogicDataStorageBase
{
    private Dictionary<int, CharacterData> m_characterDataPack;

    public CharacterDataStorage(string path)
    {
        string fileName = "CharactorData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_characterDataPack = new Dictionary<int, CharacterData>();

        foreach(var data in plist)
        {
            int key = int.Parse(data.Key);
            CharacterData value = CharacterData.LoadFromPlist((PList)data.Value);

            m_characterDataPack.Add(key, value);
        }
    }

    public CharacterData GetCharacterData(int key)
    {
        return m_characterDataPack[key];
    }

    public int GetCharacterCount()
    {
        return m_characterDataPack.Count;
    }
}
