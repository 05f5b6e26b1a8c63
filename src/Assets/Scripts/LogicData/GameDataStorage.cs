/*
 * Loads the "GameData" asset into a dictionary of GameData keyed by integer entry keys.
 * GetGameData throws KeyNotFoundException for a key the file lacks.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class GameDataStorage : LogicDataStorageBase
{
	
	private Dictionary<int, GameData> m_gameDataPack;
    public GameDataStorage(string path)
    {
        string fileName = "GameData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
		m_gameDataPack = new Dictionary<int, GameData>();
		
		foreach(var data in plist)
		{
			int key = int.Parse(data.Key);
			GameData value = GameData.LoadFromPlist((PList)data.Value);
			
			m_gameDataPack.Add(key, value);
		}
    }

    public GameData GetGameData (int key)
    {
        return m_gameDataPack[key];
    }
}
