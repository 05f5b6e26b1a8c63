using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

/// <summary>
/// 씬 오브젝트 "Initializer". 로딩이 끝나면 LoadingScene이 StartInit을 부른다.
/// 다른 곳에서 만들지 않는 매니저(게임 서비스, 인앱 결제, 푸시)를 만들고 아이디를 등록한다.
/// 아이디는 구글, iOS 모두 유니티 아이디와 같다 (high_scores 리더보드만 따로).
/// </summary>
public class Initializer : MonoBehaviour
{
    // GameManager.UpdateGameService 가 보고하는 업적과 리더보드
    static readonly string[] m_kAchievementIds =
    {
        "salmon_catcher", "salmon_hunter", "salmon_slayer", "lucky_day", "healthy_food", "slow_time",
        "double_point", "garbage_man", "bomb_squad", "revenger", "big_bear", "coin_collector",
        "we_bears", "item_collector", "magnificent_seven", "master_fisher", "cook",
    };
    /// <summary>
    /// Only high_scores gets a separate platform ID. Every other ID is the same on all stores.
    /// </summary>
    static readonly string[] m_kLeaderBoardIds = { "high_scores", "sliced_fishes" };
    // high_scores 의 플랫폼 아이디: UIFriendScore 가 친구 점수를 이 아이디로 읽는다
    const string m_kHighScoresPlatformId = "YOUR_LEADERBOARD_ID";

    // UIPurchase 의 DRABEROPurchaseManager 상품
    const string m_kNoAdsProductId = "BigBear_no_ads";
    const string m_kCoinTierProductId = "BigBear_coin_tier";

    // PurchaseManager 상품: Coin1~6 (Coin3은 광고 제거 포함, 한 번만), Bear0~8 (OutfitType), Item1~13 (아이템 37~49)
    const int m_kCoinCount = 6;
    const int m_kNoAdsCoinIndex = 3;
    /// <summary>
    /// One Item product for each gacha index from 37 up to, but not including, KItemMaxIndex.
    /// </summary>
    const int m_kItemCount = GachaManager.KItemMaxIndex - 37;

    /// <summary>
    /// Called from LoadingScene.onLoaded. It creates the push notification manager that onLoaded
    /// uses right after.
    /// </summary>
    public void StartInit()
    {
        List<DRABEROPlatformIdData> achievementList = new List<DRABEROPlatformIdData>();
        foreach (string id in m_kAchievementIds)
        {
            achievementList.Add(platformId(id));
        }
        List<DRABEROPlatformIdData> leaderBoardList = new List<DRABEROPlatformIdData>();
        foreach (string id in m_kLeaderBoardIds)
        {
            leaderBoardList.Add(id == "high_scores" ? platformId(id, m_kHighScoresPlatformId) : platformId(id));
        }
        TMonoSingleton<DRABEROGameServiceManager>.Create().GameServiceInitialize(achievementList, leaderBoardList);

        DRABEROPurchaseManager draberoPurchase = TMonoSingleton<DRABEROPurchaseManager>.Create();
        // The no-ads product is non-consumable, so it is bought only once.
        draberoPurchase.InitBasicProduct(string.Empty, product(m_kNoAdsProductId, false));
        List<DRABEROPurchaseData> coinTierList = new List<DRABEROPurchaseData>();
        for (int i = 1; i <= m_kCoinCount; i++)
        {
            // The index is appended to the ID, giving tier products m_kCoinTierProductId+"1"
            // through +"6". All are consumable.
            coinTierList.Add(product(m_kCoinTierProductId + i, true));
        }
        draberoPurchase.InitProductId(coinTierList);

        TMonoSingleton<DRABEROPushNotificationManager>.Create();

        // PurchaseManager.Initialize 가 purchaseList 로 상품을 등록하므로 목록을 넣은 뒤 Create 한다
        PurchaseManager purchase = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
        purchase.purchaseList = new List<DRABEROPurchaseData>();
        for (int i = 1; i <= m_kCoinCount; i++)
        {
            // Only Coin3 is non-consumable, because it carries ad removal.
            purchase.purchaseList.Add(product("Coin" + i, i != m_kNoAdsCoinIndex));
        }
        for (int i = 0; i < CostumeManager.kModelMax; i++)
        {
            purchase.purchaseList.Add(product("Bear" + i, false));
        }
        for (int i = 1; i <= m_kItemCount; i++)
        {
            purchase.purchaseList.Add(product("Item" + i, false));
        }
        TMonoSingleton<PurchaseManager>.Create();
    }

    static DRABEROPlatformIdData platformId(string id, string platform = null)
    {
        // A null platform falls back to the Unity ID for both Google and iOS.
        return new DRABEROPlatformIdData { UnityId = id, GoogleId = platform ?? id, IOSId = platform ?? id };
    }

    static DRABEROPurchaseData product(string id, bool isConsumable)
    {
        return new DRABEROPurchaseData { UnityId = id, GoogleId = id, IOSId = id, IsConsumable = isConsumable };
    }
}
