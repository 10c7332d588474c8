/*
 * Applies quadratic drag 0.5*Cx*Area*v² each physics step, only along world z and against the
 * velocity's z direction.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour 
{
public float dragForce;
public float Cx = 0.3f;
public float Area = 1.858f;

Rigidbody rb;



// Use this for initialization
void Start () {
	rb = GetComponent<Rigidbody>();	
}

// Update is called once per frame
void FixedUpdate ()
{
	if (rb.velocity.sqrMagnitude <= 0.001f) 
	{
	dragForce = 0;
	}
	else
	{
	// At speed 10: 0.5*0.3*1.858*100 ≈ 27.9.
	dragForce = 0.5f * Cx * Area * rb.velocity.sqrMagnitude;
	}
	
	
	rb.AddForce( new Vector3(0 , 0 , -dragForce * rb.velocity.normalized.z));
}
}
