/*
 * Shows the race result and routes the player to the next screen. SetWhetherWeGotToTheFinish
 * triggers ShowRaceResults, which reads shared state from StaticGlobalManager, the
 * RaceFinishedManager clone, the opponent ghost data and the timer. From these it fills names and
 * times, picks a FinishType and restart label, and fills the coin and XP panels. An opponent index
 * of -1 means an online opponent; any other value indexes a per-track AI name list. A "Waiting..."
 * time is later replaced by Update or the timer's opponentFinishedRace event, and every button
 * resets the time scale before leaving.
 */
using System.Linq;
using UnityEngine;
using ZenroRa;

public class GameOverWindow : WindowJH
{
    /// <summary>
    /// Chosen in ShowRaceResults from the win or loss, AI or online play, and login state. It alone
    /// decides which restart label and retry icon appear.
    /// </summary>
    public enum FinishType { wonAi, lostAi, wonDallenexGuest, lostDallenexGuest, wonDallenexLoggedIn, lostDallenexLoggedIn}
    public GameObject gameOverScreen;
    public tk2dTextMesh winBonus;
    public tk2dTextMesh airBonus;
    public tk2dTextMesh timeBonus;
    public tk2dTextMesh totalWon;
    public tk2dTextMesh dallenexXpFromWin;
    public tk2dTextMesh dallenexXpMultipleWinsInt;
    public tk2dTextMesh dallenexXpMultipleWinsText;
    public tk2dTextMesh yourName;
    public tk2dTextMesh theirName;
    public tk2dTextMesh yourTime;
    public tk2dTextMesh theirTime;
    public tk2dTextMesh youText;
    public tk2dTextMesh youWonOrLost;
    public AudioSource winningAudio;
    /// <summary>
    /// Uniform scale applied to the "You" text and the result text when the player did not reach
    /// the finish line.
    /// </summary>
    public float smallTextScale;
    public InputElement nextBtn;
    public InputElement restartBtn;
    public InputElement upgradeCarBtn;
    public InputElement cameraInputToSkipAnimations;
    public GameObject restartBtnGo;
    public GameObject singlePlayerRestartBtnText_PlayerLost;
    public GameObject singlePlayerRestartBtnText_PlayerWon;
    public GameObject retryCircleBtnImage;
    public GameObject multiplayerRestartBtnText;
    public GameObject dallenexXpBox_LoggedIn;
    public GameObject dallenexXpBox_LoggedInAndWon;
    public GameObject dallenexXpBox_Guest;
    /// <summary>
    /// Destroyed whenever the XP row shows a hint instead of a win streak, either for the first car
    /// or for no streak.
    /// </summary>
    public GameObject gosToDisableIfFirstCar;
    public GameObject youWonOrLostGo;
    public GameObject personalBestGos;
    public Transform youCrashedPos;
    /// <summary>
    /// Each finishing position has two renderers per racer. SetFirstAndSecondRenderers shows
    /// exactly one racer in each position.
    /// </summary>
    public Renderer aiFirstPos1;
    public Renderer aiFirstPos2;
    public Renderer aiSecondPos1;
    public Renderer aiSecondPos2;
    public Renderer playerFirstPos1;
    public Renderer playerFirstPos2;
    public Renderer playerSecondPos1;
    public Renderer playerSecondPos2;
    public Transform positionAchievedOppSide;
    public Transform positionAchievedPlayerSide;
    /// <summary>
    /// Set from RaceFinishedManager. It also decides whether Restart after an AI race goes to track
    /// select, and whether the win sound plays.
    /// </summary>
    bool playerWon;
    /// <summary>
    /// Set by SetWhetherWeGotToTheFinish, but replaced by the RaceFinishedManager value when a
    /// TrackWindow exists.
    /// </summary>
    bool gotToFinishLine;
    bool personalBestAchieved;
    public GeekSprite wonOrLostIcon;
    public FinishType finishType;
    public GeekSpriteReference redLostIcon;
    public GeekSpriteReference greenWonIcon;
    
