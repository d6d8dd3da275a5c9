/*
 * Runs the in-level driving HUD, turning button presses and device tilt into driving input and
 * keeping the dashboard widgets in step with the car's state. Press and release handlers set
 * static flags such as isAccel, isLeft and isBrakePressed, and write toggles like engine,
 * seatbelt, indicators, hazard and wipers into WheelControllerGenericNew.curStatus. FixedUpdate
 * then turns the steering flags into a smoothed steer value and a turn sign. Update reads the
 * target car's Rigidbody to drive the speed readout and brake bar, and applies braking when the
 * car moves against the selected direction. Start resets the static state, starts the tutorial
 * prompts and the "Ready!/GO!" countdown, and the message helpers build a score text and fade it
 * in and out on msgPanel.
 */
using UnityEngine;
using System.Collections;
using CityBus;

public class HUDMenuEventListner : MonoBehaviour
{
    static public float SpeedMultiplier = 2.60f;
    /// <summary>
    /// Per-fixed-step increment for the steer and accelerate ramps: 0.01, so a full 0-to-1 ramp
    /// takes 100 fixed steps.
    /// </summary>
    float factor = 1.0f / 100.0f;
    /// <summary>
    /// One-based index into lights; the active entry is lights[lightsposition - 1].
    /// </summary>
    int lightsposition = 1;
    int gearposition = 1;
    
    public GameObject trafficSpawner;
    public GameObject[] tutorialObjects;
    /// <summary>
    /// Count of UserPrefs.hits already shown with the sad face; Update raises it one at a time to
    /// catch up.
    /// </summary>
    int hits;
    public GameObject sadFace;
    public bool isSadFace = false;
    public GameObject respawnBtn;
    public RCC_Camera rccCamera;
    GameObject car;
    public Fuel_Time fuelTime;
    public RCC_CarControllerV3 target;
    /// <summary>
    /// Set only by the on-screen brake button; while true, Update does not clear target.brakeInput.
    /// </summary>
    bool isBraking = false;
    public EVP.VehicleManager vm;
    DeviceOrientation orientation;
	public RCC_UISteeringWheelController steeringWheel;
    AudioSource soundManagerAudio;
    Vector3 org;
    /// <summary>
    /// These static flags outlive this component across scene loads, so Start resets the input ones
    /// before play.
    /// </summary>
    public static bool isReverse;
    public static bool isAccel;
    public static bool isLeft;
    public static bool isRight;
    public static bool isBrakePressed;
    public static bool seatbelt;
    public static bool leftindi;
    public static bool rightindi;
    public static bool hazard;
    public static bool isReset;
    bool isTutorialPresent = false;
    bool isBackDrive = false;



    /// <summary>
    /// Stays true until onClickEngine clears it on the first press that finds engineTween running.
    /// </summary>
    public static bool isTutorialShown = true;
    bool soundChanged;
    bool hazardon;
    bool lefton;
    bool righton;
    bool invalidindi;
    public static string msg = string.Empty;
    /// <summary>
    /// Smoothed steering value in the range -1 to 1; its sign becomes curStatus.turn in
    /// FixedUpdate.
    /// </summary>
    public static float steerPressedTime;
    public static float accelPressedTime;
    public static float reversePressedTime;
    public static float brakePressedTime;
    public float time;
    bool startTimer = false;
    public static TweenScale seatbeltTween;
    public static TweenScale leftindiTween;
    public static TweenScale rightindiTween;
    public static TweenScale engineTween;
    public UIWidget msgPanel;
    public UISprite rpmSprite;
    public UILabel timerLabel;
    public UILabel speedLabel;
    public UILabel gearLabel;
    public UILabel rpmLabel;
    public UILabel MinusXPLbl;
    public UILabel PlusXPLbl;
    public GameObject leftSteerBtn;
    public GameObject rightSteerBtn;
    public GameObject btnFwdDrive;
    public GameObject btnRwdDrive;
    public GameObject btnleftIndiOn;
    public GameObject btnleftIndiOff;
    public GameObject btnrightIndiOn;
    public GameObject btnrightIndiOff;
    public GameObject btnHazardON;
    public GameObject btnHazardOFF;
    public GameObject btnFwdDriveON;
    public GameObject btnFwdDriveOFF;
    public GameObject btnRwdDriveON;
    public GameObject btnRwdDriveOFF;
    public GameObject btnseatBeltOn;
    public GameObject btnseatBeltOff;
    public GameObject sportsModeOnBtn;
    public GameObject sportsModeOffBtn;
    public GameObject btnengineOn;
    public GameObject btnengineOff;
    public GameObject horn;
    public GameObject[] lights;
    public GameObject btnwiperOn;
    public GameObject btnwiperOff;
    public GameObject btnDoorOn;
    public GameObject btnDoorOff;
    public GameObject btnhazardOn;
    public GameObject btnhazardOff;
    public GameObject speedometer;
    public GameObject beltOn;
    public GameObject beltOff;
    public UIWidget TutorialContainer;
    public GameObject startTutorial;
    UILabel currentTutorialLabel;
    public UILabel[] TutorialLabels;
    public GameObject ShowTutorialButtons;
    public GameObject CloseTutorialButton;
    public UISprite DBtn;
    public UISprite RBtn;
    public UISprite D_On;
    public UISprite D_Of;
    public UISprite R_Of;
    public UISprite R_On;
    public UILabel countDown;
    /// <summary>
    /// One-based count of tutorial steps shown; label index currentTutorialLabelNo - 1 is the one
    /// on screen.
    /// </summary>
    int currentTutorialLabelNo = 1;
    public EVP.VehicleCameraController cameraController;
    public UILabel h;
    public UILabel d;
    public UILabel r;
    public Canvas _controls;
    public GameObject mapGO;
    public GameObject titlControls;
    public GameObject touchControls;
    public UISprite brakesBar;
    public UISprite fuelBar;
    /// <summary>
    /// Number of "Ready!" ticks before "GO!"; Start sets it to 1 and nothing resets it afterwards.
    /// </summary>
    int countDownNumber;
    Rigidbody targetRB;
    float brakesBarFillAmount;
    public CityBus.Speedometer speed;
    public Camera mapCamera;
    public UILabel parkStraightPopUp;
    bool isParkStraightEnabled = false;
    public GameObject forwardButton;
    /// <summary>
    /// Camera angle sent to rccCamera, cycling 1 to 5.
    /// </summary>
    int cameraAngle = 1;

