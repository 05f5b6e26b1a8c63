/*
 * Loads the boss table into a dictionary keyed by integer id and answers per-boss lookups, some of
 * them randomized. The constructor appends "BossData" to the given path and passes it to the
 * inherited Load. The PList overload turns each entry into a BossData through
 * BossData.LoadFromPlist. The getters index the dictionary directly, so an unknown key throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelbeLor.Library.Data;

public class BossDataStorage : LogicDataStorageBase
{
	private Dictionary<int, BossData> m_bossDataPack;

	public BossDataStorage( string path )
	{
        string location = "BossData";
        Load(path + location);
	}

    public override void Load(PList plist)
    {
        // Replaces the dictionary rather than merging into it, so a reload discards earlier
        // entries.
        m_bossDataPack = new Dictionary<int, BossData>();

        foreach (KeyValuePair<string, object> pair in plist)
        {
            // Keys must be decimal integer strings, or int.Parse throws. Add throws if two keys
            // parse to the same id, e.g. "7" and "07".
            int id = int.Parse(pair.Key);
            BossData bossData = BossData.LoadFromPlist((PList)pair.Value);
            m_bossDataPack.Add(id, bossData);
        }
    }

    public BossData GetBossData( int key )
    {
        return m_bossDataPack[key];
    }

    public int GetBossCount()
    {
        return m_bossDataPack.Count;
    }

    public float GetPointTime( int key )
    {
        float[] pointTimeArray = m_bossDataPack[key].pointTime;
        // Picks one entry uniformly. The integer Random.Range excludes its upper bound, so indices
        // run 0 to Length-1, and the array must not be empty.
        int selectArrayIndex = UnityEngine.Random.Range(0, pointTimeArray.Length);
        return pointTimeArray[selectArrayIndex];
    }

    public int GetPointCount( int key )
    {
        int minPoint = m_bossDataPack[key].pointCount[ 0 ];
        // The +1 makes the max inclusive because the integer Random.Range excludes its upper
        // bound, so pointCount {3, 5, ...} yields 3, 4 or 5.
        int maxPoint = m_bossDataPack[key].pointCount[ 1 ] + 1;
        return UnityEngine.Random.Range(minPoint, maxPoint);
    }

    public int GetRedPointCount( int key )
    {
        // Returns the third element as is, so pointCount needs at least three entries.
        return m_bossDataPack[key].pointCount[ 2 ];
    }
}


/// <summary>
/// Per-boss tuning values read from one plist dictionary; the fields are public and are filled by
/// LoadFromPlist.
/// </summary>
public class BossData
{
	public int bossHP;
	public int addScore;
	public float avoidTime;
	public float addTime;
	public float appearTime;
	public float attackMotionTime;
	public float winTime;
	public float loseTime;
	public float hitTime;
	public float defenceTime;
	public float pointHitTime;
	public float pointAvailable;
	public int[] punch;
	public int[] pointCount;
	public List<KeyValuePair<int, int>> bossModel;
	public float[] pointTime;
	public float[] attackPeriod;
	public float bonusScoreConstant; 
	public float attackPower;
    public int bossBaseTime;
    public int bossBestTime;

    /// <summary>
    /// Every key is required and read by a direct unboxing cast. A missing key throws, and so does
    /// a value boxed as another type: ints must be boxed int and floats boxed float.
    /// </summary>
    public static BossData LoadFromPlist(PList plist)
    {
        BossData boss = new BossData();
        
        boss.bossHP = (int)plist["bossHP"];
        boss.addScore = (int)plist["addScore"];
        boss.avoidTime = (float)plist["avoidTime"];
        boss.addTime = (float)plist["addTime"];
        boss.appearTime = (float)plist["appearTime"];
        boss.attackMotionTime = (float)plist["attackMotionTime"];
        boss.winTime = (float)plist["winTime"];
        boss.loseTime = (float)plist["loseTime"];
        boss.hitTime = (float)plist["hitTime"];
        boss.defenceTime = (float)plist["defenceTime"];
        boss.pointHitTime = (float)plist["pointHitTime"];
        boss.pointAvailable = (float)plist["pointAvailable"];
        boss.attackPower = (float)plist["attackPower"];
        boss.bossBaseTime = (int)plist["bossBaseTime"];
        boss.bossBestTime = (int)plist["bossBestTime"];
        
        boss.bossModel = new List<KeyValuePair<int, int>>();
        List<object> modelList = (List<object>)plist["bossModel"];
        List<object> modelProbList = (List<object>)plist["bossProb"];
        // Pairs each model id with the bossProb entry at the same index. bossProb needs at least
        // as many entries as bossModel, and any extra entries are ignored.
        for (int i = 0; i < modelList.Count; i++)
        {
            boss.bossModel.Add(new KeyValuePair<int, int>((int)modelList[i], (int)modelProbList[i]));
        }
        
        // The copies keep the plist lists' length and order; GetPointCount and GetRedPointCount
        // read indices 0 to 2 of pointCount.
        List<object> pointCountVec = (List<object>)plist["pointCount"];
        boss.pointCount = new int[pointCountVec.Count];
        for (int i = 0; i < boss.pointCount.Length; i++)
        {
            boss.pointCount[i] = (int)pointCountVec[i];
        }
        
        List<object> punchCountVec = (List<object>)plist["punch"];
        boss.punch = new int[punchCountVec.Count];
        for (int i = 0; i < boss.punch.Length; i++)
        {
            boss.punch[i] = (int)punchCountVec[i];
        }
        
        List<object> pointTimeVec = (List<object>)plist["pointTime"];
        boss.pointTime = new float[pointTimeVec.Count];
        for (int i = 0; i < boss.pointTime.Length; i++)
        {
            boss.pointTime[i] = (float)pointTimeVec[i];
        }
        
        List<object> attackPeriodVec = (List<object>)plist["attackPeriod"];
        boss.attackPeriod = new float[attackPeriodVec.Count];
        for (int i = 0; i < boss.attackPeriod.Length; i++)
        {
            boss.attackPeriod[i] = (float)attackPeriodVec[i];
        }
        
        boss.bonusScoreConstant = (float)plist["bonusScoreConstant"];
        
        return boss;
    }
}
