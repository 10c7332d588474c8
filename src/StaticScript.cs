/*
 * Moves every derived component's object under one shared object kept across scene loads.
 */
using UnityEngine;

public class StaticScript : MonoBehaviour {

	private static GameObject container = null;

	protected virtual void Awake() {
		if (!container) {
			container = new GameObject("StaticScripts");
			DontDestroyOnLoad(container);
		}
		transform.parent = container.transform;
		DontDestroyOnLoad(gameObject);
	}
}
