/*
 * Loads the upgrade table from "UpgradeData" into a dictionary keyed by integer entry keys.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class UpgradeDataStorage : LogicDataStorageBase
{
	private Dictionary<int, UpgradeData> m_upgradeDataPack;
	
	public UpgradeDataStorage(string path)
	{
		string fileName = "UpgradeData";
		
		Load(path + fileName);
	}
	
	public override void Load(PList plist)
	{
		m_upgradeDataPack = new Dictionary<int, UpgradeData>();
		
		foreach(var data in plist)
		{
			int key = int.Parse(data.Key);
			UpgradeData value = UpgradeData.LoadFromPlist((PList)data.Value);
			
			m_upgradeDataPack.Add(key, value);
		}
	}
	
	public UpgradeData GetUpgradeData (int key)
	{
		return m_upgradeDataPack[key];
	}
	
	/// <summary>
	/// Returns how many upgrade entries exist, which is also the highest key only when the keys run
	/// from 1 to N.
	/// </summary>
	public int GetMaxStage()
	{
		return m_upgradeDataPack.Count;
	}
}
