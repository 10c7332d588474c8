using System;
using System.Collections.Generic;

/// <summary>
/// The input handler of a window's camera (the world behind popups). SetEnabled switches all of
/// them off while a popup, loading screen or the overlay takes the input, and on again after; one
/// made while they are off starts off.
/// </summary>
public class GlobalCameraInputHandler : CameraInputHandler
{
	private static bool inputEnabled = true;
	private static List<GlobalCameraInputHandler> handlers = new List<GlobalCameraInputHandler>();

	public static void SetEnabled(bool on)
	{
		inputEnabled = on;
		foreach (GlobalCameraInputHandler handler in FindAll(h => true))
		{
			handler.enabled = on;
		}
	}

	public static List<GlobalCameraInputHandler> FindAll(Predicate<GlobalCameraInputHandler> match)
	{
		handlers.RemoveAll(h => h == null);
		return handlers.FindAll(match);
	}

	protected override void Awake()
	{
		base.Awake();
		handlers.Add(this);
		enabled = inputEnabled;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		handlers.Remove(this);
	}
}
