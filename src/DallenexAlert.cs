using UnityEngine;

// A message that slides in at the overlay's top corner (prefab "DallenexAlert"); DallenexAlertHandler shows it for lifeTime seconds.
public class DallenexAlert : MonoBehaviour {
	public tk2dTextMesh text;
	public float lifeTime = 2.5f;

	public void SetText(string message) {
		text.text = message;
		text.Commit();
	}
}
