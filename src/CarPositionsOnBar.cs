/*
 * Draws the player's and the opponent's progress as two dots on a distance bar and shows "1st" or
 * "2nd" with a green or red icon. Start puts both dots at the bar's left end and starts a
 * coroutine that looks up the cars by object name each frame until both are found, taking the
 * track length along z from the start marker to the finish trigger. After that, Update turns each
 * car's z into a fraction of that length and maps it to local x from -0.5 to 0.5. The two dots
 * swap z values so their depth order follows who leads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarPositionsOnBar : MonoBehaviour
{
	public Transform distanceBar;
	public Transform playersCarDot;
	public Transform opponentsCarDot;
	public tk2dTextMesh positionText;

	public GeekSprite playersPositionSprite;
	private GeekSpriteReference playersIconRed;
	private GeekSpriteReference playersIconGreen;

	private Transform playersCar;
	private Transform opponentsCar;
	private Transform startPosition;
	private Transform endPosition;

	private float playersDotZ = -3f;
	private float opponentsDotZ = -2f;

	private bool foundCars = false;
	private float lengthOfTrack = 0f;
	
	private float playersPositionAlongTrack = 0f;
	private float opponentsPositionAlongTrack = 0f;
	
	private void Start()
	{
		PositionDotsAtStart();
		CalculateLengthOfTrack();

		playersIconGreen = new GeekSpriteReference("HUD-InGame", "positionIconGreen");
		playersIconRed = new GeekSpriteReference("HUD-InGame", "positionIconRed");
	}

	// Initial positions set in Editor
	private void PositionDotsAtStart()
	{
		// Local x -0.5 is the left end of the bar, the same x that a car at fraction 0 gets in
		// Update.
		playersCarDot.localPosition = new Vector3(-0.5f, playersCarDot.localPosition.y, playersDotZ);
		opponentsCarDot.localPosition = new Vector3(-0.5f, opponentsCarDot.localPosition.y, opponentsDotZ);
	}

	public void CalculateLengthOfTrack()
    {
		StartCoroutine("FindCars");
	}
	
	private IEnumerator FindCars()
    {
		// Loops until both transforms are set. Finding the player's car also fills in start, end
		// and length, so those are valid only once playersCar is found. If either car never
		// appears, the loop runs every frame.
		while(playersCar == null || opponentsCar == null)
        {
			if(GameObject.Find("PlayersCar") != null)
            {
				playersCar = GameObject.Find("PlayersCar").transform;
				startPosition = GameObject.Find("PosPeugeot").transform;
				endPosition = GameObject.Find("FinishLineTrigger").transform;
				lengthOfTrack = endPosition.position.z - startPosition.position.z;
			}
			if(GameObject.Find("OpponentsCar") != null)
            {
				opponentsCar = GameObject.Find("OpponentsCar").transform;
			}
			yield return null;
		}
		foundCars = true;
	}
	
	private void Update()
    {
		if(foundCars && playersCar != null)
        {
			// The fraction of track covered: start z 0, finish z 200 and car z 50 give 0.25, drawn
			// at local x -0.25. A car behind the start marker gives a negative value.
			playersPositionAlongTrack = (playersCar.position.z - startPosition.position.z)/lengthOfTrack;
			opponentsPositionAlongTrack = (opponentsCar.position.z - startPosition.position.z)/lengthOfTrack;
			
			// This is hacky back-to-the-drawing-board, lazy-ass solution caused by the current car not working properly
			playersPositionAlongTrack = Mathf.Min(1f, playersPositionAlongTrack);
			// Capping at 1 keeps a car past the finish trigger from being drawn beyond the right
			// end of the bar.
			opponentsPositionAlongTrack = Mathf.Min(1f, opponentsPositionAlongTrack);
			
			
			// This sets the positions
			if(playersPositionAlongTrack >= opponentsPositionAlongTrack)
            {
				playersDotZ = -3f;
				opponentsDotZ = -2f;
				positionText.text = "1st";
				playersPositionSprite.sprite = playersIconGreen;
			}
            else
            {
				playersDotZ = -2f;
				opponentsDotZ = -3f;
				positionText.text = "2nd";
				playersPositionSprite.sprite = playersIconRed;
			}
			// The mesh is rebuilt every frame after the sprite reference is assigned, so the icon
			// change becomes visible.
			playersPositionSprite.RegenerateMesh();
				
			playersCarDot.localPosition = new Vector3(playersPositionAlongTrack - 0.5f, playersCarDot.localPosition.y, playersDotZ);
			opponentsCarDot.localPosition = new Vector3(opponentsPositionAlongTrack - 0.5f, opponentsCarDot.localPosition.y, opponentsDotZ);
			
			positionText.Commit();
		}
	}
}
