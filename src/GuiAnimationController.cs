using UnityEngine;
using System.Collections;

public class GuiAnimationController : MonoBehaviour {

	public bool startAnimationNow;
	public GameObject[] gosToAnimate;
	public Transform[] positionsToMoveTo;
	public Transform[] positionsToMoveFrom;
	public float[] animTimes;
	public float[] animTimeDelay;
	public bool[] startedAnimating;
	public float startTime;
	public Transform activeCamPos;
	private float multi = 1;
	public float allPreviousDelays = 0.1f;

	void Start()
	{
		// First of all record the current start time
		startTime = Time.realtimeSinceStartup;
		startedAnimating = new bool[gosToAnimate.Length];

		StartCoroutine("YieldThenAnimate");
	}

	public IEnumerator StartAnimationSequence(float multi)
	{
		for(int i = 0; i < gosToAnimate.Length; i++)
		{
			StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo( 
			                                                          gosToAnimate[i],
			                                                          positionsToMoveTo[i],
			                                                          0f, 
			                                                          animTimes[i] * multi ) );
			
			Debug.Log(Time.timeScale);
			if(Time.timeScale > 0)
			{
				if(multi != 0)
				{
					yield return new WaitForSeconds(animTimeDelay[i] * multi * Time.timeScale);
				}
				else
				{
					yield break;
				}
			}
		}
		yield return null;
	}

	void Update ()
	{
		// Then when time has reached the right stage start going through the sequence and animate
		if(startAnimationNow)
		{
			for(int i = 0; i < gosToAnimate.Length; i++)
			{
				if(!startedAnimating[i] && startTime + (animTimeDelay[i] + allPreviousDelays) * multi < Time.realtimeSinceStartup)
				{
					allPreviousDelays += animTimeDelay[i];
					startedAnimating[i] = true;
					StartCoroutine( AnimateGameObjectMovement.AnimateSingleGo( 
					                                                          gosToAnimate[i],
					                                                          positionsToMoveTo[i],
					                                                          0f, 
					                                                          animTimes[i] * multi ) );
				}
			}
		}
	}

	IEnumerator YieldThenAnimate()
	{
		// first wait for a fraction of a second
		// So that all the objects in the scene have been set to active
		yield return null;
		
		// Set the gameobject positions to be the moveToPoisitions
		for(int i = 0; i < gosToAnimate.Length; i++)
		{
			if(gosToAnimate[i] != null)
			{
				gosToAnimate[i].transform.position = positionsToMoveTo[i].position;
			}
		}
		// Set all the game objects to be on "GUI1" layer
		yield return null;
		SetLayerRecursively( WindowManager.defaultManager.getWindowOfType<GameOverWindow>().gameObject, 14);
		
		yield return null;
		yield return null;
	}
	
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
			return;
		}
		
		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform)
		{
			if (null == child)
			{
				continue;
			}
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
