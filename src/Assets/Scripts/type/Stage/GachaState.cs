/// <summary>
/// Numbers gacha states: kInvalid 0, then kTap 1, kGetItem 2, kBingo 3.
/// </summary>
public enum GachaState
{
	kInvalid = 0,
	kTap,
	kGetItem,
	kBingo,
}
