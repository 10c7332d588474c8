/*
 * Formats a duration in seconds as minutes:seconds followed by either tenths or milliseconds.
 */
using System;
using UnityEngine;

public static class StringFormatting
{
  public static string FormatTimeInSecondsShort(float duration)
	{
		return NiceFormatShortMilliseconds(TimeSpan.FromSeconds(duration));
	}
	
	public static string FormatTimeInSecondsLong(float duration)
	{
		return NiceFormatLongMilliseconds(TimeSpan.FromSeconds(duration));
	}
	
	public static string NiceFormatShortMilliseconds(TimeSpan t)
	{
   		// Tenths come from flooring milliseconds / 100; for example, 83.456 s gives 1:23.4. Only
   		// the TimeSpan minutes part is used, so hours are not shown.
   		return string.Format("{0:D1}:{1:D2}.{2}", t.Minutes, t.Seconds, Mathf.Floor(t.Milliseconds/100.0f).ToString());
	}
	
	public static string NiceFormatLongMilliseconds(TimeSpan t)
	{
		// For the same 83.456 s this gives 1:23.456.
		return string.Format("{0:D1}:{1:D2}.{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
	}
	
}
