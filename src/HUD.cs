/*
 * Runs the in-race HUD. It finds the object named PlayersCar by polling, and once that car's
 * scripts report ready it slides the buttons and boost bar in. From then on it updates the
 * remaining boost, race time, air bonus and speed text every frame. On the Timer's raceFinished
 * event it slides every HUD part to its inactive position and brings in the coins and level panel.
 * The timer field is hidden from the inspector, is not set here, and is read in Update, so other
 * code must assign it before the car's scripts are ready.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	/// <summary>
	/// One-shot test trigger that slides the boost bar in on the next Update.
	/// </summary>
	public bool testBoo = false;
	
	public tk2dTextMesh speedOfCarText;
	public tk2dTextMesh timeText;
	public tk2dTextMesh airBonusText;
    public tk2dTextMesh airBonusTextGlow;
    public tk2dTextMesh remainingBoostText;

    public MeshRenderer airBonusMeshR;
    public MeshRenderer airBonusGlowMeshR;

    [HideInInspector]
    public Timer timer;

	public GameObject rightBtn;
	public GameObject leftBtn;
    public GameObject boostBar;

	public GameObject leftTopHud;
	public GameObject rightTopHud;
    public GameObject centerTopHud;
    public GameObject topLeftBtn;

    public Transform topLeftBtnPos;
    public Transform rightActivePos;
	public Transform rightInactivePos;
	public Transform leftActivePos;
	public Transform leftInactivePos;
    public Transform topActivePos;
    public Transform topInactivePos;
    public Transform boostBarActivePos;
    public Transform boostBarInactivePos;
	public float buttonsComingInDelay;
	public float timeForTween;
    /// <summary>
    /// Guards the one-time setup in Update: subscribing to raceFinished, parking and reparenting
    /// the controls, and starting their slide-in.
    /// </summary>
    public bool startedButtonCoroutine = false;

    [HideInInspector]
    public CarScriptReferences carScriptReferences;
    public GeekSprite topLeftButton;
    public GeekSpriteReference pauseRef;
    public GeekSpriteReference backRef;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

	private void Start()
	{
        // A value of -1 hides the top-left button. Any other value shows it with the pause sprite.
        if (StaticGlobalManager.aiOpponentBeingChallenged == -1)
        {
            topLeftButton.renderer.enabled = false;
        }
        else
        {
            topLeftButton.SwapSprite(pauseRef);   
        }
	}
	
	private void Update()
	{
		// Debug variable
		if(testBoo)
		{
            StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(boostBar, boostBarActivePos, buttonsComingInDelay * 2, timeForTween));
            testBoo = false;
		}
		
        // Gets references to the scripts on Player's car once the car is in the game (necessary to work with dynamic loading
        if (carScriptReferences == null)
        {
            if (GameObject.Find("PlayersCar") != null)
            {
                carScriptReferences = GameObject.Find("PlayersCar").GetComponent<CarScriptReferences>();
            }
        }
        else if (carScriptReferences.scriptsDeclared)
        {
            if (!startedButtonCoroutine)
            {
                Timer.instance.raceFinished += AnimateHudOut;
                // Each control is placed at its inactive position and parented under the HUD
                // before it slides in.
                leftBtn.transform.position = leftInactivePos.position;
                rightBtn.transform.position = rightInactivePos.position;
                boostBar.transform.position = boostBarInactivePos.position;

                leftBtn.transform.parent = transform;
                rightBtn.transform.parent = transform;
                boostBar.transform.parent = transform;

                // The left button slides in only for cars whose carNumber is above 2.
                if(carScriptReferences.carSettings.carNumber > 2)
                {
                    StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(leftBtn, leftActivePos, buttonsComingInDelay, timeForTween));
                }
                StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(rightBtn, rightActivePos, buttonsComingInDelay, timeForTween));
                // The boost bar uses twice the button delay, so it arrives after the buttons.
                StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(boostBar, boostBarActivePos, buttonsComingInDelay * 2, timeForTween));
                startedButtonCoroutine = true;
            }

            // Remaining boost is the allowance minus the time used. With 5 allowed and 1.26 used
            // it shows "3.7s", and at or past the allowance it shows 0.0s instead of a negative
            // number.
            if (carScriptReferences.rocketBoost.rocketBoostTimeUsed < carScriptReferences.carSettings.boostTimeAllowed)
            {
                remainingBoostText.text = string.Empty + (carScriptReferences.carSettings.boostTimeAllowed - carScriptReferences.rocketBoost.rocketBoostTimeUsed).ToString("f1") + "s";
            }
            else
            {
                remainingBoostText.text = "0.0s";
            }
            remainingBoostText.Commit();

            // ** Dont change to else because then the timer would not work the first time through on car if this is the first time it needs to update before even racing begins ! ** \\
            // Change the time on the HUD but only when racing
            if (timer.racing)
            {
                string formattedTime = StringFormatting.FormatTimeInSecondsShort(timer.timeRacing);
                timeText.text = formattedTime;
                timeText.Commit();

                // Exactly one of the two air bonus renderers is visible: the plain one on the
                // ground and the glow one while airborne.
                airBonusMeshR.enabled = !AirTimeCalculator.instance.inAirNow;
                airBonusGlowMeshR.enabled = AirTimeCalculator.instance.inAirNow;

                airBonusText.text = AirTimeCalculator.instance.pointsForAir.ToString("f0");
                airBonusTextGlow.text = AirTimeCalculator.instance.pointsForAir.ToString("f0");

                airBonusText.Commit();
                airBonusTextGlow.Commit();
            }
            // Hasn't started racing yet but first race has finished so need to change the timeText to continue showing time
            else if (timer.timeRacing > 5f)
            {
            }

            if (carScriptReferences.car != null)
            {
                // The displayed speed is mphOfCar times 1.3, rounded to a whole number, so 50
                // shows as 65.
                speedOfCarText.text = (carScriptReferences.car.mphOfCar * 1.3f).ToString("f0");
                speedOfCarText.Commit();

                airBonusText.text = "0";
            }
        }
    }

    private void AnimateHudOut(float timeRaceFinished, bool gotToFinishLine)
    {
        // All parts slide out together with no delay. The left button and the left top HUD share
        // the same target position.
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(leftBtn, leftInactivePos, 0f, timeForTween));
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(leftTopHud, leftInactivePos, 0f, timeForTween));
        
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(rightBtn, rightInactivePos, 0f, timeForTween));
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(rightTopHud, rightInactivePos, 0f, timeForTween));
        
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(boostBar, boostBarInactivePos, 0f, timeForTween));
        StartCoroutine(AnimateGameObjectMovement.AnimateSingleGo(centerTopHud, topInactivePos, 0f, timeForTween));
        // After the slide-outs start, shows the coins and level panel and slides it in. This
        // relies on CoinsAndLevelGuiManager's static setup being done.
        CoinsAndLevelGuiManager.ShowGui();
        CoinsAndLevelGuiManager.TweenGuiIn();
    }
}
