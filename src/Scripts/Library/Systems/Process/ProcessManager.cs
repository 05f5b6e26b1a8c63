using System;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary>
	/// IProcess를 시작한다. 프레임을 나눠 도는 처리(BatchProcessFrameDelaySet)의 코루틴도 이 오브젝트에서 돈다.
	/// </summary>
	public class ProcessManager : TMonoSingleton<ProcessManager> {
		public void StartProcess (IProcess process, Action onFinish) {
			process.Process (onFinish);
		}
	}
}
