/*
 * At Start, begins endless flashing on the linked FlashRendererAnimation, using the set interval
 * multiplier and spacing.
 */
using UnityEngine;

public class FlashImmediate : MonoBehaviour {
	public FlashRendererAnimation flashRendererAnimation;
	public bool flashEvenIntervals;
	public float flashInterval = 4;
	void Start()
	{
		flashRendererAnimation.Flash(flashInterval, flashEvenIntervals);
	}
}
