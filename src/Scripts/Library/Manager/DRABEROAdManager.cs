using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library
{
    /// <summary>
    /// 광고 매니저. 광고 네트워크(IronSource, AdMob)는 없으므로 전면 광고와 배너는 보인 것으로 기록만 하고,
    /// 보상형 동영상은 다 본 것으로 알린다. 광고 제거를 사면 전면 광고와 배너는 나오지 않는다.
    /// </summary>
    public class DRABEROAdManager : TMonoSingleton<DRABEROAdManager>
    {
        /// <summary>
        /// Only the key's presence counts, so any stored value turns ads off.
        /// </summary>
        private const string m_kNoAdsKey = "NoAds"; // 광고 제거 구매시 저장

        // 보인 전면 광고 수와 배너 상태
        public int InterstitialCount { get; private set; }
        public bool IsBannerShown { get; private set; }

        #region 광고 제거
        public bool CheckNoAds()
        {
            return PlayerPrefs.HasKey(m_kNoAdsKey);
        }

        public void ActivateNoAds()
        {
            PlayerPrefs.SetInt(m_kNoAdsKey, 1);
            // Buying ad removal also hides a banner that is already shown.
            HideAdMobMiddleBanner();
        }
        #endregion

        #region IronSource
        public void InitIronSource()
        {
        }

        // isLobby : 로비(상점, 의상 화면)에서 부르면 true, 결과 화면에서 부르면 false
        public void ShowIronSourceInterstitial(bool isLobby)
        {
            if (CheckNoAds())
            {
                return;
            }

            // This counts only interstitials that were not suppressed by ad removal.
            ++InterstitialCount;
            Debug.Log("Interstitial shown (lobby : " + isLobby + ")");
        }

        public void ShowIronSourceRewardVideo(System.Action<bool> callback)
        {
            Debug.Log("Reward video watched");
            // The callback always gets true, even with ad removal. It must not be null.
            callback(true);
        }
        #endregion

        #region AdMob
        public void InitAdMob()
        {
        }

        public void ShowAdMobMiddleBanner(GoogleMobileAds.Api.AdPosition position)
        {
            if (CheckNoAds())
            {
                return;
            }

            // The banner flag stays false whenever ad removal is set.
            IsBannerShown = true;
            Debug.Log("Banner shown at " + position);
        }

        public void HideAdMobMiddleBanner()
        {
            IsBannerShown = false;
        }
        #endregion
    }
}
