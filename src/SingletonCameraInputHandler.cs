/*
 * Keeps one live instance in the static instance field. With removePrevious off, a newcomer
 * destroys itself; otherwise it destroys the existing instance's GameObject and takes over. The
 * static mouseEnabled flag outlives instance swaps and is copied to enabled on each instance that
 * takes over.
 */
using UnityEngine;

public class SingletonCameraInputHandler : CameraInputHandler
{
	public bool removePrevious = true;
	public static SingletonCameraInputHandler instance;

	private static bool mouseEnabled = true;

	public static bool isEnabled () {
		return SingletonCameraInputHandler.mouseEnabled;
	}

	public static void SetEnabled (bool on) {
		SingletonCameraInputHandler.mouseEnabled = on;
		if (SingletonCameraInputHandler.instance) {
			SingletonCameraInputHandler.instance.enabled = SingletonCameraInputHandler.isEnabled();
		}
	}
	
	protected override void Awake(){
		base.Awake();
		if (SingletonCameraInputHandler.instance != null && !this.removePrevious) {
			Destroy(gameObject);
		} else {
			if (SingletonCameraInputHandler.instance != null) {
				Destroy(SingletonCameraInputHandler.instance.gameObject);
			}
			SingletonCameraInputHandler.instance = this;
			enabled = SingletonCameraInputHandler.isEnabled ();
		}
	}

	protected override void OnDestroy () {
		base.OnDestroy ();
		// Destroy takes effect later, so an instance replaced in a newer one's Awake reaches here
		// after the swap and must not clear the newer reference.
		if (SingletonCameraInputHandler.instance == this) {
			SingletonCameraInputHandler.instance = null;
		}
	}
}
