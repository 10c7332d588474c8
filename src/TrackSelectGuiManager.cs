/*
 * Drives the track select screen from trackSelectWindow.trackNumber. Start caches the button
 * graphics, plays the panel slide and publishes static references; ChangeTrack moves the window's
 * track number within range and replays the slide. The slide coroutine copies the number, updates
 * the arrow buttons, waits the panel tween time, then swaps the background and redraws the
 * description, best time, AI sprites, AI button positions and multiplayer gating.
 */
using UnityEngine;
using System.Collections;

public class TrackSelectGuiManager : MonoBehaviour 
{
	
	public GameObject previousBtn;
	public GameObject nextBtn;
	
	public tk2dTextMesh trackDescription;
	public tk2dTextMesh bestTime;
	public tk2dTextMesh instructionsText;
	public DefaultString[] trackDescriptions;
	public static DefaultString[] trackDescriptionsStatic;
	
	public TrackSelectWindow trackSelectWindow;
	
	public GameObject ai1_BlackBg_Active;
	public GameObject ai2_BlackBg_Active;
	public GameObject ai3_BlackBg_Active;
	public GameObject ai1_Inactive;
	public GameObject ai2_Inactive;
	public GameObject ai3_Inactive;
	
	public GameObject cannotPlayMultiplayerGos;
	public GameObject cannotPlayMultiplayerGosAi1;
	public GameObject cannotPlayMultiplayerGosPrevTracks;
	public GameObject canPlayMultiplayerGos;
	public tk2dTextMesh nameOfAi1;
	
	//assign these froma buttons
	private GameObject buttonGraphics_RaceLive;
	/// <summary>
	/// With the RaceLive field above, these hold the buttons' original effect targets, so
	/// SetFirstPlaythroughStuff can restore them after setting goToEffectGS to null.
	/// </summary>
	private GameObject buttonGraphics_LeftBtn;
	private GameObject buttonGraphics_RightBtn;
	
	public GameObject[] lockImages;
	public GameObject[] tickImages;
	
	public Transform ai1_BlackBg_Active_ShowPos;
	public Transform ai1_BlackBg_Active_HidePos;
	public Transform ai2_BlackBg_Active_ShowPos;
	public Transform ai2_BlackBg_Active_HidePos;
	public Transform ai3_BlackBg_Active_ShowPos;
	public Transform ai3_BlackBg_Active_HidePos;
	
	public Transform ai1_Inactive_AiEquals0;
	public Transform ai1_Inactive_AiEquals1;
	public Transform ai1_Inactive_AiEquals2;
	public Transform ai1_Inactive_AiEquals3;
	public Transform ai2_Inactive_AiEquals0;
	public Transform ai2_Inactive_AiEquals1;
	public Transform ai2_Inactive_AiEquals2;
	public Transform ai2_Inactive_AiEquals3;
	public Transform ai3_Inactive_AiEquals0;
	public Transform ai3_Inactive_AiEquals1;
	public Transform ai3_Inactive_AiEquals2;
	public Transform ai3_Inactive_AiEquals3;
	
	public GameObject leftSide;
	public GameObject rightSide;
	
	public Transform leftSideActivePos;
	public Transform leftSideInactivePos;
	
	public Transform rightSideActivePos;
	public Transform rightSideInactivePos;
	
	/// <summary>
	/// Local copy of the track index, set only in StartYieldBeforeUpdatingGui; ChangeTrack
	/// bounds-checks with it but changes trackSelectWindow.trackNumber.
	/// </summary>
	private int trackNumber;
	public static int trackNumberStatic;
	
	public Renderer trackBgImage_Desert;
	public Renderer trackBgImage_Rural;
	public Renderer trackBgImage_City;
	
	public GUITexture bgTexture;
	public Texture2D bgTexture_Desert;
	public Texture2D bgTexture_Rural;
	public Texture2D bgTexture_City;
	
	public GeekSprite trackMainImage;
	public GeekSprite imageAiActive1;
	public GeekSprite imageAiActive2;
	public GeekSprite imageAiActive3;
	public GeekSprite imageAiInctive1;
	public GeekSprite imageAiInctive2;
	public GeekSprite imageAiInctive3;
	
