/*
 * Caches Resources.Load results in a per-path dictionary that Initialize creates, so Load and
 * RemoveResource need Initialize to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library {
	/// <summary>
	/// Resources.Load 결과를 경로별로 캐시한다. RemoveResource로 캐시에서 뺀다.
	/// </summary>
	public class ResourceManager : TMonoSingleton<ResourceManager> {
		public override void Initialize () {
			m_resourceMap = new Dictionary<string, Object> ();
		}

		/// <returns>없는 리소스면 null.</returns>
		public T Load<T> (string path) where T : Object {
			Object resource;

			// An entry of another type is reloaded as T and, if found, overwrites the entry;
			// misses are never cached, so each retry calls Resources.Load again.
			if (!m_resourceMap.TryGetValue (path, out resource) || !(resource is T)) {
				resource = Resources.Load<T> (path);

				if (resource != null) {
					m_resourceMap[path] = resource;
				}
			}

			return resource as T;
		}

		public void RemoveResource (string path) {
			m_resourceMap.Remove (path);
		}


		#region Member Variable
		private Dictionary<string, Object> m_resourceMap;
		#endregion
	}
}
