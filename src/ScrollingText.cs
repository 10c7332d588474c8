/*
 * Scrolls a text mesh across the screen from startPos toward an end point set by the text's width,
 * looping with a 1 second pause. It starts with the default welcome text. A fade-out ends in
 * ResetTextPosAndAlpha, which requests top times for the current track and starts a countdown to
 * resend the welcome text. DisplayTextMain swaps in the result, and a press on btn opens the
 * result's URL.
 */
using UnityEngine;
using System.Collections;

public class ScrollingText : MonoBehaviour {
	
	private const float timeToFadeTextOut = 0.3f;

	public float speed = 1f;
	public MeshRenderer meshRenderer;
	public Transform startPos;
	public Transform staticEndPos;
	public Transform movingEndPos;
	public string newTextToChangeTo;
	public tk2dTextMesh textMesh;
	public InputElement btn;

	private string url;

	/// <summary>
	/// Track the pending top-times request was made for, compared on arrival with the current
	/// track.
	/// </summary>
	public int _trackInt;

	public DefaultString noConnectionDefaultText = new DefaultString{name = "noConnectionDefaultText",
		defaultedValue = "Welcome to Jump Racer.  Use your boost to hit the boost pads and defeat your opponent.  Upgrade your car for faster engines and more boost.  "+
		"You need internet connection for multiplayer and today's high scores."};

	public DefaultBool HighScoresEnabled = new DefaultBool{name = "HighScoresEnabled", defaultedValue = true};

	public DefaultFloat timeToWaitBeforeShowingWelcomeText = new DefaultFloat{name = "timeToWaitBeforeShowingWelcomeText", defaultedValue = 5f};
	public bool sendingWelcomeTextAcross;

	private void Start () 
	{
		textMesh.text = noConnectionDefaultText;
		textMesh.Commit ();
		meshRenderer = GetComponent<MeshRenderer> ();
		UpdateTopScoresAlpha (1);
		if (HighScoresEnabled == true)
		{
			// The fade-out's completion triggers the first top-times request.
			ChangeScrollingText ();
		}
		else
		{
			StartScrolling (0);
		}
		newTextToChangeTo = textMesh.text;
	}


	private void OnEnable ()
	{
		btn.inputAction += Btn;
	}

	private void OnDisable ()
	{
		btn.inputAction -= Btn;
	}

	public void ChangeScrollingText ()
	{
		// Stops any running move or fade on this object so the fade-out does not compete with the
		// scroll tween.
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", timeToFadeTextOut, "onupdate", "UpdateTopScoresAlpha", "ignoretimescale", true,
		                                       "easetype", "linear", "oncomplete", "ResetTextPosAndAlpha"));
	}

	private void UpdateTopScoresAlpha (float newAlpha)
	{
		textMesh.color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, newAlpha);
		textMesh.color2 = new Color (textMesh.color2.r, textMesh.color2.g, textMesh.color2.b, newAlpha);
		textMesh.Commit ();
	}

	private void ResetTextPosAndAlpha ()
	{
		gameObject.transform.position = startPos.position;
		UpdateTopScoresAlpha (1);
		// When the flag is set, new data is already waiting in DisplayTextMain, so the flag is
		// only cleared and no new request is made.
		if (sendingWelcomeTextAcross)
		{
			sendingWelcomeTextAcross = false;
		}
		else
		{
			RetrieveNewJson (TrackSelectWindow.instance.trackNumber);
			StartCoroutine ("StartCountdownForWelcomeText");
		}
	}

	[System.Obsolete]
	private void RetrieveNewJson (int trackInt)
	{
		_trackInt = trackInt;
		TrackReferences.TrackEnum trackEnum = TrackReferences.trackTypeList[trackInt].trackEnum;
		RetrieveNewJson (trackEnum);
	}

	private void RetrieveNewJson (TrackReferences.TrackEnum trackEnum)
	{
		Top24HourTimesManager.RetrieveTopTimesDataItem (trackEnum, DisplayText);
	}

	private void DisplayText (TopTimesDataItem topTimesDataItem) {
		StartCoroutine ("DisplayTextMain", topTimesDataItem);
	}


	private IEnumerator DisplayTextMain (TopTimesDataItem topTimesDataItem)
	{
		Debug.LogWarning ("Check trace of data (Has it been cached or requested from server?)");
		if (sendingWelcomeTextAcross)
		{
			ChangeScrollingText ();
			// 0.6 s outlasts the 0.3 s fade, so the reset has run before the new text is set.
			yield return new WaitForSeconds (0.6f);
		}
		// If the player changed track while waiting, the stale result is not shown and a fresh
		// request is made for the current track.
		if (_trackInt == TrackSelectWindow.instance.trackNumber) 
		{
			SetScrollingText (topTimesDataItem.outputString);
			// Parsed with the invariant culture so a value like "12.5" reads the same whatever the
			// device locale.
			StaticGlobalManager.timeNeededToSubmit24HourScore = float.Parse(topTimesDataItem.minTime, System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			RetrieveNewJson (TrackSelectWindow.instance.trackNumber);
		}

		url = topTimesDataItem.clickUrl;
		yield return null;
	}

	private void SetScrollingText (string text)
	{
		textMesh.text = text;
		textMesh.Commit ();
		StartScrolling (0);
	}

	private void StartScrolling (float delay) {
		SetEndPosition (meshRenderer.bounds.size.x);
		iTween.MoveTo (gameObject, iTween.Hash("position", movingEndPos.position, "speed", speed, "easetype", iTween.EaseType.linear, "oncomplete", "ScrollingComplete",
		                                       "delay", delay));
	}

	private void SetEndPosition (float widthOfTextMesh) {
		// The text's x moves left by its width, e.g. static end x 5 and width 12 give x -7, so
		// longer text travels further.
		movingEndPos.position = new Vector3 (staticEndPos.position.x - widthOfTextMesh, staticEndPos.position.y, staticEndPos.position.z);
	}

	private void ScrollingComplete () {
		gameObject.transform.position = startPos.position;
		// Each later pass starts after a 1 second delay.
		StartScrolling (1);
	}

	private IEnumerator StartCountdownForWelcomeText ()
	{
		yield return new WaitForSeconds (timeToWaitBeforeShowingWelcomeText);
		// Only when no top-times text has replaced the default within the wait, 5 s by default.
		if (textMesh.text == noConnectionDefaultText)
		{
			sendingWelcomeTextAcross = true;
			StartScrolling (0);
		}
	}

	private void Btn(InputElement element, InputElement.InputAction action, IInput input)
	{
		// url stays null until the first result arrives, so earlier presses do nothing.
		if (action == InputElement.InputAction.PressInside && url != null)
		{
			Application.OpenURL(url);
		}
	}

}
