/*
 * Declares a parameterless delegate type that returns nothing, for use as a callback.
 */
using UnityEngine;

namespace PelbeLor
{
	public delegate void VoidCallback ();
}
