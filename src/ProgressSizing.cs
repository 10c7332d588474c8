using UnityEngine;

/// <summary>
/// The filling part of a bar: SetValue(0..1) sizes it along x as that share of its full length
/// (its scale when first set).
/// </summary>
public class ProgressSizing : MonoBehaviour
{
	private Vector3 fullScale;
	private bool measured;

	public void SetValue(float value)
	{
		if (!measured)
		{
			fullScale = transform.localScale;
			measured = true;
		}
		transform.localScale = new Vector3(fullScale.x * Mathf.Clamp01(value), fullScale.y, fullScale.z);
	}
}
