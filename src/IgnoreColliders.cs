using UnityEngine;

/// <summary>
/// Ignore colliders.
/// </summary>
public class IgnoreColliders : MonoBehaviour 
{
	void Start()

	{
		Physics.IgnoreLayerCollision(4, 5, true);
	}
}