    void OnEnable()
    {
        // Caches the hit count so hits from before this HUD was enabled don't trigger the sad
        // face.
        hits = UserPrefs.hits;
        changecontrols();

        // When the tutorial has not been shown yet, controls stay hidden here and are turned on by
        // the tutorial close or finish handlers instead.
        if (UserPrefs.isTutorialShown)
        {
            Invoke("enableControls", 2.5f);
        }
	}

    private void enableControls()
    {
        // Traffic spawns only from level 4 upward; levels 1 to 3 run without traffic.
        if (UserPrefs.currentLevel > 3)
        {
            trafficSpawner.SetActive(true);
        }
        else
        {
            trafficSpawner.SetActive(false);
        }
        _controls.gameObject.SetActive(true);
        if (mapGO)
        {
            mapGO.SetActive(true);
        }
        // Both the Canvas object and the Canvas component are switched on, since Start may have
        // disabled the component alone.
        _controls.enabled = true;
    
    }

    void OnDisable()
    {
        changecontrols();

        _controls.gameObject.SetActive(false);
        if (mapGO)
        {
            mapGO.SetActive(false);
        }
        _controls.enabled = false;
        
        
    }

    void Awake()
    {
        // Raises level-start flags on the ad and game managers before any Start runs.
        SingeltonBase<AdsManager>.Instance.isLevelStart = true;
        SingeltonBase<GameManager>.Instance.CPShown = false;
        
    }

