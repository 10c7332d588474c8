/*
 * Holds a music clip assigned in the inspector and has no behaviour.
 */
using UnityEngine;

public class MusicReference : MonoBehaviour {
	
	public AudioClip audioClip;
}
