using System.IO;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

public class GameClassTests
{
    [Fact]
    public void Spawner_ReusesAFishThatFellOffScreen()
    {
        using var game = new Game().ToMenu();
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 5");   // the slice tutorial holds two red salmon, nothing else is thrown
        var world = GameManager.Instance.gameWorld;
        var third = world.Spawn(SpawnType.kRed)[0];
        game.Until(() => !third.gameObject.activeSelf, 5);   // it fell off screen: GameWorld.RemoveSpawnObject
        Assert.Same(third, world.Spawn(SpawnType.kRed)[0]);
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
