using System;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary> 프리팹을 읽어 ResourceManager 캐시에 올린다. </summary>
	public class ResourceLoadProcess : IProcess {
		public ResourceLoadProcess (string resourcePath) {
			m_resourcePath = resourcePath;
		}

		public void Process (Action callback = null) {
			TMonoSingleton<ResourceManager>.Instance.Load<GameObject> (m_resourcePath);

			if (callback != null) {
				callback ();
			}
		}

		public void Stop () {}

		private string m_resourcePath;
	}


	/// <summary>
	/// 프리팹을 씬에 생성한다. isKeepName이면 "(Clone)" 없이 프리팹 이름을 그대로 쓴다 (나중에 GameObject.Find로 찾음).
	/// </summary>
	public class InstantiateProcess : IProcess {
		public InstantiateProcess (string resourcePath, bool isKeepName) {
			m_resourcePath = resourcePath;
			m_isKeepName = isKeepName;
		}

		public void Process (Action callback = null) {
			GameObject prefab = TMonoSingleton<ResourceManager>.Instance.Load<GameObject> (m_resourcePath);
			GameObject instance = UnityEngine.Object.Instantiate (prefab);

			if (m_isKeepName) {
				instance.name = prefab.name;
			}

			if (callback != null) {
				callback ();
			}
		}

		public void Stop () {}

		private string m_resourcePath;
		private bool m_isKeepName;
	}


	/// <summary>
	/// IPreloadable.Load를 부르고 그 callback에서 끝난다.
	/// 이름으로 만들면 실행할 때 그 이름의 GameObject에서 IPreloadable을 찾는다.
	/// </summary>
	public class PreloadProcess : IProcess {
		public PreloadProcess (IPreloadable target) {
			m_target = target;
		}

		public PreloadProcess (string gameObjectName) {
			m_gameObjectName = gameObjectName;
		}

		public void Process (Action callback = null) {
			IPreloadable target = m_target ?? GameObject.Find (m_gameObjectName).GetComponent<IPreloadable> ();

			target.Load (callback);
		}

		public void Stop () {}

		private IPreloadable m_target;
		private string m_gameObjectName;
	}
}
