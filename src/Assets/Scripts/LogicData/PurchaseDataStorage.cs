/*
 * Loads the purchase table from "purchaseData"; the lowercase first letter is part of the asset
 * name requested from ResourceManager.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class PurchaseDataStorage : LogicDataStorageBase
{
    private Dictionary<int, PurchaseData> m_PurchaseDataPack;

    public PurchaseDataStorage(string path)
    {
        string fileName = "purchaseData";

        Load(path + fileName);
    }

    public override void Load(PList plist)
    {
        m_PurchaseDataPack = new Dictionary<int, PurchaseData>();

        foreach (var data in plist)
        {
            int key = int.Parse(data.Key);
            PurchaseData value = PurchaseData.LoadFromPlist((PList)data.Value);

            m_PurchaseDataPack.Add(key, value);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when no entry has the given key.
    /// </summary>
    public PurchaseData GetPurchaseData(int key)
    {
        return m_PurchaseDataPack[key];
    }
}
