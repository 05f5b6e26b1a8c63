/*
 * Maps one costume entry of a plist to a CostumeData, copying names, text, prices and probability
 * as they are read.
 */
using PelbeLor.Library.Data;

public class CostumeData
{
    public string itemFileName;
    public string trailRendererName;
    public string description;
    public ItemEffectType effectType;
    public float effectValue;
    public int inGameMoneyPrice;
    public float cashPrice;
    public float itemProbability;

    public static CostumeData LoadFromPlist(PList plist)
    {
        // effectType is a plain cast of the stored integer, so a number with no matching
        // ItemEffectType member is kept as it is.
        return new CostumeData
        {
            itemFileName = (string)plist["itemFileName"],
            trailRendererName = (string)plist["trailRendererName"],
            description = (string)plist["description"],
            effectType = (ItemEffectType)((int)plist["effectType"]),
            effectValue = (float)plist["effectValue"],
            inGameMoneyPrice = (int)plist["inGameMoneyPrice"],
            cashPrice = (float)plist["cashPrice"],
            itemProbability = (float)plist["itemProbability"]
        };
    }
}
