using UnityEngine;

/// <summary>
/// Draws a box of its colour around its object in the editor (SetCameraViewTrigger colours it by
/// the camera setup it triggers).
/// </summary>
public class GizmoColouredBox : MonoBehaviour
{
	public Color color = Color.white;

	void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawWireCube(transform.position, transform.lossyScale);
	}
}
