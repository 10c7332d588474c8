using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotation = new Vector3(0,0, 0.1f);
	public float speed = 0.2f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(rotation, speed);
	}
}
