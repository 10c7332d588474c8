/*
 * Gives floats an extension form of Mathf.Approximately for tolerant equality checks.
 */
using UnityEngine;

public static class FloatExtensions
{
	public static bool Approximately(this float a, float b)
	{
		return Mathf.Approximately(a, b);
	}
}
