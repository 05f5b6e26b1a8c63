using System.IO;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

public class GameClassTests
{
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
