/*
 * Holds the spawn timing, quantity range and probability settings of one level, read by key from
 * one plist entry.
 */
using PelbeLor.Library.Data;

public class GameLevelData
{
    public float spawnDelay;
    public float spawnInterval;

    public int quantityMin;
    public int quantityMax;

    public int probId;

    public float continuousInterval;
    public float feverQuantity;

    public int spawnConProb;
    public int spawnDirectProb;

    public static GameLevelData LoadFromPlist(PList plist)
    {
        // continuousInterval is read from the key "continousInterval", so the plist must use that
        // spelling.
        return new GameLevelData
        {
            spawnDelay = (float)plist["spawnDelay"], spawnInterval = (float)plist["spawnInterval"],
                quantityMin = (int)plist["quantityMin"], quantityMax = (int)plist["quantityMax"], probId = (int)plist["probId"],
                continuousInterval = (float)plist["continousInterval"], feverQuantity = (float)plist["feverQuantity"],
                spawnConProb = (int)plist["spawnConProb"], spawnDirectProb = (int)plist["spawnDirectProb"]
        };
    }
}
