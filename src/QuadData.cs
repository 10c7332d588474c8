using System;
using UnityEngine;

/// <summary>
/// The four corners of a sprite's quad (or the outer corners of a whole sprite mesh), and its size.
/// Corners are named as GeekSprite lays them out: "top" is the low-y side, "bottom" the high-y side
/// (the 9-slice hangs its top border off the centre's bottom corners), and a quad's vertices run
/// topLeft, topRight, bottomRight, bottomLeft.
/// </summary>
[Serializable]
public class QuadData
{
	[Serializable]
	public class Corner
	{
		public Vector3 pos;
		public Vector2 uv;
		public int index;
	}

	public Corner topLeft = new Corner();
	public Corner topRight = new Corner();
	public Corner bottomLeft = new Corner();
	public Corner bottomRight = new Corner();

	public float meshWidth;
	public float meshHeight;

	/// <summary>Reads the corners of a mesh: the vertices nearest the corners of its bounds.</summary>
	public QuadData(Mesh mesh)
	{
		if (mesh == null)
		{
			return;
		}
		Vector3[] verts = mesh.vertices;
		Vector2[] uvs = mesh.uv;
		if (verts == null || verts.Length == 0)
		{
			return;
		}

		Vector3 min = verts[0];
		Vector3 max = verts[0];
		foreach (Vector3 v in verts)
		{
			min = Vector3.Min(min, v);
			max = Vector3.Max(max, v);
		}
		meshWidth = max.x - min.x;
		meshHeight = max.y - min.y;

		topLeft = CornerNearest(verts, uvs, min.x, min.y);
		topRight = CornerNearest(verts, uvs, max.x, min.y);
		bottomRight = CornerNearest(verts, uvs, max.x, max.y);
		bottomLeft = CornerNearest(verts, uvs, min.x, max.y);
	}

	private static Corner CornerNearest(Vector3[] verts, Vector2[] uvs, float x, float y)
	{
		int best = 0;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < verts.Length; i++)
		{
			float dx = verts[i].x - x;
			float dy = verts[i].y - y;
			float distance = dx * dx + dy * dy;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = i;
			}
		}
		Corner corner = new Corner();
		corner.pos = verts[best];
		corner.uv = uvs != null && best < uvs.Length ? uvs[best] : Vector2.zero;
		corner.index = best;
		return corner;
	}

	/// <summary>
	/// Writes this quad, scaled on x and y and moved by offset, as the four vertices from vertStart
	/// (topLeft, topRight, bottomRight, bottomLeft) and its two triangles.
	/// </summary>
	public void PushTo(ref Vector3[] verts, ref Vector2[] uvs, ref int[] tris, ref Color[] colors, Vector3 offset, int vertStart, float scaleX, float scaleY)
	{
		Corner[] corners = { topLeft, topRight, bottomRight, bottomLeft };
		for (int i = 0; i < 4; i++)
		{
			Vector3 pos = corners[i].pos;
			verts[vertStart + i] = new Vector3(pos.x * scaleX, pos.y * scaleY, pos.z) + offset;
			uvs[vertStart + i] = corners[i].uv;
			colors[vertStart + i] = Color.white;
		}

		int tri = vertStart / 4 * 6;
		tris[tri] = vertStart;
		tris[tri + 1] = vertStart + 1;
		tris[tri + 2] = vertStart + 2;
		tris[tri + 3] = vertStart;
		tris[tri + 4] = vertStart + 2;
		tris[tri + 5] = vertStart + 3;
	}
}
