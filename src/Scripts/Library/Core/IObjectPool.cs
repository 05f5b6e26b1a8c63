/*
 * Declares a contract whose implementers answer, through isReusable, whether they can be reused.
 */
using UnityEngine;

namespace PelbeLor.Library {
	public interface IObjectPool {

		bool isReusable ();

	};
}
