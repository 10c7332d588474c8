/*
 * Turns this object's own renderer and every renderer listed in childrenMeshRenderers on or off
 * together.
 */
using UnityEngine;

public class MeshController3Slice : MonoBehaviour
{
	public MeshRenderer[] childrenMeshRenderers;
	
	public void SetRenderers(bool _enabled)
    {
		for(int x = 0; x < childrenMeshRenderers.Length; x++)
        {
			childrenMeshRenderers[x].enabled = _enabled;
		}
		
		renderer.enabled = _enabled;
	}
}