    /// <summary>
    /// A shared Material asset, so changing its colour affects every renderer that uses it. Start
    /// resets it to transparent black.
    /// </summary>
    public Material loadingDallenexBlackBg;
    public MeshRenderer loadingDallenexOpponentText;

    public GuiAnimationController guiAnimationController;

    /// <summary>
    /// The timer event is hooked only while a TrackWindow exists, because Timer.instance is
    /// dereferenced here without a null check.
    /// </summary>
    void OnEnable()
    {
        if (WindowManager.defaultManager != null)
        {
            if (WindowManager.defaultManager.getWindowOfType<TrackWindow>() != null)
            {
                Timer.instance.opponentFinishedRace += SetOpponentFinishedTime;
            }
        }

        nextBtn.inputAction += NextBtn;
        restartBtn.inputAction += RestartBtn;
        upgradeCarBtn.inputAction += UpgradeCarBtn;
        cameraInputToSkipAnimations.inputAction += TouchingScreenSomewhere;
    }

    void OnDisable()
    {
        if (WindowManager.defaultManager != null && WindowManager.defaultManager.getWindowOfType<TrackWindow>() != null)
        {
            Timer.instance.opponentFinishedRace -= SetOpponentFinishedTime;
        }

        nextBtn.inputAction -= NextBtn;
        restartBtn.inputAction -= RestartBtn;
        upgradeCarBtn.inputAction -= UpgradeCarBtn;
        cameraInputToSkipAnimations.inputAction -= TouchingScreenSomewhere;
    }

    /// <summary>
    /// Keeps the loading overlay hidden until RestartBtn fades it in.
    /// </summary>
    void Start()
    {
        base.Start();
        loadingDallenexBlackBg.color = new Color(0, 0, 0, 0);
        loadingDallenexOpponentText.enabled = false;
    }

    /// <summary>
    /// Entry point for showing results. The flag it stores is overwritten inside ShowRaceResults
    /// when a TrackWindow is present.
    /// </summary>
    public void SetWhetherWeGotToTheFinish(bool _gotToFinishLine)
    {
        gotToFinishLine = _gotToFinishLine;
    ShowRaceResults();
    }

