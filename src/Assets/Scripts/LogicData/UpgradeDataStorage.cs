using System.Collections.Generic;
using PelbeLor.Library.Data;

public class UpgradeDataStorage : LogicDataStorageBase
{
	private Dictionary<int, UpgradeData> m_comboDataPack;
	
	public UpgradeDataStorage(string path)
	{
		string fileName = "UpgradeData";
		
		Load(path + fileName);
	}
	
	public override void Load(PList plist)
	{
		m_comboDataPack = new Dictionary<int, UpgradeData>();
		
		foreach(var data in plist)
		{
			int key = int.Parse(data.Key);
			UpgradeData value = UpgradeData.LoadFromPlist((PList)data.Value);
			
			m_comboDataPack.Add(key, value);
		}
	}
	
	public UpgradeData GetUpgradeData (int key)
	{
		return m_comboDataPack[key];
	}
	
	public int GetMaxStage()
	{
		return m_comboDataPack.Count;
	}
}
