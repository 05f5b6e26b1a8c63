using PelbeLor.Library.Data;

public class ComboData
{
	public int combo;
	public float increaseValue;
	
	public static ComboData LoadFromPlist(PelbeLor.Library.Data.PList plist)
	{
		return new ComboData{
			combo = (int)plist["combo"],
			increaseValue = (float)plist["increaseValue"]
		};
	}
}
