/*
 * Holds one stage's boss trigger count and its level and boss id lists, copied from the plist
 * arrays into new int lists.
 */
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class GameStageData
{
    public int bossSpawnFishCount;
    public List<int> levelSet;
    public List<int> bossSet;

    public static GameStageData LoadFromPlist(PList plist)
    {
        GameStageData data = new GameStageData();
        data.bossSpawnFishCount = (int)plist["bossSpawnFishCount"];

        data.levelSet = new List<int>();
        // The foreach unboxes each element to int, so an element that is not a boxed int throws
        // InvalidCastException.
        foreach(int id in (List<object>)plist["levelSet"])
        {
            data.levelSet.Add(id);
        }

        data.bossSet = new List<int>();
        foreach(int id in (List<object>)plist["bossSet"])
        {
            data.bossSet.Add(id);
        }

        return data;
    }
}
