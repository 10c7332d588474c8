/*
 * On DeathTrigger.carFailed, removes every Rigidbody constraint on PlayersCar so it can rotate
 * freely.
 */
using UnityEngine;

public class FreeRotationController : MonoBehaviour {
	
	void OnEnable()
	{
		DeathTrigger.carFailed += UnlockAllAxes;
	}
	
	void OnDisable()
	{
		DeathTrigger.carFailed -= UnlockAllAxes;
	}
	
	void UnlockAllAxes(Vector3 velocity)
	{
			if (this.gameObject.name =="PlayersCar"){
		rigidbody.constraints = RigidbodyConstraints.None;
		}
	}
}
