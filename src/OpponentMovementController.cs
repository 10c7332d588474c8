/*
 * Moves the ghost opponent through recorded Y/Z positions and X rotations, one FixedUpdate at a
 * time. Samples are numberOfFramesBetweenRecording physics steps apart. Between samples, the
 * position moves along a straight line from the previous sample to the current one. When the step
 * countdown reaches zero, the index advances and iTween rotates the car toward the next sample's X
 * angle. X position is never touched. A pause is remembered, and on resume the countdown moves on
 * one extra step.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentMovementController : MonoBehaviour {

	/// <summary>
	/// Parallel lists: the same index refers to the same recorded sample.
	/// </summary>
	List<float> positionsY =new List<float>();
	List<float> positionsZ =new List<float>();
	List<float> rotationsX =new List<float>();
	public string posAndRotString;
	
	int listsIndex;
	/// <summary>
	/// Physics steps left before the next sample. It starts at 0, so the first step snaps to sample
	/// 0 and advances at once.
	/// </summary>
	int framesUntilNextPosition;
	public bool increaseTimestep;
	
	public bool gameHasBeenPaused;
	
	public CarScriptReferences carScriptReferences;
	
	public int numberOfFramesBetweenRecording = 4;
	
	void Start () {
		positionsY = OpponentGhostData.instance.positionsY;
		positionsZ = OpponentGhostData.instance.positionsZ;
		rotationsX = OpponentGhostData.instance.rotationsX;
	}
	
	void FixedUpdate () {
		
		if (MainLevelManager.gamePaused){
			gameHasBeenPaused = true;
		}
	
		
#region FirstTry	
		
		//This is where we use the positions and rotations raaaaaaaaaaaaaaaad in from the text file etc.
		if (MainLevelManager.playingSavedLerpPositionsStatic && !MainLevelManager.gamePaused){
				
				if (increaseTimestep){
					// Replay runs at five times normal speed while this is set, reapplied every
					// step.
					TimeJH.SetTimeScale(5);
				}
				
				if (gameHasBeenPaused){
					gameHasBeenPaused = false;
					if (framesUntilNextPosition == 1) {framesUntilNextPosition = 4; listsIndex++;}
					else {framesUntilNextPosition--;}
					
				}
				
				
				framesUntilNextPosition--;
				// Playback stops once there is no sample after listsIndex, which leaves the ghost
				// at its last placed position.
				if (positionsZ.Count > listsIndex +1){
					//Lerp between the stored position and the next one.
					float lerpPosZTo;
					float lerpPosYTo;
					if (listsIndex == 0){
						lerpPosZTo = positionsZ[listsIndex];
						lerpPosYTo = positionsY[listsIndex];
					}
					else{
					// For example, with 4 frames between samples, a previous Z of 10, a current Z
					// of 18 and a countdown of 1: (8 / 4) × (4 − 1) + 10 = 16. At countdown 0 the
					// result is exactly 18.
					lerpPosZTo = ((positionsZ[listsIndex] - positionsZ[listsIndex -1])/numberOfFramesBetweenRecording)*
							(numberOfFramesBetweenRecording - framesUntilNextPosition)+ positionsZ[listsIndex -1];
						
					lerpPosYTo = ((positionsY[listsIndex] - positionsY[listsIndex -1])/numberOfFramesBetweenRecording)*
							(numberOfFramesBetweenRecording - framesUntilNextPosition)+ positionsY[listsIndex -1];
						
					}
						
					//This is a function used to make sure no vars we are dealing with are null.
					if (positionsY.Count > 0 && carScriptReferences.scriptsDeclared){
						
						carScriptReferences.carTransform.position = (new Vector3(carScriptReferences.carTransform.position.x, lerpPosYTo, 
							lerpPosZTo));
						
						// The rotation is linear over 0.12 seconds. Afterwards the countdown
						// reloads, so the next lerp starts from the sample just reached.
						if (framesUntilNextPosition <= 0){
							
							iTween.RotateTo(carScriptReferences.carTransform.gameObject, 
								iTween.Hash("rotation", 
									new Vector3 (rotationsX[listsIndex +1], carScriptReferences.carTransform.rotation.y,	
								carScriptReferences.carTransform.rotation.z), "time", 0.12f, 
									"easetype", iTween.EaseType.linear));
							
							listsIndex ++;
							framesUntilNextPosition = numberOfFramesBetweenRecording;
							
						}
					}
					
				}
		
		}
#endregion
	

	}
	
	
}
