using System.IO;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

// a thrown enemy that needs no round: counts its Initialize calls
public class PoolEnemy : EnemyBase
{
    public int Type, inits;
    public override SpawnType GetSpawnType() { return (SpawnType)Type; }
    public override void Initialize() { inits++; }
}

public class GameClassTests
{
    [Fact]
    public void Spawner_ReusesAFishThatFellOffScreen()
    {
        string res = Engine.ResourcesPath;
        Engine.ResourcesPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            string[] fish = { "Salmon00", "Salmon01", "Salmon02", "Salmon03", "Salmon04", "GoldSalmon", "Turtle", "CatFusg", "Unagi", "Bomb", "Bottle" };
            for (int i = 0; i < fish.Length; i++) Write(fish[i], $".: Rigidbody2D PoolEnemy(Type={i + 1})\nNomal:\nBody/Box: BoxCollider2D");
            Write("Boss/BossBase", ".: Boss\nhit:\nSurprise/fx_surprise: Animator\nattackMiss/fx_attackmiss_boss: Animator\n" +
                "attackLeft/fx_attack_boss: Animator(a 1)\nattackRight/fx_attack_boss: Animator(a 1)");
            Write("NewBackground", "Tree/Left/00:\nTree/Left/01/Leaf: SpriteRenderer\nTree/Left/03:\nTree/Left/04:\nTree/Left/05/Leaf: SpriteRenderer");
            Engine.Reset();
            new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            Object.Instantiate(Resources.Load<GameObject>("NewBackground")).name = "NewBackground";
            TMonoSingleton<ResourceManager>.Create();
            var spawner = new GameObject("Spawner").AddComponent<Spawner>();
            spawner.Load(() => { });

            var first = spawner.Spawn(SpawnType.kRed, 2);
            Assert.NotSame(first[0], first[1]);
            first[0].gameObject.SetActive(false);   // GameWorld.RemoveSpawnObject
            var again = spawner.Spawn(SpawnType.kRed, 1)[0];
            Assert.Same(first[0], again);
            Assert.True(again.gameObject.activeSelf);
            Assert.Equal(2, ((PoolEnemy)again).inits);
            Assert.Empty(Engine.Errors);
        }
        finally { Directory.Delete(Engine.ResourcesPath, true); Engine.ResourcesPath = res; }
    }

    static void Write(string path, string description)
    {
        path = Path.Combine(Engine.ResourcesPath, path + ".prefab");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, description);
    }

    [Fact]
    public void NoAdsBought_NoInterstitialShows_AlsoAfterRestart()
    {
        string data = Engine.DataPath;
        Engine.DataPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Engine.Reset();
            var ads = TMonoSingleton<DRABEROAdManager>.Create();
            ads.ShowIronSourceInterstisial(true);
            Assert.Equal(1, ads.InterstitialCount);
            ads.ActivateNoAds();
            ads.ShowIronSourceInterstisial(false);
            Assert.Equal(1, ads.InterstitialCount);

            Engine.Reset();
            ads = TMonoSingleton<DRABEROAdManager>.Create();
            Assert.True(ads.CheckNoAds());
            ads.ShowIronSourceInterstisial(true);
            Assert.Equal(0, ads.InterstitialCount);
        }
        finally { Directory.Delete(Engine.DataPath, true); Engine.DataPath = data; }
    }
}
