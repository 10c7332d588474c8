using UnityEngine;

public class DMoveTween : DTween {
	
	Vector3 newPosition;
	Vector3 startPosition;
	
	/// <summary>
	/// Move from the object's current local position + offset to its current local position.
	/// </summary>
	/// <param name='offset'>
	/// Offset from the current local position to start from
	/// </param>
	public void moveFromRelative(Vector3 offset) {
		newPosition = transform.localPosition;
		startPosition = transform.localPosition + offset;
		tweenReady();
	}
	
	/// <summary>
	/// Move from the object's current local position to its current local position + offset.
	/// </summary>
	/// <param name='offset'>
	/// Offset to add to the current local position
	/// </param>
	public void moveToRelative(Vector3 offset) {
		startPosition = transform.localPosition;
		newPosition = startPosition + offset;
		tweenReady();
	}

	private void tweenReady() {
		transform.localPosition = startPosition;
	}
	protected override void onProgress (float progress)
	{
		base.onProgress (progress);
		transform.localPosition = startPosition + ((newPosition - startPosition) * progress);
	}
}
