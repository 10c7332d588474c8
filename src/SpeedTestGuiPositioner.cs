/*
 * Stacks the GuiStuff checkpoint texts downward at x 0.7: with a spacing of 0.1 they sit at y 0.9,
 * 0.8 and so on. A GuiStuff must exist in the scene.
 */
using UnityEngine;

public class SpeedTestGuiPositioner : MonoBehaviour {

	public float distanceBetweenTexts;

	void Start () {
		GuiStuff guiStuff = FindObjectOfType(typeof(GuiStuff)) as GuiStuff;
		for(int i = 0; i < guiStuff.checkpointText.Length; i++) {
			guiStuff.checkpointText[i].transform.localPosition = new Vector3(0.7f, 1-distanceBetweenTexts*(i+1), 0);
		}
	}
}
