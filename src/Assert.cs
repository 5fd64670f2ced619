using UnityEngine;

/// <summary>
/// Checks a condition the code relies on and logs an error when it does not hold.
/// Internal, so that it does not hide xunit's Assert from the tests.
/// </summary>
internal static class Assert
{
	public static void Check(bool condition)
	{
		if (!condition)
		{
			Debug.LogError("Assertion failed\n" + System.Environment.StackTrace);
		}
	}
}
