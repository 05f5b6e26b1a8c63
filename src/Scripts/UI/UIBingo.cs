/*
 * Drives the bingo board popup. It builds 50 board items once, so that a position in the list
 * equals the item number, and animates them as gacha results and bingo rewards arrive. Item
 * numbers come from GachaManager.CurrentGachaId or from BingoManager's row, column and special
 * reward ids, and they index m_bingoItemIconList directly. After a get-item animation,
 * BingoAniStartCheck ends it and starts at most one bingo line animation, which stores the reward
 * item in m_rewardId. GetRewardItem then closes the board and sets m_isReward, so the next
 * get-item animation targets that reward item instead of the gacha result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library.Unity;
using PelbeLor.Library;

public class UIBingo : UIBase
{
    /// <summary>
    /// Prefab cloned for every board item; each clone must carry a UIBingoItem component, which
    /// InitBingoPanel fetches from it.
    /// </summary>
    [SerializeField]
    public GameObject BingoItemIcon;

    /// <summary>
    /// Position i holds the item initialized with number i, so ids from the managers index this
    /// list without any offset.
    /// </summary>
    List<UIBingoItem> m_bingoItemIconList;
    Transform m_BingoNormalGrid;
    Transform m_BingoVerticalGrid;
    Transform m_BingoHorizontalGrid;
    Transform m_BingoLastItem;
    /// <summary>
    /// Set by GetRewardItem and cleared by SetEndGetItemAniValues; while it is true, the get-item
    /// animation methods use m_rewardId instead of the current gacha id.
    /// </summary>
    bool m_isReward;

    Text m_lbBingo;
    Text m_lbReward;

    /// <summary>
    /// Item number of the last finished bingo line, or 49 after the special animation; zero until a
    /// line animation completes.
    /// </summary>
    int m_rewardId;
    
    public override void Initialize()
    {

        m_BingoNormalGrid = transform.Find("PanelBack/PanelBingo/NormalGrid");
        m_BingoVerticalGrid = transform.Find("PanelBack/PanelBingo/VerticalGrid");
        m_BingoHorizontalGrid = transform.Find("PanelBack/PanelBingo/HorizontalGrid");
        m_BingoLastItem = transform.Find("PanelBack/PanelBingo/LastItem");
        m_bingoItemIconList = new List<UIBingoItem>();

        // Must run after the grid lookups and the list creation above, because items are parented
        // to those transforms and added to that list.
        InitBingoPanel();

        m_isReward = false;
        m_rewardId = 0;

        m_lbBingo = transform.Find("PanelBack/PanelBingo/LbBingo").GetComponent<Text>();
        m_lbReward = transform.Find("PanelBack/PanelBingo/LbReward").GetComponent<Text>();
    }

    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.PopUpOpen();
        base.Open();

        // Item get-info is reloaded only while the gacha screen is hidden; otherwise
        // PlayGetItemBingoAni reloads just the changed item.
        if (!TMonoSingleton<UIManager>.Instance.UiGacha.gameObject.activeSelf)
        {
            foreach (UIBingoItem item in m_bingoItemIconList)
            {
                item.LoadGetInfo();
            }
        }

        m_lbBingo.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.bingo");
        m_lbReward.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.reward");

        m_lbBingo.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.bingo");
        m_lbReward.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.reward");
    }

    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.PopUpClose();
        // Resets animation values on every item so a reopened board starts without leftovers.
        resetListValues();

        base.Close();
    }

    void InitBingoPanel()
    {
        //Define Grid's Value
        int normalGridCount = 36;
        int verticalGridCount = 6;
        int horizontalGridCount = 6;

        // Number layout traced from the bounds below: 0 is a hidden, unparented slot, 1 to 36 go
        // to the normal grid, 37 to 42 to the vertical grid, 43 to 48 to the horizontal grid and
        // 49 to the last-item slot. Slot 0 lets item numbers start at 1.
        for (int i = 0; i < 50; i++)
        {
            //Init Item
            GameObject itemIcon = Instantiate(BingoItemIcon);
            DontDestroyOnLoad(itemIcon);

            if (i == 0)
            {
                itemIcon.SetActive(false);
            }
            else if (i < normalGridCount + 1)
            {
                itemIcon.transform.SetParent(m_BingoNormalGrid);
            }
            else if (i < normalGridCount + verticalGridCount +1)
            {
                itemIcon.transform.SetParent(m_BingoVerticalGrid);
            }
            else if (i < normalGridCount + verticalGridCount + horizontalGridCount +1)
            {
                itemIcon.transform.SetParent(m_BingoHorizontalGrid);
            }
            else if (i == 49)
            {
                itemIcon.transform.SetParent(m_BingoLastItem);
            }

            itemIcon.transform.localScale = Vector3.one;
            itemIcon.transform.localPosition = Vector3.one;

            UIBingoItem item = itemIcon.GetComponent<UIBingoItem>();
            // Item number equals the loop index, which matches its position in
            // m_bingoItemIconList.
            item.Initialize(i);
            //Init Item Number by i
            m_bingoItemIconList.Add(item);
        }
    }


    public void PlayGetItemBingoAni()
    {
        if (m_isReward)
        {
            m_bingoItemIconList[m_rewardId].PlayGetItemAni();
            m_bingoItemIconList[m_rewardId].LoadGetInfo();
        }
        else
        {
            m_bingoItemIconList[TMonoSingleton<GachaManager>.Instance.CurrentGachaId].PlayGetItemAni();
            m_bingoItemIconList[TMonoSingleton<GachaManager>.Instance.CurrentGachaId].LoadGetInfo();
        }

    }

    public void SetEndGetItemAniValues()
    {

        if (m_isReward)
        {
            m_bingoItemIconList[m_rewardId].EndGetItem();
            // Clearing the flag here makes later get-item animations target the gacha result
            // again.
            m_isReward = false;
        }
        else
        {
            m_bingoItemIconList[TMonoSingleton<GachaManager>.Instance.CurrentGachaId].EndGetItem();
        }
    }

    /// <summary>
    /// Checks the row reward, then the column reward, then the special reward, and starts only the
    /// first pending one. An id of zero means no reward, and a reward item already marked as got is
    /// skipped. With nothing pending, control returns to the item panel if an item was bought, or
    /// to the gacha buttons otherwise.
    /// </summary>
    public void BingoAniStartCheck()
    {
        SetEndGetItemAniValues();

        if (TMonoSingleton<BingoManager>.Instance.RewardRowItemId != 0 && !m_bingoItemIconList[TMonoSingleton<BingoManager>.Instance.RewardRowItemId].IsGetitem)
        {
            StartCoroutine(playBingoAni(true));
            return;
        }
        if (TMonoSingleton<BingoManager>.Instance.RewardColItemId != 0 && !m_bingoItemIconList[TMonoSingleton<BingoManager>.Instance.RewardColItemId].IsGetitem)
        {
            StartCoroutine(playBingoAni(false));
            return;
        }

        if (TMonoSingleton<BingoManager>.Instance.SpecialItemCheck() && !m_bingoItemIconList[49].IsGetitem)
        {
            StartCoroutine(PlaySpecialAni());
            return;
        }

        if (TMonoSingleton<GachaManager>.Instance.IsBuyItem)
        {
            TMonoSingleton<UIManager>.Instance.UiItemPanel.Open();

        }
        else
        {
            TMonoSingleton<UIManager>.Instance.UiGacha.ActiveButtons(true);
        }

    }

    /// <summary>
    /// Starts only the column animation, and only when BingoManager holds a column reward.
    /// </summary>
    public void ColAniCheck()
    {
        if (TMonoSingleton<BingoManager>.Instance.RewardColItemId != 0)
        {
            StartCoroutine(playBingoAni(false));
        }
    }

    IEnumerator playBingoAni(bool isRow)
    {
        int indexValue = 0;
        int count = 0;
        if (isRow)
        {
            // Row start, for a row length of 6 and gacha id 14: (14 - 1) / 6 = 2, so items 13 to
            // 18 animate. Subtracting 1 keeps item 18 in row 2 instead of row 3.
            indexValue = (TMonoSingleton<GachaManager>.Instance.CurrentGachaId - 1) / BingoManager.kBingoMaxIndex;
            while (count < BingoManager.kBingoMaxIndex)
            {
                m_bingoItemIconList[indexValue * BingoManager.kBingoMaxIndex + count + 1].PlayBingoAni();
                count++;
                yield return new WaitForSeconds(0.1f);
            }
            // The reward id is taken and cleared only after the last cell has animated, so
            // BingoManager's field stays set during the animation.
            m_rewardId = TMonoSingleton<BingoManager>.Instance.RewardRowItemId;
            TMonoSingleton<BingoManager>.Instance.RewardRowItemId = 0;
        }
        else
        {
            // Column number, for length 6: id 14 gives 14 % 6 = 2, which animates items 2, 8, 14,
            // 20, 26 and 32. Multiples of 6 give 0, which is mapped to column 6.
            indexValue = TMonoSingleton<GachaManager>.Instance.CurrentGachaId % BingoManager.kBingoMaxIndex;
            if (indexValue == 0)
            {
                indexValue = BingoManager.kBingoMaxIndex;
            }
            while (count < BingoManager.kBingoMaxIndex)
            {
                m_bingoItemIconList[indexValue + BingoManager.kBingoMaxIndex * count].PlayBingoAni();
                count++;
                yield return new WaitForSeconds(0.1f);
            }
            m_rewardId = TMonoSingleton<BingoManager>.Instance.RewardColItemId;
            TMonoSingleton<BingoManager>.Instance.RewardColItemId = 0;
        }

        yield return null;
    }

    IEnumerator PlaySpecialAni()
    {
        int count = 1;
        while (count <=BingoManager.kBingoMaxIndex)
        {
            // Steps through the vertical and horizontal grid items together, from 37 and from 43;
            // with a length of 6 this covers items 37 to 48.
            m_bingoItemIconList[36 + count].PlayBingoAni();
            m_bingoItemIconList[42 + count].PlayBingoAni();
            count++;
            yield return new WaitForSeconds(0.1f);
        }
        // The special reward is the last-item slot; unlike the line rewards, no BingoManager field
        // is cleared here.
        m_rewardId = 49;
    }

    public void GetRewardItem()
    {
        // Close runs first because it resets item animation values. The flag is set afterwards,
        // before m_rewardId is handed to the gacha screen, so PlayGetItemBingoAni and
        // SetEndGetItemAniValues target the reward item.
        Close();
        m_isReward = true;
        TMonoSingleton<UIManager>.Instance.UiGacha.PlayRewardItem(m_rewardId);
    }

    void resetListValues()
    {
        foreach (UIBingoItem item in m_bingoItemIconList)
        {
            item.ResetAniValues();
        }
    }
}
