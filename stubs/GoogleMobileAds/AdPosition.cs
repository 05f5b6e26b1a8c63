// Stand-in for Google Mobile Ads' AdPosition (only passed to the game's DRABEROAdManager).
namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom = 1 }
}
