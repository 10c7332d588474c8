/*
 * Shared tween and flash durations in seconds, kept in static fields that every script reads. The
 * fields are not readonly, so any script can change them.
 */
using UnityEngine;

public static class TweenTimeReferences
{
	public static float timeForUpgradeButtonsToChangePosition = 0.6f;
	public static float timeForCarSelectButtonsToChangePosition = 0.6f;
	public static float timeForLeftButtonToSlideOut = 0.3f;
	public static float timeForLeftButtonToStayOutWhenUpgrading = 0.3f;
	public static float totalTimeForRendererToFlash = 1.2f;
	public static float timeForGuiBarsToScale = 1.0f;
}
