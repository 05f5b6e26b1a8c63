/*
 * Declares a contract for a process run by Process, whose callback defaults to null, and halted by
 * Stop.
 */
using UnityEngine;


namespace PelbeLor.Library {
	public interface IProcess {

		void Process (System.Action callback = null);

		void Stop ();
	};
}
