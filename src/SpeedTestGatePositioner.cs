/*
 * Lays the gates out along local z, each a set spacing apart, with the first one spacing from the
 * origin. Each gate's Checkpoint gets its array index, so checkpoint order matches the array.
 */
using UnityEngine;

public class SpeedTestGatePositioner : MonoBehaviour {
	public GameObject[] gates;
	public float distanceBetweenGates;
	
	void Start () {
		for(int i = 0; i < gates.Length; i++) {
			gates[i].transform.localPosition = new Vector3(0, 0, distanceBetweenGates * (i+1));
			gates[i].GetComponent<Checkpoint>().checkpointIndex = i;
		}
	}
}
