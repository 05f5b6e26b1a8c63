/*
 * Reads a purchase entry's name and integer value from one plist entry.
 */
using PelbeLor.Library.Data;

public class PurchaseData
{
    public int value;
    public string name;

    public static PurchaseData LoadFromPlist(PList plist)
    {
        return new PurchaseData { name = (string)plist["name"], value = (int)plist["value"] };
    }
};
