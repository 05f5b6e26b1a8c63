/*
 * Declares a contract for objects loaded through Load, which receives a System.Action callback.
 */
using UnityEngine;

namespace PelbeLor.Library {
	public interface IPreloadable {
		
		void Load (System.Action callback);
	};
}
