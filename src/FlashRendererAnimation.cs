/*
 * Blinks a mesh renderer from a coroutine, either forever or for a set number of cycles. Each
 * cycle can hide the renderer for one half-period, then shows it for another.
 */
using UnityEngine;
using System.Collections;

public class FlashRendererAnimation : MonoBehaviour {
	
	public MeshRenderer rendererToFlash;
	public int _i;
	public bool testGo;
	public bool _enableFlash;
	public bool rendererEnabled;
	
	public void Flash(float multiplier, bool flashEvenIntervals)
	{
		StartCoroutine(FlashIenum(multiplier, -1, true, flashEvenIntervals));
	}
	public void Flash(float multiplier, int numberOfFlashes)
	{
		StartCoroutine(FlashIenum(multiplier, numberOfFlashes, false, true));
	}
	
	IEnumerator FlashIenum(float multiplier, int numberOfFlashes, bool permanentFlashing, bool flashEvenIntervals)
	{
		// The loop ends after numberOfFlashes cycles unless permanentFlashing is true; only the
		// endless overload passes -1 together with true.
		for(int i = 1; i <= numberOfFlashes || permanentFlashing; i++)
		{

			// When flashEvenIntervals is false, only cycles 4, 8, 12 and so on hide the renderer;
			// the other cycles just wait while it stays visible.
			bool enableFlash = ((i%4) == 0 || flashEvenIntervals);
			
			if(enableFlash)
			{
				rendererToFlash.enabled = false;
				rendererEnabled = false;
			}
			// Each half-period is totalTimeForRendererToFlash / 32 × multiplier; for example, a
			// total of 3.2 and a multiplier of 4 give 0.4 s.
			yield return new WaitForSeconds(TweenTimeReferences.totalTimeForRendererToFlash/(4.0f*8.0f)*multiplier);
			rendererToFlash.enabled = true;
			rendererEnabled = true;
			yield return new WaitForSeconds(TweenTimeReferences.totalTimeForRendererToFlash/(4.0f*8.0f)*multiplier);
		}
	}
	
}
