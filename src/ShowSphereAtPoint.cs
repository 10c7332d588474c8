/*
 * Draws a green sphere of radius 2 at the object's position in the editor scene view.
 */
using UnityEngine;

public class ShowSphereAtPoint : MonoBehaviour {
	
    void OnDrawGizmos (){
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position,2);
    }
}
