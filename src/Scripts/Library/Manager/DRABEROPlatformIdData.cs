using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Serializable so Unity can show and save these IDs in the Inspector.
    /// </summary>
    [System.Serializable]
    public class DRABEROPlatformIdData
    {
        public string UnityId;      // 유니티에서 사용할 도큐먼트 ID
        public string GoogleId;     // 안드로이드 패키지(Google)에서 사용할 도큐먼트 ID
        public string IOSId;        // IOS 사용할 도큐먼트 ID       
    }
}
