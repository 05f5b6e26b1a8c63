/*
 * Picks a gacha item id, either by a weighted random draw over the user's item probability list or
 * straight from a bought item number. It then records the id with the user and runs the bingo
 * check on it. The animation controller is built from a prefab the first time AniController is
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using PelbeLor.Library;

public class GachaManager : TMonoSingleton<GachaManager>{
    public const int KItemMaxIndex = 50;

    bool m_isBuyItem;
    int m_currentGachaId;

    GachaAniController m_aniController;
    bool m_isAniControllerLoaded;

    public bool IsBuyItem { get { return m_isBuyItem; } }

    public int CurrentGachaId { get { return m_currentGachaId; } }

    public GachaAniController AniController {get {
            if (!m_isAniControllerLoaded)
            {
                loadAniController();
            }
            return m_aniController;
        }
    }

    public override void Initialize()
    {
        RandomUtil<int>.GenerateProbResult(new List<int>(1) { 0 });
         // Clearing the flag makes the next AniController read instantiate the prefab again.
         m_isAniControllerLoaded = false;

    }

    void loadAniController() {
        var gachaSet = Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/GameScene/GachaSet"));
        m_aniController = gachaSet.GetComponent<GachaAniController>();
        m_aniController.Initialize();

        m_isAniControllerLoaded = true;
    }

    /// <summary>
    /// An itemNum of 0 means a random draw; any other value is used as the id and marks the result
    /// as bought. Drawn ids are 1-based positions in the probability list.
    /// </summary>
    public int getGacha(int itemNum = 0)
    {
        var totalCnt = 0.0f;
        var gachaId = 0;
        if (itemNum == 0)
        {
            m_isBuyItem = false;

            foreach(var prob in UserManager.Instance.GetItemProbList)
            {
                totalCnt += prob;
            }

            // For example, weights [2, 3, 5] give a total of 10. A roll of 4.2 passes 2, then
            // stops at 5, so the id is 2. An empty list leaves the id at 0.
            var curCnt = Random.Range(0.0f, totalCnt);
            var sumCnt =0.0f;
            var id = 0;
            foreach (var prob in UserManager.Instance.GetItemProbList)
            {
                sumCnt += prob;
                ++id;
                if(curCnt <= sumCnt){
                    gachaId = id;
                    break;
                }
            }            
        }
        else
        {
            m_isBuyItem = true;
            gachaId = itemNum;
        }

        m_currentGachaId = gachaId;
        UserManager.Instance.AddGetItem(gachaId);

        BingoManager.Instance.BingoCheck(GachaManager.Instance.CurrentGachaId);

        return gachaId;
    }
}
