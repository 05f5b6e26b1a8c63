/*
 * Acts as the Unity IAP store listener: it builds the catalog from purchaseList, starts purchases
 * and grants what was bought. A product id is split in two: removing digits and dashes gives its
 * category (Coin, Bear or Item), and removing all non-digits gives its index. ProcessPurchase
 * grants with UI feedback only while IsPurchase is set. OnInitialized and Apple restore send every
 * product that has a receipt through InitPurchaseProcess, which reapplies entitlements without UI.
 * The no-ads state is a PlayerPrefs key checked by CheckNoAds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Text.RegularExpressions;

public class PurchaseManager : TMonoSingleton<PurchaseManager>, IStoreListener
{
    IStoreController m_storeController;
    IExtensionProvider m_storeExtensionProvider;

    /// <summary>
    /// Each entry becomes one catalog product whose Unity id maps to its Google Play id.
    /// </summary>
    public List<DRABEROPurchaseData> purchaseList;
    /// <summary>
    /// ProcessPurchase grants content only while this is true; OnPurchaseClicked sets it just
    /// before starting a purchase.
    /// </summary>
    public bool IsPurchase = false;
    private bool isRestore = false;

    public IStoreController StoreController { get { return (m_storeController != null) ? m_storeController : null; } }
    public IExtensionProvider StoreExtensionProvider { get { return (m_storeExtensionProvider != null) ? m_storeExtensionProvider : null; } }

    public override void Initialize()
    {
        if (m_storeController == null)
        {
            InitializePurchasing();
        }
    }

    private bool IsInitialized()
    {
        return m_storeController != null && m_storeExtensionProvider != null;
    }

    public void InitializePurchasing()
    {
        // Stops a second call from building and initializing the catalog again once the controller
        // and extensions are stored.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (DRABEROPurchaseData purchaseData in purchaseList)
        {
            // IsConsumable picks the product type, and the Google id is registered under the
            // Google Play store name.
            builder.AddProduct(purchaseData.UnityId, (purchaseData.IsConsumable ? ProductType.Consumable : ProductType.NonConsumable), new IDs {
                { purchaseData.GoogleId, GooglePlay.Name }
            });
        }

        // Initialization is asynchronous; the result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnPurchaseClicked(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    // The flag is set before InitiatePurchase so that ProcessPurchase, called back
                    // by the store, will grant the product.
                    IsPurchase = true;
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_storeController.InitiatePurchase(productId);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs p)
    {
        // When no click started the purchase, it is reported as Complete and nothing is granted.
        if (!IsPurchase)
        {
            return PurchaseProcessingResult.Complete;
        }

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", p.purchasedProduct.definition.id));

        string id = p.purchasedProduct.definition.id;
        // For example, "Coin-3" gives index 3 and regID "Coin", and "Bear12" gives 12 and "Bear".
        // Every id must contain a digit, or int.Parse throws on the empty string.
        int index = int.Parse(Regex.Replace(id, @"\D", string.Empty));
        string regID = Regex.Replace(id, @"[\d-]", string.Empty);
        if (regID == "Coin")
        {
            // Coin index 3 also turns on no-ads. Its coins are granted once, guarded by a
            // PlayerPrefs key named after the store-specific id, while ActiveNoAds runs on every
            // purchase.
            if (index == 3)
            {
                // The same marker is checked in InitPurchaseProcess, so replaying the receipt at
                // startup or on restore does not grant the coins again.
                if (!PlayerPrefs.HasKey(p.purchasedProduct.definition.storeSpecificId))
                {
                    PlayerPrefs.SetInt(p.purchasedProduct.definition.storeSpecificId, 1);
                    TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(index).value);
                    TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin();
                }
                ActiveNoAds();
            }
            else
            {
                TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(index).value);
                TMonoSingleton<UIManager>.Instance.uiNotice.UpdateCoin();
            }
            // The purchase window closes after any coin purchase, whichever index it was.
            TMonoSingleton<UIManager>.Instance.UiPurchase.Close();
        }

        if (regID == "Bear")
        {
            // The numeric part of a Bear id is cast to OutfitType, so it must match an outfit
            // value.
            TMonoSingleton<UIManager>.Instance.uiEffect.GetBearEffect((OutfitType)index);
            TMonoSingleton<CostumeManager>.Instance.SetOutfitList((OutfitType)index);
            // Expects a UIOutfit to exist in the loaded scene when a Bear purchase completes.
            FindObjectOfType<UIOutfit>().GetComponent<UIOutfit>().OnClickChange();
        }

        if (regID == "Item")
        {
            TMonoSingleton<UIManager>.Instance.UiGacha.Open();
            // Passes index plus 36, the same offset InitPurchaseProcess uses for Item products.
            TMonoSingleton<GachaManager>.Instance.getGacha(index + 36);
            TMonoSingleton<UIManager>.Instance.UiGacha.TouchButtonEnable();
            TMonoSingleton<GachaManager>.Instance.AniController.PlayBuyGacha();
            TMonoSingleton<UIManager>.Instance.UiItemPanel.Close();
        }

        // Reported for every processed purchase, with regID as the category, even when it matched
        // none of the branches above.
        CheckAdBrixPurchase(p.purchasedProduct, regID);

        return PurchaseProcessingResult.Complete;
    }
    
    private void CheckAdBrixPurchase(Product p, string category)
    {
        string currencyUnit;
        // The currency follows the device language, not the store's price currency; any other
        // language reports USD.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                currencyUnit = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW;
                break;
            case SystemLanguage.English:
                currencyUnit = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.US_USD;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                currencyUnit = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.CH_CNY;
                break;
            case SystemLanguage.Japanese:
                currencyUnit = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.JP_JPY;
                break;
            default:
                currencyUnit = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.US_USD;
                break;
        }

        // Sends the transaction id, product id, localized title and price as a double, with
        // quantity 1.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(
            p.transactionID,
            p.definition.id,
            p.metadata.localizedTitle,
            (double)p.metadata.localizedPrice,
            1,
            currencyUnit,
            category);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            i.definition.storeSpecificId, p));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized PASS.");

        m_storeController = controller;
        m_storeExtensionProvider = extensions;

        // Every product that already has a receipt is replayed without UI, so owned items and
        // no-ads are restored on each start.
        foreach (Product p in m_storeController.products.all)
        {
            if (p.hasReceipt)
            {
                InitPurchaseProcess(p);
            }
        }
    }

    /// <summary>
    /// Mirrors ProcessPurchase's grants without UI or analytics. Coins are granted only for index
    /// 3, and only while the once-only key is absent.
    /// </summary>
    private void InitPurchaseProcess(Product p)
    {
        Debug.Log(string.Format("InitPurchaseProcess: PASS. Product: '{0}'", p.definition.id));

        string id = p.definition.id;
        int index = int.Parse(Regex.Replace(id, @"\D", string.Empty));
        string regID = Regex.Replace(id, @"[\d-]", string.Empty);
        if (regID == "Coin" && index == 3)
        {
            if (!PlayerPrefs.HasKey(p.definition.storeSpecificId))
            {
                PlayerPrefs.SetInt(p.definition.storeSpecificId, 1);
                TMonoSingleton<UserManager>.Instance.ChangeCoin(TMonoSingleton<DataManager>.Instance.purchaseDataStorage.GetPurchaseData(index).value);
            }
            ActiveNoAds();
        }

        if (regID == "Bear")
        {
            TMonoSingleton<CostumeManager>.Instance.SetOutfitList((OutfitType)index);
        }

        if (regID == "Item")
        {
            TMonoSingleton<GachaManager>.Instance.getGacha(index + 36);
        }
    }

    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iPhone and macOS players, through the Apple extension.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_storeExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback ignores the result flag and replays every product with a receipt
            // through InitPurchaseProcess.
            apple.RestoreTransactions((result) =>
            {
                isRestore = true;
                foreach (Product product in m_storeController.products.all)
                {
                    if (product.hasReceipt)
                    {
                        InitPurchaseProcess(product);
                    }
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public bool CheckNoAds()
    {
        // Only the presence of the key matters; ActiveNoAds stores 0 as its value.
        if (PlayerPrefs.HasKey("BigBear_no_ads"))
        {
            return true;
        }

        return false;
    }

    public void ActiveNoAds()
    {
        if (!PlayerPrefs.HasKey("BigBear_no_ads"))
        {
            // The key is written once, and the ad manager is told to switch ads off on every call
            // if it exists.
            PlayerPrefs.SetInt("BigBear_no_ads", 0);
        }

        if (TMonoSingleton<DRABEROAdManager>.Instance != null)
        {
            TMonoSingleton<DRABEROAdManager>.Instance.ActivateNoAds();
        }
    }
}
