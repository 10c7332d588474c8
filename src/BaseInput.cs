using UnityEngine;

/// <summary>
/// One pointer (the mouse or a finger) from its press to its release, in screen pixels.
/// </summary>
public abstract class BaseInput : IInput
{
	/// <summary>Farthest an input may stray from where it went down, in pixels, and still be a click.</summary>
	public const float CLICK_THRESHOLD = 20f;

	private CameraInputHandler camera;
	private Vector2 startPosition;
	private Vector2 lastPosition;
	private Vector2 delta = Vector2.zero;
	private Vector2 smoothDelta = Vector2.zero;
	private float farthest;

	/// <summary>The element this input went down on while it is still tracked there, else null.</summary>
	public InputElement element;

	protected BaseInput(Vector2 startPosition, CameraInputHandler camera)
	{
		this.startPosition = this.lastPosition = startPosition;
		this.camera = camera;
	}

	public abstract int getId();

	public abstract Vector2 GetPosition();

	/// <summary>Movement since the previous frame.</summary>
	public Vector2 DeltaMovement()
	{
		return delta;
	}

	/// <summary>Movement per frame, averaged over the last few frames.</summary>
	public Vector2 SmoothDeltaMovement()
	{
		return smoothDelta;
	}

	public bool IsConsideredClick()
	{
		return farthest < CLICK_THRESHOLD;
	}

	public CameraInputHandler GetInputCamera()
	{
		return camera;
	}

	/// <summary>Takes this frame's position; true when it moved.</summary>
	public bool UpdateMovement()
	{
		Vector2 position = GetPosition();
		delta = position - lastPosition;
		lastPosition = position;
		smoothDelta = Vector2.Lerp(smoothDelta, delta, 0.5f);
		farthest = Mathf.Max(farthest, (position - startPosition).magnitude);
		return delta != Vector2.zero;
	}
}
