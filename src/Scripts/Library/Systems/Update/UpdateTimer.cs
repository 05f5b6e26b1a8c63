using System;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary>
	/// 주어진 시간이 지나면 onFinish를 한 번 부르는 타이머. UpdateManager가 진행시킨다.
	/// onFinish 안에서 다시 Start할 수 있다.
	/// </summary>
	public class UpdateTimer : IDisposable {
		#region Member Method
		public void Start (float seconds, Action onFinish) {
			Start (seconds, onFinish, null);
		}

		/// <param name="onUpdate">매 프레임 (경과 시간, 진행률 0~1).</param>
		public void Start (float seconds, Action onFinish, Action<float, float> onUpdate) {
			m_time = seconds;
			m_elapsed = 0.0f;
			m_onFinish = onFinish;
			m_onUpdate = onUpdate;

			if (m_manager == null) {
				m_manager = TMonoSingleton<UpdateManager>.Instance;
				m_manager.AddTimer (this);
			}
		}

		public void Stop () {
			if (m_manager != null) {
				m_manager.RemoveTimer (this);
				m_manager = null;
			}
		}

		/// <summary> 시간을 바꾸고 처음부터 다시 센다. </summary>
		public void SetTime (float seconds) {
			m_time = seconds;
			m_elapsed = 0.0f;
		}

		public void Dispose () {
			Stop ();
			m_onFinish = null;
			m_onUpdate = null;
		}

		internal void Update (float dt) {
			if (m_manager == null) {
				return;
			}

			m_elapsed += dt;

			if (m_elapsed < m_time) {
				if (m_onUpdate != null) {
					m_onUpdate (m_elapsed, m_elapsed / m_time);
				}
				return;
			}

			// 먼저 끝낸 뒤 콜백을 부른다: 콜백이 다시 Start할 수 있다.
			Action onFinish = m_onFinish;
			Stop ();

			if (onFinish != null) {
				onFinish ();
			}
		}
		#endregion


		#region Member Variable
		private float m_time;
		private float m_elapsed;
		private Action m_onFinish;
		private Action<float, float> m_onUpdate;

		/// <summary> 돌고 있을 때 자신을 진행시키는 매니저, 멈춰 있으면 null. </summary>
		private UpdateManager m_manager;
		#endregion
	}
}
