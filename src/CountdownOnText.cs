/*
 * Runs a race-start countdown as a coroutine: it shows 3, 2 and 1 a second apart, then GO with the
 * exclamation mark, and starts the shared Timer. With scriptIsBroken set, it only waits three
 * seconds before starting the timer.
 */
using UnityEngine;
using System.Collections;

public class CountdownOnText : MonoBehaviour 
{
	
	public tk2dTextMesh countdownText;
	
	public bool scriptIsBroken; //for showing track select
	
	public Material mat;
	
	public MeshRenderer exclamationChar;
	
	IEnumerator CountdownStartedIenum()
	{
		if( scriptIsBroken )
		{
			yield return new WaitForSeconds( 3f );
			Timer.instance.StartTimer();
		}
		else
		{
			exclamationChar.enabled = false;
			TweenText( "3", .6f );
			yield return new WaitForSeconds( 1f );
			TweenText( "2", .6f );
			yield return new WaitForSeconds( 1f );
			TweenText( "1", .6f );
			yield return new WaitForSeconds( 1f );
			
			TweenText( "GO", .6f );
			exclamationChar.enabled = true;
			Timer.instance.StartTimer();
		}
	}
	
	private void SetNewScale( float newScale )
	{
		transform.localScale = new Vector3( newScale, newScale, 1 );
	}

	private void TweenText( string textString, float timeToZeroScale )
	{
		// Stop then Play restarts the component's animation for each new string.
		animation.Stop();
		countdownText.text = textString;
	
		countdownText.Commit();
		
		animation.Play();
	}
}
