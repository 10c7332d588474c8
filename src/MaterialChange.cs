/*
 * On Start, sets the assigned material's alpha to fully opaque and keeps its RGB values.
 */
using UnityEngine;

public class MaterialChange : MonoBehaviour
{
	public Material mat;
	
	void Start()
	{
		mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1);
	}
}
