using UnityEngine;

//The cars positions are offset around the track, this script is attacehd to the cars and we make sure they are level.
public class KeepCarsLevel : MonoBehaviour {
	
	float posX;
	float rotY;
	float rotZ;
	
	// Use this for initialization
	void Start () {
		posX = transform.position.x;
		rotY = transform.eulerAngles.y;
		rotZ = transform.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotY, rotZ);
	}
}
