using System.Collections.Generic;
using UnityEngine;

// Shows the overlay's alerts one at a time: each slides in from closedPosition to openPosition, stays
// for its lifeTime, slides out and is destroyed.
public class DallenexAlertHandler {
	private const float SLIDE_TIME = 0.3f;

	public Vector3 openPosition;
	public Vector3 closedPosition;

	private readonly Queue<DallenexAlert> queue = new Queue<DallenexAlert>();
	private DallenexAlert current;
	private float time;

	public void Enqueue(DallenexAlert alert) {
		queue.Enqueue(alert);
	}

	public void Update(float dt) {
		while (current == null) {
			if (queue.Count == 0) return;
			current = queue.Dequeue();
			time = 0;
		}

		time += dt;
		float shown = Mathf.Min(Mathf.Min(time, SLIDE_TIME), current.lifeTime + 2 * SLIDE_TIME - time) / SLIDE_TIME;
		current.transform.position = Vector3.Lerp(closedPosition, openPosition, shown);

		if (time >= current.lifeTime + 2 * SLIDE_TIME) {
			Object.Destroy(current.gameObject);
			current = null;
		}
	}

	public void ClearAll() {
		if (current != null) Object.Destroy(current.gameObject);
		current = null;
		foreach (DallenexAlert alert in queue) {
			if (alert != null) Object.Destroy(alert.gameObject);
		}
		queue.Clear();
	}
}
