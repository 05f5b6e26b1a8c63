using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Serializable so Unity can edit and save it as part of another serialized object.
    /// </summary>
    [System.Serializable]
    public class DRABEROPurchaseData
    {
        public string UnityId;      // 유니티에서 사용할 인앱 도큐먼트 ID
        public string GoogleId;     // 안드로이드 패키지(Google)에서 사용할 인앱 도큐먼트 ID
        public string IOSId;        // IOS에서 사용할 인앱 도큐먼트 ID       
        public bool IsConsumable;   // true면 소모품(계속 구매 가능), false면 비 소모품
    }
}
