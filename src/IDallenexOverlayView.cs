/*
 * A view that gives its parent GameObject and is told when opened or closed.
 */
using UnityEngine;

public interface IDallenexOverlayView {
	GameObject GetParent();
	void Opened();
	void Closed();
}
