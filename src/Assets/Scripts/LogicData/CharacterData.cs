/*
 * Maps one plist entry to a CharacterData; characterPower is read from the "attack" key, not from
 * a key of its own name.
 */
using PelbeLor.Library.Data;

public class CharacterData
{
    public int characterHP;
    public int characterPower;
    public float surpriseTime;

    public static CharacterData LoadFromPlist(PList plist)
    {
        return new CharacterData { characterHP = (int)plist["characterHP"], characterPower = (int)plist["attack"],
            surpriseTime = (float)plist["surpriseTime"] };
    }
}
