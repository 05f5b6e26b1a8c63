using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary>
	/// 등록된 프로세스를 차례로 하나씩 돌리고, 모두 끝나면 callback을 부른다.
	/// CurrentIndex / Count 가 진행률이다.
	/// </summary>
	public class BatchProcessSet : IProcess {
		#region IProcess
		public void Process (Action callback = null) {
			m_callback = callback;
			m_currentIndex = 0;
			m_isStopped = false;

			processNext ();
		}

		public void Stop () {
			m_isStopped = true;

			if (m_currentIndex < Count) {
				m_processList[m_currentIndex].Stop ();
			}
		}
		#endregion


		#region Member Method
		public void AddProcess (IProcess process) {
			m_processList.Add (process);
		}

		protected void processNext () {
			if (m_isStopped) {
				return;
			}

			if (m_currentIndex >= Count) {
				if (m_callback != null) {
					m_callback ();
				}
				return;
			}

			m_processList[m_currentIndex].Process (onProcessFinish);
		}

		/// <summary> 프로세스 하나가 끝난 뒤 다음으로 넘어가는 방법. </summary>
		protected virtual void next () {
			processNext ();
		}

		void onProcessFinish () {
			++m_currentIndex;
			next ();
		}
		#endregion


		#region Property
		public int CurrentIndex {
			get { return m_currentIndex; }
		}

		public int Count {
			get { return m_processList.Count; }
		}
		#endregion


		#region Member Variable
		private List<IProcess> m_processList = new List<IProcess> ();
		private int m_currentIndex;
		private bool m_isStopped;
		private Action m_callback;
		#endregion
	}


	/// <summary>
	/// 한 프레임에 프로세스 하나씩 돌리는 BatchProcessSet (로딩 중 화면이 멈추지 않도록).
	/// </summary>
	public class BatchProcessFrameDelaySet : BatchProcessSet {
		protected override void next () {
			TMonoSingleton<ProcessManager>.Instance.StartCoroutine (nextFrame ());
		}

		IEnumerator nextFrame () {
			yield return null;

			processNext ();
		}
	}
}
