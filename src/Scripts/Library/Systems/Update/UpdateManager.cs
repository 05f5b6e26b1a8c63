using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary>
	/// 돌고 있는 UpdateTimer들을 매 프레임 한 번씩 진행시킨다.
	/// </summary>
	public class UpdateManager : TMonoSingleton<UpdateManager> {
		public override void Initialize () {
			m_timerList = new List<UpdateTimer> ();
		}

		void Update () {
			float dt = Time.deltaTime;

			// 콜백 안에서 타이머가 시작/정지될 수 있으므로 복사본을 돈다.
			foreach (UpdateTimer timer in m_timerList.ToArray ()) {
				timer.Update (dt);
			}
		}

		internal void AddTimer (UpdateTimer timer) {
			m_timerList.Add (timer);
		}

		internal void RemoveTimer (UpdateTimer timer) {
			m_timerList.Remove (timer);
		}


		#region Member Variable
		private List<UpdateTimer> m_timerList;
		#endregion
	}
}
