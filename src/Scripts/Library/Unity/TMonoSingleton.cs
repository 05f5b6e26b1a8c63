using UnityEngine;

namespace PelbeLor.Library.Unity {
	/// <summary>
	/// 자기 이름의 GameObject 하나에 붙는 매니저 싱글톤.
	/// Create()보다 먼저 Instance로 쓰이면 그때 만든다.
	/// </summary>
	public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T> {
		#region Static Method
		/// <summary> 씬에 이미 놓여 있으면(인스펙터 값과 함께) 그것을 쓴다. 이미 만든 매니저는 그대로 돌려준다. </summary>
		public static T Create () {
			if (s_instance != null)
				return s_instance;
			s_instance = FindObjectOfType<T> () ?? new GameObject (typeof (T).Name).AddComponent<T> ();
			s_instance.Initialize ();

			return s_instance;
		}
		#endregion


		#region Virtual Method
		/// <summary> Create() 직후에 호출된다. </summary>
		public virtual void Initialize () {}

		/// <summary> 매니저의 GameObject가 파괴될 때 호출된다. </summary>
		public virtual void Destroy () {}
		#endregion


		void OnDestroy () {
			Destroy ();
		}


		#region Property
		public static T Instance {
			get { return Create (); }
		}
		#endregion


		#region Member Variable
		private static T s_instance;
		#endregion
	}
}
