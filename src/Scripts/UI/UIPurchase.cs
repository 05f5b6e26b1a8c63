/*
 * Runs the shop popup. On opening it shows localized store prices and coin amounts for six gold
 * tiers, and it disables the no-ads button once no-ads is owned. The BigBear handlers register a
 * result callback with DRABEROPurchaseManager before starting the purchase, then grant the reward
 * and close on success. The Unity handlers ask for confirmation and then pass a Coin product id to
 * PurchaseManager.
 */
using UnityEngine;
using System;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIPurchase : UIBase
{
    private const int m_kGoldTierCount = 6;

    private Text m_noAdsPrice;
    private Text[] m_noGoldTier;
    private Text[] m_noGoldText;
    private Button m_btNoAds;

    public override void Initialize()
    {
        m_popUp = new UIPopUp(gameObject, 10, new Action(Close));
        // This is the same Text as tier index 2 (BtGold03), so the third gold button also serves
        // as the no-ads button.
        m_noAdsPrice = transform.Find("BackPanel/Back/BtGold03/Text").GetComponent<Text>();

        m_noGoldTier = new Text[m_kGoldTierCount];
        m_noGoldText = new Text[m_kGoldTierCount];
        for(int i = 0; i < m_kGoldTierCount; i ++)
        {
            // Children are numbered from 01, so array index i maps to BtGold0{i+1} and
            // TextGold0{i+1}.
            m_noGoldTier[i] = transform.Find(string.Format("BackPanel/Back/BtGold0{0}/Text", (i + 1).ToString())).GetComponent<Text>();
            m_noGoldText[i] = transform.Find(string.Format("BackPanel/Back/TextGold0{0}", (i + 1).ToString())).GetComponent<Text>();
        }
        m_btNoAds = transform.Find("BackPanel/Back/BtGold03").GetComponent<Button>();
    }

    public override void Open()
    {
        base.Open();
        setPurchasePrice();
    }

    void setPurchasePrice()
    {
        if(TMonoSingleton<PurchaseManager>.Instance.CheckNoAds())
        {
            // Once no-ads is owned, the button is disabled and its label and image are faded to
            // 30% alpha, keeping their RGB values.
            m_btNoAds.interactable = false;
            m_noAdsPrice.color = new Color(m_noAdsPrice.color.r, m_noAdsPrice.color.g, m_noAdsPrice.color.b, 0.3f);
            m_btNoAds.image.color = new Color(m_btNoAds.image.color.r, m_btNoAds.image.color.g, m_btNoAds.image.color.b, 0.3f);
        }
        else
        {
            m_btNoAds.interactable = true;
        }

        for (int i = 0; i < m_kGoldTierCount; i ++)
        {
            // Store product ids and purchase data ids are 1-based, so slot 0 reads Coin1 and
            // purchase data 1.
            m_noGoldTier[i].text = TMonoSingleton<PurchaseManager>.Instance.StoreController.products.WithID(string.Format("Coin{0}", i + 1)).metadata.localizedPriceString;
            // Slot 2 adds a second line reading +NoAds under the coin amount, matching its role as
            // the no-ads button.
            m_noGoldText[i].text = i == 2 ? string.Format("{0}\n+NoAds", TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(i + 1).value.ToString(), TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("")) : TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(i + 1).value.ToString(); ;
        }
    }

    public override void Close()
    {
        // If the continue popup is showing, its pointer-up handler is called before this popup
        // closes.
        if (TMonoSingleton<UIManager>.Instance.uiPopUpContinue.gameObject.activeSelf == true)
            TMonoSingleton<UIManager>.Instance.uiPopUpContinue.OnScreenPointerUp();

        TMonoSingleton<GameManager>.Instance.LobbyCount++;
        base.Close();
    }
    
    #region button functions
    public void OnClickNoAds()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        // The callback is registered before Purchase is called, so the result for this product id
        // has a handler when it arrives; a failure only skips the reward.
        TMonoSingleton<DRABEROPurchaseManager>.Instance.AddPurchaseProductCallBackFunc("BigBear_no_ads", (didSucceed, error) =>
        {
            if (didSucceed)
            {
                TMonoSingleton<DRABEROPurchaseManager>.Instance.ActiveNoAds();
                Close();
            }
        });
        TMonoSingleton<DRABEROPurchaseManager>.Instance.Purchase("BigBear_no_ads");
    }

    public void OnClickBtGold(int index)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        TMonoSingleton<DRABEROPurchaseManager>.Instance.AddPurchaseProductCallBackFunc(string.Format("BigBear_coin_tier{0}", index), (didSucceed, error) =>
        {
            if (didSucceed)
            {
                // index selects both the tier product id and the purchase data entry, so buttons
                // must pass the 1-based tier number.
                TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(index).value);
                TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin(null, 0.6f);
                Close();
            }
        });
        TMonoSingleton<DRABEROPurchaseManager>.Instance.Purchase(string.Format("BigBear_coin_tier{0}", index));
    }

    public void OnClickUnityNoAds()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.shop.norestore"), null, MessagePopUpType.OkAndCanCel, () =>
        {

        }, null);
    }

    public void OnClickUnityCoinItem(int index)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton);
        // The Coin product is requested only from the OK callback of the confirmation message.
        TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.shop.norestore"), null, MessagePopUpType.OkAndCanCel, () =>
        {
            TMonoSingleton<PurchaseManager>.Instance.OnPurchaseClicked(string.Format("Coin{0}", index));
        }, null);
    }
    
    #endregion
}
