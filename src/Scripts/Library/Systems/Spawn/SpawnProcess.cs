using System;

namespace PelbeLor.Library {
	/// <summary>
	/// 무언가(적)를 m_spawnFunc로 생성하고, 다 만들면 m_finishCallback을 부르는 처리의 바탕.
	/// </summary>
	public abstract class SpawnProcess {
		public SpawnProcess (Action spawnFunc, Action finishCallback) {
			m_spawnFunc = spawnFunc;
			m_finishCallback = finishCallback;
		}

		public abstract void Start ();

		public abstract void Stop ();

		protected Action m_spawnFunc;
		protected Action m_finishCallback;
	}
}
