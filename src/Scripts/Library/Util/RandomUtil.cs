using System.Collections.Generic;

namespace PelbeLor.Library {
	/// <summary>
	/// 리스트에서 무작위로 하나를 고른다 (UnityEngine.Random 사용).
	/// </summary>
	public static class RandomUtil<T> {
		/// <summary> 모두 같은 확률. </summary>
		public static T GenerateProbResult (List<T> list) {
			return list[UnityEngine.Random.Range (0, list.Count)];
		}

		/// <summary> (값, 가중치) 쌍에서 가중치에 비례한 확률. 가중치 0은 뽑히지 않는다. </summary>
		public static T GenerateProbResult (List<KeyValuePair<T, int>> probList) {
			int total = 0;
			foreach (KeyValuePair<T, int> pair in probList) {
				total += pair.Value;
			}

			int value = UnityEngine.Random.Range (0, total);

			foreach (KeyValuePair<T, int> pair in probList) {
				if (value < pair.Value) {
					return pair.Key;
				}
				value -= pair.Value;
			}

			return default (T);
		}
	}
}
