/*
 * Runs one driving session in one of three modes: fuel-limited distance, timed item collection, or
 * checkpoint racing. It exposes itself through a static Instance. Open picks the interior view and
 * vehicle for an index, sets up the chosen mode and unfreezes time; in 2D mode Engine must then
 * start the session, while in 3D mode it starts at once. Update waits out the engine-sound delay
 * and runs the countdown. Only once timerCountdown reaches zero does it advance the mode's timer,
 * distance or fuel and push speed, gear and score to the UI. Public methods raise the item count,
 * add fuel and advance checkpoints, and GameOver freezes time and records the result.
 */
using UnityEngine;
using EVP;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Cameras;
using System.Collections.Generic;

public class VRGame : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; if several VRGame objects exist, the last one to wake is the one reached
    /// through it.
    /// </summary>
    public static VRGame Instance;
    private GameUIController GameUI; 

    [Header("Game Starded?")]
    public bool isStart;

    [Header("Game Mods")]
    public bool is2dMode;
    public bool isOneCarController;
    public GameType gameType;

    [Header("Game Distance")]
    public GameObject distanceContainer;
    /// <summary>
    /// Distance covered in the latest frame. UpdateDistance writes it and UpdateFuelValue reads it
    /// in the same frame, so fuel burn follows the distance just driven and depends on that call
    /// order.
    /// </summary>
    float distance;
    public float currentDistance;

    [Header("Game Collected Item")]
    public GameObject collectedItemContainer;
    public int countPickUpItems;

    [Header("Game Checkpoint")]
    public GameObject checkpointContainer;
    public GameObject[] checkpoints;
    public GameObject nextCheckpoint;
    public int nextCheckpointIndex;
    public Transform ArrowPointer;
    public UILabel distanceLabel;
    public UILabel timerIncreaseLabel;
    public float distanceToNextChepoint;

    [Header("3D Location")]
    public GameObject scene3D;

    [Header("Player")]
    public VehicleController carController;
    public GameObject[] carModels;
    public GameObject car;
    public GameObject[] viewsCarInside;
    public GameObject carInside;
    public GameObject[] bodies;
    public GameObject vehicleCamera;
    public GameObject insideCamera;
    public GameObject resetButton;
    public bool isInside;

    [Header("Car Dashboard")]
    public float carSpeed;
    public int carGear;

    [Header ("Settings for 2dMode")]
    float delayStart;
    public GameObject carDummy;
    public UI2DSprite keySprite;
    public Sprite leverOff;
    public Sprite leverOn;

    [Header("Settings for Fuel")]
    public UISlider fuelSlider;
    [Range(0.0f, 1.0f)]
    public float fuelValue;
    public float factorFuelDecrease;
    public float jerrycanValue;
    public float jerrycanValueRandom;
    /// <summary>
    /// Inset applied at both ends of the fuel slider; with 0.1 a full tank shows 0.9 and an empty
    /// one shows 0.1.
    /// </summary>
    public float helpFactorFuelSlider;

    [Header("Timer")]
    public bool isIncraseTimer;
    public UILabel timerDecreaseLabel;
    public float timeToGameOver;
    /// <summary>
    /// Shared by the collected-item and checkpoint modes; in checkpoint mode it is also the score
    /// that gets saved.
    /// </summary>
    float timeInSeconds;
    int seconds, minutes;

    [Header("Countdown")]
    public bool isCountdown;
    /// <summary>
    /// Seconds consumed by Countdown; the gameplay updates in Update run only once this is at or
    /// below zero.
    /// </summary>
    public float timerCountdown;
    public UI2DSprite countdownSprite;
    public TweenScale countdownScale;
    public Sprite[] countdown;
    public AudioClip[] countDownSounds;

    [Header("Game Sounds")]
    public AudioClip pickUpItemSound;
    public AudioClip startEngine;
    public AudioClip cityNoise;

    [Header("Settings for Bots")]
    public bool debugModeWaypoint;
    public GameObject[] botsPrefabs;
    public List<WaypointCircuit> routes = new List<WaypointCircuit>();

    void Awake()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Freezes scaled time so nothing driven by Time.deltaTime moves until Open sets the scale
        // back to 1.
        Time.timeScale = 0;
    }

    // Use this for initialization
    void Start ()
    {
        GameUI = GameUIController.Instance;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (isStart) 
        {
            if (delayStart > 0) 
            {
                // Uses unscaled time so the engine delay still elapses while Time.timeScale is
                // zero.
                delayStart -= Time.unscaledDeltaTime; 

                if (delayStart <= 0) 
                {
                    // In one-car mode the shared dummy car is shown. For LimitedFuel, the
                    // controller disabled in Open is switched back on and the rigidbody is made
                    // non-kinematic so physics can move the car.
                    if (isOneCarController)
                    {
                        if (!carDummy.activeSelf)
                            carDummy.SetActive(true);

                        if (gameType == GameType.LimitedFuel)
                        {
                            carController.enabled = true;
                            carController.GetComponent<Rigidbody>().isKinematic = false;
                        }
                        
                    }
                    else
                    {
                        car.SetActive(true);
                    }

                    if (is2dMode)
                    {
                        Time.timeScale = 1;
                    }
                }
            }
            else 
            {
                // Countdown keeps ticking after the gameplay branch below has started, so its
                // final sprite and the re-enabling of input happen while the game runs.
                if (isCountdown) 
                {
                    Countdown();
                }

                if (timerCountdown <= 0) 
                {
                    if (gameType == GameType.LimitedFuel) 
                    {
                        UpdateDistance();
                        UpdateFuelValue();
                    }
                    else if (gameType == GameType.CollectedItem) 
                    {
                        UpdateTime();
                    }
                    else if (gameType == GameType.Checkpoints) 
                    {
                        if (isOneCarController)
                        {
                            distanceToNextChepoint = Vector3.Distance(carDummy.transform.position, nextCheckpoint.transform.position);
                        }
                        else
                        {
                            distanceToNextChepoint = Vector3.Distance(car.transform.position, nextCheckpoint.transform.position);
                        }

                        UpdateTime();
                        // The custom format rounds to a whole number, so 42.6 is shown as "43 m".
                        distanceLabel.text = distanceToNextChepoint.ToString("0 m");
                    }

                    UpdateUI();
                    UpdateSpeed();
                    UpdateGear();
                }
            }
        }

        // Sits outside the isStart check, so the arrow keeps turning whenever it is active;
        // GameOver hides it.
        if (ArrowPointer.gameObject.activeSelf && gameType == GameType.Checkpoints) 
        {
            ArrowPointer.transform.LookAt(nextCheckpoint.transform.position, Vector3.up);
            // Keeps only the yaw of the LookAt result, so the arrow stays level and just turns
            // toward the checkpoint.
            ArrowPointer.transform.localEulerAngles = new Vector3(0, ArrowPointer.transform.localEulerAngles.y, 0);
        }
	}

    void UpdateTime() 
    {
        if (!isIncraseTimer)
        {
            // At or below zero GameOver runs and clears isStart, so Update stops calling this
            // method.
            if (timeInSeconds > 0)
            {
                timeInSeconds -= Time.deltaTime;
            }
            else 
            {
                GameOver();
            }

            // Splits the total seconds for display; 125.7 gives 2 minutes and 5 seconds, shown as
            // "02:05".
            seconds = (int)(timeInSeconds % 60);
            minutes = (int)(timeInSeconds / 60);
            timerDecreaseLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else
        {
            timeInSeconds += Time.deltaTime;

            seconds = (int)(timeInSeconds % 60);
            minutes = (int)(timeInSeconds / 60);
            timerIncreaseLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }

    /// <summary>
    /// Sends the running score for the current mode to BestScore: items collected, whole metres
    /// driven, or whole seconds on the checkpoint timer.
    /// </summary>
    void UpdateUI()
    {
        if (gameType == GameType.CollectedItem)
        {
            BestScore.Instance.UpdateCurrentScore(countPickUpItems, 0);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            BestScore.Instance.UpdateCurrentScore((int)currentDistance, 0);
        }
        else if (gameType == GameType.Checkpoints)
        {
            BestScore.Instance.UpdateCurrentScore((int)timeInSeconds, 0);
        }
    }

    /// <summary>
    /// Resets the counters for the chosen mode and shows only that mode's HUD container; Open calls
    /// it after the vehicle and camera are set up.
    /// </summary>
    void GameSettingsInitialization()
    {
        if (gameType == GameType.CollectedItem)
        {
            countPickUpItems = 0;
            timeInSeconds = timeToGameOver;

            distanceContainer.SetActive(false);
            collectedItemContainer.SetActive(true);
            checkpointContainer.SetActive(false);
            ArrowPointer.gameObject.SetActive(false);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            currentDistance = 0;

            distanceContainer.SetActive(true);
            collectedItemContainer.SetActive(false);
            checkpointContainer.SetActive(false);
            ArrowPointer.gameObject.SetActive(false);
        }
        else if (gameType == GameType.Checkpoints)
        {
            nextCheckpointIndex = 0;
            // The checkpoint timer starts at zero when counting up and at timeToGameOver when
            // counting down.
            timeInSeconds = isIncraseTimer ? 0 : timeToGameOver;
            // With an empty array, nextCheckpoint keeps whatever value it already had and no
            // target is activated.
            if (checkpoints.Length > 0) 
            {
                nextCheckpoint = checkpoints[nextCheckpointIndex];
                nextCheckpoint.SetActive(true);
            }

            distanceContainer.SetActive(false);
            collectedItemContainer.SetActive(false);
            checkpointContainer.SetActive(true);
            ArrowPointer.gameObject.SetActive(true);
        }

        if (!isCountdown)
        {
            // Without a countdown, zero lets Update enter the gameplay branch on the first frame
            // after the start delay.
            timerCountdown = 0;
        }
    }

    /// <summary>
    /// The index selects the entry in viewsCarInside and, in one-car mode and when within range,
    /// the body in bodies to show.
    /// </summary>
    public void Open(int index) 
    {
        //2d or 3d Controllers
        if (is2dMode) 
        {
            carInside = viewsCarInside[index];
            carInside.SetActive(true);
        }
        else if (!is2dMode) 
        {
            // In 3D mode the session starts here; in 2D mode isStart waits for Engine, which also
            // sets the start delay.
            isStart = true;
        }
        //Camera state
        ChengeCameraState();
        // Two toggles in a row leave isInside at its starting value while setting both cameras and
        // carInside to match it. Starting from false, this ends on the vehicle camera with
        // carInside hidden.
        ChengeCameraState();

        //3D Controllers
        if (isOneCarController)
        {
            carController = carDummy.GetComponent<VehicleController>();

            //3D settings for isCountdown
            if (isCountdown)
            {
                // Driver input stays off during the countdown; Countdown turns it back on when the
                // last sprite appears.
                carController.GetComponent<VehicleStandardInput>().enabled = false;
            }
            //3D settings for LimitedFuel
            if (gameType == GameType.LimitedFuel)
            {
                // The controller stays off until the engine delay ends in Update.
                carController.enabled = false;
            }

            carInside = viewsCarInside[index];
            //Body for current boot
            if (bodies.Length > index) 
            {
                bodies[index].SetActive(true);
            }
            vehicleCamera.GetComponentInParent<AutoCam>().SetTarget(carDummy.transform);
        }
        else if (!isOneCarController) 
        {
            carController = car.GetComponent<VehicleController>();
            vehicleCamera.GetComponentInParent<AutoCam>().SetTarget(car.transform);
        }

        GameSettingsInitialization();
        scene3D.SetActive(true);

        if (cityNoise != null) {
            VRAudioPlayer.Instance.PlayLoopSound(cityNoise);
        }

        // Undoes the freeze that Awake applied.
        Time.timeScale = 1;

        if (TutorialMasterController.Instance) {
            TutorialMasterController.Instance.StartTutorial(0);
        }
    }

    public void Close() 
    {
        scene3D.SetActive(false);
        VRAudioPlayer.Instance.StopLoopSound();
    }

    void UpdateDistance() 
    {
        // The absolute value makes reversing add distance too; at speed 10 and a 0.02 s frame this
        // adds 0.2.
        distance = Mathf.Abs(carController.speed * Time.deltaTime);
        currentDistance += distance;
        GameUI.UpdateDistanceLabel((int)currentDistance);
    }

    void UpdateSpeed() 
    {
        carSpeed = carController.speed;
        GameUI.UpdateSpeedometer(carSpeed);
    }

    void UpdateGear() 
    {
        carGear = carController.GetComponent<VehicleAudio>().simulatedGear;
        GameUI.UpdateGearLabel(carGear, carSpeed);
    }

    void Countdown() 
    {
        // The decrement stops once the value passes -1, which leaves it in the final branch that
        // keeps the sprite hidden on later frames.
        if (timerCountdown > -1)
        {
            timerCountdown -= Time.deltaTime;

            if (!countdownSprite.gameObject.activeSelf)
            {
                countdownSprite.gameObject.SetActive(true);
            }
        }

        // Above 3 seconds only the sprite object is active; no image, sound or tween is triggered
        // yet.
        if (timerCountdown >= 3)
        {
        }
        else if (timerCountdown >= 2)
        {
            // Comparing against the current sprite makes each phase's sound and tween fire once,
            // on the first frame of that phase.
            if (countdownSprite.sprite2D != countdown[0]) 
            {
                countdownSprite.sprite2D = countdown[0];
				VRAudioPlayer.Instance.PlaySound(countDownSounds[1]);
                countdownScale.PlayForward();
            }
        }
        else if (timerCountdown >= 1)
        {
			if (countdownSprite.sprite2D != countdown[1]) 
            {
				countdownSprite.sprite2D = countdown[1];
				VRAudioPlayer.Instance.PlaySound(countDownSounds[1]);
				countdownScale.ResetToBeginning();
				countdownScale.PlayForward();
			}
        }
        else if (timerCountdown >= 0)
        {
			if (countdownSprite.sprite2D != countdown[2]) 
            {
				countdownSprite.sprite2D = countdown[2];
				VRAudioPlayer.Instance.PlaySound(countDownSounds[1]);
				countdownScale.ResetToBeginning();
                countdownScale.PlayForward();
            }
        }
        else if (timerCountdown >= -0.9f)
        {
			// Final phase, from 0 down to -0.9 seconds: a different sound plays and driver input
			// and the reset button are enabled.
			if (countdownSprite.sprite2D != countdown[3]) 
            {
				countdownSprite.sprite2D = countdown[3];
				VRAudioPlayer.Instance.PlaySound(countDownSounds[0]);
				countdownScale.ResetToBeginning();
				countdownScale.PlayForward();
                carController.GetComponent<VehicleStandardInput>().enabled = true;
                resetButton.SetActive(true);
            }
        }
        else
        {
            countdownSprite.gameObject.SetActive(false);
        }
  }

    /// <summary>
    /// Ignores any checkpoint other than the current target. Each correct one awards 100 currency,
    /// hides itself and activates the next, and the last one calls GameOver. With three checkpoints
    /// the index goes 0, 1, 2, and reaching index 2 ends the game.
    /// </summary>
    public void NextCheckpoint(GameObject currentCheckpoint) 
    {
        if (currentCheckpoint == nextCheckpoint)
        {
            RewardedVideoController.Instance.AddCurrency(100);

            //Is not the last checkpoint
            if (nextCheckpointIndex < checkpoints.Length - 1)
            {
                nextCheckpointIndex++;

                nextCheckpoint = checkpoints[nextCheckpointIndex];

                currentCheckpoint.SetActive(false);
                nextCheckpoint.SetActive(true);
            }
            else if (nextCheckpointIndex == checkpoints.Length - 1)
            {
                GameOver();
            }
        }
    }

    public void Engine() 
    {
        // Later calls do nothing once started; in 3D mode Open has already set isStart, so this
        // branch is skipped.
        if (!isStart) 
        {
            isStart = true;

            VRAudioPlayer.Instance.PlaySound(startEngine);
            delayStart = startEngine.length;

            if (leverOn != null) {
                keySprite.sprite2D = leverOn;
            }
        }
    }

    public void ResetCar()
    {
        carController.ResetVehicle();
    }

    public void ChengeCameraState() 
    {
        if (!isInside)
        {
            vehicleCamera.SetActive(false);
            insideCamera.SetActive(true);

            carInside.SetActive(true);

            isInside = true;
        }
       else
        {
            vehicleCamera.SetActive(true);
            insideCamera.SetActive(false);

            carInside.SetActive(false);

            isInside = false;
        }
    }

    public void SetLeverSprite(UI2DSprite newSprite) 
    {
        keySprite = newSprite;
    }

    void UpdateFuelValue()
    {
        // Above 1 the value is clamped and no fuel is used this frame.
        if (fuelValue > 1)
        {
            fuelValue = 1;
        }
        else if (fuelValue <= 1 && fuelValue >= 0)
        {
            // With factor 1 and 0.2 driven this frame, fuel drops by 0.002. It may dip just below
            // zero here, and the next frame's check then calls GameOver.
            fuelValue -= distance * factorFuelDecrease * 0.01f;
            fuelSlider.value = fuelValue * (1.0f - helpFactorFuelSlider * 2) + helpFactorFuelSlider;
        }
        else if (fuelValue < 0)
        {
            GameOver();
        }
    }

    public void IncraseFuelValue()
    {
        // With jerrycanValue 0.3 and jerrycanValueRandom 0.05 this adds between 0.25 and 0.35; a
        // total above 1 is clamped on the next fuel update.
        fuelValue += jerrycanValue + UnityEngine.Random.Range(-jerrycanValueRandom, jerrycanValueRandom);
    }

    public void IncraseCountPickUpItems() 
    {
        countPickUpItems++;
    }

    public void GameOver() 
    {
        // Clearing isStart stops Update's game logic, and the zero time scale set below also halts
        // everything driven by deltaTime.
        isStart = false;

        if (carDummy) 
        {
            carDummy.SetActive(false);
        }

        if (car) 
        {
            car.SetActive(false);
        }

        SaveRecordsByTypeGame();
        AddCurrencyByType();
        VRSelect.Instance.ShowEndGame();

        ArrowPointer.gameObject.SetActive(false);
        Time.timeScale = 0;

    }

    public void SaveRecordsByTypeGame()
    {
       if (gameType == GameType.CollectedItem)
       {
           BestScore.Instance.SaveRecords(countPickUpItems);
       }
       else if (gameType == GameType.LimitedFuel)
       {
           BestScore.Instance.SaveRecords((int)currentDistance);
       }
       else if (gameType == GameType.Checkpoints)
       {
           BestScore.Instance.SaveRecords((int)timeInSeconds);
       }
    }

    /// <summary>
    /// Checkpoint mode adds nothing here; it earns currency per checkpoint in NextCheckpoint.
    /// </summary>
    public void AddCurrencyByType()
    {
        if (gameType == GameType.CollectedItem)
        {
            RewardedVideoController.Instance.AddCurrency(countPickUpItems);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            RewardedVideoController.Instance.AddCurrency((int)currentDistance);
        }
    }

    public GameObject GetRandomBotPrefab() 
    {
        // Integer Random.Range excludes the upper bound, so any index it returns is valid; the
        // array must not be empty.
        return botsPrefabs[UnityEngine.Random.Range(0, botsPrefabs.Length)];
    }
}
