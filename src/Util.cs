/*
 * Forwards error messages from game code to Unity's Debug.LogError.
 */
using UnityEngine;

namespace JJYGame {
	public class Util {
		public static void LogError(string message) {
			Debug.LogError(message);
		}
	}
}
