using UnityEngine;

/// <summary>
/// Marks an interface object with the screen corner or edge it keeps to; ScaleInterface parents it
/// to that anchor.
/// </summary>
public class InterfaceAlignment : MonoBehaviour
{
	public ScaleAlignment scaleAlignment;
}
