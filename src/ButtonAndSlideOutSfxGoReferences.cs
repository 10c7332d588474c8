/*
 * Holds the button and slide-out clips assigned in the inspector and has no logic.
 */
using UnityEngine;

public class ButtonAndSlideOutSfxGoReferences : MonoBehaviour {
	
	public AudioClip btnSound;
	public AudioClip slideOutSound;	
}
