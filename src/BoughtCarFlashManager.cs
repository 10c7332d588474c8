/*
 * Flashes the unlock text and the selected car's three sprites and tick on and off after a
 * purchase, then fades the text out. AnimateText finds the text object by name and waits
 * initialDelay. It then shows the renderers four times and hides them three times, flashYield
 * apart. After waiting fadeYield, it has iTween drive UpdateRendererAlpha from 1 to 0 over
 * fadeTime.
 */
using UnityEngine;
using System.Collections;

public class BoughtCarFlashManager : MonoBehaviour {

	public Renderer[] spritesToFlash;
	private Renderer textRenderer;
	private tk2dTextMesh textMesh;
	public CarSelectGuiManager carSelectGuiManager;
	public float initialDelay = 1;
	public float flashYield = 0.125f;
	public float fadeTime = 1.5f;
	public float fadeYield = 5;
	
	public IEnumerator AnimateText() {
		textRenderer = GameObject.Find("UnlockedTextOnCar").GetComponent(typeof(Renderer)) as Renderer;
		textMesh = GameObject.Find("UnlockedTextOnCar").GetComponent<tk2dTextMesh>();
		
		yield return new WaitForSeconds(initialDelay);
				
		UpdateRendererAlpha(1);
		ChangeRenderers(true);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(false);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(true);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(false);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(true);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(false);
		yield return new WaitForSeconds(flashYield);
		ChangeRenderers(true);
		yield return new WaitForSeconds(fadeYield);
		// iTween calls UpdateRendererAlpha by name on this object on each update, and
		// ignoretimescale keeps the fade going while time is paused.
		iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",fadeTime,"onupdate","UpdateRendererAlpha", "ignoretimescale", true,"easetype","linear"));
		yield return new WaitForSeconds(fadeTime * 0.5f);
	}
	
	void UpdateRendererAlpha(float newAlpha){
		if (textMesh != null) {
			// Only alpha changes; the RGB stays fixed, and Commit pushes the new colour to the
			// tk2d mesh.
			textMesh.color = new Color(0.357f,0.949f,1, newAlpha);
			textMesh.Commit ();
		}
	}
	
	void ChangeRenderers(bool enable){
		textRenderer.enabled = enable;
		int carSelected = StaticCarStats.instance.carSelectedPP();
		// Sprites are stored three per car, so car 2 uses indices 6, 7 and 8. The array needs
		// three entries for every car index.
		spritesToFlash[carSelected * 3].enabled = enable;
		spritesToFlash[(carSelected * 3) + 1].enabled = enable;
		spritesToFlash[(carSelected * 3) + 2].enabled = enable;
		carSelectGuiManager.ticks[carSelected].enabled = enable;
	}
}
