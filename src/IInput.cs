/*
 * Implemented by BaseInput: a pointer's position, movement, click test and camera.
 */
using UnityEngine;

public interface IInput
{
	Vector2 GetPosition();
	Vector2 DeltaMovement();
	Vector2 SmoothDeltaMovement();
	bool IsConsideredClick();
	CameraInputHandler GetInputCamera();
}
