/*
 * Reads a combo count and its increaseValue from one plist entry.
 */
using PelbeLor.Library.Data;

public class ComboData
{
	public int combo;
	public float increaseValue;
	
	public static ComboData LoadFromPlist(PList plist)
	{
		return new ComboData{
			combo = (int)plist["combo"],
			increaseValue = (float)plist["increaseValue"]
		};
	}
}
