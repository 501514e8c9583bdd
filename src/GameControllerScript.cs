/*
 * Runs one level as a GameState machine that moves from isObjective through isControlSelection and
 * isWaitForStart to isGamePlay, with exits to isPause, isLevelClear and isGameOver. In a level,
 * controllersNumbers lists the vehicles to drive in turn: Start sets up the first one with
 * instPlayer, the control dialog calls selectControls and switchToPlayMode, toggleEngine starts
 * play, and changingPlayer hands over to each next vehicle until LevelClear. In free roam,
 * freeRoamPlayerSelection swaps between vehicles picked from a panel instead. The fields
 * currentState, controllerCounter, playerRef, rcc_CarControllerV3 and typeOfControl decide which
 * panels and buttons each menu handler shows or hides. Every exit to another scene fires the
 * deactivate event, unhooks the camera handler and loads the scene asynchronously, holding
 * activation until showProgress or a 10 second fallback releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using CinemaDirector;
using UnityStandardAssets.Utility;

public class GameControllerScript : MonoBehaviour {

    #region Events

    public delegate void engineHasStartedHandler();
    /// <summary>
    /// Static event raised only by toggleEngine, at the moment the engine starts from
    /// isWaitForStart. Handlers are called synchronously inside that call.
    /// </summary>
    public static event engineHasStartedHandler engineHasStartedPublisher;

    public delegate void deactivateAllDelegatesHandler();
    /// <summary>
    /// Static event raised just before each scene load requested from the pause, level clear or
    /// game over menus, so listeners can detach before this scene goes away.
    /// </summary>
    public static event deactivateAllDelegatesHandler deactivateAllDelegatesEventPublisher;

    #endregion  

    #region Enums
    /// <summary>
    /// The usual flow is isObjective, then isControlSelection, then isWaitForStart, then
    /// isGamePlay. Most public methods check currentState first and do nothing when it is not the
    /// state they expect.
    /// </summary>
    public enum GameState { isObjective, isControlSelection, isWaitForStart, isGamePlay, isPause, isLevelClear, isGameOver, isLoading };

    #endregion


    [Header(" -------- Star Sytem ------ ")]
    public Transform starsLevelClearCanvas;
    private Transform[] starsLevelClearCanvasArray;
    private int stars;

    /// <summary>
    /// Floored with Mathf.FloorToInt and added to the saved "Score" in LevelClear.
    /// </summary>
    private float gameScore;

    [HideInInspector]
    public GameState currentState;

    /// <summary>
    /// The vehicle the player currently drives. It carries the "Player" tag, and the vehicle it
    /// replaces is set back to "Untagged" by changingPlayer and freeRoamPlayerSelection.
    /// </summary>
    public GameObject playerRef;

    /// <summary>
    /// The LightController of playerRef, used by the light and sound button handlers. The index 5
    /// branches of instPlayer and changingPlayer leave it unchanged.
    /// </summary>
    private LightController playerLights;

    [Header(" ------- Level Elements ----- ")]
    public GameObject cameraObj;

    [Header(" ------ Canvas Elements ----- ")]
    public GameObject[] controls;
    /// <summary>
    /// Element 3 is destroyed when controlSelectionFunction leaves isObjective, so it must exist at
    /// that point.
    /// </summary>
    public GameObject[] objectiveElements;
    public GameObject pauseDialogue;
    public GameObject controlDialogue;
    public GameObject levelClearDialogue;
    public GameObject gameOverDialogue;
    public Text pauseScore;
    public Text levelClearScore;
    public Text gameOverScore;
    public Text vehicleSpeedText;
    public GameObject cameraNameText;
    public int cutSceneSubsTime;

    
    public GameObject fadeInOutImage;

    [Header(" --------- Button Index ------- ")]
    public int engineButton;

    /// <summary>
    /// Steering mode: 0 uses neither accelerometer nor steering wheel, 1 uses the steering wheel, 2
    /// uses the accelerometer. The same number selects the visible entry of rccControlsPauseMenu.
    /// </summary>
    private int typeOfControl;

    [Header(" -------- Sound/Music --------- ")]

    private bool activate_bgMusic;

    public GameObject loadingScreen;

    /// <summary>
    /// RCC controller of the current vehicle. Update reads its speed and the steering setup writes
    /// its settings. It stays null until instPlayer assigns a vehicle other than index 5.
    /// </summary>
    private RCC_CarControllerV3 rcc_CarControllerV3;


    [Header(" --- Sound Images Pause Menu --- ")]

    public GameObject[] soundSettingPauseMenu;

    [Header(" --- RCC Controls Pause Menu ----")]

    public GameObject[] rccControlsPauseMenu;

    [Header(" - Controller Images Pause Menu -")]

    public GameObject[] controllerImagesPauseMenu;


    [Header(" -------- Controllers ---------- ")]
    public GameObject[] controllers;

    [Header(" ----- Controllers Scripts ----- ")]
    public GameObject[] controllersScripts;


    [Header(" ------ Controller Panels ------ ")]
    public GameObject[] controllerPanels;

    [Header(" ------- Summary Panels -------- ")]
    public GameObject[] summaryPanels;

    [Header(" ------ Controller Needed ------ ")]
    public int[] controllersNumbers;
    /// <summary>
    /// Position in controllersNumbers. Only changingPlayer advances it, and only while a next entry
    /// exists.
    /// </summary>
    private int controllerCounter = 0;
    [Header(" ---------- Task info ---------- ")]
    public string[] taskinfo;

    private DOTweenAnimation[] infoPanelDoTweenAnimations;

    /// <summary>
    /// Parallel per-task arrays. A task counts as current when child 0 of child 0 of its tasks
    /// entry is active, and updateSkipButtonActivation and updateInfoPanel look for the first such
    /// task.
    /// </summary>
    [System.Serializable]
    public class info
    {
        public GameObject[] tasks;        
        public GameObject[] gameIncompleteImages;
        public Text[] infoText;
        public GameObject[] skipTaskButton;
    }    

    [Header(" ---- Info Panel Objects ------ ")]
    public info infoPanelObjects;

    [Header(" --------- Info Panel ---------- ")]
    public GameObject infoPanel;

    private int infoPanelTaskCounter;

    /// <summary>
    /// Starts true, so the first infoPanelFunction call flips it to false and plays the panel tween
    /// forward.
    /// </summary>
    private bool toggleInfoPanel = true;

    [Header(" --Mixer And WheelBarrow Camera- ")]
    public GameObject mixerAndWheelBarrowCamera;
    public GameObject mixerCameraTransform;
    public GameObject cameraButton;

    [Header(" ---- Mixer Steering Wheel ----- ")]
    public GameObject mixerSteeringWheel;

    [Header(" ---- Free Roam ---- ")]
    public bool isFreeRoam;
    public GameObject vehicleSelectionPanel;
    /// <summary>
    /// Set at the end of each freeRoamPlayerSelection call, so the next call knows whose panel and
    /// control object to hide.
    /// </summary>
    private int previousVehicleNumber;

    private int vehicleNumberFreeRoam;

    /// <summary>
    /// The first free-roam selection has no previous vehicle to shut down. This flag picks that
    /// branch once.
    /// </summary>
    private bool freeRoamActivateFirstTime = true;

    [Header(" --- Loading Screen --- ")]
    public GameObject loadingInfoPanel;
    public Image loadingImage;
    public GameObject loadingPlayButton;

    [Header(" --- Cutscene --- ")]
    public bool playTruckCutsceneAtStart;
    public bool playTruckCutsceneAtCustomTime;
    public Cutscene heavyTruckCutscene;
    public Rigidbody mainTruck, trailerTruck;

    /// <summary>
    /// The pending scene load. It is created with allowSceneActivation false, so Unity holds it
    /// near 0.9 progress until something sets that flag true.
    /// </summary>
    private AsyncOperation loadingProgress;

    /// <summary>
    /// Static, so it keeps its value across scene loads. Awake sets it back to false each time a
    /// level scene starts.
    /// </summary>
    public static bool stateIsChanged = false;

    /// <summary>
    /// Displayed progress from 0 to 100 that drives loadingImage.fillAmount. It advances per frame,
    /// not with real loading progress.
    /// </summary>
    private float counter = 0f;

    /// <summary>
    /// Gates the early activation inside showProgress.
    /// </summary>
    private bool activateOnce = true;

    private bl_HudManager m_bl_HudManager;
    /// <summary>
    /// Looks the HUD manager up lazily on first use. Unity's null check is also true for a
    /// destroyed object, in which case the search runs again. The result can still be null, so
    /// callers check it.
    /// </summary>
    private bl_HudManager Bl_HudManager
    {
        get
        {
            if (m_bl_HudManager == null)
            {
                m_bl_HudManager = FindObjectOfType<bl_HudManager>();
            }
            return m_bl_HudManager;
        }
    }

    #region Main Functions

    /// <summary>
    /// Opens the pause dialog unless the game is in isWaitForStart. It shows the pause image for
    /// the current controller, hides that controller's panel, marks the current steering mode and
    /// sound state, hides the driving buttons, mutes audio and hides the HUD. pauseElements case 2
    /// undoes this.
    /// </summary>
    public void pauseGame()
    {

        // Runs before the state check, so it fires even when the pause is refused.
        Game_Analytics_Script.Instance.IntAdsCalled("Pause");

        print("in pause game method");

        if (currentState != GameState.isWaitForStart) 
        {
            PlayerPrefs.SetInt("Pause", 1);

            if (isFreeRoam)
            {    
                for(int i=0;i<controllerImagesPauseMenu.Length;i++)
                {
                    // The image index is the controller number mapped from the vehicle number,
                    // while the panel below is indexed by the vehicle number itself. For example,
                    // vehicle 3 shows image controllersNumbers[3] but hides controllerPanels[3].
                    if (i == controllersNumbers[vehicleNumberFreeRoam])
                    {
                        controllerImagesPauseMenu[i].SetActive(true);
                        controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);
                    }
                    else
                    {
                        controllerImagesPauseMenu[i].SetActive(false);                     
                    }
                }

                // Vehicle numbers 5 and 7 have no controller panel to hide in free roam.
                if (vehicleNumberFreeRoam != 5 && vehicleNumberFreeRoam != 7)
                {
                    controllerPanels[vehicleNumberFreeRoam].SetActive(false);                
                }
            }
            else
            {
                for (int i = 0; i < controllerImagesPauseMenu.Length; i++)
                {
                    if (i == controllersNumbers[controllerCounter])
                    {
                        controllerImagesPauseMenu[i].SetActive(true);
                        controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);
                    }
                    else
                    {
                        controllerImagesPauseMenu[i].SetActive(false);
                    }
                }

                // Controller numbers 7 and 8 have no controller panel.
                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(false);                    
                }
            }

            // The bound of 3 requires rccControlsPauseMenu to hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                if (i == typeOfControl)
                {
                    print("over here");
                    rccControlsPauseMenu[i].SetActive(true);
                }
                else
                {
                    rccControlsPauseMenu[i].SetActive(false);
                }
            }

            // A missing "Sound" key reads as 0, so the off image is shown.
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                soundSettingPauseMenu[0].SetActive(true);
                soundSettingPauseMenu[1].SetActive(false);
            }
            else
            {
                soundSettingPauseMenu[0].SetActive(false);
                soundSettingPauseMenu[1].SetActive(true);
            }

            fadeInOutImage.SetActive(true);

            pauseDialogue.SetActive(true);
            currentState = GameState.isPause;

            foreach (GameObject _gameObject in controls)
            {
                _gameObject.SetActive(false);
            }

            // Stays muted after resume unless "Sound" is 1.
            AudioListener.volume = 0f;

            if (Bl_HudManager != null)  Bl_HudManager.gameObject.SetActive(false);
        }
	}
   
    /// <summary>
    /// Pause menu actions: 0 loads scene 0, 1 reloads the current scene, 2 resumes, 3 toggles
    /// sound, 4 cycles the steering mode. Other values do nothing.
    /// </summary>
    public void pauseElements( int action)
    {

        switch (action)
        {
            case 0:

                // Listeners get the chance to detach before loading starts.
                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }

                // RCC_Camera's event is static and outlives this object. Removing the handler
                // added in Awake keeps the next scene from holding a handler on this controller.
                // Removal works with a new delegate because delegates compare equal by target and
                // method.
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);
                loadingScreen.SetActive(true);

                Game_Analytics_Script.Instance.LevelLoading();

                // Activation is held back so showProgress can fill the bar first. The Invoke
                // releases the scene after 10 seconds if showProgress has not done so.
                loadingProgress = Application.LoadLevelAsync(0);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);


          break;

            case 1:

                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                    
                    print("call all delegates to be deactivated ");
                }
                
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);

                loadingScreen.SetActive(true);

                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);


                break;

            case 2:

                // Puts the time scale back to normal speed.
                Time.timeScale = 1; 
                currentState = GameState.isGamePlay;
                pauseDialogue.SetActive(false);


                // Every driving button returns except the engine switch, which has already done
                // its job. Per-controller buttons are hidden again just below.
                foreach (GameObject _gameObject in controls)
                {
                    if (_gameObject.name != "Engine ON/OFF")
                    {
                        _gameObject.SetActive(true);
                    }
                }

                if (isFreeRoam)
                {
                    if (vehicleNumberFreeRoam != 5 && vehicleNumberFreeRoam != 7)
                    {
                        controllerPanels[vehicleNumberFreeRoam].SetActive(true);
                    }

                    // Hides the group that holds the pause-menu controller images, through the
                    // parent of element 0.
                    controllerImagesPauseMenu[0].transform.parent.gameObject.SetActive(false);

                    // Control 7 stays hidden for type 3, as engine start and the hand-over leave it.
                    if (controllersNumbers[vehicleNumberFreeRoam] == 3)
                    {
                        controls[7].SetActive(false);
                    }
                    // In free roam only controller number 2 hides buttons 7, 5 and 9. In level
                    // mode numbers 5 and 2 both do.
                    if (controllersNumbers[vehicleNumberFreeRoam] == 2)
                    {
                        controls[7].SetActive(false);

                        controls[5].SetActive(false);

                        controls[9].SetActive(false);
                    }
                }
                else
                {
                    if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                    {
                        controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);                        
                    }

                    controllerImagesPauseMenu[0].transform.parent.gameObject.SetActive(false);

                    if (controllersNumbers[controllerCounter] == 3)
                    {
                        controls[7].SetActive(false);
                    }
                    if (controllersNumbers[controllerCounter] == 5 || controllersNumbers[controllerCounter] == 2)
                    {
                        controls[7].SetActive(false);
                        controls[5].SetActive(false);
                        controls[9].SetActive(false);
                    }
                }

                if (Bl_HudManager != null) Bl_HudManager.gameObject.SetActive(true);

                // With sound off, the volume set to 0 by pauseGame stays at 0.
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    AudioListener.volume = 1f;
                }
          
            break;

            case 3:

                // Flips the saved preference between 1 and 0 and swaps the two icons. The listener
                // volume is only applied when play resumes. A missing key counts as off, so the
                // first toggle turns sound on.
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    PlayerPrefs.SetInt("Sound", 0);
                    soundSettingPauseMenu[0].SetActive(false);
                    soundSettingPauseMenu[1].SetActive(true);
                }
                else
                {
                
                    soundSettingPauseMenu[0].SetActive(true);
                    soundSettingPauseMenu[1].SetActive(false);
                    PlayerPrefs.SetInt("Sound", 1);
                }

                break;

            case 4:

                // Cycles 0 to 1 to 2 and back to 0. For example, from 2 it becomes 0, which clears
                // both the accelerometer and steering wheel flags. Each step shows the matching
                // pause entry and writes the flags to RCC_Settings.Instance.
                switch (typeOfControl)
                {
                    case 0:
                        typeOfControl = 1;
                        

                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }

                        RCC_Settings.Instance.useAccelerometerForSteering = false;
                        RCC_Settings.Instance.useSteeringWheelForSteering = true;

                        break;
                    case 1:
                        typeOfControl = 2;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }
                        RCC_Settings.Instance.useAccelerometerForSteering = true;
                        RCC_Settings.Instance.useSteeringWheelForSteering = false;
                        break;
                    case 2:
                        typeOfControl = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }
                        RCC_Settings.Instance.useAccelerometerForSteering = false;
                        RCC_Settings.Instance.useSteeringWheelForSteering = false;
                        break;
                    default:
                        RCC_Settings.Instance.useAccelerometerForSteering = false;
                        RCC_Settings.Instance.useSteeringWheelForSteering = false;
                        break;
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Level clear menu: 0 loads scene 0, 1 reloads the current scene, 2 loads the next build
    /// index, 3 does nothing, and 4 to 6 open fixed web pages. Other values do nothing.
    /// </summary>
    public void levelClearMenu(int action)
    {

        switch (action)
        {
            case 0:       //go to menu

                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);
                loadingScreen.SetActive(true);

                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(0);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);

                break;

            case 1: //replay


                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);

                loadingScreen.SetActive(true);


                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);

                break;

            case 2:       //next mission

                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);
                loadingScreen.SetActive(true);


                Game_Analytics_Script.Instance.LevelLoading();

                // The next mission is the scene at the following build index. For example, from
                // index 4 the game loads 5.
                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel + 1);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);

                break;

            case 3:       //rate

                break;

            case 4:       //fb 

                Application.OpenURL("https://web.facebook.com/examplestudio");
                break;

            case 5:       //store page

                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app&hl=en");

                break;

            case 6: //fb popup

                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https%3A//play.google.com/store/apps/developer?id=Example%2BStudio");

                break;



            default:

                break;
        }
    }

    /// <summary>
    /// Ends the level as won. It schedules the star count, records the flag and state, hides the
    /// driving buttons, opens the dialog, adds the level bonus to the saved score and advances the
    /// cleared-levels count, then mutes audio and may show an interstitial ad.
    /// </summary>
    public void LevelClear()
    {

        Game_Analytics_Script.Instance.IntAdsCalled("LevelClear");

        // A zero-delay Invoke runs starsCalculate on a later frame.
        Invoke("starsCalculate", 0f);

        PlayerPrefs.SetInt("LevelClear", 1);
        currentState = GameState.isLevelClear;

        playerRef.GetComponent<RCC_CarControllerV3>();

        foreach (GameObject _gameObject in controls)
        {
            _gameObject.SetActive(false);
        }


        fadeInOutImage.SetActive(true);
        levelClearDialogue.SetActive(true);

        // Adds (build index + 1) × 30 plus the floored gameScore. For example, with index 3, a
        // saved score of 100 and gameScore 12.7, the new score is 100 + 120 + 12 = 232. "Cash" is
        // then set to the same total.
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + ((Application.loadedLevel + 1) * 30) + Mathf.FloorToInt(gameScore));
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Score"));
        levelClearScore.text = PlayerPrefs.GetInt("Score").ToString();

        // Hides the parent object of the first controller panel.
        controllerPanels[0].transform.parent.gameObject.SetActive(false);


        // Adds exactly one to "LevelsCleared", and only when this level's number (index + 1) is
        // above the saved value and below 16. For example, index 4 with 4 saved gives 5, while
        // replaying index 2 leaves it unchanged.
        if (Application.loadedLevel+1 > PlayerPrefs.GetInt("LevelsCleared") && Application.loadedLevel+1 < 16)
        {
            PlayerPrefs.SetInt("LevelsCleared", PlayerPrefs.GetInt("LevelsCleared") + 1);
        }

        AudioListener.volume = 0f;

        if (Bl_HudManager != null) Bl_HudManager.gameObject.SetActive(false);

        // The ad is skipped when the number of skipped tasks equals the task count, or when the
        // scene is build index 1 or 2.
        if (taskSkipController.skipTaskCallsCount != taskinfo.Length && Application.loadedLevel != 1 && Application.loadedLevel != 2)
        {
            AdsManager.Instance.ShowInterstitialAd();
        }
    }


    /// <summary>
    /// One star per star image, less one for each skipped task, and never fewer than one.
    /// </summary>
    void starsCalculate()
    {
        // The array is rebuilt from the canvas children on each call.
        starsLevelClearCanvasArray = new Transform[starsLevelClearCanvas.childCount];
        for (int i = 0; i < starsLevelClearCanvasArray.Length; i++)
        {
            starsLevelClearCanvasArray[i] = starsLevelClearCanvas.GetChild(i);
        }

        // For example, 3 star images and 1 skipped task give 2 stars. With 3 skips, 3 - 3 = 0 is
        // raised to 1.
        stars = Mathf.Max(1, starsLevelClearCanvasArray.Length - taskSkipController.skipTaskCallsCount);

        for (int i = 0; i < starsLevelClearCanvasArray.Length; i++)
        {
            // Shows the first stars children in order and hides the rest.
            starsLevelClearCanvasArray[i].gameObject.SetActive(i < stars);
        }
    }

    /// <summary>
    /// Game over menu: 0 loads scene 0, 1 reloads the current scene, 2 loads build index 21. Other
    /// values do nothing.
    /// </summary>
    public void gameOverMenu(int action)
    {

        switch (action)
        {

            case 0:
              // go to map


                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);
                loadingScreen.SetActive(true);

                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(0);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);
                break;
            case 1:

                //replay

                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);



                loadingScreen.SetActive(true);


                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(Application.loadedLevel);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);

                break;
            case 2:
                //exit game



                if (deactivateAllDelegatesEventPublisher != null)
                {
                    deactivateAllDelegatesEventPublisher();
                }
                RCC_Camera.changeCameraEventPublisher -= new RCC_Camera.changeCameraEventHandler(changeCameraText);

                loadingScreen.SetActive(true);


                Game_Analytics_Script.Instance.LevelLoading();

                loadingProgress = Application.LoadLevelAsync(21);
                loadingProgress.allowSceneActivation = false;
                StartCoroutine(showProgress());
                Invoke("forceSceneActivation", 10f);

                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Ends the level as lost. It sets the state, flags "GameOver", hides the driving buttons,
    /// shows the dialog with the saved score and the current controller's pause image, hides the
    /// HUD and, outside scenes 1 and 2, shows an interstitial ad.
    /// </summary>
    public void gameOver()
    {
        currentState = GameState.isGameOver;

        Game_Analytics_Script.Instance.IntAdsCalled("GameOver");


        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score"));


        playerRef.GetComponent<RCC_CarControllerV3>();

        foreach (GameObject _gameObject in controls)
        {
            _gameObject.SetActive(false);
        }

        PlayerPrefs.SetInt("GameOver", 1);


        fadeInOutImage.SetActive(true);
        gameOverDialogue.SetActive(true);

        controllerPanels[0].transform.parent.gameObject.SetActive(false);


        // The image is chosen through controllerCounter, also in free roam.
        for (int i = 0; i < controllerImagesPauseMenu.Length; i++)
        {
            if (i == controllersNumbers[controllerCounter])
            {
                controllerImagesPauseMenu[i].SetActive(true);
                controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                controllerImagesPauseMenu[i].SetActive(false);
            }
        }

        // The last image is switched on whatever the loop above chose.
        controllerImagesPauseMenu[controllerImagesPauseMenu.Length - 1].SetActive(true);

        gameOverScore.text = PlayerPrefs.GetInt("Score").ToString();

        if (Bl_HudManager != null) Bl_HudManager.gameObject.SetActive(false);

        // Unlike LevelClear, the skipped-task count plays no part here.
        if (Application.loadedLevel != 1 && Application.loadedLevel != 2)
        {
            AdsManager.Instance.ShowInterstitialAd();
        }
    }

    #endregion

    #region Commentry Voice functions

    /// <summary>
    /// Acts only in isObjective, because controlSelectionFunction checks the state.
    /// </summary>
    public void skipCutScene()
    {
        controlSelectionFunction();
    }

    #endregion      

    #region PLAYER CONTROL FUNCTION

    /// <summary>
    /// The light and sound handlers forward to the current vehicle's LightController.
    /// </summary>
    public void leftInd()
    {
        playerLights.leftIndOn();
    }

    public void rightInd()
    {
        playerLights.rightIndOn();
    }

    public void doubleInd()
    {
        playerLights.doubleIndicators();
    }

    public void frontLights()
    {
        playerLights.frontLightsToggle();
    }

    /// <summary>
    /// Codes: 0 reverse, 1 brake, 2 wiper, 3 horn, 4 radio chatter. Any other value is only logged.
    /// </summary>
    public void playSound(int soundToPlay)
    {

        switch (soundToPlay)
        {
            case 0:
                playerLights.playReverseSound();
                break;
            case 1:
                playerLights.playBrakeSound();
                break;
            case 2:
                playerLights.playWiperSound();
                break;
            case 3:
                playerLights.playHornSound();
                break;
            case 4:
                playerLights.playRadioChatter();
                break;

            default:
                Debug.Log("Wrong entry in playSound");
                break;
        }
    }

    #endregion      

    #region Control Selection Functions

    /// <summary>
    /// Handler for the control choice buttons. It stores the mode, enters play mode, closes the
    /// dialog and, in level mode, shows the summary panel of the current controller unless its
    /// number is 7 or 8.
    /// </summary>
    public void selectControls(int controlsType)
    {
        typeOfControl = controlsType;
        switchToPlayMode();
        controlDialogue.SetActive(false);
        print("------- in select controls region -----------");
        if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8 && !isFreeRoam)
        {
            summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
        }
    }

    /// <summary>
    /// Works only from isControlSelection. It shows every driving button, applies the steering
    /// flags for typeOfControl, and leaves the game in isWaitForStart, where toggleEngine waits.
    /// </summary>
    void switchToPlayMode()
    {
        if (currentState == GameState.isControlSelection)
        {
            controlDialogue.SetActive(false);

            foreach (GameObject _gameObject in controls)
            {
                _gameObject.SetActive(true);
            }

            switch (typeOfControl)
            {
                case 0:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                    break;
                case 1:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = true;
                    break;
                case 2:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = true;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                    break;
                default:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                    break;
            }

            currentState = GameState.isWaitForStart;
        }
    }

    #endregion

    /// <summary>
    /// Leaves isObjective. For controller number 5 it goes straight to isGamePlay with the info
    /// panel open, button 8 shown and button 9 hidden, with no control choice or engine start. Any
    /// other number opens the control dialog.
    /// </summary>
    public void controlSelectionFunction()
    {
        if (currentState == GameState.isObjective)
        {
            currentState = GameState.isControlSelection;

            // Unity destroys the object at the end of the frame.
            Destroy(objectiveElements[3]);

            if (controllersNumbers[controllerCounter] == 5)
            {
                currentState = GameState.isGamePlay;
                infoPanel.SetActive(true);
                infoPanelFunction();
                controls[8].SetActive(true);
                controls[9].SetActive(false);
            }
            else
            {
                controlDialogue.SetActive(true);
            }
        }
    }

    #region Engine Switch On/Off


    /// <summary>
    /// Starts the engine and play, but only from isWaitForStart. Because the state becomes
    /// isGamePlay at the end, a second press does nothing.
    /// </summary>
    public void toggleEngine()
    {

        if (currentState == GameState.isWaitForStart)
        {
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
            // Sound turned off in the pause menu stays off; with no choice saved the sound plays.
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
                AudioListener.volume = 1f;

            // The objectives listening for the engine switch their minimap items on.
            if (engineHasStartedPublisher != null)
            {
                engineHasStartedPublisher();
            }

            // The engine button hides itself once pressed.
            controls[engineButton].SetActive(false);

            if (isFreeRoam)
            {

                if(vehicleNumberFreeRoam != 5 && vehicleNumberFreeRoam != 7)
                {
                    controllerPanels[vehicleNumberFreeRoam].SetActive(true);
                }

                if (controllersNumbers[vehicleNumberFreeRoam] == 3)
                {
                    controls[7].SetActive(false);
                }
                else if (controllersNumbers[vehicleNumberFreeRoam] == 2)
                {
                    controls[7].SetActive(false);

                    controls[5].SetActive(false);

                    controls[9].SetActive(false);
                }
            }
            else
            {
                // In level mode the controller panel is shown and, for numbers 3, 5 and 2, buttons
                // are hidden the same way as on resume. The info panel is then toggled open.
                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }

                if (controllersNumbers[controllerCounter] == 3)
                {
                    controls[7].SetActive(false);
                }
                else if (controllersNumbers[controllerCounter] == 5 || controllersNumbers[controllerCounter] == 2)
                {
                    controls[7].SetActive(false);
                    controls[5].SetActive(false);
                    controls[9].SetActive(false);
                }
                infoPanel.SetActive(true);
                infoPanelFunction();
            }

            if (playTruckCutsceneAtStart)
            {
                heavyTruckCutscene.Play();
                // The 28 seconds count in scaled time from the start of the cutscene. Until then
                // both truck bodies stay as they are.
                Invoke("disableIskinematics", 28 );

            }


            currentState = GameState.isGamePlay;

        }
    }

    /// <summary>
    /// Hands mainTruck and trailerTruck to the physics engine.
    /// </summary>
    void disableIskinematics()
    {
        mainTruck.isKinematic = false;
        trailerTruck.isKinematic = false;
    }
    #endregion

    #region MUSIC        

    void BgMusic()
    {
        Invoke("PlayMusic", 2);
    }

    void PlayMusic()  //bgm music
    {
    }

    #endregion

    /// <summary>
    /// Invoked 2 seconds after Start in level mode.
    /// </summary>
    private void disableLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }

    #region Object Install and Change

    /// <summary>
    /// Makes controllers[index] the player vehicle in one of three setups. Index 2 uses the follow
    /// camera close behind. Index 5 uses the fixed mixer camera, the mixer script and the steering
    /// wheel, with no RCC setup. Any other index uses the RCC camera and shows buttons 5 and 9.
    /// </summary>
    public void instPlayer(int index)
    {
        if (index != 2 && index != 5)
        {

            cameraButton.SetActive(true);
            playerRef = controllers[index];

            playerRef.tag = "Player";

            // Indexes 7 and 8 have no control object to activate.
            if (index != 7 && index != 8)
            {
                controllersScripts[index].SetActive(true);
            }
            
            playerLights = playerRef.GetComponent<LightController>();

            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
            
            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

            cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;

            cameraObj.SetActive(true);
            mixerAndWheelBarrowCamera.SetActive(false);

            mixerSteeringWheel.SetActive(false);

            controls[5].SetActive(true);
            controls[9].SetActive(true);
        }
        else if (index == 2)
        {
            cameraButton.SetActive(false);

            mixerSteeringWheel.SetActive(false);

            playerRef = controllers[index];

            playerRef.tag = "Player";

            controllersScripts[index].SetActive(true);

            playerLights = playerRef.GetComponent<LightController>();

            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;

            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

            cameraObj.SetActive(false);
            mixerAndWheelBarrowCamera.SetActive(true);

            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;

            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;

            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;
        }
        else if (index == 5)
        {
            cameraButton.SetActive(false);

            mixerSteeringWheel.SetActive(true);

            playerRef = controllers[index];

            playerRef.tag = "Player";

            controllersScripts[index].GetComponent<mixerControllerScript>().enabled = true;


            cameraObj.SetActive(false);
            mixerAndWheelBarrowCamera.SetActive(true);

            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = false;

            mixerAndWheelBarrowCamera.transform.position = mixerCameraTransform.transform.position;
            mixerAndWheelBarrowCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;

            // The panel index comes from controllersNumbers at controllerCounter, which matches
            // index when called from Start.
            controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
        }

    }

    /// <summary>
    /// Hands control to the next vehicle in controllersNumbers, or calls LevelClear when the last
    /// one is done. For example, with {0, 2, 5}: the first call moves to 2 (wheelbarrow branch),
    /// the second to 5 (mixer branch), and the third finds counter 2 equal to Length - 1 and clears
    /// the level.
    /// </summary>
    public void changingPlayer()
    {

        if (controllerCounter < controllersNumbers.Length - 1)
        {
            // The finished step's incomplete image is hidden only while the counter is below the
            // info panel's child count.
            if (controllerCounter < infoPanel.transform.childCount)
            {
                infoPanelObjects.gameIncompleteImages[controllerCounter].SetActive(false);
            }

            controllerCounter++;
            //Change the Operator
            controllers[controllersNumbers[controllerCounter]].SetActive(true);

            // The outgoing vehicle loses the tag before playerRef points at the next one.
            playerRef.tag = "Untagged";

            if (controllersNumbers[controllerCounter] != 2 && controllersNumbers[controllerCounter] != 5)
            {
                cameraButton.SetActive(true);
                // Freezes the outgoing vehicle.
                playerRef.GetComponent<Rigidbody>().isKinematic = true;

                // When the previous number was 5, its RCC controller is left alone, since the
                // mixer setup never made it the cached rcc_CarControllerV3.
                if (controllersNumbers[controllerCounter - 1] != 5)
                {
                    rcc_CarControllerV3.canControl = false;
                    rcc_CarControllerV3.speed = 0f;
                    playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;
                }

                playerRef = controllers[controllersNumbers[controllerCounter]];

                playerRef.tag = "Player";

                playerRef.GetComponent<Rigidbody>().isKinematic = false;

                if (controllersNumbers[controllerCounter - 1] != 7 && controllersNumbers[controllerCounter - 1] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);

                    // Number 5 is switched off through its mixerControllerScript component,
                    // matching how it was switched on.
                    if (controllersNumbers[controllerCounter - 1] == 5)
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].GetComponent<mixerControllerScript>().enabled = false;
                    }
                    else
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);
                    }
                }

                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                    controllersScripts[controllersNumbers[controllerCounter]].SetActive(true);
                    summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }

                fadeInOutImage.SetActive(true);
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;

                rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

                rcc_CarControllerV3.canControl = true;
                StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());

                playerLights = playerRef.GetComponent<LightController>();
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                // The camera target is assigned, then GetPlayerCar is called so the camera reads
                // the new target.
                cameraObj.GetComponent<RCC_Camera>().GetPlayerCar();
                cameraObj.SetActive(true);
                mixerAndWheelBarrowCamera.SetActive(false);
                
                mixerSteeringWheel.SetActive(false);

                // Controller number 3 hides button 7. Every other number in this branch shows it.
                if (controllersNumbers[controllerCounter] == 3)
                {
                    controls[7].SetActive(false);
                }
                else
                {
                    controls[7].SetActive(true);
                }

                controls[5].SetActive(true);
                controls[9].SetActive(true);
                print("reached here ------------ ");

            }
            else if (controllersNumbers[controllerCounter] == 2)
            {
                print(" ---------- in wheel Barrow Region ----------- ");
                cameraButton.SetActive(false);

                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }

                mixerSteeringWheel.SetActive(false);

                // The cached controller of the outgoing vehicle is stopped before it is replaced
                // below.
                rcc_CarControllerV3.canControl = false;
                rcc_CarControllerV3.speed = 0f;
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;


                if (controllersNumbers[controllerCounter - 1] == 5)
                {
                    controllersScripts[controllersNumbers[controllerCounter - 1]].GetComponent<mixerControllerScript>().enabled = false;
                }
                else
                {
                    controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);
                }


                controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);

                playerRef.GetComponent<Rigidbody>().isKinematic = true;

                playerRef = controllers[controllersNumbers[controllerCounter]];

                playerRef.tag = "Player";

                controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                controllersScripts[controllersNumbers[controllerCounter]].SetActive(true);

                playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;

                rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

                StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());

                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;

                // The wheelbarrow hides buttons 5, 7 and 9.
                controls[5].SetActive(false);
                controls[7].SetActive(false);
                controls[9].SetActive(false);
            }
            else if (controllersNumbers[controllerCounter] == 5)
            {

                cameraButton.SetActive(false);
                summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);

                mixerSteeringWheel.SetActive(true);

                // The mixer branch stops the outgoing vehicle but never assigns
                // rcc_CarControllerV3, so the cached reference keeps pointing at the previous
                // vehicle.
                rcc_CarControllerV3.canControl = false;
                rcc_CarControllerV3.speed = 0f;
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;

                controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);
                controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);

                playerRef = controllers[controllersNumbers[controllerCounter]];

                playerRef.tag = "Player";

                controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);

                controllersScripts[controllersNumbers[controllerCounter]].GetComponent<mixerControllerScript>().enabled = true;
                
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);
                

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = false;

                mixerAndWheelBarrowCamera.transform.position = mixerCameraTransform.transform.position;
                mixerAndWheelBarrowCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;

                controls[5].SetActive(false);
                controls[7].SetActive(false);
                controls[9].SetActive(false);

                print(" ----------------- over here just deactivated rcc controls ------------------- ");
            }



            // Runs after every branch. When RCC_Camera is in ORBIT mode, ChangeCamera is called
            // and the orbit camera object is hidden.
            if (cameraObj.GetComponent<RCC_Camera>().cameraMode == RCC_Camera.CameraMode.ORBIT)
            {
                print("over here");
                cameraObj.GetComponent<RCC_Camera>().ChangeCamera();
                cameraObj.GetComponent<RCC_Camera>().orbitCamera.SetActive(false);
            }

        }

        else
        {
            LevelClear();
        }

    }

    /// <summary>
    /// Free-roam vehicle button handler. The first call only brings up the chosen vehicle; its
    /// panel appears later through toggleEngine. Later calls stop and freeze the current vehicle,
    /// swap panels and control objects using previousVehicleNumber, and set the buttons by the
    /// mapped controller number.
    /// </summary>
    public void freeRoamPlayerSelection(int vehicleNumber)
    {
        vehicleNumberFreeRoam = vehicleNumber;


        if (freeRoamActivateFirstTime)
        {
            if (vehicleNumber == 2)
            {
                cameraButton.SetActive(false);
            }
            playerRef = controllers[vehicleNumber];

            playerRef.tag = "Player";

            playerRef.GetComponent<Rigidbody>().isKinematic = false;

            // Vehicle numbers 5 and 7 have no control object toggled in free roam.
            if (vehicleNumber != 5 && vehicleNumber != 7)
            {
                controllersScripts[vehicleNumber].SetActive(true);
            }

            fadeInOutImage.SetActive(true);
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;

            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

            rcc_CarControllerV3.canControl = true;
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());


            playerLights = playerRef.GetComponent<LightController>();

            // Vehicle 2 uses the close follow camera. Any other vehicle uses the RCC camera.
            if (vehicleNumber == 2)
            {
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;
            }
            else
            {
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                cameraObj.GetComponent<RCC_Camera>().GetPlayerCar();
                cameraObj.SetActive(true);
                print("-------- over here ------- ");
            }
            vehicleSelectionPanel.SetActive(false);
            freeRoamActivateFirstTime = false;
        }
        else
        {
            // Stops, freezes and disables the outgoing vehicle before playerRef changes.
            playerRef.tag = "Untagged";

            rcc_CarControllerV3.canControl = false;
            rcc_CarControllerV3.speed = 0f;
            playerRef.GetComponent<Rigidbody>().isKinematic = true;
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;

            if (vehicleNumber == 2)
            {
                cameraButton.SetActive(false);
            }
            else
            {
                cameraButton.SetActive(true);
            }

            playerRef = controllers[vehicleNumber];

            playerRef.tag = "Player";

            playerRef.GetComponent<Rigidbody>().isKinematic = false;

            if (previousVehicleNumber != 5 && previousVehicleNumber != 7)
            {
                controllerPanels[previousVehicleNumber].SetActive(false);                
                controllersScripts[previousVehicleNumber].SetActive(false);
            }

            if (vehicleNumber != 5 && vehicleNumber != 7)
            {
                controllerPanels[vehicleNumber].SetActive(true);               
                controllersScripts[vehicleNumber].SetActive(true);
            }

            fadeInOutImage.SetActive(true);
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;

            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();

            rcc_CarControllerV3.canControl = true;
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());


            playerLights = playerRef.GetComponent<LightController>();

            if (vehicleNumber == 2)
            {
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;

                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;
            }
            else
            {
                mixerAndWheelBarrowCamera.SetActive(false);
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                cameraObj.GetComponent<RCC_Camera>().GetPlayerCar();
                cameraObj.SetActive(true);
            }

            vehicleSelectionPanel.SetActive(false);

            
            // Buttons follow the mapped controller number: 3 hides 7, 2 hides 7, 5 and 9, and
            // every other number shows all three.
            if (controllersNumbers[vehicleNumberFreeRoam] == 3)
            {
                controls[7].SetActive(false);
            }
            else if (controllersNumbers[vehicleNumberFreeRoam] == 2)
            {
                controls[7].SetActive(false);
                controls[5].SetActive(false);
                controls[9].SetActive(false);
            }
            else
            {
                controls[7].SetActive(true);
                controls[5].SetActive(true);
                controls[9].SetActive(true);
            }
        }

        // Recorded after both branches so the next call can clean up this vehicle.
        previousVehicleNumber = vehicleNumber;

        if (cameraObj.GetComponent<RCC_Camera>().cameraMode == RCC_Camera.CameraMode.ORBIT)
        {
            cameraObj.GetComponent<RCC_Camera>().ChangeCamera();
            cameraObj.GetComponent<RCC_Camera>().orbitCamera.SetActive(false);
        }

        print("selected vehicle at start " + vehicleNumberFreeRoam);
    }

    /// <summary>
    /// Hides the summary panel for the given controller number.
    /// </summary>
    public void deactivateSummary(int controllerValue)
    {
        summaryPanels[controllerValue].SetActive(false);
    }


    #endregion

    /// <summary>
    /// Flips toggleInfoPanel, then plays the info panel tween. When the flag is true, the tween
    /// plays backwards, child 3 of button 8 turns cyan and its child 0 button is disabled. When
    /// false, it plays forward, the tint goes back to white and the button is enabled.
    /// </summary>
    public void infoPanelFunction()
    {
        
        // Skip buttons are refreshed before every toggle.
        updateSkipButtonActivation();

        toggleInfoPanel = !toggleInfoPanel;

        if (toggleInfoPanel)
        {
            infoPanel.GetComponent<DOTweenAnimation>().DOPlayBackwards();
            infoPanel.GetComponent<DOTweenAnimation>().DOPlay();

            controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.cyan;
            controls[8].transform.GetChild(0).GetComponent<Button>().enabled = false;
        }
        else
        {
            infoPanel.GetComponent<DOTweenAnimation>().DOPlayForward();
            infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
            controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.white;
            controls[8].transform.GetChild(0).GetComponent<Button>().enabled = true;
        }
    }

    void deactivateInfoPanel()
    {
        infoPanel.SetActive(false);
    }

    /// <summary>
    /// Plays the same side as a true toggle without changing toggleInfoPanel, then reverses after 3
    /// seconds. A later infoPanelFunction call flips whatever value the flag already had.
    /// </summary>
    public void infoPanelActivationObjectiveComplete()
    {

        updateSkipButtonActivation();

        infoPanel.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
        controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.cyan;
        controls[8].transform.GetChild(0).GetComponent<Button>().enabled = false;
        Invoke("infoPanelDeactivationObjectiveComplete", 3f);
    }

    public void infoPanelDeactivationObjectiveComplete()
    {
        infoPanel.GetComponent<DOTweenAnimation>().DOPlayForward();
        infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
        controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.white;
        controls[8].transform.GetChild(0).GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Walks the tasks in order, hiding skip buttons until it finds the first task whose marker
    /// (child 0 of child 0) is active. It shows that task's button and stops, leaving later buttons
    /// untouched. For example, with markers off, off, on, only buttons 0 and 1 are hidden and 2 is
    /// shown. tasks needs at least as many entries as skipTaskButton.
    /// </summary>
    public void updateSkipButtonActivation()
    {
        for(int i=0;i<infoPanelObjects.skipTaskButton.Length;i++)
        {
            if (infoPanelObjects.tasks[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                infoPanelObjects.skipTaskButton[i].SetActive(true);
                break;
            }
            else
            {
                infoPanelObjects.skipTaskButton[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handler for RCC_Camera's camera change event. Value 6 shows the camera label and schedules
    /// it to hide after 3 seconds. Any other value hides it at once.
    /// </summary>
    public void changeCameraText(int val)
    {
        if (val == 6)
        {
            cameraNameText.SetActive(true);
            Invoke("deactivateChangeCameraText", 3f);
        }
        else
        {
            cameraNameText.SetActive(false);
        }
    }

    void deactivateChangeCameraText()
    {
        cameraNameText.SetActive(false);
    }

    /// <summary>
    /// Loads the "M_Environment" scene on top of this one, hooks the camera event that the
    /// scene-loading paths unhook, and resets statics. This matters on replay, because statics keep
    /// their values when the scene reloads.
    /// </summary>
    void Awake()
    {

        Application.LoadLevelAdditive("M_Environment");
        RCC_Camera.changeCameraEventPublisher += new RCC_Camera.changeCameraEventHandler(changeCameraText);
        stateIsChanged = false;
        taskSkipController.skipTaskCallsCount = 0;

    }

    void Start()
    {
        if (isFreeRoam)
        {
            vehicleSelectionPanel.SetActive(true);
            // A zero-delay Invoke runs on a later frame, after Start has finished.
            Invoke("controlSelectionFunction", 0);
        }
        else
        {

            Invoke("disableLoadingScreen", 2f);


            Time.timeScale = 1;

            // This runs on a later frame, so the isObjective assignment below is already in place
            // when controlSelectionFunction checks it.
            Invoke("controlSelectionFunction", 0f);

            currentState = GameState.isObjective;

            // Clears the end-of-level flags saved by the previous run.
            PlayerPrefs.SetInt("Pause", 0);

            PlayerPrefs.SetInt("GameOver", 0);

            PlayerPrefs.SetInt("LevelClear", 0);

            if (PlayerPrefs.GetString("Sound") == "FALSE")
            {
                AudioListener.volume = 0f;
            }
            else
            {
                AudioListener.volume = 1f;
            }
            // Whichever branch ran above, the listener ends muted. toggleEngine or resume raises
            // the volume later.
            AudioListener.volume = 0f;

            // Brings up the first vehicle of the sequence.
            instPlayer(controllersNumbers[controllerCounter]);

            if (rcc_CarControllerV3 != null)
            {
                rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
            }


            // tasks and infoText need at least taskinfo.Length entries.
            for (int i = 0; i < taskinfo.Length; i++)
            {
                infoPanelObjects.tasks[i].SetActive(true);
                infoPanelObjects.infoText[i].text = taskinfo[i];
            }


            infoPanelDoTweenAnimations = infoPanel.GetComponents<DOTweenAnimation>();
        }
    }

    void Update()
    {
        if (rcc_CarControllerV3 != null)
        {
            // Casting to int truncates toward zero, so 47.9 shows "47" and -3.6 shows "-3".
            vehicleSpeedText.text = ((int)rcc_CarControllerV3.speed).ToString();
        }
    }

    /// <summary>
    /// Hides the incomplete image of the first task whose marker (child 0 of child 0) is active,
    /// and only that one.
    /// </summary>
    public void updateInfoPanel()
    {
        for(int i=0;i<taskinfo.Length;i++)
        {
            if (infoPanelObjects.tasks[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                infoPanelObjects.gameIncompleteImages[i].SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the vehicle selection panel again.
    /// </summary>
    public void activateVehicleSelectionPanel()
    {
        vehicleSelectionPanel.SetActive(true);
    }
    

    
    /// <summary>
    /// Fills the bar on a fixed per-frame curve: +2 up to 60 (30 frames), +0.5 up to 80 (40
    /// frames), then +0.05 toward 100. Once the counter is past 80 and real progress exceeds 0.89,
    /// the point where Unity holds an unactivated load, activation is allowed. At 60 fps that takes
    /// about 1.2 seconds.
    /// </summary>
    IEnumerator showProgress()
    {

        while (!loadingProgress.isDone)
        {
            // The bar is set before the increment, so it shows the previous frame's value.
            loadingImage.fillAmount = counter / 100f;
            if (counter < 60)
            {
                counter += 2;
            }
            else if (counter < 80f)
            {
                counter += .5f;
            }
            else if (counter < 100f)
            {
                counter += .05f;
                if (activateOnce && loadingProgress.progress > .89f)
                {
                    loadingProgress.allowSceneActivation = true;
                }
            }

            yield return null;
        }
        counter = 100;
    }

    /// <summary>
    /// Lets a caller release the held scene at once, without waiting for the bar.
    /// </summary>
    public void loadingLevelActivation()
    {
        loadingProgress.allowSceneActivation = true;
    }
    /// <summary>
    /// Scheduled 10 seconds after each load request, so the scene activates even if the bar has not
    /// reached its threshold.
    /// </summary>
    void forceSceneActivation()
    {
        loadingProgress.allowSceneActivation = true;
    }
}
