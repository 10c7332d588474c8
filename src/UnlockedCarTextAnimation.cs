/*
 * Flashes the unlocked-car text and then fades it out. AnimateText runs as a coroutine: after
 * initialDelay it shows the renderer four times and hides it three times, flashYield seconds
 * apart. It then holds for fadeYield and has iTween drive UpdateMeshAlpha from 1 to 0 over
 * fadeTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlockedCarTextAnimation : MonoBehaviour
{
    public Renderer textRenderer;
    public tk2dTextMesh textMesh;
	public float initialDelay = 1f;
	public float flashYield = 0.2f;
	public float fadeTime = 1f;
    public float fadeYield = 4f;

    public IEnumerator AnimateText()
    {
		// Each run replaces the inspector value with a lookup by object name.
		textRenderer = GameObject.Find("UnlockedTextOnCar").GetComponent<Renderer>();
		
		yield return new WaitForSeconds(initialDelay);
		
		UpdateMeshAlpha(1.0f);
		textRenderer.enabled = true;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = false;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = true;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = false;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = true;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = false;
		yield return new WaitForSeconds(flashYield);
		
		textRenderer.enabled = true;
		yield return new WaitForSeconds(fadeYield);

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", fadeTime, "onupdate", "UpdateMeshAlpha", "ignoretimescale", true, "easetype", "linear"));
        // The coroutine ends halfway through the fade, while the tween keeps running on its own.
        yield return new WaitForSeconds(fadeTime * 0.5f);
	}

    void UpdateMeshAlpha(float newAlpha)
    {
        // The colour is always white with the given alpha, so any tint set on the mesh is
        // overwritten.
        textMesh.color = new Color(1f, 1f, 1f, newAlpha);
        textMesh.Commit();

    }
}