    void ShowRaceResults()
    {
        // Marks the window to survive scene loads, which is why LoadTrackSelect has to close it
        // explicitly.
        DontDestroyOnLoad(gameObject);
        if (!gameOverScreen.active)
        {
            gameOverScreen.SetActiveRecursively(true);
        }
        yourName.text = "You";
        yourName.Commit();
        Debug.LogWarning("ai opp = " + StaticGlobalManager.aiOpponentBeingChallenged + " loggedIn?=" + TrackSelectButtonHandler.LoggedIn());
        // With -1, the name comes from the online extension and the XP box that doesn't match the
        // login state is destroyed. Otherwise both XP boxes are destroyed and the name comes from
        // the list for track 0 to 4. Any other track number leaves the previous text in place.
        if (StaticGlobalManager.aiOpponentBeingChallenged == -1)
        {
            theirName.text = JumpCarExtension.instance.opponentsUsername;
            if (TrackSelectButtonHandler.LoggedIn())
            {
                Destroy(dallenexXpBox_Guest);
            }
            else
            {
                Destroy(dallenexXpBox_LoggedIn);
            }
        }
        else
        {
            Destroy(dallenexXpBox_LoggedIn);
            Destroy(dallenexXpBox_Guest);
            if (StaticGlobalManager.trackNumber == 0)
            {
                theirName.text = (string)AiNames.instance.aiNamesTrack1[StaticGlobalManager.aiOpponentBeingChallenged];
            }
            if (StaticGlobalManager.trackNumber == 1)
            {
                theirName.text = (string)AiNames.instance.aiNamesTrack2[StaticGlobalManager.aiOpponentBeingChallenged];
            }
            if (StaticGlobalManager.trackNumber == 2)
            {
                theirName.text = (string)AiNames.instance.aiNamesTrack3[StaticGlobalManager.aiOpponentBeingChallenged];
            }
            if (StaticGlobalManager.trackNumber == 3)
            {
                theirName.text = (string)AiNames.instance.aiNamesTrack4[StaticGlobalManager.aiOpponentBeingChallenged];
            }
            if (StaticGlobalManager.trackNumber == 4)
            {
                theirName.text = (string)AiNames.instance.aiNamesTrack5[StaticGlobalManager.aiOpponentBeingChallenged];
            }
        }

        theirName.Commit();

        
        if (WindowManager.defaultManager != null)
        {
            if (WindowManager.defaultManager.getWindowOfType<TrackWindow>() != null)
            {
                // The ghost data stores the opponent's finish flag as 0 or 1.
                bool opponentGotToFinishLineBool =
                    OpponentGhostData.instance.gotToFinishLineBool01 == 1;
                // The manager is found by its instantiated clone name. The player's result and
                // personal-best flag are read from it.
                RaceFinishedManager raceFinishedManager =
                    GameObject.Find("RaceFinishedManager(Clone)").GetComponent<RaceFinishedManager>();
                playerWon = raceFinishedManager.userWonRace;
                gotToFinishLine = raceFinishedManager.gotToFinishLine;
                personalBestGos.SetActiveRecursively(raceFinishedManager.personalBestAchieved);

                if (gotToFinishLine)
                {

                    yourTime.text = StringFormatting.FormatTimeInSecondsLong(Timer.instance.timeRaceFinished);

                    if (playerWon)
                    {
                        // If the opponent finished, their time shows "Waiting..." until it is
                        // filled in later. If they did not, an opponent time at or after ours also
                        // waits: 50 s against our 42 s later resolves to "Crashed!" through
                        // SetOpponentFinishedTime. An earlier time, such as 30 s, shows "Crashed!"
                        // at once.
                        if (opponentGotToFinishLineBool)
                        {
                            theirTime.text = ("Waiting...");
                        }
                        else
                        {
                            if (StaticGlobalManager.opponentTimeFinishedRace >= Timer.instance.timeRaceFinished)
                            {
                                theirTime.text = ("Waiting...");
                            }
                            else
                            {
                                theirTime.text = ("Crashed!");
                            }

                        }
                        youWonOrLost.text = "Won";

                        SetFirstAndSecondRenderers(true);


                        if (StaticGlobalManager.aiOpponentBeingChallenged == -1) //if was challenging someone from dallenex
                        {
                            if (TrackSelectButtonHandler.LoggedIn())
                            {
                                finishType = FinishType.wonDallenexLoggedIn;
                            }
                            else
                            {
                                finishType = FinishType.wonDallenexGuest;
                            }
                        }
                        else
                        {
                            finishType = FinishType.wonAi;
                        }


                        wonOrLostIcon.SwapSprite(greenWonIcon);

                    }
                    else
                    {
                        // The opponent beat the player, so their time is already known. It is
                        // shown now, or "Crashed!" if the ghost never finished.
                        SetOpponentFinishedTime(StaticGlobalManager.opponentTimeFinishedRace);
                        youWonOrLost.text = "Lost";
                        
                        SetFirstAndSecondRenderers(false);

                        // These two objects are set again further down from finishType, with the
                        // same result for a lost AI race.
                        if (StaticGlobalManager.aiOpponentBeingChallenged != -1) //not dallenex multiplayer
                        {
                            singlePlayerRestartBtnText_PlayerLost.SetActiveRecursively(true);
                            retryCircleBtnImage.SetActiveRecursively(true);
                        }
                        if (StaticGlobalManager.aiOpponentBeingChallenged == -1)
                        {
                            if (TrackSelectButtonHandler.LoggedIn())
                            {
                                finishType = FinishType.lostDallenexLoggedIn;
                            }
                            else
                            {
                                finishType = FinishType.lostDallenexGuest;
                            }
                        }
                        else
                        {
                            finishType = FinishType.lostAi;
                        }
                        wonOrLostIcon.SwapSprite(redLostIcon);
                    }
                }
                else
                {
                    // Failing to reach the finish always counts as a loss of the matching kind.
                    if (StaticGlobalManager.aiOpponentBeingChallenged == -1) //dallenex multiplayer
                    {
                        if (TrackSelectButtonHandler.LoggedIn())
                        {
                            finishType = FinishType.lostDallenexLoggedIn;
                        }
                        else
                        {
                            finishType = FinishType.lostDallenexGuest;
                        }
                    }
                    else
                    {
                        finishType = FinishType.lostAi;
                    }
                    yourTime.text = (" Crashed!");
                    // Same timing rule as for a win. An opponent time at or after our recorded
                    // time waits; otherwise the ghost flag chooses between their time and
                    // "Crashed!".
                    if (StaticGlobalManager.opponentTimeFinishedRace >= Timer.instance.timeRaceFinished)
                    {
                        theirTime.text = ("Waiting...");
                    }
                    else
                    {
                        if (opponentGotToFinishLineBool)
                        {
                            SetOpponentFinishedTime(StaticGlobalManager.opponentTimeFinishedRace);
                        }
                        else
                        {
                            theirTime.text = ("Crashed!");
                        }
                    }

                    youText.scale = new Vector3(smallTextScale, smallTextScale, smallTextScale);
                    // Only youText is committed here; youWonOrLost is committed together with the
                    // times below.
                    youText.Commit();
                    youWonOrLost.scale = new Vector3(smallTextScale, smallTextScale, smallTextScale);

                    youWonOrLost.text = ("Crashed");
                    youWonOrLostGo.transform.position = youCrashedPos.position;

                    SetFirstAndSecondRenderers(false);

                    wonOrLostIcon.SwapSprite(redLostIcon);
                }
                yourTime.Commit();
                theirTime.Commit();
                youWonOrLost.Commit();
            }
            // Label table: lostAi shows the lost text and the retry circle. wonAi and both online
            // guest results show the won text. Logged-in online results show the multiplayer text.
            // This runs whenever a window manager exists, even without a TrackWindow, using
            // whatever finishType already holds.
            singlePlayerRestartBtnText_PlayerLost.SetActiveRecursively(finishType == FinishType.lostAi);

            singlePlayerRestartBtnText_PlayerWon.SetActiveRecursively(finishType == FinishType.wonAi || finishType == FinishType.lostDallenexGuest || finishType == FinishType.wonDallenexGuest);
            retryCircleBtnImage.SetActiveRecursively(finishType == FinishType.lostAi);
            multiplayerRestartBtnText.SetActiveRecursively(finishType == FinishType.lostDallenexLoggedIn || finishType == FinishType.wonDallenexLoggedIn);
        }
        // Each bonus is read as an int from PlayerPrefs, defaulting to 0, and all three are
        // summed. For example, 100, 25 and 10 display a total of "135".
        float LastRaceWinBonus = PlayerPrefs.GetInt(PlayerPrefsStrings.TempCoinsFromWinningLastRace, 0);
        winBonus.text = "" + LastRaceWinBonus;
        winBonus.Commit();
        float LastRaceAirBonus = PlayerPrefs.GetInt(PlayerPrefsStrings.TempCoinsFromAirBonusLastRace, 0);
        airBonus.text = "" + LastRaceAirBonus;
        airBonus.Commit();
        float LastRaceTimeBonus = PlayerPrefs.GetInt(PlayerPrefsStrings.TempCoinsFromTimeBonusLastRace, 0);
        timeBonus.text = "" + LastRaceTimeBonus;
        timeBonus.Commit();
        totalWon.text = "" + (LastRaceWinBonus + LastRaceAirBonus + LastRaceTimeBonus);

        totalWon.Commit();

        // Without opponent ghost data all three XP texts are blanked.
        if (JumpCarExtension.instance.ghostDataOpp == null)
        {
            dallenexXpFromWin.text = "";
            dallenexXpMultipleWinsInt.text = "";
            dallenexXpMultipleWinsText.text = "";
        }
        else
        {

            if (playerWon)
            {
                // On a win, XP shows the saved opponent rank. With the first car (index 0) the row
                // shows 0 and a hint in smaller text. Otherwise a zero streak bonus shows 0 with a
                // hint, while a bonus of 3 shows "3" and "3 WINS IN A ROW". Both hint cases
                // destroy gosToDisableIfFirstCar.
                dallenexXpFromWin.text = JumpCarExtension.instance.opponentsRankSaved.ToString();
            
                int multipleWinBonus = JumpCarExtension.instance.GetMultipleWinBonusExpGain();
                Debug.Log("multipleWinBonus = " + multipleWinBonus);
                if (StaticCarStats.instance.carSelectedPP() == 0) //if first car selected
                {
                    dallenexXpMultipleWinsInt.text = "" + 0;
                    dallenexXpMultipleWinsText.text = "GET 2ND CAR FOR XP BONUS";
                    dallenexXpMultipleWinsText.scale = new Vector3(0.107f, 0.107f, 0.107f);
                    Destroy(gosToDisableIfFirstCar);
                }
                else
                {
                    if (multipleWinBonus == 0)
                    {
                        dallenexXpMultipleWinsInt.text = "" + 0;
                        dallenexXpMultipleWinsText.text = "WIN AGAIN FOR BONUS XP";
                        Destroy(gosToDisableIfFirstCar);
                    }
                    else
                    {
                        dallenexXpMultipleWinsInt.text = "" + multipleWinBonus;
                        dallenexXpMultipleWinsText.text = "" + multipleWinBonus + " WINS IN A ROW";
                    }
                }
                Debug.Log("carSelectedPP = " + StaticCarStats.instance.carSelectedPP());
            }
            else
            {
                // A loss shows zero XP and destroys the logged-in-and-won box.
                dallenexXpFromWin.text = "" + 0;
                dallenexXpMultipleWinsInt.text = "" + 0;
                dallenexXpMultipleWinsText.text = "";
                Destroy(dallenexXpBox_LoggedInAndWon);
            }
        }

        // Unity's == null is also true for destroyed objects, so Commit is skipped for meshes that
        // no longer exist.
        if (dallenexXpFromWin != null)
        {
            dallenexXpFromWin.Commit();
        }
        if (dallenexXpMultipleWinsInt != null)
        {
            dallenexXpMultipleWinsInt.Commit();
        }
        if (dallenexXpMultipleWinsText != null)
        {
            dallenexXpMultipleWinsText.Commit();
        }

        if (playerWon && StaticGlobalManager.soundOn)
        {
            winningAudio.Play();
        }
    }

