// Stand-in for the IGAWorks Android plug-in (Adbrix revenue tracking, LiveOps pop-ups): prints what it is told and has no effect.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static class Adbrix
        {
            public static class Currency
            {
                public const string KR_KRW = "KRW", US_USD = "USD", CH_CNY = "CNY", JP_JPY = "JPY";
            }

            public static void purchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category) =>
                Debug.Log($"Adbrix.purchase {orderId} {productId} \"{productName}\" {price} x{quantity} {currency} {category}");
        }

        public static class LiveOps
        {
            public static void showPopUp(string spaceKey) => Debug.Log("LiveOps.showPopUp " + spaceKey);
        }
    }
}
