/*
 * Sets up and runs a single-player lap race against AI cars. Start collects the spawn points and
 * calls InitScene, which places the player in the last slot and AI cars in the rest, paints them
 * and freezes all driving. StartCountDown, usually called from the UI, leads through the CountDown
 * coroutine to StartRace, which re-enables every car's AI controller and the player's input.
 * Update then drives the speed readout, race timer and leaderboard until the player's lap count
 * reaches laps, when StopGame shows the win or lose panel. Pause toggles time scale and audio
 * independently of the race state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OG;
using UnityEngine.UI;
using EVP;

public class GameController : MonoBehaviour
{
    protected Leaderboard leaderboard;
    private Leaderboard.PositionHolder playerPosition;
    private GuiController3 guiController;

    /// <summary>
    /// Filled from the children of spawnPointContainer in Start, in hierarchy order; its length
    /// sets how many cars race.
    /// </summary>
    protected Transform[] spawnPoints = new Transform[0];

    protected GameObject[] allCars;

    /// <summary>
    /// Index into spawnPoints where the player's car goes; every other index gets an AI car.
    /// </summary>
    protected int startPosition;

    [HideInInspector]
    public GameObject[] carsInLevel = new GameObject[0];

    [Space]
    public OGScene parentScene = OGScene.LEVEL_1;
    public OGScene selfScene = OGScene.GARAGE;
    public LightType mapLightType;

    /// <summary>
    /// Copied into each AI car's controller in SpawnAI; the player's car does not receive it.
    /// </summary>
    [Range(0, 1)]
    public float accelerationMod = 1;
    [Range(0, 1)]
    public float brakeMod = 1;

    /// <summary>
    /// Counts down from countDownSeconds; CountDown shows it, then decrements it once per second.
    /// </summary>
    protected int countDownTimer;
    [Space]
    public int countDownSeconds = 5;
    public int laps = 1;
    public string goText = "GO!";

    [Space]
    public Transform spawnPointContainer;

    protected GameObject playerCar;

    protected VehicleController vehicleController;
    /// <summary>
    /// The player car's AI controller, not an opponent's; its lap counter decides when the race
    /// ends and when finishPlane shows.
    /// </summary>
    protected EVPSmartAICarController smartAIController;
    protected MonoBehaviour mobileInput;
    public VehicleCameraController cameraController;

    private bool isPaused = false;

    [Space]
    public Text speedText;

    [Header("AI")]
    public AIRandomType randomType;

    [Header("Game")]
    public GameObject finishPlane;

    [Space]
    public bool enableLights = false;

    [Header("UI")]
    public Text countDownText;

    [Space]
    public Text raceTimerText;
    private float raceTimer;

    [Space]
    public GameObject commonUI;
    public GameObject gameUI;
    public GameObject finishedUI;
    
    [Space]
    public GameObject winUI;
    public GameObject looseUI;

    private GameState gameState;

    void Start()
    {
        // Resets the time scale so that a scene reloaded while Pause had set it to 0 still runs.
        Time.timeScale = 1;

        spawnPoints = new Transform[spawnPointContainer.childCount];

        for (int i = 0; i < spawnPointContainer.childCount; ++i)
        {
            spawnPoints[i] = spawnPointContainer.GetChild(i);
        }

        leaderboard = GetComponent<Leaderboard>();
        guiController = GetComponent<GuiController3>();

        allCars = OGResources.Cars.GetAll();

        InitScene();
    }

    private void InitScene()
    {
        carsInLevel = new GameObject[spawnPoints.Length];

        // Must run before CreateCars, which reads startPosition to decide which slot holds the
        // player.
        ReadPlayerConfig();
        CreateCars();

        leaderboard.SetCars(carsInLevel);

        commonUI.SetActive(true);
        gameUI.SetActive(true);
        finishedUI.SetActive(false);

        countDownText.enabled = false;
        countDownTimer = countDownSeconds;

        // Needs playerCar, so it can only run after CreateCars.
        playerPosition = playerCar.GetComponent<Leaderboard.PositionHolder>();

        // SpawnPlayer enabled the input; it is switched off here until StartRace so the player
        // can't move during the countdown.
        mobileInput.enabled = false;

        ReflectionManager reflectionManager = GetComponent<ReflectionManager>();
        foreach(GameObject _car in carsInLevel)
        {
            _car.GetComponent<EVPSmartAICarController>().enabled = false;
            reflectionManager.ApplyReflection(_car);
        }
    }

    private void ReadPlayerConfig()
    {
        // The player always starts from the last spawn point, e.g. with 6 points the player is at
        // index 5 and AI cars take 0 to 4.
        startPosition = spawnPoints.Length - 1;
    }

    private void CreateCars()
    {
        for(int i = 0; i < spawnPoints.Length; i++)
        {
            if (i != startPosition)
            {
                GameObject _car = SpawnAI(spawnPoints[i]);

                AvailableColors _availableColors = _car.GetComponent<AvailableColors>();
                int _randomColor = Random.Range(0, _availableColors.colors.Length);
                print(_randomColor);
                AvailableColors.ColorState _color = _availableColors.colors[_randomColor];
                PaintCar(_car, _color);

                carsInLevel[i] = _car;
            }
            else
            {
                playerCar = SpawnPlayer(spawnPoints[i]);

                AvailableColors _availableColors = playerCar.GetComponent<AvailableColors>();

                // An index below zero, past the end of the colour list or pointing at an
                // unavailable colour is replaced by colour 0 before it is read back for painting.
                if (PlayerInfo.CurrentCarColorIndex < 0 || 
                    PlayerInfo.CurrentCarColorIndex >= _availableColors.colors.Length ||
                    !_availableColors.colors[PlayerInfo.CurrentCarColorIndex].IsAvailable()) {

                    PlayerInfo.SetCarColorIndex(PlayerInfo.CurrentCarIndex, 0);
                }

                PaintCar(playerCar, _availableColors.colors[PlayerInfo.CurrentCarColorIndex]);
            
                carsInLevel[i] = playerCar;
            }
        }
    }

    private GameObject SpawnPlayer(Transform position)
    {
        GameObject _player = allCars[PlayerInfo.CurrentCarIndex];
        // Uses spawnPoints[startPosition] directly rather than the position argument; CreateCars
        // passes the same spawn point, so the result is the same.
        GameObject _instance = Instantiate(_player, spawnPoints[startPosition].position, spawnPoints[startPosition].rotation);
        vehicleController = _instance.GetComponent<VehicleController>();
        mobileInput = _instance.GetComponent<VehicleStandardInput>();

        _instance.GetComponent<Gasoline>().enabled = false;

        cameraController.target = _instance.transform;

        mobileInput.enabled = true;
        smartAIController = _instance.GetComponent<EVPSmartAICarController>();

        if(smartAIController)
        {
            smartAIController.enabled = true;
            // Marks this controller as user-driven; StopGame clears the flag when the race ends.
            smartAIController.controlledByUser = true;
        }

        CarBehaviour _carBehaviour = _instance.GetComponent<CarBehaviour>();
        if(enableLights)
        {
            _carBehaviour.FrontLight();
        }

        return _instance;
    }

    private GameObject SpawnAI(Transform position)
    {
        GameObject _car = null;
        GameObject[] _cars = OGResources.Cars.GetAll();
        int _selectedCar = PlayerInfo.CurrentCarIndex;

        // ALL_CARS may pick the player's model, EXCLUDE_PLAYER_CAR redraws until the index differs
        // from the player's car, and ONLY_PLAYER_CAR always uses the player's model.
        switch(randomType)
        {
            case AIRandomType.ALL_CARS:

                _car = _cars[Random.Range(0, _cars.Length)];

                break;

            case AIRandomType.EXCLUDE_PLAYER_CAR:

                while (true)
                {
                    int _random = Random.Range(0, _cars.Length);

                    if(_random != _selectedCar)
                    {
                        _car = _cars[_random];
                        break;
                    }
                }

                break;

            case AIRandomType.ONLY_PLAYER_CAR:

                _car = _cars[_selectedCar];

                break;
        }
        
        GameObject _instance = Instantiate(_car, position.position, position.rotation);
        _instance.GetComponent<Gasoline>().enabled = false;

        // Removes the keyboard/touch input component so the AI car ignores player input.
        Destroy(_instance.GetComponent<VehicleStandardInput>());

        EVPSmartAICarController _ai = _instance.GetComponent<EVPSmartAICarController>();
        if (_ai)
        {
            _ai.enabled = true;
            _ai.controlledByUser = false;
            _ai.accelerationMod = accelerationMod;
            _ai.brakeMod = brakeMod;
        }

        CarBehaviour _carBehaviour = _instance.GetComponent<CarBehaviour>();
        if(enableLights)
        {
            _carBehaviour.FrontLight();
        }

        return _instance;
    }

    private void PaintCar(GameObject car, AvailableColors.ColorState color)
    {
        car.GetComponent<CarPainter>().SetColor(color);
    }

    public void OnRestartButtonClick()
    {
        SceneLoader.LoadScene(selfScene, true, true);
    }

    public void OnGarageButtonClick()
    {
        Time.timeScale = 1;
        SceneLoader.LoadScene(OGScene.GARAGE, true, true);
    }

    public void OnExitButtonClick()
    {
        SceneLoader.LoadScene(parentScene, true, true);
    }
    
    void Update()
    {
        if(speedText)
        {
            // Treats speed as metres per second; the 3.6 factor turns e.g. 10 m/s into "36.0
            // km/h".
            speedText.text = string.Format("{0:0.0} km/h", vehicleController.speed * 3.6f);
        }

        // The FINISHED check makes StopGame run only once, even though the lap condition stays
        // true afterwards.
        if (smartAIController && smartAIController.lap >= laps && gameState != GameState.FINISHED)
        {
            StopGame();
        }
        else if (gameState == GameState.STARTED)
        {
            leaderboard.UpdateUI(playerCar);
            raceTimer += Time.deltaTime;
            // Minutes, then seconds with three decimals, e.g. 75.5 s gives Floor(1.258) = 1 and
            // 75.5 % 60 = 15.5, shown as "01:15.500".
            raceTimerText.text = string.Format("{0:00}:{1:0.000}", Mathf.Floor(raceTimer / 60), raceTimer % 60);
        }
        else if(gameState == GameState.IDLE)
        {
            raceTimerText.text = string.Empty;   
        }

        if(finishPlane)
        {
            // Shown only during the last lap, e.g. with laps = 3 only while lap equals 2.
            finishPlane.SetActive(smartAIController.lap == (laps - 1));
        }
    }

    public void StartCountDown()
    {
        gameState = GameState.COUNTDOWN;
        countDownText.enabled = true;
        StartCoroutine(CountDown());
    }

    private void StartRace()
    {
        gameState = GameState.STARTED;
        foreach(GameObject _car in carsInLevel)
        {
            _car.GetComponent<EVPSmartAICarController>().enabled = true;
        }
        mobileInput.enabled = true;
        raceTimer = 0;
    }

    private void StopGame()
    {
        if(AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MissionEnd);
        }

        gameState = GameState.FINISHED;
        commonUI.SetActive(false);
        gameUI.SetActive(false);
        finishedUI.SetActive(true);

        // Position 1 shows the win panel and any later position shows the lose panel; position 0
        // or less would show neither.
        winUI.SetActive(playerPosition.Position == 1);
        looseUI.SetActive(playerPosition.Position > 1);

        mobileInput.enabled = false;
        smartAIController.controlledByUser = false;
    }

    private void OnCountDownFinished()
    {
        StartRace();
        countDownText.text = goText;
        StartCoroutine(HideCountDown());
    }

    public void Pause()
    {
        // Each call flips the state, so the same button both pauses and resumes.
        isPaused = !isPaused;
        gameUI.SetActive(!isPaused);
        guiController.Pause(isPaused);
        Time.timeScale = isPaused ? 0 : 1;
        AudioListener.pause = isPaused;
    }

    private IEnumerator CountDown()
    {
        // With countDownSeconds = 5 this shows 5, 4, 3, 2, 1 one second apart; after "1" the
        // counter reaches 0 and the race starts.
        countDownText.text = countDownTimer.ToString();

        yield return new WaitForSeconds(1);

        countDownTimer--;

        if (countDownTimer <= 0)
        {
            OnCountDownFinished();
        }
        else
        {
            // Each step starts a new coroutine instead of looping, so exactly one countdown step
            // is pending at a time.
            StartCoroutine(CountDown());
        }
    }

    private IEnumerator HideCountDown()
    {
        // Leaves goText on screen for one second after the race starts.
        yield return new WaitForSeconds(1);

        countDownText.text = string.Empty;
    }
}
