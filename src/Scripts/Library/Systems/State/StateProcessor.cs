/*
 * Declares a contract with Begin, Update taking a float dt, End, and an IsInterruptable query.
 */
using UnityEngine;

namespace PelbeLor.Library {
	public interface IStateProcessor {
		void Begin ();
		void Update (float dt);
		void End ();

		bool IsInterruptable ();
	}
}
