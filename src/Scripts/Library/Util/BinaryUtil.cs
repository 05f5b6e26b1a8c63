/*
 * Round-trips class instances through BinaryFormatter bytes; Serialize lets failures such as a
 * type without [Serializable] reach the caller, while Deserialize turns them into null.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PelbeLor.Library {
	/// <summary>
	/// [Serializable] 객체를 BinaryFormatter로 byte[]로 바꾸고 되돌린다.
	/// </summary>
	public static class BinaryUtil<T> where T : class {
		public static byte[] Serialize (T obj) {
			using (MemoryStream stream = new MemoryStream ()) {
				new BinaryFormatter ().Serialize (stream, obj);
				return stream.ToArray ();
			}
		}

		/// <returns>읽을 수 없는 데이터면 null.</returns>
		public static T Deserialize (byte[] bytes) {
			// Null bytes, unreadable data and a readable graph of another type (through the as
			// cast) all come back as null.
			try {
				using (MemoryStream stream = new MemoryStream (bytes)) {
					return new BinaryFormatter ().Deserialize (stream) as T;
				}
			} catch (Exception) {
				return null;
			}
		}
	}
}
