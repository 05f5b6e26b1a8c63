/*
 * Wraps Base64 conversion and converts between DateTime and whole Unix seconds counted from the
 * UTC epoch.
 */
using System;

namespace PelbeLor.Library {
	public static class Utility {
		#region Base64
		public static string BytesToBase64String (byte[] bytes) {
			return Convert.ToBase64String (bytes);
		}

		public static byte[] Base64StringToBytes (string str) {
			return Convert.FromBase64String (str);
		}
		#endregion


		#region Unix Timestamp (UTC 초)
		public static int ConvertToUnixTimestamp (DateTime date) {
			// DateTime subtraction ignores Kind, so pass a UTC time; fractions are cut toward
			// zero, e.g. 1.9 s after the epoch gives 1.
			return (int)(date - s_kEpoch).TotalSeconds;
		}

		public static DateTime ConvertFromUnixTimestamp (int timestamp) {
			return s_kEpoch.AddSeconds (timestamp);
		}

		private static readonly DateTime s_kEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		#endregion
	}
}
