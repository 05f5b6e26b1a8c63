/*
 * Drives the ready-screen panel. It shows the equipped outfit with its effect, the boss the player
 * rides and the gacha cost, and routes its buttons to the other panels. Open refreshes these
 * values, registers with UIManager through PopUpOpen, closes the in-game UI if it is showing and
 * starts the main BGM. Close calls PopUpClose, so the two calls stay paired. Each navigation
 * button plays the click sound and closes this panel before opening its target panel.
 */
using UnityEngine;
using System;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine.UI;

// The script attached to ui panel at ready scene.
public class UIReady : UIBase
{
    #region UIReadyInspector
    Text m_textBlindGiftGold; 
    #endregion

    //sprite&text 추가
    Text m_lbOutFit;
    Text m_lbBossEdit;

    public override void Initialize()
    {
        // The back action given to the popup is OnClickBack, which returns to the main menu.
        m_popUp = new UIPopUp(gameObject, 1,  OnClickBack);
        m_textBlindGiftGold = transform.Find("BackPanel/ButtonPanel/BtGacha/TextGold").GetComponent <Text>();

        m_userBossName = transform.Find("BackPanel/BossEditPanel/TextItemName").GetComponent<Text>();
        m_imgCurrentUserBoss = transform.Find("BackPanel/BossEditPanel/ImgItem").GetComponent<Image>();

        //추가
        m_lbBossEdit = transform.Find("BackPanel/BossEditPanel/Title").GetComponent<Text>();

        //추가
        m_outfitName = transform.Find("BackPanel/EquipmentPanel/TextOutfitName").GetComponent<Text>();
        m_outfitOption = transform.Find("BackPanel/EquipmentPanel/TextOutfitDescription").GetComponent<Text>();
        m_imgCurrentOutfit = transform.Find("BackPanel/EquipmentPanel/ImgOutfit").GetComponent<Image>();
        

        // The gacha price is read from game data 1 only here, once, and is not refreshed on Open.
        m_textBlindGiftGold.text = TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin.ToString();
    }

    public override void Open()
    {
        UpdateUIValues();
        TMonoSingleton<UIManager>.Instance.uiNotice.Open();
        TMonoSingleton<UIManager>.Instance.PopUpOpen();

        // The in-game UI is closed only if it is active, so returning from a game hides it.
        if (TMonoSingleton<UIManager>.Instance.uiGame.gameObject.activeSelf == true)
            TMonoSingleton<UIManager>.Instance.uiGame.Close();

        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmMain, true);

        base.Open();
    }

    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.PopUpClose();
        base.Close();
    }

    Image m_imgCurrentUserBoss;
    Text m_userBossName;

    Image m_imgCurrentOutfit;
    Text m_outfitName;
    Text m_outfitOption;

    void UpdateUIValues()
    {
        CostumeData costumeInfo = TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack[TMonoSingleton<UserManager>.Instance.GetCurrentItemId];
        // Outfit data is indexed by the numeric OutfitType value, the same index used for the
        // model icon.
        OutfitData outfitInfo = TMonoSingleton<DataManager>.Instance.OutfitDataStorage.OutfitDataPack[(int)TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType];

        m_imgCurrentOutfit.sprite = TMonoSingleton<UIManager>.Instance.UIOutfit.GetModelIcon((int)TMonoSingleton<CostumeManager>.Instance.CurrentOutfitType); //아웃핏 이미지 추가
        m_outfitName.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString(outfitInfo.name);
        m_outfitOption.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("item.effect." + (int)outfitInfo.effectType); //의상에 해당하는 기능 표시
        m_outfitName.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont(outfitInfo.name);
        m_outfitOption.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("item.effect." + (int)outfitInfo.effectType);
        // The formatted effect value is appended to the localized effect label, e.g. a label
        // followed by " +15%".
        m_outfitOption.text += this.getEffectValueString(outfitInfo.effectType, outfitInfo.effectValue);

        //타고 있는 보스왕 이미지와 이름 불러오기
        if (TMonoSingleton<UserBossManager>.Instance.CurrentUserBossType == EditBossType.Invaild)
        {
            // With no boss selected, item icon 0 and the literal name "None" are shown.
            m_imgCurrentUserBoss.sprite = TMonoSingleton<CostumeManager>.Instance.GetItemIconSprite(0);
            m_userBossName.text = "None";
        }
        else
        {
            int index = (int)TMonoSingleton<UserBossManager>.Instance.CurrentUserBossType;
            m_imgCurrentUserBoss.sprite = TMonoSingleton<UIManager>.Instance.uiGame.GetUIBossState.UserBossImg[index];
            // The name key uses the boss type as a two-digit suffix, e.g. type 3 reads
            // ui.mask.name.03.
            m_userBossName.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.mask.name." + index.ToString("00"));
            m_userBossName.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.mask.name." + index.ToString("00"));
        }

        // lobby title : edit your boss
        m_lbBossEdit.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.makeaboss");
        m_lbBossEdit.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.makeaboss");
    }

    private string getEffectValueString(ItemEffectType type, float value)
    {
        // A zero value adds no suffix at all.
        if (value == 0f)
            return string.Empty;

        if (type == ItemEffectType.kAttackDamage ||
            type == ItemEffectType.kBossClearBonus ||
            type == ItemEffectType.kBossGaugeValue ||
            type == ItemEffectType.kCoinBonus ||
            type == ItemEffectType.kScoreBonus)
        {
            // These effect types store fractions and are shown as whole percents, e.g. 0.15 gives
            // " +15%".
            return " +" + Mathf.RoundToInt(value * 100f) + "%";
        }
        else
        {
            // Other types print the raw value, e.g. 2 gives " +2".
            return " +" + value;
        }
    }

    #region button functions
    public void OnClickItem()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.UiItemPanel.Open();
    }

    public void OnClickGacha()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        // ChangeCoin with the negated price returns whether the coins could be spent; if it fails,
        // the purchase shop opens instead.
        if (TMonoSingleton<UserManager>.Instance.ChangeCoin(-TMonoSingleton<DataManager>.Instance.gameDataStorage.GetGameData(1).blindGiftCoin))
        {
            // The character switches to its gacha state right away, and getGacha(0) runs while the
            // coin animation plays.
            TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kGacha, false);
            // endGachaCoinAni is passed as the callback, so the ready panel stays open until the
            // coin animation ends.
            TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(endGachaCoinAni, 0.6f);
            TMonoSingleton<GachaManager>.Instance.getGacha(0);
        }
        else
            TMonoSingleton<UIManager>.Instance.UiPurchase.Open();
    }

    private void endGachaCoinAni()
    {
        this.Close();
        // InsertGachaAni is called only after the gacha panel has been opened.
        TMonoSingleton<UIManager>.Instance.UiGacha.Open();
        TMonoSingleton<UIManager>.Instance.UiGacha.InsertGachaAni();
    }

    public void OnClickStart()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.UiBoost.Open();
    }

    public void OnClickBack()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.uiMenu.Open();
    }

    public void OnClickOutfit()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.UIOutfit.Open();
    }

    public void OnClickMission()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.UIMission.Open();
    }

    public void OnClickBossEdit()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        this.Close();
        TMonoSingleton<UIManager>.Instance.UIFriendBear.Open();
    }
    #endregion
}
