/*
 * Draws each collision contact's normal as a white scene-view ray and prints the impact speed once
 * per contact point.
 */
using UnityEngine;

public class TestCollisionsOfTopOfCar : MonoBehaviour {
 
  void OnCollisionEnter(Collision collision) {
    foreach (ContactPoint contact in collision.contacts) {
      Debug.DrawRay(contact.point, contact.normal, Color.white);
	  print (collision.relativeVelocity.magnitude);
    }
  }
}
