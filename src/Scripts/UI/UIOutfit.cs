/*
 * Drives the outfit screen, which has two parts: a horizontal scroll of bear models and an upgrade
 * panel. Each model is drawn in colour if the player owns it and in greyscale if not. The focused
 * model shows its name, effect, unlock text and one of three buttons: Selected, Select or
 * Purchase. The upgrade panel shows three stat levels with their prices and bonuses, and spends
 * coins to raise them. Initialize must run before Open, because it caches every child lookup and
 * builds m_outFitModelList. m_currentModelId is the focused model shared by the scroll handler,
 * the info refresh and the click handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;

public class UIOutfit : UIBase
{
	/// <summary>
	/// Indexed by model id in the same order as the BearModelSet children. loadGetInfo reads index
	/// i for every i below CostumeManager.kModelMax, so both arrays need at least that many
	/// entries.
	/// </summary>
	public Sprite[] OutfitModelBodys;
	public Sprite[] OutfitModelHeads;

	private Transform m_modelPanelGrid;
	private const string kModelIconZoomIn = "ItemIconZoomIn";

	/// <summary>
	/// Width of one model slot in normalized scroll space, 1/9 ≈ 0.1111. It is used both to find
	/// the focused slot and to compute snap positions.
	/// </summary>
	private float m_modelPosStepX;
	/// <summary>
	/// 1/8 = 0.125; only a quarter of it (0.03125) is used, as a bias added before dividing by the
	/// slot width.
	/// </summary>
	private float m_stepPosX;
	/// <summary>
	/// OnClickChange reads it as the outfit to equip, and the purchase lambda reads it as the
	/// product to buy.
	/// </summary>
	private int m_currentModelId;
	private Animator m_aniFocusModel;
	private ScrollRect m_modelScrollRect;
	/// <summary>
	/// Last horizontal position seen by OnScrollValueChanged; it is compared with the next one to
	/// tell when scrolling has almost stopped.
	/// </summary>
	private float m_preModelFocusPosX;

	//select purcase buttons
	private GameObject m_btPurchase;
	private GameObject m_btSelected;
	private GameObject m_btSelect;
	private Text m_modelName;
	private Text m_modelOption;
	private Text m_purchaseText;
	//model list
	private List<GameObject> m_outFitModelList;
	private Text m_textDescription;
	#region upgrade UI
	/// <summary>
	/// Levels are compared by equality, so the max-level display appears only at exactly 20.
	/// </summary>
	private const int kMaxLevel = 20;
	private Button m_btScore;
	private Button m_btStamina;
	private Button m_btAttack;
	private Text m_textScoreGold;
	private Text m_textStaminaGold;
	private Text m_textAttackGold;
	private Text m_textScoreLevel;
	private Text m_textStaminaLevel;
	private Text m_textAttackLevel;
	private Text m_textScoreValue;
	private Text m_textStaminaValue;
	private Text m_textAttackValue;
	private GameObject m_scoreMaxImg;
	private GameObject m_staminaMaxImg;
	private GameObject m_attackMaxImg;
	private GameObject m_scoreLevelImg;
	private GameObject m_staminaLevelImg;
	private GameObject m_attackLevelImg;
	private Text m_lbUpgrade;
	private Text m_lbScoreBonus;
	private Text m_lbStaminaBonus;
	private Text m_lbAttackDamage;
	private Image m_imgCurrentItem;
	private Text m_itemName;
	private Text m_itemOption;
	private Text m_lbAccessory;
	#endregion
	/// <summary>
	/// Caches the upgrade-panel, description and model-list objects by path. m_btPurchase must be
	/// found before m_purchaseText, and m_modelPanelGrid before m_modelScrollRect, since each later
	/// lookup starts from the earlier one.
	/// </summary>
	public override void Initialize()
	{
		m_popUp = new UIPopUp(this.gameObject, 1, OnClickExit);

		//set upgrade UI
		m_btScore = transform.Find("UpgradePanel/BtScore").GetComponent<Button>();
		m_btStamina = transform.Find("UpgradePanel/BtStamina").GetComponent<Button>();
		m_btAttack = transform.Find("UpgradePanel/BtAttack").GetComponent<Button>();
		m_textScoreGold = transform.Find("UpgradePanel/BtScore/TextGold").GetComponent<Text>();
		m_textStaminaGold = transform.Find("UpgradePanel/BtStamina/TextGold").GetComponent<Text>();
		m_textAttackGold = transform.Find("UpgradePanel/BtAttack/TextGold").GetComponent<Text>();
		m_textScoreLevel = transform.Find("UpgradePanel/BtScore/TextLevel").GetComponent<Text>();
		m_textStaminaLevel = transform.Find("UpgradePanel/BtStamina/TextLevel").GetComponent<Text>();
		m_textAttackLevel = transform.Find("UpgradePanel/BtAttack/TextLevel").GetComponent<Text>();
		m_textScoreValue = transform.Find("UpgradePanel/BtScore/TextValue").GetComponent<Text>();
		m_textStaminaValue = transform.Find("UpgradePanel/BtStamina/TextValue").GetComponent<Text>();
		m_textAttackValue = transform.Find("UpgradePanel/BtAttack/TextValue").GetComponent<Text>();
		m_scoreMaxImg = transform.Find("UpgradePanel/BtScore/ImgMax").gameObject;
		m_staminaMaxImg = transform.Find("UpgradePanel/BtStamina/ImgMax").gameObject;
		m_attackMaxImg = transform.Find("UpgradePanel/BtAttack/ImgMax").gameObject;
		m_scoreLevelImg = transform.Find("UpgradePanel/BtScore/ImgLv").gameObject;
		m_staminaLevelImg = transform.Find("UpgradePanel/BtStamina/ImgLv").gameObject;
		m_attackLevelImg = transform.Find("UpgradePanel/BtAttack/ImgLv").gameObject;
		m_lbUpgrade = transform.Find("UpgradePanel/LbUpgrade").GetComponent<Text>();
		m_lbScoreBonus = transform.Find("UpgradePanel/LbScoreBonus").GetComponent<Text>();
		m_lbStaminaBonus = transform.Find("UpgradePanel/LbStaminaBonus").GetComponent<Text>();
		m_lbAttackDamage = transform.Find("UpgradePanel/LbAttackDamage").GetComponent<Text>();
		m_itemName = transform.Find("UpgradePanel/EquipmentPanel/TextItemName").GetComponent<Text>();
		m_itemOption = transform.Find("UpgradePanel/EquipmentPanel/TextItemDescription").GetComponent<Text>();
		m_imgCurrentItem = transform.Find("UpgradePanel/EquipmentPanel/ImgItem").GetComponent<Image>();
		m_lbAccessory = transform.Find("UpgradePanel/EquipmentPanel/Accessory").GetComponent<Text>();

		UIManager.Instance.CheckIphoneXTransform(transform.Find("PanelBack"), true);

		m_modelPanelGrid = transform.Find("PanelBack/PanelModel/ModelGrid");

		m_btPurchase = transform.Find("PanelBack/PanelDescription/Buttons/BtBuyPurchase").gameObject;
		m_btSelected = transform.Find("PanelBack/PanelDescription/Buttons/BtSelected").gameObject;
		m_btSelect = transform.Find("PanelBack/PanelDescription/Buttons/BtSelect").gameObject;
		m_modelName = transform.Find("PanelBack/PanelDescription/TextModelName").GetComponent<Text>();
		m_modelOption = transform.Find("PanelBack/PanelDescription/TextModelOption").GetComponent<Text>();
        m_purchaseText = m_btPurchase.transform.Find("Text").GetComponent<Text>();
		// The ScrollRect sits on the grid's parent, not on the grid itself.
		m_modelScrollRect = m_modelPanelGrid.parent.GetComponent<ScrollRect>();
		m_textDescription = transform.Find("PanelBack/BearModelSet/TalkBox/TextDescription").GetComponent<Text>();

		m_currentModelId = 0;
		m_modelPosStepX = 1.0f / 9.0f;
		m_stepPosX = 1.0f / 8.0f;

		m_outFitModelList = new List<GameObject>();
		// Expects children named BearModelSet0, BearModelSet1, … up to kModelMax-1; a missing
		// child makes the .gameObject access throw.
		for (int i = 0; i < CostumeManager.kModelMax; i++)
		{
			m_outFitModelList.Add(m_modelPanelGrid.transform.Find("BearModelSet" + i).gameObject);
		}
	}

	/// <summary>
	/// 유저 데이터 값을 가져와서 표시해준다.
	/// </summary>
	void loadGetInfo()
	{
		for (int i = 0; i < CostumeManager.kModelMax; i++)
		{
			bool isGet = CostumeManager.Instance.GetOutfitList[i];
			Image img = m_outFitModelList[i].transform.Find("Image").GetComponent<Image>();//이미지 받아오기
			Image imgHead = m_outFitModelList[i].transform.Find("ImageHead").GetComponent<Image>();
			img.sprite = OutfitModelBodys[i];
			imgHead.sprite = OutfitModelHeads[i];
			// Owned models get their default material (null) and unowned ones get the shared
			// greyscale material, so ownership shows without swapping sprites.
			img.material = isGet ? null : CostumeManager.Instance.GetGreyScaleMaterial();
			imgHead.material = isGet ? null : CostumeManager.Instance.GetGreyScaleMaterial();
		}
	}
    /// <summary>
    /// Order matters here. CheckLion may grant the Lion before loadGetInfo paints ownership, so a
    /// new Lion appears in colour. The focus then starts on the equipped outfit, and the scroll
    /// jumps to it.
    /// </summary>
    public override void Open()
	{
		UpdateUpgradeValues();
		UIManager.Instance.PopUpOpen();
		UIManager.Instance.uiNotice.SetBestScoreActive(false);
		CheckLion();
		loadGetInfo();
		m_currentModelId = (int)CostumeManager.Instance.CurrentOutfitType;
		SetCurrentmodelInfo(m_currentModelId);
		fixCurrentScroll(m_currentModelId);
		UIManager.Instance.uiMenu.Close();

		base.Open();
	}

	/// <summary>
	/// Grants the Lion outfit once, when BingoManager reports the special item and the Lion is not
	/// yet owned, and plays the bear effect for it.
	/// </summary>
	void CheckLion()
	{
		var isSpecialItem = BingoManager.Instance.SpecialItemCheck();
		var isGetItem = CostumeManager.Instance.GetOutfitList[(int)OutfitType.Lion];

		if (isSpecialItem && !isGetItem)
		{
			UIManager.Instance.uiEffect.GetBearEffect(OutfitType.Lion);
			CostumeManager.Instance.SetOutfitList(OutfitType.Lion);
		}
	}

    /// <summary>
    /// Full close: restores the menu and best-score display and increments GameManager's
    /// LobbyCount.
    /// </summary>
    public override void Close()
	{
		UIManager.Instance.PopUpClose();
		UIManager.Instance.uiMenu.Open();
		UIManager.Instance.uiNotice.SetBestScoreActive(true);
		GameManager.Instance.LobbyCount++;
		base.Close();
	}

	/// <summary>
	/// Closes only the popup state and this panel, leaving the menu hidden and LobbyCount
	/// unchanged; OnClickItem uses it to hand over to the item panel.
	/// </summary>
	public void CloseForItem()
	{
		UIManager.Instance.PopUpClose();
		base.Close();
	}

	/// <summary>
	/// Maps the scroll position to a model index. With the steps above, x = 0.3 gives floor((0.3 +
	/// 0.03125) / 0.1111) = floor(2.98) = 2. A change of focus plays the focus sound and refreshes
	/// the description, and out-of-range indices are ignored.
	/// </summary>
	void OnScrollValueChanged(Vector2 vec2)
	{
		int focusModelIndex = Mathf.FloorToInt((vec2.x + m_stepPosX * 0.25f) / m_modelPosStepX);

		if (0 <= focusModelIndex && focusModelIndex < CostumeManager.kModelMax && focusModelIndex != m_currentModelId)//끝에서 벗어나지 않으면
		{
			SoundManager.Instance.PlaySound(SoundType.kFxList_focus);
			SetCurrentmodelInfo(focusModelIndex);

		}
		if (m_currentModelId != 0 && m_currentModelId != 8)
		{
			//머리의 초점값 고정 / 0번방 일 땐 고정해주지 않는다. 끝번방으로 가려면 해줘야함
			if (Mathf.Abs(vec2.x - m_preModelFocusPosX) < 0.00005f)
			{
				fixCurrentScroll(m_currentModelId);
			}
		}
		m_preModelFocusPosX = vec2.x;
	}


	/// <summary>
	/// Snap position for a slot: index 2 gives 0.06 + 2 × (0.1111 − 0.0011) = 0.28. Fed back to
	/// OnScrollValueChanged, 0.28 maps to floor(2.80) = 2, the same slot.
	/// </summary>
	void fixCurrentScroll(int index)
	{
		m_modelScrollRect.horizontalNormalizedPosition = 0.06f + (index * (m_modelPosStepX - 0.0011f));//1개 칸 8.5개가 9개의 칸, 칸 간격 해주는 값 
	}

	/// <summary>
	/// Makes modelNumId the focused model and fills in its lock overlay, localized name, effect and
	/// description with fonts, then chooses which button to show.
	/// </summary>
	void SetCurrentmodelInfo(int modelNumId)
	{
		m_currentModelId = modelNumId;
		bool isGetModel = CostumeManager.Instance.GetOutfitList[m_currentModelId];

		// The LockBack overlay on the focused slot is shown only while that model is not owned.
		GameObject lockBackImg = m_outFitModelList[m_currentModelId].transform.Find("LockBack").gameObject;
		Text lockText = lockBackImg.transform.Find("TextMission").GetComponent<Text>();
		lockBackImg.SetActive(!isGetModel);

		// OutfitDataPack is indexed by the same model id as the sprites and scroll slots.
		OutfitData data = DataManager.Instance.OutfitDataStorage.OutfitDataPack[modelNumId];

		//현재 연결된 이름 옵션 데이터 언어 팩을 연결한다
		m_modelName.text = DataManager.Instance.stringBagStorage.GetString(data.name);
		m_modelOption.text = DataManager.Instance.stringBagStorage.GetString("item.effect." + (int)data.effectType);
		// Localized text stores line breaks as a literal backslash-n, which is turned into a real
		// newline here.
		m_textDescription.text = DataManager.Instance.stringBagStorage.GetString(data.description).Replace(@"\n", "\n");

		//기본 설정 폰트 색상을 받아올 수 있게 연결한다
		m_modelName.font = DataManager.Instance.stringBagStorage.GetFont(data.name);
		m_modelOption.font = DataManager.Instance.stringBagStorage.GetFont("item.effect." + (int)data.effectType);
		m_textDescription.font = DataManager.Instance.stringBagStorage.GetFont(data.description);

		//1이 아니면 %이거나 값이 필요할 때 연결해준다(하드코딩)
		if (m_currentModelId != 0)
		{
			// These five effect types are fractions shown as percentages: 0.15 gives " +15%". Any
			// other type appends the raw value, such as " +3". Model 0 gets no suffix.
			if (data.effectType == ItemEffectType.kAttackDamage || data.effectType == ItemEffectType.kBossClearBonus || data.effectType == ItemEffectType.kBossGaugeValue || data.effectType == ItemEffectType.kCoinBonus || data.effectType == ItemEffectType.kScoreBonus)
				m_modelOption.text +=  " +" + Mathf.RoundToInt(data.effectValue * 100).ToString() + "%";
			else
				m_modelOption.text +=  " +" + data.effectValue;
		}
		//해금구매선택버튼
		m_btSelected.SetActive(false);
		// All three buttons are hidden first, so exactly one is active after the checks below.
		m_btSelect.SetActive(false);
		m_btPurchase.SetActive(false);
		//해금방법을 알려준다
		if(data.unlockCondition.Equals("level"))
		{
			// For level unlocks the text is built directly, for example unlockLevel 5 gives
			// "Mission Lv.5". Other conditions are string keys looked up in the string bag.
			lockText.text = "Mission Lv." + data.unlockLevel.ToString();
		}
		else
		{
			lockText.text = DataManager.Instance.stringBagStorage.GetString(data.unlockCondition);
			lockText.font = DataManager.Instance.stringBagStorage.GetFont(data.unlockCondition);
		}
		//모델 장비를 했으면 선택을 해준다
		if ((int)CostumeManager.Instance.CurrentOutfitType == modelNumId)
		{
			// Priority is equipped → Selected, then owned → Select, then Purchase.
			m_btSelected.SetActive(true);
		}
		else if (CostumeManager.Instance.GetOutfitList[modelNumId])//하지만 안했었지만 갖고있는 경우
		{
			m_btSelect.SetActive(true);
		}
		else//갖고있지 않는 경우
		{
			m_btPurchase.SetActive(true);
			if (CostumeManager.Instance.GetOutfitList[modelNumId])
				m_purchaseText.text = "Select";

			else
			{
                // The store product id is "Bear" plus the model index, so model 3 is "Bear3". The
                // button label is that product's localized price string.
                m_purchaseText.text = PurchaseManager.Instance.StoreController.products.WithID(string.Format("Bear{0}", m_currentModelId)).metadata.localizedPriceString;
			}
		}
	}

	/// <summary>
	/// Hides or shows an image through alpha alone, keeping a white tint.
	/// </summary>
	void iconSetVisible(Image img, bool isVisible)
	{
		img.color = new Color(1, 1, 1, isVisible ? 1 : 0);
	}

	#region Click Methods
	public void OnClickExit()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		Close();
	}
	/// <summary>
	/// Equips the focused model, repaints ownership, and re-reads the current outfit from
	/// CostumeManager, so the buttons reflect what was actually equipped.
	/// </summary>
	public void OnClickChange()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		CostumeManager.Instance.ChangeCurrentOutfit((OutfitType)m_currentModelId);
		loadGetInfo();
		m_currentModelId = (int)CostumeManager.Instance.CurrentOutfitType;
		SetCurrentmodelInfo(m_currentModelId);
	}
	public void OnClickItem()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		CloseForItem();
        UIManager.Instance.UiItemPanel.Open();
	}

	//모델 해금 구입창(구입 혹은 선택해주기)
	public void OnClickBuymodel()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);

        // The purchase starts only on OK. The lambda reads m_currentModelId when it runs, not when
        // the popup opens.
        UIManager.Instance.UiPopUpMessage.Open(DataManager.Instance.stringBagStorage.GetString("ui.shop.norestore"), null,
                                               MessagePopUpType.OkAndCanCel, () => PurchaseManager.Instance.OnPurchaseClicked(string.Format("Bear{0}", m_currentModelId)), null);
	}

	#endregion
	/// <summary>
	/// Returns the head sprite; id must be a valid index into OutfitModelHeads.
	/// </summary>
	public Sprite GetModelIcon(int id)
	{
		return OutfitModelHeads[id];
	}

	#region menu Upgrade
	/// <summary>
	/// Refreshes the upgrade panel from the player's current levels. Each stat's price and bonus
	/// come from the upgrade table entry for its current level.
	/// </summary>
	void UpdateUpgradeValues()
	{
		// The accessory data shown at the bottom is the CostumeData entry for the player's current
		// item id.
		CostumeData itemData = DataManager.Instance.costumeDataStorage.CostumeDataPack[UserManager.Instance.GetCurrentItemId];

		m_textScoreLevel.text = UserManager.Instance.ScoreBonusLevel.ToString();
		m_textStaminaLevel.text = UserManager.Instance.StaminaLevel.ToString();
		m_textAttackLevel.text = UserManager.Instance.AttakDamageLevel.ToString();

		m_textScoreGold.text = DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.ScoreBonusLevel).price.ToString();
		m_textStaminaGold.text = DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.StaminaLevel).price.ToString();
		m_textAttackGold.text = DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.AttakDamageLevel).price.ToString();

		// The score and attack bonuses are multipliers above 1: scoreBonus 1.25 shows "+25%".
		// Stamina is an absolute value shown relative to 40, so 45 shows "+5".
		m_textScoreValue.text = "+" + Mathf.RoundToInt((DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.ScoreBonusLevel).scoreBonus - 1f) * 100).ToString() + "%";
		m_textStaminaValue.text = "+" + (DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.StaminaLevel).staminaBonus - 40f).ToString();
		m_textAttackValue.text = "+" + Mathf.RoundToInt((DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.AttakDamageLevel).attackDamage - 1f) * 100).ToString() + "%";
		m_lbUpgrade.text = DataManager.Instance.stringBagStorage.GetString("ui.upgrade");
		m_lbScoreBonus.text = DataManager.Instance.stringBagStorage.GetString("ui.upgrade.score");
		m_lbStaminaBonus.text = DataManager.Instance.stringBagStorage.GetString("ui.upgrade.stamina");
		m_lbAttackDamage.text = DataManager.Instance.stringBagStorage.GetString("ui.upgrade.attack");
		m_lbUpgrade.font = DataManager.Instance.stringBagStorage.GetFont("ui.upgrade");
		m_lbScoreBonus.font = DataManager.Instance.stringBagStorage.GetFont("ui.upgrade.score");
		m_lbStaminaBonus.font = DataManager.Instance.stringBagStorage.GetFont("ui.upgrade.stamina");
		m_lbAttackDamage.font = DataManager.Instance.stringBagStorage.GetFont("ui.upgrade.attack");

		//최대 레벨이면 특별한 화면 적용
		if (UserManager.Instance.ScoreBonusLevel == kMaxLevel)
		{
            // This block and the two below put a stat into its max state: the price label becomes
            // "Max" in white, the max image shows, the level image hides and the button is
            // disabled.
            m_textScoreGold.text = "Max";
			m_textScoreGold.color = Color.white;
			m_scoreMaxImg.SetActive(true);
			m_btScore.interactable = false;
			m_scoreLevelImg.SetActive(false);
		}
		if (UserManager.Instance.StaminaLevel == kMaxLevel)
		{
            m_textStaminaGold.text = "Max";
			m_textStaminaGold.color = Color.white;
			m_staminaMaxImg.SetActive(true);
			m_btStamina.interactable = false;
			m_staminaLevelImg.SetActive(false);
		}
		if (UserManager.Instance.AttakDamageLevel == kMaxLevel)
		{
            m_textAttackGold.text = "Max";
			m_textAttackGold.color = Color.white;
			m_attackMaxImg.SetActive(true);
			m_btAttack.interactable = false;
			m_attackLevelImg.SetActive(false);
		}

		m_imgCurrentItem.sprite = CostumeManager.Instance.GetItemIconSprite(UserManager.Instance.GetCurrentItemId);

		m_itemName.text = DataManager.Instance.stringBagStorage.GetString(itemData.description);
		m_itemOption.text = DataManager.Instance.stringBagStorage.GetString("item.effect." + (int)itemData.effectType);
		m_itemName.font = DataManager.Instance.stringBagStorage.GetFont(itemData.description);
		m_itemOption.font = DataManager.Instance.stringBagStorage.GetFont("item.effect." + (int)itemData.effectType);

		// As with models, item id 0 gets no effect-value suffix.
		if(UserManager.Instance.GetCurrentItemId != 0)
		m_itemOption.text += getEffectValueString(itemData.effectType, itemData.effectValue);

		m_lbAccessory.text = DataManager.Instance.stringBagStorage.GetString("ui.accessory");
		m_lbAccessory.font = DataManager.Instance.stringBagStorage.GetFont("ui.accessory");
	}

	/// <summary>
	/// Returns an empty string for a value of 0. Otherwise it uses the same percentage rule as
	/// SetCurrentmodelInfo: kCoinBonus 0.2 gives " +20%", and other types give the raw value.
	/// </summary>
	string getEffectValueString(ItemEffectType type, float value)
	{
		if(value == 0f) return string.Empty;

		if (type == ItemEffectType.kAttackDamage || type == ItemEffectType.kBossClearBonus || type == ItemEffectType.kBossGaugeValue || type == ItemEffectType.kCoinBonus || type == ItemEffectType.kScoreBonus)
			return " +" + Mathf.RoundToInt(value * 100).ToString() + "%";
		else
			return " +" + value;
	}

	/// <summary>
	/// The stamina and attack handlers follow this same pattern. They try to pay the price for the
	/// current level and raise the level only if ChangeCoin reports success; otherwise they open
	/// the purchase screen.
	/// </summary>
	public void OnClickScore()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		if (UserManager.Instance.ChangeCoin(-DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.ScoreBonusLevel).price))
		{
			UserManager.Instance.IncreaseScoreBonus();
			// Refreshing after the increase shows the new level and the price of the next one, and
			// the coin display is updated to match.
			UpdateUpgradeValues();
			UIManager.Instance.uiNotice.UpdateCoin();
		}
		else
		{
			UIManager.Instance.UiPurchase.Open();
		}
	}

	public void OnClickStamina()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		if (UserManager.Instance.ChangeCoin(-DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.StaminaLevel).price))
		{
			UserManager.Instance.IncreaseStaminaBonus();
			UpdateUpgradeValues();
			UIManager.Instance.uiNotice.UpdateCoin();
		}
		else
		{
			UIManager.Instance.UiPurchase.Open();
		}
	}

	public void OnClickAttack()
	{
        SoundManager.Instance.PlaySound(SoundType.kFxButton);
		if (UserManager.Instance.ChangeCoin(-DataManager.Instance.UpgradeDataStorage.GetUpgradeData(UserManager.Instance.AttakDamageLevel).price))
		{
			UserManager.Instance.IncreaseAttackDamage();
			UpdateUpgradeValues();
			UIManager.Instance.uiNotice.UpdateCoin();
		}
		else
		{
			UIManager.Instance.UiPurchase.Open();
		}
	}
	#endregion
}
