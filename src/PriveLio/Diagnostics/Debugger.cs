using UnityEngine;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		/// <summary>
		/// Logs an error when the condition is false; the game goes on.
		/// </summary>
		public static void Assert(bool condition, string message = null)
		{
			if (!condition)
			{
				Debug.LogError(message == null ? "Assertion failed" : "Assertion failed: " + message);
			}
		}
	}
}
