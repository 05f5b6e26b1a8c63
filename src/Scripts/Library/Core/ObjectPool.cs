using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelbeLor.Library {
	/// <summary>
	/// 미리 count개를 만들어 두고, 다시 쓸 수 있는 것을 꺼내 쓰는 풀.
	/// 다시 쓸 수 있는지는 IObjectPool.isReusable() (없으면 GameObject가 꺼져 있는지)로 판단.
	/// </summary>
	public class ObjectPool<T> where T : Component {
		public ObjectPool (int count, Func<T> create, Action<T> initialize) {
			m_create = create;
			m_initialize = initialize;
			m_objectPoolList = new List<T> (count);

			for (int i = 0; i < count; ++i) {
				m_objectPoolList.Add (m_create ());
			}
		}

		/// <summary> 쓸 수 있는 오브젝트를 꺼내거나 새로 만들어 초기화해서 준다. </summary>
		public T PopObject () {
			T item = m_objectPoolList.Find (isReusable);

			if (item == null) {
				item = m_create ();
				m_objectPoolList.Add (item);
			}

			m_initialize (item);

			return item;
		}

		static bool isReusable (T item) {
			IObjectPool poolObject = item as IObjectPool;

			return poolObject != null ? poolObject.isReusable () : !item.gameObject.activeSelf;
		}


		#region Member Variable
		public List<T> m_objectPoolList;

		private Func<T> m_create;
		private Action<T> m_initialize;
		#endregion
	}
}
