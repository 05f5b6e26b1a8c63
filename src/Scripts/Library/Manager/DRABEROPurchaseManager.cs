/*
 * Registers in-app products under a game-side UnityId, with one store ID for Android and one for
 * iPhone, and answers price, ownership and restore queries from them. Initialize must run first to
 * create the tables. InitBasicProduct registers the optional no-ads and donation products.
 * InitProductId registers the item catalogue in order, and RestoreCompletedTransactions turns that
 * order into item and outfit indices. Each registration maps the current platform's store ID back
 * to its UnityId and stores an action, chosen by IsConsumable, that Purchase runs; ownership is
 * read from PlayerPrefs keys named by the iOS store ID.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;
using DG.Tweening;
using UnityEngine.Purchasing;

namespace PelbeLor.Library
{
    public class DRABEROPurchaseManager : TMonoSingleton<DRABEROPurchaseManager>
    {
        private Dictionary<string, Dictionary<RuntimePlatform, string>> m_productDict;
        /// <summary>
        /// Keyed by the store ID for the running platform (the iOS ID on iPhone, the Google ID
        /// everywhere else, the editor included) and valued by UnityId.
        /// </summary>
        private Dictionary<string, string> m_reverseProductDict;    //Inapp 계산 Callback을 위해 반대 역 인덱스로 사용하는 딕셔너리
        private Dictionary<string, System.Action> m_productDel;
        private DRABEROPurchaseData m_noAdsProductId = null;
        private DRABEROPurchaseData m_donationProductId = null;

        /// <summary>
        /// Only the first callback added for each productId is kept; later ones are ignored.
        /// </summary>
        private Dictionary<string, System.Action<bool, string>> m_purchaseCallbackDict; //패키지가 아닌 게임에서 자체적으로 CallBack을 구현하는 케이스를 위한 딕셔너리

        /// <summary>
        /// Boundary between item and outfit indices: in GetProductPrice and
        /// RestoreCompletedTransactions, an index of 55 or more selects an outfit after 55 is
        /// subtracted.
        /// </summary>
        private const int m_kBearItemIndexValue = 55;
        /// <summary>
        /// Holds the UnityIds from InitProductId in registration order; the no-ads and donation
        /// products are not included.
        /// </summary>
        private List<string> m_itemProductList;
        /// <summary>
        /// Localized price strings keyed by store ID; while this is empty, GetProductPrice uses its
        /// fixed fallback prices.
        /// </summary>
        private Dictionary<string, string> m_productPriceDict;

        public List<string> ItemProductList
        {
            get
            {
                return m_itemProductList;
            }
        }

        public override void Initialize()
        {
            m_productDel = new Dictionary<string, System.Action>();
            m_productDict = new Dictionary<string, Dictionary<RuntimePlatform, string>>();
            m_reverseProductDict = new Dictionary<string, string>();
            m_purchaseCallbackDict = new Dictionary<string, System.Action<bool, string>>();
            m_productPriceDict = new Dictionary<string, string>();

            m_itemProductList = new List<string>();
        }

        #region Purchase Utils
        private void restoreSuccess()
        {
            Debug.Log("Restore purchases successed");
            TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.message.restore.success"),
                TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.message.restore.success"), MessagePopUpType.Invaild);
        }

        private void restoreFailed(string args)
        {
            Debug.Log("Restore purchases Failed");
            TMonoSingleton<UIManager>.Instance.UiPopUpMessage.Open(TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.message.restore.fail"),
                TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.message.restore.fail"), MessagePopUpType.Invaild);
        }

        /// <summary>
        /// 현지화된 가격 정보를 가져오는 함수
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetProductPrice(string productId, int index = 50)
        {
            // The localized price is used only when the table is non-empty and both the UnityId
            // and its store ID for this platform resolve; otherwise index selects a fallback.
            if (m_productPriceDict.Count != 0 && m_productDict.ContainsKey(productId) && m_productDict[productId].ContainsKey(Application.platform) && m_productPriceDict.ContainsKey(m_productDict[productId][Application.platform]))
            {
                return m_productPriceDict[m_productDict[productId][Application.platform]];
            }
            else
            {
                // Fallback by index: below 50 gives a costume cashPrice, 50 to 55 give fixed USD
                // strings, 56 to 63 give an outfit cashPrice, and 64 or more gives $0.99. For
                // example, index 58 reads OutfitDataPack[3], and the default index 50 yields
                // $0.99.
                if (index < 50)
                {
                    return "$" + TMonoSingleton<DataManager>.Instance.costumeDataStorage.CostumeDataPack[index].cashPrice.ToString();
                }
                else if(index == 50)
                {
                    return "$0.99";
                }
                else if(index == 51)
                {
                    return "$1.99";
                }
                else if(index == 52)
                {
                    return "$3.99";
                }
                else if(index == 53)
                {
                    return "$19.99";
                }
                else if (index == 54)
                {
                    return "$49.99";
                }
                else if (index == m_kBearItemIndexValue)
                {
                    return "$99.99";
                }
                else if (index < 64)
                {
                    return "$" + TMonoSingleton<DataManager>.Instance.OutfitDataStorage.OutfitDataPack[index - m_kBearItemIndexValue].cashPrice.ToString();
                }
                else
                {
                    return "$0.99";
                }
            }
        }
        #endregion

        #region IAP Init
        /// <summary>
        /// IAP를 생성하는 부분에서부터 시작되며 각각 필요한 값만을 넣어준다. 안드로이드는 CP 정보가 필요한데 이를 위해 필요.
        /// </summary>
        public void InitBasicProduct(string androidPublicKey, DRABEROPurchaseData noAdsProductId = null, DRABEROPurchaseData donationProductId = null)
        {
            //광고 제거 InApp정보
            m_noAdsProductId = noAdsProductId;

            //도네이션 InApp정보
            m_donationProductId = donationProductId;

            // A product is registered only when its UnityId is non-null and non-empty, so either
            // argument may be omitted.
            if (m_noAdsProductId != null && m_noAdsProductId.UnityId != null && string.Empty != m_noAdsProductId.UnityId)
            {
                AddProductDictData(m_noAdsProductId);
            }

            if (m_donationProductId != null && m_donationProductId.UnityId != null && string.Empty != m_donationProductId.UnityId)
            {
                AddProductDictData(m_donationProductId);
            }
        }

        public void InitProductId(List<DRABEROPurchaseData> productList)
        {
            foreach (DRABEROPurchaseData data in productList)
            {
                m_itemProductList.Add(data.UnityId);
                // AddProductDictData throws ArgumentException on a repeated UnityId, including one
                // already used by the no-ads or donation product.
                AddProductDictData(data);
            }
            requestProductData();
        }

        public void AddProductDictData(DRABEROPurchaseData data)
        {
            //InAppIdList Dictionary에 Data 추가.
            Dictionary<RuntimePlatform, string> dict = new Dictionary<RuntimePlatform, string>();
            dict.Add(RuntimePlatform.Android, data.GoogleId);
            dict.Add(RuntimePlatform.IPhonePlayer, data.IOSId);
            m_productDict.Add(data.UnityId, dict);

            string id = Application.platform == RuntimePlatform.IPhonePlayer ? data.IOSId : data.GoogleId;

            // Dictionary.Add throws ArgumentNullException when this platform's store ID is null,
            // and ArgumentException when two products share one store ID.
            m_reverseProductDict.Add(id, data.UnityId);

            //버튼 Prayer Pref에 저장해주기 위한 Action 입력

            System.Action productAction;
            // The lambda captures data, so Purchase later runs the routine chosen here for this
            // UnityId.
            if (data.IsConsumable)
            {
                productAction = () => { purchaseConsumableProduct(data.UnityId); };
            }
            else
            {
                productAction = () => { purchaseNonconsumableProduct(data.UnityId); };
            }
            m_productDel.Add(data.UnityId, productAction);
        }

        private void requestProductData()
        {
            // 등록된 인앱 작업을 수행합니다 (이 정보는 인앱 코드와 함께 추가됩니다)
            string[] android = new string[m_productDict.Count];
            string[] ios = new string[m_productDict.Count];

            int index = 0;
            foreach (KeyValuePair<string, Dictionary<RuntimePlatform, string>> list in m_productDict)
            {
                android[index] = list.Value[RuntimePlatform.Android];
                ios[index] = list.Value[RuntimePlatform.IPhonePlayer];
                ++index;
            }
        }
        #endregion

        #region Purchase Func
        /// <summary>
        /// 이미 구매 한 통신사 제품을 다시 가져올 수 있는 기능을 제공하려는 경우 이것이 필요합니다.
        /// 게시할 경우 "구매 복원"버튼을 메뉴에 추가해야합니다.
        /// 구독을 지원하지 않는 GooglePlay 스토어와 같은 비 애플 기기에서는 필요하지 않습니다. 자세한 내용은 Readme.pdf를 참조하십시오.
        /// </summary>
        public void RestoreCompletedTransactions()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else
            {
                // Becomes true if at least one catalogue product is owned, and selects the success
                // or failure popup.
                bool isRestore = false;

                int index = 0;
                foreach (string str in m_itemProductList)
                {
                    // The index is incremented first, so it is 1-based: the first product in
                    // m_itemProductList is item 1. Indices 1 to 54 become items and bingo checks;
                    // 55 and above become OutfitType(index - 55), so the 56th product maps to
                    // OutfitType 1.
                    ++index;
                    if (IsPurchased(str))
                    {
                        if (index < m_kBearItemIndexValue)
                        {
                            TMonoSingleton<UserManager>.Instance.AddGetItem(index);
                            TMonoSingleton<BingoManager>.Instance.BingoCheck(index);
                        }
                        else
                        {
                            TMonoSingleton<CostumeManager>.Instance.SetOutfitList((OutfitType)(index-m_kBearItemIndexValue));
                        }

                        isRestore = true;
                    }
                }

                if(isRestore)
                {
                    restoreSuccess();
                }
                else
                {
                    restoreFailed("Notting");
                }

            }
        }
        /// <summary>
        /// Only the iPhone branch checks storage: the existence of a PlayerPrefs key named by the
        /// iOS ID counts as ownership, whatever its value. Android and every other platform return
        /// false, and an unregistered productId on iPhone throws KeyNotFoundException.
        /// </summary>
        public bool IsPurchased(string productId)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    break;
                case RuntimePlatform.IPhonePlayer:
                    return (PlayerPrefs.HasKey(m_productDict[productId][RuntimePlatform.IPhonePlayer]));
                default:
                    break;
            }

            return false;
        }

        public void Purchase(string producId)
        {
            // Throws KeyNotFoundException for any UnityId not registered through InitBasicProduct,
            // InitProductId or AddProductDictData.
            m_productDel[producId]();
        }

        private void purchaseConsumableProduct(string productId)
        {
        }

        private void purchaseNonconsumableProduct(string productId)
        {
        }

        public void AddPurchaseProductCallBackFunc(string productId, System.Action<bool, string> callBackFunc)
        {
            // A second callback for the same productId is ignored and does not replace the first.
            if (!m_purchaseCallbackDict.ContainsKey(productId))
            {
                m_purchaseCallbackDict.Add(productId, callBackFunc);
            }
        }

        #endregion
        #region AD Remove
        public void ActiveNoAds()
        {
            // Requires InitBasicProduct to have been given a no-ads product. The stored 0 is
            // irrelevant, because IsPurchased only tests whether the key exists; this marks no-ads
            // as owned on iPhone before DRABEROAdManager is told.
            if (!PlayerPrefs.HasKey(m_productDict[m_noAdsProductId.UnityId][RuntimePlatform.IPhonePlayer]))
            {
                PlayerPrefs.SetInt(m_productDict[m_noAdsProductId.UnityId][RuntimePlatform.IPhonePlayer], 0);
            }
            TMonoSingleton<DRABEROAdManager>.Instance.ActivateNoAds();
        }

        public bool CheckNoAds()
        {
            // Returns false without any lookup when no no-ads product was registered.
            if (m_noAdsProductId != null && m_noAdsProductId.UnityId != null && string.Empty != m_noAdsProductId.UnityId)
            {
                return IsPurchased(m_noAdsProductId.UnityId);
            }
            return false;
        }
        #endregion
    }
}