    /// <summary>
    /// Called directly and also as the timer's opponentFinishedRace handler. The formatted time
    /// appears only when the ghost flag is 1; otherwise it shows "Crashed!".
    /// </summary>
    void SetOpponentFinishedTime(float time)
    {
        if (OpponentGhostData.instance.gotToFinishLineBool01 == 1)
        {
            theirTime.text = StringFormatting.FormatTimeInSecondsLong(time);
        }
        else
        {
            theirTime.text = "Crashed!";
        }
        theirTime.Commit();
    }

    void NextBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            LoadTrackSelect();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }

    void RestartBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            StopTimeTweenAndResetTimeScale();
            // Online and logged in: a random ghost is loaded for the current track and the loading
            // overlay fades in, while this screen stays. An online guest, or an AI race already
            // won, goes back to track select. A lost AI race starts again directly.
            if (StaticGlobalManager.aiOpponentBeingChallenged == -1) //if not playing with ai
            {
                if (TrackSelectButtonHandler.LoggedIn())
                {
                    JumpCarExtension.instance.LoadRandomGhost(TrackReferences.trackTypeList[StaticGlobalManager.trackNumber].trackEnum);
                    ShowBlackLoadingDallenexOpponentScreen();
                }
                else
                {
                    LoadTrackSelect();
                }
            }
            else
            {
                if (playerWon)
                {
                    LoadTrackSelect();
                }
                else //player lost last race so you can try again
                {
                    StartRaceWithEitherAiOrDallenex(WindowManager.defaultManager.getWindowOfType<HudWindow>(), WindowManager.defaultManager.getWindowOfType<TrackWindow>(), null);
                }
            }
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }

    void Update()
    {
        if (Timer.instance != null)
        {
            // Polls until the race timer passes the opponent's time while their text still reads
            // exactly "Waiting...". For example, an opponent time of 50 s resolves on the first
            // frame the timer exceeds 50. Other texts, such as "Crashed!", are never replaced
            // here.
            if (Timer.instance.timeRacing > StaticGlobalManager.opponentTimeFinishedRace && theirTime.text == "Waiting...")
            {
                SetOpponentFinishedTime(StaticGlobalManager.opponentTimeFinishedRace);
            }
        }
    }

    void UpgradeCarBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            StopTimeTweenAndResetTimeScale();
            WindowManager.defaultManager.getWindowOfType<HudWindow>().BackToCarSelect();
            ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
        }
    }

    void LoadTrackSelect()
    {
        StopTimeTweenAndResetTimeScale();

        // Once the LoadingWindow is ready, this window, the track window and the HUD are closed,
        // and then the track-select scene loads. This window must be closed here because it was
        // marked to survive scene loads.
        WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow",
            delegate(LoadingWindow loadingWindow)
            {
                Close();
                WindowManager.defaultManager.getWindowOfType<TrackWindow>().Close();
                WindowManager.defaultManager.getWindowOfType<HudWindow>().Close();
                Application.LoadLevel("TrackSelectWindow");
            });
    }

    void TouchingScreenSomewhere(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            // StopCoroutine with a string only stops coroutines started by string, which the next
            // call does. A tap therefore restarts the sequence instead of running a second copy
            // alongside it.
            guiAnimationController.StopCoroutine("StartAnimationSequence");
            guiAnimationController.StartCoroutine("StartAnimationSequence", 0.001f);
        }
    }

    /// <summary>
    /// Stops the named camera tween if the camera object exists, then always sets the time scale
    /// back to 1. Every navigation path calls this first.
    /// </summary>
    void StopTimeTweenAndResetTimeScale()
    {
        if (GameObject.Find("MainCameraInTrackScene") != null)
        {
            iTween.StopByName(GameObject.Find("MainCameraInTrackScene"), "carCrashedTimeTween");
        }
        TimeJH.SetTimeScale(1);
    }

    /// <summary>
    /// The parameter shadows the field of the same name. Winning shows the player in first and the
    /// AI in second, and losing shows the reverse.
    /// </summary>
    void SetFirstAndSecondRenderers(bool playerWon)
    {
      aiFirstPos1.enabled = !playerWon;
      aiFirstPos2.enabled = !playerWon;

      aiSecondPos1.enabled = playerWon;
      aiSecondPos2.enabled = playerWon;

      playerFirstPos1.enabled = playerWon;
      playerFirstPos2.enabled = playerWon;

      playerSecondPos1.enabled = !playerWon;
      playerSecondPos2.enabled = !playerWon;
    }

    /// <summary>
    /// Blocks global camera input, then fades the black overlay from 0 to 0.8 alpha over 0.3 s. The
    /// fade is linear and runs in real time regardless of Time.timeScale, and iTween calls
    /// UpdateDallenexBlackBgColor by name on each step.
    /// </summary>
    void ShowBlackLoadingDallenexOpponentScreen()
    {
        GlobalCameraInputHandler.SetEnabled(false);
        loadingDallenexOpponentText.enabled = true;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 0.8f, "time", 0.3f,
                                               "onupdate", "UpdateDallenexBlackBgColor",
                                               "ignoretimescale", true, "easetype", "linear"));
    }

    void UpdateDallenexBlackBgColor(float newAlpha)
    {
        // Only the alpha changes; the colour itself stays black.
        loadingDallenexBlackBg.color = new Color(0, 0, 0, newAlpha);
    }
}
