/*
 * Loads the combo table from "ComboData" into a dictionary keyed by integer entry keys.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class ComboDataStorage : LogicDataStorageBase
{
	private Dictionary<int, ComboData> m_comboDataPack;
	
	public ComboDataStorage(string path)
	{
		string fileName = "ComboData";
		
		Load(path + fileName);
	}
	
	public override void Load(PList plist)
	{
		m_comboDataPack = new Dictionary<int, ComboData>();
		
		foreach(var data in plist)
		{
			int key = int.Parse(data.Key);
			ComboData value = ComboData.LoadFromPlist((PList)data.Value);
			
			m_comboDataPack.Add(key, value);
		}
	}
	
	public ComboData GetComboData (int key)
	{
		return m_comboDataPack[key];
	}
	
	/// <summary>
	/// Returns the entry count, which equals the highest key only when the keys run from 1 upward
	/// without gaps.
	/// </summary>
	public int GetMaxStage()
	{
		return m_comboDataPack.Count;
	}
}
