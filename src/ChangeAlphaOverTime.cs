/*
 * Fading setters: one gives a sprite a new four-entry white colour array with the given alpha, and
 * the other changes only a material's alpha.
 */
using UnityEngine;

public class ChangeAlphaOverTime : MonoBehaviour {

	public GeekSprite sprite;
	public Material mat;
	private Color color;

	void Awake()
	{
	}


	public void SetNewAlpha_OnGeekSprite(float newAlpha)
	{
		color = new Color(1f, 1f, 1f, newAlpha);
		sprite.config.colors = new Color[] {color, color, color, color};
		sprite.UpdateColors();
	}

	public void SetNewAlpha_OnMaterial(float newAlpha)
	{
		mat.color = new Color (mat.color.r, mat.color.g, mat.color.b, newAlpha);
	}


}
