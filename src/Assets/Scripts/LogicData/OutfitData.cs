/*
 * Maps one outfit entry of a plist to an OutfitData, keeping the effect, unlock and price fields
 * as they are read.
 */
using PelbeLor.Library.Data;

public class OutfitData
{
    public string name;
    public string description;
    public ItemEffectType effectType;
    public float effectValue;
    public int unlockLevel;
    public int inGameMoneyPrice;
    public float cashPrice;
    public string unlockCondition;

    public static OutfitData LoadFromPlist(PList plist)
    {
        // effectType is a plain cast of the stored integer, so a value outside ItemEffectType's
        // members passes through unchanged.
        return new OutfitData
        {
            name = (string)plist["name"],
            description = (string)plist["description"],
            effectType = (ItemEffectType)((int)plist["effectType"]),
            effectValue = (float)plist["effectValue"],
            unlockLevel = (int)plist["unlockLevel"],
            inGameMoneyPrice = (int)plist["inGameMoneyPrice"],
            cashPrice = (float)plist["cashPrice"],
            unlockCondition = (string)plist["unlockCondition"]
        };
    }
}