	void Start () {
        // Tutorial logs are only wanted on the run where the tutorial is still unseen.
        UserPrefs.canShowTutorialLogs = !(UserPrefs.isTutorialShown);
        startTimer = false;
        countDownNumber = 1;

        if (UserPrefs.currentLevel < 3)
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":LevelStart");
        }
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:LevelStart:Level" + UserPrefs.currentLevel);
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "indoor", "LevelStart", "Level" + UserPrefs.currentLevel, 0);
        // Every input flag and ramp is cleared here because the static fields keep their last
        // values from the previous level.
        orientation = Input.deviceOrientation;
        isBrakePressed = false;
        isReverse = false;
        isAccel = false;
        isLeft = false;
        isRight = false;
        steerPressedTime = 0f;
        accelPressedTime = 0f;
        brakePressedTime = 0f;
		isReset = false;
        soundManagerAudio = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        // Background audio is cut to two thirds of its volume for the level; OnDestroy multiplies
        // it back by 1.5.
        soundManagerAudio.volume /= 1.5f;
        SingeltonBase<SubMenusManager>.Instance.SetHud(gameObject);
        changecontrols();
        // The attention tweens live on the "off" buttons, the ones shown while a control is still
        // inactive, and are kept in static fields.
        seatbeltTween = btnseatBeltOff.GetComponent<TweenScale>();
        leftindiTween = btnleftIndiOff.GetComponent<TweenScale>();
        rightindiTween = btnrightIndiOff.GetComponent<TweenScale>();
        engineTween = btnengineOff.GetComponent<TweenScale>();
        // ini_Status must run before ini_bttns because it resets leftindi and rightindi, which
        // ini_bttns copies into the indicator buttons.
        ini_Status();
        ini_bttns();
        if (Constants.GameMode != Constants.GAME_MODE.test)
        {
            StartCoroutine(seatBelt_tutorial());
        }
		// The traffic-signal notice is queued only when this episode's unlocked-level value is
		// exactly 4.
		if (Constants.GameMode != Constants.GAME_MODE.test && UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] == 4)
		{
			StartCoroutine(signal_Tutorial());
		}
        // The full tutorial is shown only for episode 1 when it has not been seen and not in test
        // mode; its objects are hidden and the Canvas component is disabled until the player
        // closes it.
        if (!UserPrefs.isTutorialShown && Constants.GameMode != Constants.GAME_MODE.test && UserPrefs.currentEpisode == 1)
        {
            TutorialContainer.gameObject.SetActive(true);
            if (UserPrefs.currentLevel < 3)
            {
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":TutorialStart");
            }

            foreach (GameObject go in tutorialObjects)
            {
                go.SetActive(false);
            }
            _controls.enabled = false;
            StartCoroutine(getReady());
        }
        else
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:NewTutorialLevel" + UserPrefs.currentLevel + ":TutorialAlreadyShown");
            StartCoroutine(getReady());
        }
        countDown.text = string.Empty;
        GetComponent<UIPanel>().alpha = 0.0f;
        GetComponent<UIPanel>().alpha = 1.0f;

    }


    public void enableAllColliders(bool value)
    {
        // Disables or enables every child collider except the tutorial's NextBtn, Skipbtn and
        // Closebtn, so those stay clickable while the rest of the HUD is locked.
        Collider[] col = this.GetComponentsInChildren<Collider>();
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].gameObject.name != "NextBtn" && col[i].gameObject.name != "Skipbtn" && col[i].gameObject.name != "Closebtn")
            {
                col[i].enabled = value;
            }
        }
    }

    void OnDestroy()
    {
        if (soundManagerAudio)
        {
            // Undoes the 1.5 division from Start so the sound manager is back at its old level
            // after the HUD goes away.
            soundManagerAudio.volume *= 1.5f;
        }
    }

    void FixedUpdate()
    {
        // Touch mode: holding a side moves the steer value toward that side by 0.01 per step, and
        // by 0.02 more when it is still on the opposite side, so reversing is quicker. Example: at
        // 0.5 holding left gives 0.48 after the first move and 0.47 after the second within the
        // same step. Releasing both returns it to 0 at 0.02 per step.
        if (UserPrefs.accelerometerFactor == 2)
        {
            if (isLeft)
            {
                if (steerPressedTime > 0f)
                {
                    steerPressedTime = Mathf.MoveTowards(steerPressedTime, -1f, 2f * factor);
                }
                steerPressedTime = Mathf.MoveTowards(steerPressedTime, -1f, factor);
            }
            else if (isRight)
            {
                if (steerPressedTime < 0f)
                {
                    steerPressedTime = Mathf.MoveTowards(steerPressedTime, 1f, 2f * factor);
                }
                steerPressedTime = Mathf.MoveTowards(steerPressedTime, 1f, factor);
            }
            else
            {
                steerPressedTime = Mathf.MoveTowards(steerPressedTime, 0, 2f * factor);
            }
        }

        if (UserPrefs.accelerometerFactor == 1)
        {
            // Tilt mode: a dead zone ignores |x| up to 0.2 (x * 2 within ±0.4). Beyond it the
            // steer value is x * 1.5, for example x = 0.3 gives 0.45, while x = 0.15 gives 0.
            if (Input.acceleration.x * 2.0f < -0.4f || Input.acceleration.x * 2.0f > 0.4f)
            {
                steerPressedTime = Input.acceleration.x * 1.5f;
            }
            else
            {
                steerPressedTime = 0.0f;
            }
        }

        // This overwrites the turn value that the press handlers set, so after each fixed step
        // curStatus.turn follows the sign of the ramped value, not the raw button.
        if (steerPressedTime > 0)
        {
           WheelControllerGenericNew.curStatus.turn = 1; 
        }
        else if (steerPressedTime < 0)
        {
            WheelControllerGenericNew.curStatus.turn = -1;
        }
        else
        {
            WheelControllerGenericNew.curStatus.turn = 0;
        }

        // Held acceleration grows by 0.01 per fixed step, and any release or brake drops it
        // straight back to 0.
        if (isAccel)
        {
            accelPressedTime = factor + accelPressedTime;
            reversePressedTime = 0.0f;
        }
        else
        {
            accelPressedTime = 0.0f;
            reversePressedTime = 0.0f;
        }
        if (isBrakePressed)
        {
            accelPressedTime = 0.0f;
            reversePressedTime = 0.0f;
        }
    }

    /// <summary>
    /// Waits 2 s, shows "Ready!" once per remaining count with 1 s between, then shows "GO!",
    /// starts the engine and clears the text 10 s later. Because countDownNumber is not reset, a
    /// later run skips the "Ready!" step and shows "GO!" right after the 2 s wait.
    /// </summary>
    IEnumerator getReady()
    {

        yield return new WaitForSeconds(2.0f);
        while (countDownNumber > 0)
        {
            countDown.text = "Ready!";
            countDownNumber--;
            yield return new WaitForSeconds(1.0f);
        }
        countDown.text = "GO!";
        countDown.gameObject.GetComponent<TweenScale>().enabled = true;
        onClickEngine();
        yield return new WaitForSeconds(10.0f);
        countDown.text = string.Empty;
        yield return null;
    }



    public void onClickEngine()
    {
        // The first engine press during the engine prompt stops that prompt and moves the player
        // on to the seatbelt prompt.
        if (isTutorialShown && engineTween.enabled)
        {
            engineTween.enabled = false;
            isTutorialShown = false;
            StartCoroutine(seatBelt_tutorial());
        }
        // The engine is always set to on here, which plays the start sound and releases the brake
        // flag.
        WheelControllerGenericNew.curStatus.engine = true;
        btnengineOff.SetActive(!WheelControllerGenericNew.curStatus.engine);
        btnengineOn.SetActive(WheelControllerGenericNew.curStatus.engine);
        if (WheelControllerGenericNew.curStatus.engine)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.VEHICLESTARTSOUND);
        }
        if (!WheelControllerGenericNew.curStatus.engine)
        {
            isBrakePressed = true;
            if (WheelControllerGenericNew.curStatus.isWiper)
                WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
        }
        else
        {
            isBrakePressed = false;
        }
    }

    public void onClickHorn()
    {
        SingeltonBase<SoundManager>.Instance.CarHorn(true);
    }

    public void onReleaseHorn()
    {
        SingeltonBase<SoundManager>.Instance.CarHorn(false);
    }

    public void onClickWiper()
    {

        WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
        btnwiperOn.SetActive(WheelControllerGenericNew.curStatus.isWiper);
        btnwiperOff.SetActive(!WheelControllerGenericNew.curStatus.isWiper);
        SingeltonBase<SoundManager>.Instance.Wiper();
    }

    public void onClickDoor()
    {
        WheelControllerGenericNew.curStatus.doorOpened = !WheelControllerGenericNew.curStatus.doorOpened;
        btnDoorOn.SetActive(WheelControllerGenericNew.curStatus.doorOpened);
        btnDoorOff.SetActive(!WheelControllerGenericNew.curStatus.doorOpened);
    }


    public void onClickHazard()
    {
        // Hazards and indicators exclude each other: turning hazards on or off clears the
        // indicator direction and switches off whichever indicator button is lit.
        WheelControllerGenericNew.curStatus.isHazard = !WheelControllerGenericNew.curStatus.isHazard;
        btnhazardOn.SetActive(WheelControllerGenericNew.curStatus.isHazard);
        btnhazardOff.SetActive(!WheelControllerGenericNew.curStatus.isHazard);
        hazard = WheelControllerGenericNew.curStatus.isHazard;
        WheelControllerGenericNew.curStatus.indi = 0;
        if (leftindi)
        {
            leftindi = !leftindi;
            btnleftIndiOn.SetActive(leftindi);
            btnleftIndiOff.SetActive(!leftindi);
        }
        if (rightindi)
        {
            rightindi = !rightindi;
            btnrightIndiOn.SetActive(rightindi);
            btnrightIndiOff.SetActive(!rightindi);
        }
        // Two hazard button pairs exist; btnhazardOn/Off follow curStatus.isHazard above, while
        // btnHazardON/OFF follow the static hazard flag here.
        btnHazardON.SetActive(hazard);
        btnHazardOFF.SetActive(!hazard);
    }

    public void onClickLights()
    {
        // Cycles through the lights with wrap-around. With three entries the active one goes 1, 2,
        // 3, then back to 1, always turning the old one off first.
        lights[lightsposition - 1].SetActive(false);
        lightsposition++;
        if (lightsposition > lights.Length)
        {
            lightsposition = 1;
        }
        lights[lightsposition - 1].SetActive(true);
    }

    public void onClickSeatBelt()
    {
        // The first press while the seatbelt prompt is running stops it. In episode 1, when the
        // unlocked-level value is 2, it then queues the right-indicator prompt.
        if (seatbeltTween.enabled)
        {
            seatbeltTween.enabled = false;
            if (Constants.GameMode != Constants.GAME_MODE.test && UserPrefs.currentEpisode == 1 && UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] == 2)
            {
                StartCoroutine(rightIndi_Tutorial());
            }
        }
        if (WheelControllerGenericNew.isFirstTime && Constants.GameMode != Constants.GAME_MODE.test)
        {

            // SeatBelt_check waits 0.5 s, so by the time it runs it sees the seatbelt state
            // toggled just below.
            StartCoroutine(SeatBelt_check());
        }
        WheelControllerGenericNew.curStatus.seatbelt = !WheelControllerGenericNew.curStatus.seatbelt;
        beltOff.SetActive(!WheelControllerGenericNew.curStatus.seatbelt);
        btnseatBeltOff.SetActive(!WheelControllerGenericNew.curStatus.seatbelt);
        beltOn.SetActive(WheelControllerGenericNew.curStatus.seatbelt);
        btnseatBeltOn.SetActive(WheelControllerGenericNew.curStatus.seatbelt);
    }

    public void onClickLeftIndi()
    {
        // Any press stops and rewinds the left-indicator attention tween so the button returns to
        // its start scale.
        if (leftindiTween.enabled)
        {
            leftindiTween.ResetToBeginning();
            leftindiTween.enabled = false;
        }

        // Switching on records -1 as both the current and the last direction. Switching off sets
        // the current direction to 0 but leaves lastIndi unchanged.
        if (!leftindi)
        {
            WheelControllerGenericNew.curStatus.indi = -1;
            WheelControllerGenericNew.curStatus.lastIndi = -1;
        }
        else
        {
            WheelControllerGenericNew.curStatus.indi = 0;
        }
        leftindi = !leftindi;
        // Turning the left indicator on or off also switches off the right indicator and the
        // hazards if they are on, so at most one of them stays lit.
        if (rightindi)
        {
            rightindi = !rightindi;
            btnrightIndiOn.SetActive(rightindi);
            btnrightIndiOff.SetActive(!rightindi);
        }
        if (hazard)
        {
            hazard = WheelControllerGenericNew.curStatus.isHazard = !hazard;
            btnHazardON.SetActive(hazard);
            btnHazardOFF.SetActive(!hazard);
        }
        btnleftIndiOn.SetActive(leftindi);
        btnleftIndiOff.SetActive(!leftindi);
    }

    public void onClickRightIndi()
    {
        if (rightindiTween.enabled)
        {
            rightindiTween.ResetToBeginning();
            rightindiTween.enabled = false;
        }

        // Mirror of onClickLeftIndi with direction 1. It switches off the left indicator and the
        // hazards the same way.
        if (!rightindi)
        {
            WheelControllerGenericNew.curStatus.indi = 1;
            WheelControllerGenericNew.curStatus.lastIndi = 1;
        }
        else
        {
            WheelControllerGenericNew.curStatus.indi = 0;
        }
        rightindi = !rightindi;
        if (leftindi)
        {
            leftindi = !leftindi;
            btnleftIndiOn.SetActive(leftindi);
            btnleftIndiOff.SetActive(!leftindi);
        }
        if (hazard)
        {
            hazard = WheelControllerGenericNew.curStatus.isHazard = !hazard;
            btnHazardON.SetActive(hazard);
            btnHazardOFF.SetActive(!hazard);
        }
        btnrightIndiOn.SetActive(rightindi);
        btnrightIndiOff.SetActive(!rightindi);
 
    }

    public void onClickPauseButton()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }

        // Stopping time freezes physics and scaled coroutines until the pause menu changes
        // timeScale again.
        Time.timeScale = 0.0f;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSED);
    }

    public void onClickCameraButton()
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }
        Debug.Log("Camera button clicked");
        vm.cameraController.NextCameraMode();
    }

    public void onPressAccelerateForward(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }

        // Gas is ignored while the engine is off. Each press also reruns the seatbelt check, so
        // driving without the belt costs XP on every press.
        if (WheelControllerGenericNew.curStatus.engine)
        {

            if (Constants.GameMode != Constants.GAME_MODE.test)
            {
                StartCoroutine(SeatBelt_check());
            }
            // The same pedal drives forward or backward depending on the selected drive, set by
            // onClickFwdDrive and onClickRwdDrive.
            if (!isBackDrive)
            {
                isAccel = true;
            }
            else
            {
                isReverse = true;
            }
            if (!soundChanged)
            {
                // Drops the sound manager to 40% of its current volume once per press;
                // soundChanged stops a second reduction before release.
                soundManagerAudio.volume = soundManagerAudio.volume - soundManagerAudio.volume * 0.6f;
                soundChanged = true;
            }

            startTimer = true;

        }
	}

    public void onReleaseAccelerateForward()
    {
        if (WheelControllerGenericNew.curStatus.engine)
        {
            // Dividing by 0.4 undoes the 40% cut from the press. For example, 0.6 becomes 0.24 on
            // press and 0.6 again here.
            if (soundChanged)
            {
                soundManagerAudio.volume = soundManagerAudio.volume / 0.4f;
                soundChanged = false;
            }
            isAccel = false;
            isReverse = false;
            accelPressedTime = 0.0f;
        }
	}

    public void onPressBrake(bool isDown)
    {
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
		{
			return;
		}

        isBrakePressed = true;
        // Braking zeroes the accelerate ramp at once. FixedUpdate also keeps it at zero while
        // isBrakePressed stays set.
        accelPressedTime = 0.0f;
    }

    public void onReleaseBrake()
    {

        isBrakePressed = false;
    }

    public void onClickFwdDrive()
    {
        // Leaving reverse shifts to gear 1 only if reverse was selected. Otherwise only the sprites
        // change.
        CancelInvoke("VerifyRWD");
        if (isBackDrive)
        {
            isReverse = false;
            isBackDrive = false;
            target.ChangeGear(1);

        }
		isBackDrive = false;
		DBtn.spriteName = D_On.spriteName;
		RBtn.spriteName = R_Of.spriteName;
		RBtn.transform.parent.GetComponent<UIButton>().normalSprite = R_Of.spriteName;
    }

    public void onClickRwdDrive()
    {
        isReverse = true;
		isBackDrive = true;
		target.ChangeGear(-1);
		DBtn.spriteName = D_Of.spriteName;
		RBtn.spriteName = R_On.spriteName;
		RBtn.transform.parent.GetComponent<UIButton>().normalSprite = R_On.spriteName;
		// The reverse state is re-applied 1.5 s later, repeating the same gear change and sprites,
		// unless forward drive is chosen first.
		Invoke("VerifyRWD", 1.5f);
    }
	private void VerifyRWD()
	{
		isReverse = true;
		isBackDrive = true;
		target.ChangeGear(-1);
		DBtn.spriteName = D_Of.spriteName;
		RBtn.spriteName = R_On.spriteName;
		RBtn.transform.parent.GetComponent<UIButton>().normalSprite = R_On.spriteName;
	}

    public void onPressTurnLeft(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }

        isLeft = true;
        // curStatus.turn is set at once for a fast response, then FixedUpdate keeps rewriting it
        // from the ramped steer value.
        WheelControllerGenericNew.curStatus.turn = -1;
    }

    public void onReleaseTurnLeft()
    {
        isLeft = false;
        WheelControllerGenericNew.curStatus.turn = 0;
    }

    public void onPressTurnRight(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }
        isRight = true;
        WheelControllerGenericNew.curStatus.turn = 1;
    }

    public void onReleaseTurnRight()
    {
        isRight = false;
        WheelControllerGenericNew.curStatus.turn = 0;
    }


    public void ToggleSportsMode()
    {
        WheelControllerGenericNew.curStatus.sportsMode = !WheelControllerGenericNew.curStatus.sportsMode;

        sportsModeOffBtn.SetActive(!WheelControllerGenericNew.curStatus.sportsMode);
        sportsModeOnBtn.SetActive(WheelControllerGenericNew.curStatus.sportsMode);
    }

    public void onPressRespawn(bool isDown)
    {
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
        {
            return;
        }

        vm.Respawn();
    }

	public void OnClickSkipTutorial()
	{
		// Skipping hides the step-by-step tutorial but shows the start panel. Controls stay off
		// until that panel is closed.
		TutorialContainer.gameObject.SetActive(false);
		startTutorial.SetActive(true);
		if (UserPrefs.currentLevel < 3)
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":TutorialSkipHide" );
		}
		UserPrefs.isTutorialShown = true;
	}

	public void OnClickStartTutorialClose()
	{
		// Closing the start panel is what enables controls in the tutorial path, since OnEnable
		// skipped its delayed enableControls there.
		enableControls();
		if (UserPrefs.currentLevel < 3)
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":LevelInfoClosed");
		}
		UserPrefs.isTutorialShown = true;
		startTutorial.SetActive(false);
		foreach (GameObject go in tutorialObjects)
		{
			go.SetActive(true);
		}
		StartCoroutine(getReady());
	}

	public void OnClickNextTutorial()
	{
		// Worked example with three labels: step 1 hides label 0 and shows label 1. Step 2 first
		// finds 2 + 1 == 3 and swaps the Next/Skip buttons for Close, then shows label 2. Step 3
		// reaches 3 >= 3 and finishes.
		if (currentTutorialLabelNo + 1 == TutorialLabels.Length)
		{
			ShowTutorialButtons.SetActive(false);
			CloseTutorialButton.SetActive(true);
			if (UserPrefs.currentLevel < 3)
			{
				SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":TutorialComplete");
			}
		}
		// Finishing turns on controls, hides the tutorial and restores the gameplay objects that
		// Start hid.
		if (currentTutorialLabelNo >= TutorialLabels.Length)
		{
			enableControls();
			UserPrefs.isTutorialShown = true;
			TutorialContainer.gameObject.SetActive(false);
			foreach (GameObject go in tutorialObjects)
			{
				go.SetActive(true);
			}
			UserPrefs.isTutorialShown = true;
		}
		else
		{
			if (TutorialLabels[currentTutorialLabelNo - 1].gameObject)
			{
				TutorialLabels[currentTutorialLabelNo - 1].gameObject.SetActive(false);
			}
			TutorialLabels[currentTutorialLabelNo].gameObject.SetActive(true);

			currentTutorialLabelNo++;
		}
	}

    /// <summary>
    /// Blinks the hazard button once per second by rescheduling itself while curStatus.isHazard
    /// stays true. It stops on the first tick that finds hazards off.
    /// </summary>
    IEnumerator hazardson()
    {
        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.isHazard)
        {
            hazardon = !hazardon;
            btnhazardOn.SetActive(hazardon);
            btnhazardOff.SetActive(!hazardon);
            StartCoroutine(hazardson());
        }
    }

    /// <summary>
    /// Same once-per-second blink for the left indicator, running while curStatus.indi is -1.
    /// </summary>
    IEnumerator indiLefton()
    {
        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.indi == -1)
        {
            lefton = !lefton;
            btnleftIndiOn.SetActive(lefton);
            btnleftIndiOff.SetActive(!lefton);
            StartCoroutine(indiLefton());
        }

    }

    /// <summary>
    /// Same once-per-second blink for the right indicator, running while curStatus.indi is 1.
    /// </summary>
    IEnumerator indirighton()
    {

        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.indi == 1)
        {
            righton = !righton;
            btnrightIndiOn.SetActive(righton);
            btnrightIndiOff.SetActive(!righton);
            StartCoroutine(indirighton());
        }

    }

    IEnumerator seatBelt_tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        // The seatbelt prompt starts only if the belt is still unfastened half a second later.
        if (!WheelControllerGenericNew.curStatus.seatbelt)
        {
            seatbeltTween.enabled = true;
        }
    }

    IEnumerator leftIndi_Tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        leftindiTween.enabled = true;
    }

    IEnumerator rightIndi_Tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        rightindiTween.enabled = true;
    }

    /// <summary>
    /// After 3 s, if the right indicator is still on but the car is not turning right, it switches
    /// the indicator off and gives the wrong-indicator penalty. invalidindi selects that message in
    /// indiError.
    /// </summary>
    IEnumerator rightIndiOn()
    {
        yield return new WaitForSeconds(3.0f);
        if (WheelControllerGenericNew.curStatus.turn != 1 && rightindi)
        {

            onClickRightIndi();
            invalidindi = true;
            indiError();
        }
    }
    /// <summary>
    /// Left counterpart: it cancels and penalises when the car is not turning left 3 s later.
    /// </summary>
    IEnumerator leftIndiOn()
    {
        yield return new WaitForSeconds(3.0f);
        if (WheelControllerGenericNew.curStatus.turn != -1 && leftindi)
        {
            onClickLeftIndi();
            invalidindi = true;
            indiError();
        }
    }

    IEnumerator SeatBelt_check()
    {
        yield return new WaitForSeconds(0.5f);
        // The seatbelt reward is given once. isFirstTime is cleared on the first check that finds
        // the belt on, while a missing belt is penalised on every check.
        if (WheelControllerGenericNew.curStatus.seatbelt && WheelControllerGenericNew.isFirstTime)
        {
            WheelControllerGenericNew.isFirstTime = false;
            beltCor();

        }
        if (!WheelControllerGenericNew.curStatus.seatbelt)
        {
            beltError();
        }
    }

	IEnumerator signal_Tutorial()
	{
		yield return new WaitForSeconds(1f);
		msg = "Traffic Signal ahead!";
	}

    void updateLabelAlpha(float alpha)
    {
        msgPanel.alpha = alpha;
    }

    public void HideLabel()
    {
        
        // Fades the message panel alpha from 1 to 0 over 2 s after a 2 s delay. Each update calls
        // updateLabelAlpha on this object, given by onupdatetarget.
        iTween.ValueTo(msgPanel.gameObject, iTween.Hash("from", 1, "to", 0, "delay", 2, "time", 2,
                                                        "onupdate", "updateLabelAlpha", "easeType", "easeOutCubic", "OnFinished", "destroyobject", "onupdatetarget", gameObject));
    }

    void MoveLabel()
    {
        HideLabel();
    }

    void ini_Status()
    {
        // The panel is forced active but fully transparent, so the XP helpers only need to set
        // alpha to 1 to show it.
        org = msgPanel.transform.localPosition;
        leftindi = false;
        rightindi = false;
        if (!msgPanel.gameObject.activeSelf)
        {
            msgPanel.gameObject.SetActive(true);
        }
        msgPanel.alpha = 0f;
        beltOn.SetActive(false);
        beltOff.SetActive(true);
    }

    public void ini_bttns()
    {
        speedometer.SetActive(true);
        seatbeltTween.enabled = false;
        leftindiTween.enabled = false;
        rightindiTween.enabled = false;
        engineTween.enabled = false;
        btnseatBeltOn.SetActive(false);
        btnseatBeltOff.SetActive(true);
        btnleftIndiOn.SetActive(leftindi);
        btnleftIndiOff.SetActive(!leftindi);
        btnrightIndiOn.SetActive(rightindi);
        btnrightIndiOff.SetActive(!rightindi);
        btnwiperOn.SetActive(false);
        btnwiperOff.SetActive(true);
        btnengineOn.SetActive(true);
        btnengineOff.SetActive(false);
        sportsModeOffBtn.SetActive(true);
        sportsModeOnBtn.SetActive(false);
        // Only the light at lightsposition is turned on, and entries from index 1 up are then
        // turned off. With lightsposition at its start value of 1, that leaves just the first
        // light on.
        lights[lightsposition - 1].SetActive(true);
        for (int i = 1; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }
        btnRwdDrive.SetActive(false);
        btnFwdDrive.SetActive(true);
    }

    public void ded_xp()
    {
        try{
        // Counts a mistake, shows msg in the minus label and starts the fade. Any exception here
        // is swallowed, so a missing label does not stop the caller.
        UserPrefs.mistakes++;
        PlusXPLbl.enabled = false;
        MinusXPLbl.enabled = true;
        MinusXPLbl.text = msg;
        msgPanel.alpha = 1;
        MoveLabel();
        }
        catch(System.Exception){ }
    }

    public void inc_xp()
    {
        MinusXPLbl.enabled = false;
        PlusXPLbl.enabled = true;
        PlusXPLbl.text = msg;
        msgPanel.GetComponent<UIWidget>().alpha = 1;
        msgPanel.alpha = 1f;
        MoveLabel();
    }

    public void beltError()
    {
        // Each score message is built as text, sign, XP amount and suffix from Constants. It is
        // stored in the shared msg field before ded_xp or inc_xp reads it.
        msg = Constants.msgBeltError + " -" + Constants.beltXP + Constants.xp;
        ded_xp();

    }
    public void beltCor()
    {
        msg = Constants.msgBeltCor + " +" + Constants.beltXP + Constants.xp;
        inc_xp();
    }
    public void indiError()
    {
        // invalidindi is set only by the 3 s indicator checks and is consumed here. Any other call
        // gets the no-indicator message.
        if (invalidindi)
        {
            invalidindi = false;
            msg = Constants.msgIndiError + " -" + Constants.indiXP + Constants.xp;
        }
        else
        {
            msg = Constants.msgnoIndiError + " -" + Constants.indiXP + Constants.xp;
        }
        ded_xp();
    }
    public void indiCor()
    {
        msg = Constants.msgIndiCor + " +" + Constants.indiXP + Constants.xp;
        inc_xp();
    }

	public void CrossingError()
	{
		msg = Constants.msgNoCrossingError + " -" + Constants.nocrossingXP + Constants.xp;
		ded_xp();
	}

	public void signalError()
	{
		msg = Constants.msgSignalError + " -" + Constants.signalXP + Constants.xp;
		ded_xp();
	}

	public void signalCor()
	{
		msg = Constants.msgSignalCor + " +" + Constants.signalXP + Constants.xp;
		inc_xp();
	}
	public void speedError()
	{
		msg = Constants.msgSpeedError + " -" + Constants.speedXP + Constants.xp;
		ded_xp();
	}
    public void collisionError()
    {
        msg = Constants.msgCollision + " -" + Constants.collisionXP + Constants.xp;
        ded_xp();
    }

    public void ChangeVehicle()
    {
        vm.SelectNextVehicle();
    }

    public void changecontrols()
	{
		try
		{
			// Both RCC steering options are cleared first. Tilt mode (1) turns on accelerometer
			// steering and the tilt UI, touch mode (2) shows the touch UI, and any other value
			// leaves the two control roots as they were.
			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
			if (UserPrefs.accelerometerFactor == 1)
			{
				RCC_Settings.Instance.useAccelerometerForSteering = true;
                titlControls.SetActive(true);
                touchControls.SetActive(false);
			}
			else if (UserPrefs.accelerometerFactor == 2)
			{
				touchControls.SetActive(true);
                titlControls.SetActive(false);
			}
		}catch(System.Exception){}
	}

    public void OnParkingComplete()
    {
        // Hands level completion to the car's WheelControllerGenericNew, passing 0.3f.
        target.gameObject.GetComponent<WheelControllerGenericNew>().levelCompleted(0.3f);
    }

    public void SetRespawnButtonState(bool newState)
    {
        respawnBtn.SetActive(newState);
    }


    void DisableSadFace()
    {
        sadFace.SetActive(false);
        isSadFace = false;
    }
	// Update is called once per frame
    void Update()
    {
        // Shows the sad face for 2 s per new hit. While it is up, more hits wait, so three quick
        // hits show it three times, one after another.
        if (UserPrefs.hits > hits && !isSadFace)
        {
            hits++;
            sadFace.SetActive(true);
            isSadFace = true;
            Invoke("DisableSadFace", 2);
                
        }

        if (targetRB)
        {
            // Speed shown is velocity magnitude times 3, truncated to an int; 10 m/s shows as 30.
            UpdateSpeed(targetRB.velocity.magnitude * 3.0f);

            if (isBrakePressed)
            {
                // While braking above sqrMagnitude 5 (about 2.24 m/s), the bar fills at 0.5 per
                // second, so it is full after 2 s of hard braking. Slowing below that speed or
                // releasing the brake empties it.
                if (targetRB.velocity.sqrMagnitude > 5.0f)
                {
                    brakesBarFillAmount += Time.deltaTime * 0.5f;
                }
                else
                {
                    brakesBarFillAmount = 0.0f;
                }

                if (brakesBarFillAmount > 0.99f)
                {
                    brakesBarFillAmount = 1.0f;

                    if (!isSadFace)
                    {
                        sadFace.SetActive(true);
                        isSadFace = true;
                        Invoke("DisableSadFace", 2);
                    }
                }
            }
            else
            {
                brakesBarFillAmount = 0.0f;
            }

            brakesBar.fillAmount = brakesBarFillAmount;
            // Colour goes from green at 0 to red at 1; at 0.5 it is half of each.
            brakesBar.color = (1 - brakesBarFillAmount) * Color.green + brakesBarFillAmount * Color.red;
        }
        else
        {
            // The Rigidbody is fetched lazily on the first frame it is missing, so the bar starts
            // empty.
            targetRB = target.GetComponent<Rigidbody>();
            brakesBarFillAmount = 0.0f;
        }

        // For unit vectors, |v - forward| is below 1.8 when the angle between motion and nose is
        // under about 128°, and above 1.0 when it is over 60°. In reverse with gas on while still
        // rolling nose-first, or in forward while moving more than 60° off the nose, full brake is
        // applied first. Motion under 0.5 m/s is ignored.
        if ((target.GetComponent<Rigidbody>().velocity.normalized - target.transform.forward).magnitude < 1.80f && isReverse && target.gasInput >= 0.5f
            && target.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f)
        {
            target.brakeInput = 1;
        }
        else if ((target.GetComponent<Rigidbody>().velocity.normalized - target.transform.forward).magnitude > 1.0f && !isReverse && target.gasInput >= 0.5f
            && target.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f)
        {
            target.brakeInput = 1;
        }
        else
        {
            // Otherwise the brake is released, unless the on-screen brake button is held
            // (isBraking).
            if (!isBraking)
                target.brakeInput = 0;
        }

        if (UserPrefs.accelerometerFactor == 1)
        {
            // In tilt mode, steering is also written to the car directly every frame as tilt x
            // times the RCC gyro sensitivity.
            target.steerInput = Input.acceleration.x * RCC_Settings.instance.gyroSensitivity;
        }
    }

    public void UpdateGearAndRPM(int newGearVal, int newRPMValue)
    {
        // Gear -1 shows as "R" and gear 0 as "N"; other gears show as their number.
        gearLabel.text = newGearVal.ToString();
        if (gearLabel.text.Equals("-1"))
        {
            gearLabel.text = "R";
        }
        else if (gearLabel.text.Equals("0"))
        {
            gearLabel.text = "N";
        }
        rpmLabel.text = newRPMValue.ToString();
    }

    void UpdateSpeed(float newValue)
    {
        speed.UpdateSpeed((int)newValue);
    }
    public void ShowPopupParkStraight()
    {
        // Shows the park-straight popup for 1 s. Calls while it is up are ignored, so it cannot be
        // stacked or extended.
        if (!isParkStraightEnabled)
        {
            isParkStraightEnabled = true;
            parkStraightPopUp.enabled = isParkStraightEnabled;
            Invoke("DisableParkStraight", 1f);
        }
    }

    void DisableParkStraight()
    {
        isParkStraightEnabled = false;
        parkStraightPopUp.enabled = isParkStraightEnabled;
    }

    public void setFuelTime()
    {
        // Both fuel setters make the car physics-driven again before restarting the fuel timer.
        target.GetComponent<Rigidbody>().isKinematic = false;
        fuelTime.timePassed = 0.0f;
        fuelTime.enabled = true;
    }

    public void SetHalfFuelTime()
    {
        target.GetComponent<Rigidbody>().isKinematic = false;
        // Starts the timer already halfway through; for a 120 s level allowance, timePassed begins
        // at 60.
        fuelTime.timePassed = 0.50f * CityBusLevelManager.instance.currentLevel.totalTimeAllowed;
        fuelTime.enabled = true;
    }

    public void SetForwardButtonState(bool newState)
    {
        forwardButton.SetActive(newState);
    }

    public void OnClickForwardButton()
    {
        // Runs the game at 2.2 times normal speed, and the button hides itself.
        Time.timeScale = 2.2f;
        SetForwardButtonState(false);
    }


    public void ResetIndicators()
    {
    }

    public void increaseHeight()
    {
        // Height moves in 0.05 steps, and the label shows the new value.
        cameraController.smoothFollow.height += 0.05f;
        h.text = "" + cameraController.smoothFollow.height;
    }
    public void decreaseHeight()
    {
        // Floor guard is on height. The ratio decrease below checks height too, not its own value.
        if (cameraController.smoothFollow.height > 1.0f)
        {
            cameraController.smoothFollow.height -= 0.05f;
            h.text = "" + cameraController.smoothFollow.height;
        }
    }

    public void increaseDistance()
    {
        cameraController.smoothFollow.distance += 1;
        d.text = "" + cameraController.smoothFollow.distance;
    }
    public void decreaseDistance()
    {
        // Distance moves in whole units. From 2 it can go down to 1, then further presses do
        // nothing.
        if (cameraController.smoothFollow.distance > 1.0f)
        {
            cameraController.smoothFollow.distance -= 1;
            d.text = "" + cameraController.smoothFollow.distance;
        }
    }

    public void increaseRatio()
    {
        cameraController.smoothFollow.viewHeightRatio += 0.05f;
        r.text = "" + cameraController.smoothFollow.viewHeightRatio;
    }
    public void decreaseRatio()
    {
        if (cameraController.smoothFollow.height > 1.0f)
        {
            cameraController.smoothFollow.viewHeightRatio -= 0.05f;
            r.text = "" + cameraController.smoothFollow.viewHeightRatio;
        }
    }

    public void onClickAccelerateButton()
    {
        // These button handlers write gas, steer and brake straight into the car controller,
        // besides setting the static flags that FixedUpdate reads.
        target.gasInput = 1;
        isAccel = true;
    }

    public void onClickLeftButon()
    {
        isLeft = true;
        target.steerInput = -1f;
    }
    public void onClickRightButton()
    {
        isRight = true;
        target.steerInput = 1;
    }

    public void onReleaseAccelerateButton()
    {
        target.gasInput = 0;
        isAccel = false;
    }

    public void onReleaseLeftButton()
    {
        isLeft = false;
        target.steerInput = 0;
    }

    public void onReleaseRightButton()
    {
        isRight = false;
        target.steerInput = 0;
    }
    public void onClickBreakButton()
    {
        isBrakePressed = true;
        // isBraking keeps Update from clearing brakeInput while this button is held.
        target.brakeInput = 1;
        isBraking = true;
    }
    public void onReleaseBreakButton()
    {
        isBrakePressed = false;
        target.brakeInput = 0;
        isBraking = false;
    }

    public void scaleRespawnButton()
    {
        // The respawn button pulses for 3 s, then stopRespawnButtonScale turns the tween off and
        // resets its scale to 1.
        if (respawnBtn.GetComponent<TweenScale>())
        {
            respawnBtn.GetComponent<TweenScale>().enabled = true;
        }
        Invoke("stopRespawnButtonScale", 3.0f);
    }

    public void stopRespawnButtonScale()
    {
        if (respawnBtn.GetComponent<TweenScale>())
        {
            respawnBtn.GetComponent<TweenScale>().enabled = false;
        }
        respawnBtn.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnClickChangeCameraAngle()
    {
        cameraAngle++;
        // Wraps 1 to 5 with 6 % 5 = 1. Starting from 1, the first press sends 2 and the fifth
        // press sends 1.
        if (cameraAngle > 5)
        {
            cameraAngle = cameraAngle % 5;
        }
        rccCamera.ChangeCameraAngles(cameraAngle);
    }
}
