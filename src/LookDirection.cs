/*
 * Each LateUpdate points the transform's forward axis along a fixed world direction chosen in the
 * inspector, overriding parent rotation, and stops while DeathTrigger.carFailedBool is set.
 */
using UnityEngine;

public class LookDirection : MonoBehaviour {
	
	public enum Direction {
		NONE,FORWARD,BACKWARD,UP,DOWN,LEFT,RIGHT
	}
	public Direction direction;		
	

	
	// Update is called once per frame
	void LateUpdate () {
	if(!DeathTrigger.carFailedBool){
			// NONE only logs an error each frame and leaves the rotation unchanged.
			if(direction == Direction.NONE){
				Debug.LogError("Set Direction");
			}else if(direction == Direction.NONE || direction == Direction.UP){
				transform.forward = Vector3.up;		
			}else if(direction == Direction.DOWN){
				transform.forward = Vector3.down;		
			}else if(direction == Direction.LEFT){
				transform.forward = Vector3.left;		
			}else if(direction == Direction.RIGHT){
				transform.forward = Vector3.right;		
			}else if(direction == Direction.FORWARD){
				transform.forward = Vector3.forward;		
			}else if(direction == Direction.BACKWARD){
				transform.forward = Vector3.back;		
			
			}
		
		}
	}
}