	public string[] trackMainImageStrings;
	public string[] imageStringsAi1;
	public string[] imageStringsAi2;
	public string[] imageStringsAi3;
	
	public Material loadingDallenexBlackBg;
	public MeshRenderer loadingDallenexOpponentText;
	/// <summary>
	/// Static copies of scene objects are filled in Start, so the static overlay method can reach
	/// them without an instance.
	/// </summary>
	private static MeshRenderer loadingDallenexOpponentTextStatic;
	
	private static GameObject thisGoStatic;
	
	public GameObject gameCenterBtnGo;
	public Transform gameCenterBtnActive;
	
	public AiNamesTextManager aiNamesTextManager;
	public TrackSelectOpponentHandler trackSelectOpponentHandler;
	public ChangeAlphaOverTimeOnBackground changeAlphaOverTimeOnBackground;
	
	public EffectButtonOnPress effectButtonOnPress_RaceLive;
	public EffectButtonOnPress effectButtonOnPress_LeftBtn;
	public EffectButtonOnPress effectButtonOnPress_RightBtn;
	
	public ScrollingText scrollingTextOnTopScores;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		//assign these from buttons
		buttonGraphics_RaceLive = effectButtonOnPress_RaceLive.goToEffectGS;
		buttonGraphics_LeftBtn = effectButtonOnPress_LeftBtn.goToEffectGS;
		buttonGraphics_RightBtn = effectButtonOnPress_RightBtn.goToEffectGS;
		
		// Runs after the three goToEffectGS values are cached, because SetFirstPlaythroughStuff
		// may set them to null and restores them from the cache.
		AnimateGuiOutThenIn();
		
		SetFirstPlaythroughStuff();
		
		loadingDallenexOpponentTextStatic = loadingDallenexOpponentText;
	
		thisGoStatic = gameObject;
		// The overlay material starts fully transparent; only
		// ShowBlackLoadingDallenexOpponentScreen raises its alpha.
		loadingDallenexBlackBg.color = new Color( 0, 0, 0, 0 );
		
