/*
 * Recolours a TextMesh by writing one colour to every vertex of its shared mesh, returning the
 * TextMesh for chaining.
 */
using System.Security.Cryptography;
using UnityEngine;

public static class TextMeshExtensions
{
	public static TextMesh SetColor(this TextMesh aText, Color color)
	{
		MeshFilter filter = aText.GetComponent<MeshFilter>();
		
		Mesh mesh = filter.sharedMesh;
		Color[] newColors = new Color[mesh.colors.Length];
		for (int i = 0;i<newColors.Length;i++)
		{
			newColors[i] = color;
		}
		
		mesh.colors = newColors;
		
		return aText;
	}

}
