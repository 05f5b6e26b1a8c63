/*
 * Runs the costume item browser pop-up: a horizontal strip with one icon per item index, a large
 * image of the focused item, its name and effect text, and a button for whether the item is worn,
 * owned or still to buy. Initialize builds the icons once. Open refreshes ownership from
 * UserManager, focuses the worn item, scrolls to it and opens UIBingo. Scroll handling and
 * ChangeScrollItem move the focus, and SetCurrentItemInfo keeps icon visibility, texts and buttons
 * in step with m_currentItemId. Buying either spends coins on a blind gift that ends in the gacha
 * animation, or starts a store purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIItemPanel : UIBase
{
    /// <summary>
    /// Prefab instantiated once per item index; it must carry a UIItemIcon component.
    /// </summary>
    public GameObject ItemIcon;

    // UIITEM 생성
    private List<UIItemIcon> m_itemIconList;

    private Transform m_ItemPanelGrid;

    private float m_itemPosStepX;

    /// <summary>
    /// Index of the focused item, which can differ from the item the user is wearing.
    /// </summary>
    private int m_currentItemId;

    private Animator m_aniFocusItem;
    private readonly string kItemIconZoomIn = "ItemIconZoomIn";
    private Image m_imgFocusItem;

    private ScrollRect m_itemScrollRect;

    /// <summary>
    /// Scroll x from the previous OnScrollValueChanged call; a tiny change from it means the scroll
    /// has come to rest.
    /// </summary>
    private float m_preItemFocusPosX;

    private GameObject m_btPurchase;
    private GameObject m_btSelected;
    private GameObject m_btSelect;
    private Text m_itemName;
    private Text m_itemOption;
    private Text m_purchaseText;

    public override void Initialize()
    {
        // Depth 1 is the value UIManager sorts by when it routes back presses.
        m_popUp = new UIPopUp(gameObject, 1, OnClickExit);

        UIManager.Instance.CheckIphoneXTransform(transform.Find("PanelBack"), true);

        m_ItemPanelGrid = transform.Find("PanelBack/PanelItem/ItemGrid");
        m_imgFocusItem = transform.Find("PanelBack/PanelItem/ImgFocusItem").GetComponent<Image>();
        m_aniFocusItem = m_imgFocusItem.gameObject.GetComponent<Animator>();
        m_btPurchase = transform.Find("PanelBack/PanelDescription/Buttons/BtBuyPurchase").gameObject;
        m_btSelected = transform.Find("PanelBack/PanelDescription/Buttons/BtSelected").gameObject;
        m_btSelect = transform.Find("PanelBack/PanelDescription/Buttons/BtSelect").gameObject;
        m_itemName = transform.Find("PanelBack/PanelDescription/TextItemName").GetComponent<Text>();
        m_itemOption = transform.Find("PanelBack/PanelDescription/TextItemOption").GetComponent<Text>();
        m_purchaseText = m_btPurchase.transform.Find("PurchaseText").GetComponent<Text>();

        m_itemIconList = new List<UIItemIcon>();

        m_itemScrollRect = m_ItemPanelGrid.parent.GetComponent<ScrollRect>();

        m_ItemPanelGrid.GetComponent<RectTransform>().sizeDelta = new Vector3(4960f, 200f);

        m_currentItemId = 0;

        InitItemPanel();

        // Every scroll target is index × step − step / 2. Example: item 10 gives 0.2083 − 0.0104 ≈
        // 0.198, and item 0 gives a slightly negative position.
        m_itemPosStepX = 0.020833334f;
    }

    public void InitItemPanel()
    {
        // List position equals item id, which Open, SetCurrentItemInfo and the scroll math all
        // rely on.
        for (int i = 0; i < GachaManager.KItemMaxIndex; i++)
        {
            GameObject icon = Instantiate(ItemIcon);
            // SetParent keeps world position by default, so the scale is reset to 1 afterward.
            icon.transform.SetParent(m_ItemPanelGrid);
            icon.transform.localScale = new Vector3(1f, 1f, 1f);

            UIItemIcon itemIcon = icon.GetComponent<UIItemIcon>();
            itemIcon.Initialize(i);

            m_itemIconList.Add(itemIcon);
        }
    }

    public override void Open()
    {
        UIManager.Instance.PopUpOpen();

        UIManager.Instance.uiNotice.SetBestScoreActive(false);

        // Only owned ids refresh their state. An id outside the icon range throws.
        foreach (int tempItemId in UserManager.Instance.GetItemList)
        {
            m_itemIconList[tempItemId].LoadGetInfo();
        }

        m_currentItemId = UserManager.Instance.GetCurrentItemId;

        // m_currentItemId already equals the argument here, so SetCurrentItemInfo hides and then
        // re-shows the same icon, leaving it visible. The line below is what hides it.
        SetCurrentItemInfo(m_currentItemId);

        m_itemScrollRect.horizontalNormalizedPosition = m_currentItemId * m_itemPosStepX - m_itemPosStepX/2;

        m_itemIconList[UserManager.Instance.GetCurrentItemId].SetVisible(false);

        base.Open();
        UIManager.Instance.UiBingo.transform.localPosition = new Vector3(0f, -200f, 0f);
        UIManager.Instance.UiBingo.Open();
    }

    public override void Close()
    {
        UIManager.Instance.PopUpClose();

        UIManager.Instance.UiBingo.Close();

        base.Close();
    }

    private void OnScrollValueChanged(Vector2 vec2)
    {
        // Truncating (x + step) / step picks the slot. Example: x = 0.198 gives about 10.5, so
        // slot 10; x = −0.0104 gives 0.5, so slot 0. Slots outside 0 to KItemMaxIndex−1 are
        // ignored below.
        int nowPosition = (int)((vec2.x + m_itemPosStepX) / m_itemPosStepX);

        if (0 <= nowPosition && nowPosition < GachaManager.KItemMaxIndex && nowPosition != m_currentItemId)
        {
            SoundManager.Instance.PlaySound(SoundType.kFxList_focus);
            SetCurrentItemInfo(nowPosition);
        }

        // Once the scroll has nearly stopped, it snaps to the focused item's exact position.
        // Indexes 0 and 49 are excluded from the snap.
        if ((m_currentItemId != 0) && (m_currentItemId != 49) && (Mathf.Abs(vec2.x - m_preItemFocusPosX) < 0.00005f))
        {
            m_itemScrollRect.horizontalNormalizedPosition = m_currentItemId * m_itemPosStepX - m_itemPosStepX / 2;
        }

        m_preItemFocusPosX = vec2.x;
    }

    public void ChangeScrollItem(int itemIndex)
    {
        StartCoroutine(ChangeScrollAni(itemIndex));
    }

    private IEnumerator ChangeScrollAni(int itemIndex)
    {
        long startTime = System.DateTime.UtcNow.Ticks;
        float updateTime = 0f;

        // The distance is measured once at the start. Each frame adds a share of it that grows
        // with elapsed time, so the motion speeds up, and the final assignment sets the exact
        // target.
        float scrollStep = (itemIndex * m_itemPosStepX - m_itemPosStepX / 2) - m_itemScrollRect.horizontalNormalizedPosition;
        
        while (updateTime < 0.3f)
        {
            // DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds; the loop runs for
            // about 0.3 s.
            updateTime = (System.DateTime.UtcNow.Ticks - startTime) * 0.0000001f;
            m_itemScrollRect.horizontalNormalizedPosition += scrollStep * updateTime * 0.33f;

            yield return null;
        }

        m_itemScrollRect.horizontalNormalizedPosition = itemIndex * m_itemPosStepX - m_itemPosStepX / 2;
    }

    private void SetCurrentItemInfo(int itemNumId)
    {
        // Hides the new icon before showing the old one. When both are the same index, the icon
        // ends visible.
        m_itemIconList[itemNumId].SetVisible(false);
        m_itemIconList[m_currentItemId].SetVisible(true);

        m_imgFocusItem.sprite = m_itemIconList[itemNumId].GetSprite();
        m_imgFocusItem.material = m_itemIconList[itemNumId].GetMaterial();
        m_aniFocusItem.Play(kItemIconZoomIn);
        m_currentItemId = itemNumId;

        // Costume data is indexed by the same item id as the icon list.
        CostumeData tempCostumeData = DataManager.Instance.costumeDataStorage.CostumeDataPack[itemNumId];

        m_itemName.text = DataManager.Instance.stringBagStorage.GetString(tempCostumeData.description);
        m_itemName.font = DataManager.Instance.stringBagStorage.GetFont(tempCostumeData.description);

        m_itemOption.text = DataManager.Instance.stringBagStorage.GetString("item.effect." + (int)tempCostumeData.effectType);
        m_itemOption.font = DataManager.Instance.stringBagStorage.GetFont("item.effect." + (int)tempCostumeData.effectType);

        // 아이템 효과 정보
        if (m_currentItemId != 0)
        {
            if (tempCostumeData.effectType == ItemEffectType.kAttackDamage ||
            tempCostumeData.effectType == ItemEffectType.kBossClearBonus ||
            tempCostumeData.effectType == ItemEffectType.kBossGaugeValue ||
            tempCostumeData.effectType == ItemEffectType.kCoinBonus ||
            tempCostumeData.effectType == ItemEffectType.kScoreBonus)
            {
                m_itemOption.text += " +" + Mathf.RoundToInt(tempCostumeData.effectValue * 100).ToString() + "%";
            }
            else
            {
                m_itemOption.text += " +" + tempCostumeData.effectValue;
            }
        }
        

        // All three buttons are cleared so exactly one is shown below.
        m_btSelected.SetActive(false);
        m_btSelect.SetActive(false);
        m_btPurchase.SetActive(false);
        
        // 현재 차고 있는 아이템인지
        if (UserManager.Instance.GetCurrentItemId == itemNumId)
        {
            m_btSelected.SetActive(true);
        }
        // 아이템이 있으면 장착 버튼 활성화
        else if (m_itemIconList[itemNumId].IsGetItem())
        {
               m_btSelect.SetActive(true);
        }
        // 아이템이 없으면 구매 버튼 활성화
        else
        {
            m_btPurchase.SetActive(true);

            // Ids 0–36 are sold as a coin blind gift. Higher ids map to store products
            // "Item{id−36}", so id 40 shows the price of "Item4".
            if (m_currentItemId <= 36)
            {
                m_purchaseText.text = "Blind Gift";
            }
            else
            {
                m_purchaseText.text = PurchaseManager.Instance.StoreController.products.WithID(string.Format("Item{0}", m_currentItemId - 36)).metadata.localizedPriceString;
            }
        }
    }

    /// <summary>
    /// Returns to the outfit screen after closing.
    /// </summary>
    public void OnClickExit()
    {
        SoundManager.Instance.PlaySound(SoundType.kFxButton);

        Close();

        UIManager.Instance.UIOutfit.Open();
    }

    public void OnClickChange()
    {
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
        
        // Equips the focused item, which may differ from the worn one.
        CostumeManager.Instance.ChangeCostume(m_currentItemId);

        UIManager.Instance.UIOutfit.Open();
        Close();
    }

    public void OnClickBuyItem()
    {
        // Must use the same 36 split and "Item{id−36}" naming as SetCurrentItemInfo so the button
        // label and the purchase agree.
        if (m_currentItemId <= 36)
        {
            // 충분한 경우
            if (UserManager.Instance.ChangeCoin(-DataManager.Instance.gameDataStorage.GetGameData(1).blindGiftCoin))
            {
                // Runs only when ChangeCoin returns true for the cost taken from game data 1; a
                // false result opens the purchase pop-up instead.
                UserManager.Instance.UpdateBlindGiftCount();

                // endGachaCoinAni runs as UpdateCoin's callback after the coin update.
                UIManager.Instance.uiNotice.UpdateCoin(endGachaCoinAni, 0.6f, true);

                GachaManager.Instance.getGacha(0);
                
            }
            // 금액이 모자른 경우
            else
            {
                UIManager.Instance.UiPurchase.Open();
            }
        }
        else
        {
            // The store purchase starts only from the message's OK callback; cancelling does
            // nothing.
            UIManager.Instance.UiPopUpMessage.Open(DataManager.Instance.stringBagStorage.GetString("ui.shop.norestore"), null, MessagePopUpType.OkAndCanCel, 
            () => 
            {
                PurchaseManager.Instance.OnPurchaseClicked(string.Format("Item{0}", m_currentItemId - 36));
            });
        }
    }

    /// <summary>
    /// IsType is set before InsertGachaAni so the animation runs in item mode; this panel closes
    /// last.
    /// </summary>
    private void endGachaCoinAni()
    {
        SoundManager.Instance.PlaySound(SoundType.kBgmMain, true);

        UIManager.Instance.UiGacha.Open();
        UIManager.Instance.UiGacha.IsType = UIGacha.UITYPE.UIITEM;
        UIManager.Instance.UiGacha.InsertGachaAni();

        Close();
    }
}
