using System;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
	/// <summary>
	/// 앱 단위의 일: 안드로이드 뒤로 가기 키, 앱이 멈추거나 꺼질 때의 알림, 게임 시간 멈춤, 종료.
	/// </summary>
	public class SystemManager : TMonoSingleton<SystemManager>
	{
		#region Callback
		public event Action<bool> OnApplicationPauseCallback;
		public event Action OnApplicationQuitCallback;

		private Action m_onBackPressCallback;

		public void SetOnBackPressCallback (Action callback)
		{
			m_onBackPressCallback = callback;
		}
		#endregion

		#region Time
		// 멈춘 동안에도 돌아야 하는 팝업 애니메이션은 unscaled time 으로 돈다
		public void Pause ()
		{
			Time.timeScale = 0f;
		}

		public void Resume ()
		{
			Time.timeScale = 1f;
		}
		#endregion

		public void Quit ()
		{
			Application.Quit ();
		}

		#region Unity
		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape) && m_onBackPressCallback != null)
			{
				m_onBackPressCallback ();
			}
		}

		void OnApplicationPause (bool pauseStatus)
		{
			if (OnApplicationPauseCallback != null)
			{
				OnApplicationPauseCallback (pauseStatus);
			}
		}

		void OnApplicationQuit ()
		{
			if (OnApplicationQuitCallback != null)
			{
				OnApplicationQuitCallback ();
			}
		}
		#endregion
	}
}
