/*
 * Runs a free-ride scene either alone or as a networked room. IsMultiplayer reads the game type
 * handed over through SceneTransaction. Single player spawns the car at once, at a position left
 * by OnRaceStartButtonClick or at spawnPoint. Multiplayer connects first: matchmaker events show
 * the nickname form, OnNicknameEntered joins a room, and ROOM_JOINED spawns the car at a free
 * multiplayer spawn point. InitializePlayer configures the spawned car and hooks missions and race
 * zones to it. Its car, carBehaviour and guiCtrl fields are then used by the UI button handlers,
 * so those handlers depend on a car having been spawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using OG;
using EVP;

public class GameController3 : PhotonMatchmakerBehaviour
{
    /// <summary>
    /// Keys under which OnRaceStartButtonClick stores a spawn pose and Start pops it in single
    /// player.
    /// </summary>
    private const string SPAWN_POSITION_TAG = "spawn_pos";
    private const string SPAWN_ROTATION_TAG = "spawn_rotation";

    [Space]
    public Transform spawnPoint;
    public RaceInfo[] raceInfo = new RaceInfo[0];
    private GuiController3 guiCtrl;
    private VehicleController vehicleController;
    private CarBehaviour carBehaviour;
    [Space]
    public VehicleCameraController cameraController;
    [Space]
    public LightType mapLightType;
    private float lastResetTime;
    /// <summary>
    /// Minimum real-time gap between two OnBtnResetCar resets.
    /// </summary>
    public float resetCarDelaySeconds = 2.0f;

    public bool enableGasoline;

    [Space]
    public bool dynamicMass;
    /// <summary>
    /// Applied to the car's Rigidbody only when dynamicMass is set.
    /// </summary>
    public float massValue = 1500f;

    private bool isPause;

    public bool IsMultiplayer
    {
        get
        {
            // Read fresh on each access; when the transaction holds no "game_type" entry,
            // defaultGameType decides.
            return SceneTransaction.Instance.Get<GameType>("game_type", defaultGameType) == GameType.MULTIPLAYER_FREE_RIDE;
        }
    }

    [Header("Multiplayer")]
    public GameType defaultGameType;
    [Space]
    public Transform multiplayerSpawnPoints;
    [Space]
    public GameObject singlePlayerContent;
    [Space]
    public GameObject multiplayerCanvas;
    public GameObject commonCanvas;
    [Space]
    public GameObject nicknameUI;
    public GameObject preloader;
    public InputField nicknameField;
    [Space]
    public byte freeRidePlayers = 10;

    private Transform car;

    void Start()
    {
        Time.timeScale = 1;
        bool _isMultiplayer = IsMultiplayer;

        if(nicknameField)
        {
            nicknameField.text = PlayerInfo.Nickname;
        }

        if(_isMultiplayer)
        {
            Connect();
        }
        else
        {
            // Pop removes the stored pose, so it is used once; a later reload without a new Put
            // falls back to spawnPoint.
            Vector3 _position = SceneTransaction.Instance.Pop(SPAWN_POSITION_TAG, spawnPoint.position);
            Quaternion _rotation = SceneTransaction.Instance.Pop(SPAWN_ROTATION_TAG, spawnPoint.rotation);
            InitializePlayer(_position, _rotation);
        }

        if(singlePlayerContent)
        {
            singlePlayerContent.SetActive(!_isMultiplayer);
        }

        if(multiplayerCanvas)
        {
            multiplayerCanvas.SetActive(_isMultiplayer);
        }

        if(commonCanvas)
        {
            commonCanvas.SetActive(!_isMultiplayer);
        }

        // In multiplayer the preloader stays up until a CONNECTED or failure event swaps it for
        // the nickname form.
        preloader.SetActive(_isMultiplayer);
        nicknameUI.SetActive(false);
    }

    public void OnNicknameEntered()
    {
        PlayerInfo.Nickname = nicknameField.text;

        // Copies the local profile into the networked player holder and saves it before joining,
        // so the room sees the chosen car, colour and number.
        PhotonPlayerHolder _playerHolder = PhotonMatchmaker.Player;
        _playerHolder.Nickname = PlayerInfo.Nickname;
        _playerHolder.Car = PlayerInfo.CurrentCarIndex;
        _playerHolder.CarColor = PlayerInfo.CurrentCarColorIndex;
        _playerHolder.CarNumber = PlayerInfo.CurrentCarNumber;
        _playerHolder.Save();

        // The active scene's name is passed with the join request, together with the room size.
        JoinRace(RoomType.FREE_RIDE, SceneManager.GetActiveScene().name, freeRidePlayers);
        preloader.SetActive(true);
    }

    protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
    {
        // The base handler runs first, before the UI reacts to the event.
        base.OnMatchmakerEvent(e, arg);

        switch(e)
        {
            case MatchmakerEventType.ROOM_JOINED:

                multiplayerCanvas.SetActive(false);
                commonCanvas.SetActive(true);

                InitializePhotonPlayer();

                break;
            case MatchmakerEventType.SWITCH_ROOM_STARTED:

                multiplayerCanvas.SetActive(true);
                commonCanvas.SetActive(false);

                preloader.SetActive(true);
                nicknameUI.SetActive(false);

                break;
            case MatchmakerEventType.FAIL_TO_JOIN_ROOM:
            case MatchmakerEventType.FAIL_TO_CREATE_ROOM:
            // Connection and both join/create failures return the player to the nickname form, so
            // they can retry by submitting again.
            case MatchmakerEventType.CONNECTED:

                preloader.SetActive(false);
                nicknameUI.SetActive(true);

                break;

            case MatchmakerEventType.DISCONNECTED:

                SceneLoader.LoadScene(OGScene.GARAGE, true, true);

                break;
        }
    }

    private void InitializePhotonPlayer()
    {
        Transform _position = null;
        
        do
        {
            // Picks random children until one whose SpawnPointController is not occupied.
            _position = multiplayerSpawnPoints.GetChild(Random.Range(0, multiplayerSpawnPoints.childCount));
        } while (_position.GetComponent<SpawnPointController>().IsOccupied);
        
        InitializePlayer(_position.position, _position.rotation, true);
    }

    private void InitializePlayer(Vector3 position, Quaternion rotation, bool isMultiplayer = false)
    {
        Debug.Log("Initialize player");

        if(commonCanvas)
        {
            commonCanvas.SetActive(true);
        }

        GameObject _instance = null;

        if(isMultiplayer)
        {
            // Network spawning loads the prefab by name from a "Cars/" resource path, so the
            // prefab name must match that folder's contents.
            _instance = PhotonNetwork.Instantiate("Cars/" + OGResources.Cars.GetAll()[PlayerInfo.CurrentCarIndex].name, position, rotation, 0);
        }
        else
        {
            _instance = Instantiate(OGResources.Cars.GetAll()[PlayerInfo.CurrentCarIndex], position, rotation);
        }

        AvailableColors _availableColors = _instance.GetComponent<AvailableColors>();

        // Same colour fallback as single player: an invalid or unavailable choice becomes colour
        // 0.
        if(PlayerInfo.CurrentCarColorIndex < 0 || 
            PlayerInfo.CurrentCarColorIndex >= _availableColors.colors.Length ||
            !_availableColors.colors[PlayerInfo.CurrentCarColorIndex].IsAvailable()) {

            PlayerInfo.SetCarColorIndex(PlayerInfo.CurrentCarIndex, 0);
        }
        
        _instance.GetComponent<CarPainter>().SetColor(_availableColors.colors[PlayerInfo.CurrentCarColorIndex]);
        _instance.GetComponent<Gasoline>().enabled = enableGasoline;
        if(dynamicMass)
        {
            _instance.GetComponent<Rigidbody>().mass = massValue;
        }
        _instance.GetComponent<CarNumberController>().SetNumber(PlayerInfo.CurrentCarNumber);
        GetComponent<ReflectionManager>().ApplyReflection(_instance);
        guiCtrl = GetComponent<GuiController3>();
        vehicleController = _instance.GetComponent<VehicleController>();
        carBehaviour = _instance.GetComponent<CarBehaviour>();
        car = _instance.transform;
        // The network sync components run only for a networked spawn; a local car keeps them
        // disabled.
        _instance.GetComponent<NetworkCar>().enabled = isMultiplayer;
        _instance.GetComponent<PhotonView>().enabled = isMultiplayer;
        _instance.GetComponent<ProfileHolder>().enabled = false;

        cameraController.target = car;

        Mission[] _missions = FindObjectsOfType<Mission>();
        foreach(Mission _mission in _missions)
        {
            _mission.SetPlayer(car);
        }

        // Replaces the Inspector array with every RaceInfo in the scene and subscribes to
        // enter/exit so the race panel follows the player.
        raceInfo = FindObjectsOfType<RaceInfo>();
        foreach(RaceInfo _race in raceInfo)
        {
            _race.onRaceEnter += Info_onRaceEnter; 
            _race.onRaceExit += Info_onRaceExit; 
        }
    }

    public void SetPlayerCar(Transform car)
    {
        // Repoints the handlers that use car and carBehaviour; vehicleController keeps its earlier
        // value.
        this.car = car;
        carBehaviour = car.GetComponent<CarBehaviour>();
    }

    void Info_onRaceExit(RaceInfo info)
    {
        guiCtrl.raceInfoHolder.gameObject.SetActive(false);
    }

    void Info_onRaceEnter(RaceInfo info)
    {
        guiCtrl.raceInfoHolder.SetRaceInfo(info);
        guiCtrl.raceInfoHolder.gameObject.SetActive(true);
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetPause();
        }

        if(guiCtrl)
        {
            // The reset button appears only while the car is nearly stopped, below 1 in
            // vehicleController.speed.
            guiCtrl.resetBtn.SetActive(vehicleController && vehicleController.speed < 1);
        }
    }

    public void SetPause()
    {
        isPause = !isPause;
        guiCtrl.Pause(isPause);
        if (isPause)
        {
            PauseTime();
        }
        else
        {
            UnpauseTime();
        }
    }

    private void PauseTime()
    {
        // In multiplayer the pause menu opens but time and audio keep running.
        if (IsMultiplayer)
        {
            return;
        }

        Time.timeScale = Constants.FREEZE_TIME;
        AudioListener.pause = true;
    }

    private void UnpauseTime()
    {
        if (IsMultiplayer)
        {
            return;
        }

        Time.timeScale = 1f;
        AudioListener.pause = false;
    }
    
    public void OnBtnRestart()
    {
        // Restores time and audio before loading, since a paused game would otherwise load with a
        // frozen time scale in single player.
        UnpauseTime();
        if (IsMultiplayer)
        {
            Disconnect();
        }
        SceneLoader.LoadScene(SceneManager.GetActiveScene().buildIndex, true, true);
    }

    public void OnBtnGarage()
    {
        UnpauseTime();
        if (IsMultiplayer)
        {
            Disconnect();
        }
        SceneLoader.LoadScene(OGScene.GARAGE, true, true);
    }

    public void OnBtnMenu()
    {
        UnpauseTime();
        if (IsMultiplayer)
        {
            Disconnect();
        }
        SceneLoader.LoadScene(OGScene.MENU, true, true);
    }

    public void OnBtnContinue()
    {
        SetPause();
    }

    public void SetCarDamage(bool damage)
    {
        // Only the switch to "no damage" acts, by restoring the car's meshes; enabling damage
        // changes nothing here.
        if (!damage && car)
        {
            car.GetComponent<VehicleDamage>().ResetMeshes();
        }
    }
    public void SetManualTransmission(bool manualTransmission)
    {
        GetComponent<InputManager3>().ManualTransmission = manualTransmission;
    }

    public void SetControlType(int controlType)
    {
        GetComponent<InputManager3>().ControlType = controlType;
    }

    public void OnBtnResetCar()
    {
        // Uses real time so the cooldown keeps counting while paused; e.g. after a reset at 10.0 s
        // the next one is accepted only after 12.0 s.
        if(lastResetTime + resetCarDelaySeconds < Time.realtimeSinceStartup)
        {
            car.GetComponent<VehicleStandardInput>().ResetCar();
            lastResetTime = Time.realtimeSinceStartup;
        }
    }

    public void OnBtnChangeCam()
    {
        cameraController.NextCameraMode();
    }

    public void OnBtnEmergency()
    {
        carBehaviour.Emergency();
        guiCtrl.EmergencyPressed();
    }

    public void OnBtnLeftLight()
    {
        carBehaviour.LeftLight();
        guiCtrl.LeftLightPressed();
    }

    public void OnBtnRightLight()
    {
        carBehaviour.RightLight();
        guiCtrl.RightLightPressed();
    }

    public void OnBtnFrontLight()
    {
        carBehaviour.FrontLight();
        guiCtrl.FrontLightPressed();
    }

    public void OnBtnHorn()
    {
        carBehaviour.Horn();
    }

    public void OnBtnHornUp()
    {
        carBehaviour.HornStop();
    }

    public void OnBtnSirene()
    {
        carBehaviour.Siren();
    }

    public void OnRaceStartButtonClick()
    {
        if(guiCtrl.raceInfoHolder && guiCtrl.raceInfoHolder.raceInfo)
        {
            // Stores the race's spawn pose for a later Start in single player to pop, then loads
            // the race's loading scene.
            SceneTransaction.Instance.Put(SPAWN_POSITION_TAG, guiCtrl.raceInfoHolder.raceInfo.spawnPoint.position);
            SceneTransaction.Instance.Put(SPAWN_ROTATION_TAG, guiCtrl.raceInfoHolder.raceInfo.spawnPoint.rotation);
            
            SceneLoader.LoadScene(guiCtrl.raceInfoHolder.raceInfo.loadingScene, true, true);
        }
    }

    private IEnumerator CheckInternetConnection() {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null) {
            guiCtrl.noConnectionDialog.SetActive(true);
        } else {
            guiCtrl.noVideoDialog.SetActive(true);
        }
    }

    public void OnBtnRefuel()
    {
        car.GetComponent<Gasoline>().OnBtnRefuel();
    }

    public void RefuelWithCans()
    {
        car.GetComponent<Gasoline>().RefuelWithCans();
    }

    public void OnFreightMissionComplete()
    {
        car.GetComponent<Gasoline>().BuyGasoline();
    }

    public void SirenTaked(float time = 0)
    {
        guiCtrl.sirenBtn.SetActive(true);
        // Shows the siren button and hands the time argument to the car's police horn.
        carBehaviour.SetPoliceHorn(time);
    }

    public Transform GetPlayerCar()
    {
        return car;
    }
}
