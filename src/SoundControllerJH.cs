using UnityEngine;

public class SoundControllerJH : MonoBehaviour {

	public AudioClip engineThrottle;
	/// <summary>
	/// Holds an engine clip and car script references; no code uses them.
	/// </summary>
	private AudioSource engineThrottleSource;
	
	public CarScriptReferences carScriptReferences;
}