		trackDescriptionsStatic = trackDescriptions;
	}
	
	/// <summary>
	/// Redraws everything that depends on trackNumber. That index selects the description, the
	/// best-time key, the main image name and the three AI image names, so each of these arrays
	/// needs an entry for every track.
	/// </summary>
	private void UpdateGui()
	{
		SetPlayableAiPlayers();
		
		SetFirstPlaythroughStuff();

		aiNamesTextManager.SetAiGhostNames();
	
		if( trackDescriptions.Length >= trackNumber )
		{
			trackDescription.text = trackDescriptions[trackNumber];
		}
		else
		{
			Debug.LogError( "trackDescriptions.Length < trackNumber" );
		}
		trackDescription.Commit();

		if( PlayerPrefs.HasKey( PlayerPrefsStrings.BestTimeOnTrack[trackNumber] ) )
		{
			bestTime.text = "BEST - " + StringFormatting.FormatTimeInSecondsLong( PlayerPrefs.GetFloat( PlayerPrefsStrings.BestTimeOnTrack[trackNumber] ) );
		}
		else
		{
			bestTime.text = string.Empty;
		}
		
		bestTime.Commit();

		if( trackMainImageStrings.Length >= trackSelectWindow.trackNumber )
		{
			trackMainImage.SwapSprite( new GeekSpriteReference( "TrackMainSlides", trackMainImageStrings[trackNumber] ));
		}
		// Each AI uses one sprite name for both its active and inactive image, so the picture
		// stays the same when its button switches state.
		imageAiInctive1.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi1[trackNumber] ));
		imageAiActive1.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi1[trackNumber] ));
		
		imageAiInctive2.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi2[trackNumber] )); 
		imageAiActive2.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi2[trackNumber] ));
		
		imageAiInctive3.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi3[trackNumber] ));
		imageAiActive3.SwapSprite( new GeekSpriteReference( "AiImages3", imageStringsAi3[trackNumber] ));
	
	}
	
	/// <summary>
	/// Previous shows only above track 0, and next only below the last description index; with six
	/// descriptions, track 5 hides next.
	/// </summary>
	private void UpdateTrackChangingButtons()
	{
		previousBtn.SetActiveRecursively( trackNumber > 0 );
		nextBtn.SetActiveRecursively( trackNumber < trackDescriptions.Length - 1 );
	}
	
	private void SetPlayableAiPlayers()
	{
		PlayerPrefsStrings.SetStrings();
		
		// Defaults to -1 when nothing is stored for this track. That places all three inactive
		// buttons at their AiEquals0 positions and hides every highlight.
		int aiLevelUnlockedOnThisTrack = PlayerPrefs.GetInt( PlayerPrefsStrings.AiLevelUnlockedOnTrack[trackNumber], -1 );
		
		// Only the AI whose index equals the unlocked level is highlighted. For example, level 1
		// shows ai2's active background and moves ai2's inactive button to its AiEquals2 hide
		// position, while ai1 and ai3 go to their AiEquals2 spots.
		PositionAiBtns( ai1_BlackBg_Active, ai1_BlackBg_Active_ShowPos, ai1_BlackBg_Active_HidePos, aiLevelUnlockedOnThisTrack == 0 );
		PositionAiBtns( ai2_BlackBg_Active, ai2_BlackBg_Active_ShowPos, ai2_BlackBg_Active_HidePos, aiLevelUnlockedOnThisTrack == 1 );
		PositionAiBtns( ai3_BlackBg_Active, ai3_BlackBg_Active_ShowPos, ai3_BlackBg_Active_HidePos, aiLevelUnlockedOnThisTrack == 2 );
		
		if( aiLevelUnlockedOnThisTrack == -1 || aiLevelUnlockedOnThisTrack > 2 )
		{
			PositionAiBtns( ai1_Inactive, ai1_Inactive_AiEquals0, null, true );
			
			PositionAiBtns( ai2_Inactive, ai2_Inactive_AiEquals0, null, true );
			PositionAiBtns( ai3_Inactive, ai3_Inactive_AiEquals0, null, true );
		}
		else if( aiLevelUnlockedOnThisTrack == 0 )
		{
			PositionAiBtns( ai1_Inactive, null, ai1_Inactive_AiEquals1, false );
			PositionAiBtns( ai2_Inactive, ai2_Inactive_AiEquals1, null, true );
			
			PositionAiBtns( ai3_Inactive, ai3_Inactive_AiEquals1, null, true );
		}
		else if( aiLevelUnlockedOnThisTrack == 1 )
		{
			PositionAiBtns( ai1_Inactive, ai1_Inactive_AiEquals2, null, true );
			PositionAiBtns( ai2_Inactive, null, ai2_Inactive_AiEquals2, false );
			
			PositionAiBtns( ai3_Inactive, ai3_Inactive_AiEquals2, null, true );
		}
		else if( aiLevelUnlockedOnThisTrack == 2 )
		{
			PositionAiBtns( ai1_Inactive, ai1_Inactive_AiEquals3, null, true );
			PositionAiBtns( ai2_Inactive, ai2_Inactive_AiEquals3, null, true );
			
			PositionAiBtns( ai3_Inactive, null, ai3_Inactive_AiEquals3, false );
			
		}
		
		print( "aiLevelUnlockedOnThisTrack = " + aiLevelUnlockedOnThisTrack );
		// AI n gets a tick once the level reaches n+1; level 2 ticks AI 1 and 2 and leaves AI 3
		// locked.
		SetAiImageLockedOrTicked( 0, aiLevelUnlockedOnThisTrack >= 1 );
		SetAiImageLockedOrTicked( 1, aiLevelUnlockedOnThisTrack >= 2 );
		SetAiImageLockedOrTicked( 2, aiLevelUnlockedOnThisTrack >= 3 );
	}
	
	/// <summary>
	/// Only the transform chosen by showIt is read, so callers pass null for the other one.
	/// </summary>
	private void PositionAiBtns( GameObject goToMove, Transform showPos, Transform hidePos, bool showIt )
	{
		if( showIt )
		{
			goToMove.transform.position = showPos.position;
		}
		else
		{
			goToMove.transform.position = hidePos.position;
		}
	}
	
	/// <summary>
	/// Hides the object when thisAi equals activeAi. Otherwise, activeAi 2 uses showPos1, 0 uses
	/// showPos2, and any other value leaves the object where it is.
	/// </summary>
	private void PositionAiBtns( GameObject goToMove, Transform showPos1, Transform showPos2, Transform hidePos, int thisAi, int activeAi )
	{
		Debug.Log( goToMove.name + "   thisAi = " + thisAi + "   activeAi = " + activeAi );
		
		if( thisAi == activeAi )
		{
			goToMove.transform.position = hidePos.position;
			return;
		}
		
		if( activeAi == 2 ) //half off screen
		{
			goToMove.transform.position = showPos1.position;
		}
		if( activeAi == 0 ) //full on screen
		{
			goToMove.transform.position = showPos2.position;
		}
	}
	
	/// <summary>
	/// Moving past either end returns early, so no text scroll or slide animation plays.
	/// </summary>
	public void ChangeTrack( bool nextTrack )
	{
		if( nextTrack && trackNumber < trackDescriptions.Length - 1 )
		{
			trackSelectWindow.trackNumber++;
		}
		else if( !nextTrack && trackNumber > 0 )
		{
			trackSelectWindow.trackNumber--;
		}
		else
		{
			return;
		}
		
		scrollingTextOnTopScores.ChangeScrollingText();
		
		AnimateGuiOutThenIn();
	}
	
	private void AnimateGuiOutThenIn()
	{
		StartCoroutine( AnimateGameObjectMovement.AnimateGosInThenOut( leftSide, leftSide, leftSideActivePos, leftSideInactivePos, 0f, TweenTimeReferences.timeForCarSelectButtonsToChangePosition ) );
		StartCoroutine( AnimateGameObjectMovement.AnimateGosInThenOut( rightSide, rightSide, rightSideActivePos, rightSideInactivePos, 0f, TweenTimeReferences.timeForCarSelectButtonsToChangePosition ) );
		
		StartCoroutine( "StartYieldBeforeUpdatingGui" );
		
	}
	
	IEnumerator StartYieldBeforeUpdatingGui()
	{
		// WaitForSeconds below counts scaled time, so the time scale set here decides how long the
		// refresh waits.
		TimeJH.SetTimeScale( 1f );
		
		// StartCoroutine runs this body up to the first yield at once, so trackNumber and the
		// arrow buttons update before ChangeTrack returns; the content swap waits the full panel
		// tween time.
		trackNumber = trackSelectWindow.trackNumber;
		trackNumberStatic = trackNumber;
		
		UpdateTrackChangingButtons();
		
		changeAlphaOverTimeOnBackground.StartCoroutine( "TweenAlpha" );
		
		yield return new WaitForSeconds( TweenTimeReferences.timeForCarSelectButtonsToChangePosition );
		
		ChangeBackgroundRenderers();
		
		UpdateGui();
	}
	
	/// <summary>
	/// Tracks 0, 3 and 5 use the desert texture, 1 rural, and 2 and 4 city; any other index keeps
	/// the current texture.
	/// </summary>
	private void ChangeBackgroundRenderers()
	{
		if( trackNumber == 0 || trackNumber == 3 || trackNumber == 5 )
		{
			bgTexture.texture = bgTexture_Desert;
		}
		else if( trackNumber == 1 )
		{
			bgTexture.texture = bgTexture_Rural;
		}
		else if( trackNumber == 2 || trackNumber == 4 )
		{
			bgTexture.texture = bgTexture_City;
		}
	}
	
	/// <summary>
	/// Lock and tick are always opposite, so exactly one of them shows for each AI.
	/// </summary>
	private void SetAiImageLockedOrTicked( int aiNum, bool completed )
	{
		lockImages[aiNum].active = !completed;
		tickImages[aiNum].active = completed;
	}
	
	#region Multiplayer input content
	
	
	/// <summary>
	/// Does nothing until PlayerPrefsStrings.hasBeenSetUp is true. Multiplayer opens only when the
	/// first AI on track 0 is beaten (stored level above 0) and this track's unlocked flag is 1.
	/// For example, on track 2, unlocked but with track 0 at level 0, the cannot-play group shows
	/// while both the Ai1 and previous-tracks hints stay hidden.
	/// </summary>
	private void SetFirstPlaythroughStuff()
	{
		
		if( PlayerPrefsStrings.hasBeenSetUp )
		{
			bool hasCompletedAiTrack1 = PlayerPrefs.GetInt( PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 0 ) > 0;
			bool hasTrackBeenUnlockedNormally = ( PlayerPrefs.GetInt( PlayerPrefsStrings.UnlockedTrack[trackNumber], 0 ) == 1 );
			
			//active cannot play go - ONLY if hasn't completed a, 1  or hasn't unlocked this track (score)
			
			canPlayMultiplayerGos.SetActiveRecursively( hasCompletedAiTrack1 && hasTrackBeenUnlockedNormally );
			cannotPlayMultiplayerGos.SetActiveRecursively( !( hasCompletedAiTrack1 && hasTrackBeenUnlockedNormally ) );
			
			cannotPlayMultiplayerGosAi1.SetActiveRecursively( !hasCompletedAiTrack1 && trackNumber == 0 );
			
			nameOfAi1.text = "Beat " + AiNames.instance.aiNamesTrack1[0] + " To Unlock";
			nameOfAi1.Commit();
			
			cannotPlayMultiplayerGosPrevTracks.SetActiveRecursively( !hasTrackBeenUnlockedNormally && trackNumber != 0 );
			
			if( hasCompletedAiTrack1 && hasTrackBeenUnlockedNormally )
			{
				// The effect target is set to null here, and on the arrow buttons below, exactly
				// when that button cannot be used; the cached graphics put it back otherwise.
				effectButtonOnPress_RaceLive.goToEffectGS = buttonGraphics_RaceLive;
			}
			else
			{
				effectButtonOnPress_RaceLive.goToEffectGS = null;
			}
			
			if( trackNumber == 0  )
			{
				effectButtonOnPress_LeftBtn.goToEffectGS = null;
			}
			else
			{
				effectButtonOnPress_LeftBtn.goToEffectGS = buttonGraphics_LeftBtn;
			}
			
			if( trackNumber == trackDescriptions.Length - 1 )
			{
				effectButtonOnPress_RightBtn.goToEffectGS = null;
			}
			else
			{
				effectButtonOnPress_RightBtn.goToEffectGS = buttonGraphics_RightBtn;
			}
			
			// The instructions only show on track 0 before the first AI is beaten.
			instructionsText.renderer.enabled = ( !hasCompletedAiTrack1 && trackNumber == 0 );
		}
	
	}
	#endregion
	
	#region black bg loading
	/// <summary>
	/// Works only after an instance's Start has filled thisGoStatic and
	/// loadingDallenexOpponentTextStatic. Global camera input is disabled on both paths. Darker
	/// fades alpha from 0 to 0.8 over 0.3 seconds; otherwise it tweens 0 to 0, leaving the overlay
	/// clear.
	/// </summary>
	public static void ShowBlackLoadingDallenexOpponentScreen( bool makeDarker )
	{
		GlobalCameraInputHandler.SetEnabled( false );
		loadingDallenexOpponentTextStatic.enabled = makeDarker;
		
		float fromAlpha;
		float toAlpha;
		
		if( makeDarker )
		{
			fromAlpha = 0f;
			toAlpha = 0.8f;
		}
		else
		{
			fromAlpha = 0f;
			toAlpha = 0f;
		}
		
		
		// iTween calls UpdateDallenexBlackBgColor by name on this game object on each update, so
		// that method must keep its name. Ignoretimescale keeps the fade running when the time
		// scale is 0.
		iTween.ValueTo( thisGoStatic, iTween.Hash( "from", fromAlpha, "to", toAlpha, "time", 0.3f, "onupdate", "UpdateDallenexBlackBgColor", "ignoretimescale", true, "easetype", "linear" ) );
	}
	
	public void UpdateDallenexBlackBgColor( float newAlpha )
	{
		loadingDallenexBlackBg.color = new Color( 0, 0, 0, newAlpha );
	}
	#endregion
	
}
