using UnityEngine;

/// <summary>
/// A label drawn in three slices (left cap, stretched middle, right cap; see GeekSprite3Slice)
/// around its content, the object that carries its tk2dTextMesh.
/// </summary>
public class ThreeSlice : MonoBehaviour
{
	public Transform content;
}
