/*
 * Reads one upgrade step's score, stamina and attack values and its integer price from a plist
 * entry.
 */
using PelbeLor.Library.Data;

public class UpgradeData
{
	public float scoreBonus;
	public float staminaBonus;
	public float attackDamage;
	public int price;
	
	public static UpgradeData LoadFromPlist(PList plist)
	{
		return new UpgradeData{
			scoreBonus = (float)plist["scoreBonus"],
			staminaBonus = (float)plist["staminaBonus"],
			attackDamage = (float)plist["attackDamage"],
			price = (int)plist["price"]
		};
	}
}
