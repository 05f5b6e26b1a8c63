using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	/// <summary>
	/// 배경음과 효과음을 켜고 끄는 설정. PlayerPrefs에 저장되고 처음에는 둘 다 켜져 있다.
	/// </summary>
	public class OptionManager : TMonoSingleton<OptionManager>
	{
		private const string m_kBGMEnableKey = "BGMEnable";
		private const string m_kFxEnableKey = "FxEnable";

		public bool BGMEnable
		{
			get { return PlayerPrefs.GetInt (m_kBGMEnableKey, 1) == 1; }
			set { PlayerPrefs.SetInt (m_kBGMEnableKey, value ? 1 : 0); }
		}

		public bool FxEnable
		{
			get { return PlayerPrefs.GetInt (m_kFxEnableKey, 1) == 1; }
			set { PlayerPrefs.SetInt (m_kFxEnableKey, value ? 1 : 0); }
		}
	}
}
