using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

/// <summary>
/// 프리팹 "Prefabs/GameScene/Spawner". 물고기(적)를 종류별로 만들어 두고 쓰지 않는 것(화면 밖으로 떨어져 꺼진 것)을 다시 던진다.
/// 보스는 하나를 만들어 두고 스테이지마다 모델을 바꾼다.
/// </summary>
public class Spawner : MonoBehaviour, IPreloadable
{
    // GameWorld.Load 에서 미리 읽어 둔 프리팹
    static readonly string[] m_kEnemyPrefabList =
    {
        "Salmon00", "Salmon01", "Salmon02", "Salmon03", "Salmon04", "GoldSalmon", "Turtle", "CatFusg", "Unagi", "Bomb", "Bottle",
    };
    const string m_kBossPrefab = "Boss/BossBase";
    const int m_kPoolCount = 3;

    Dictionary<SpawnType, ObjectPool<EnemyBase>> m_enemyPoolDict;
    Boss m_boss;

    public void Load(Action callback)
    {
        m_enemyPoolDict = new Dictionary<SpawnType, ObjectPool<EnemyBase>>();
        foreach (string path in m_kEnemyPrefabList)
        {
            GameObject prefab = TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(path);
            // Pools are keyed by each prefab's spawn type, so two prefabs with the same type make
            // Add throw. createEnemy leaves new objects inactive, and initializeEnemy activates
            // and resets them.
            m_enemyPoolDict.Add(prefab.GetComponent<EnemyBase>().GetSpawnType(), new ObjectPool<EnemyBase>(m_kPoolCount, () => createEnemy(prefab), initializeEnemy));
        }

        // 보스의 등장 연출은 FirstInit 때의 자리와 크기에서 끝난다
        GameObject boss = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kBossPrefab));
        boss.transform.SetParent(transform);
        m_boss = boss.GetComponent<Boss>();
        // The boss is built once and stays hidden until SpawnBoss.
        m_boss.FirstInit();
        boss.SetActive(false);

        // Called synchronously once every pool and the boss exist.
        callback();
    }

    public List<EnemyBase> Spawn(SpawnType type, int count)
    {
        List<EnemyBase> spawnList = new List<EnemyBase>();
        for (int i = 0; i < count; i++)
        {
            // Throws if no loaded prefab has this type.
            spawnList.Add(m_enemyPoolDict[type].PopObject());
        }
        return spawnList;
    }

    public void SetModelBoss(int modelId)
    {
        m_boss.SetModel(modelId);
    }

    // 모델은 SetModelBoss 로 이미 정해져 있다
    public Boss SpawnBoss(int modelId)
    {
        // Activated before Initialize so the appear state starts on an active object.
        m_boss.gameObject.SetActive(true);
        m_boss.Initialize();
        return m_boss;
    }

    EnemyBase createEnemy(GameObject prefab)
    {
        GameObject enemy = Instantiate(prefab);
        enemy.transform.SetParent(transform);
        enemy.SetActive(false);
        return enemy.GetComponent<EnemyBase>();
    }

    void initializeEnemy(EnemyBase enemy)
    {
        enemy.gameObject.SetActive(true);
        enemy.Initialize();
    }
}
