// The host's scene data, as Unity would load it: the car prefabs, the free-ride level and the race level (used by the example and the tests).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;
using OG;

/// <summary>
/// Builds each scene's objects in code when SceneManager reports it loaded, and builds the car
/// prefabs.
/// </summary>
public static class Scenes
{
    // A new world: the scenes, two cars in Resources; a known scene is built when it loads.
    public static void Setup()
    {
        // Reset first clears objects, registered prefabs and PlayerPrefs, so a second Setup starts
        // from nothing.
        Host.Reset();
        // Listed in OGScene's order, whose values SceneLoader uses as build indices: RACE_1, value
        // 3, is Race_1.
        SceneManager.SetScenes("Menu", "Garage", "Level_1", "Race_1");
        // Resources.Add takes the prefab out of the scene; index 0 becomes its CarLocked.carIndex
        // and so part of its colour keys.
        Resources.Add("Cars/Sedan", Car("Sedan", 0));
        Resources.Add("Cars/Police", Car("Police", 1));
        // The Action cast gives the conditional one type for both method groups and the lambda;
        // the chosen one runs at once, so other scenes only log.
        SceneManager.sceneLoaded += scene => (scene.name == "Level_1" ? FreeRide : scene.name == "Race_1" ? Race
            : (Action)(() => Debug.Log("Scene loaded: " + scene.name)))();
    }

    /// <summary>
    /// A named object at (x, 0, z), optionally under a parent, made active or not.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        GameObject _object = new GameObject(name);
        _object.transform.SetParent(parent ? parent.transform : null);
        _object.transform.position = new Vector3(x, 0, z);
        // Active state is set last; an inactive object gets no Awake until it and all its parents
        // are active.
        _object.SetActive(active);
        return _object;
    }

    static Text Label(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// A trigger of the given radius with a T on the same object; T is told when a non-trigger
    /// collider, such as a car's, comes within the radius or leaves it.
    /// </summary>
    static T Trigger<T>(string name, GameObject parent, float radius, float x, float z, bool active = true) where T : Component, new()
    {
        GameObject _object = Obj(name, parent, active, x, z);
        Collider _collider = _object.AddComponent<Collider>();
        _collider.isTrigger = true;
        _collider.radius = radius;
        return _object.AddComponent<T>();
    }

    // Each GameObject field gets a hidden object, each Text field a label, named after the field.
    static void Hud(object component, GameObject parent)
    {
        // GetFields sees public fields only, and the type must match exactly, so arrays, private
        // fields and other component types are left alone.
        foreach (FieldInfo _field in component.GetType().GetFields())
        {
            if (_field.FieldType == typeof(GameObject))
            {
                _field.SetValue(component, Obj(_field.Name, parent, false));
            }
            else if (_field.FieldType == typeof(Text))
            {
                _field.SetValue(component, Label(_field.Name, parent));
            }
        }
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// A car prefab with the components the scripts look up on it; index becomes
    /// CarLocked.carIndex.
    /// </summary>
    static GameObject Car(string name, int index)
    {
        GameObject _car = new GameObject(name, typeof(VehicleController), typeof(VehicleStandardInput), typeof(VehicleDamage), typeof(Rigidbody), typeof(Collider),
            typeof(CarPainter), typeof(Gasoline), typeof(NetworkCar), typeof(PhotonView), typeof(ProfileHolder), typeof(EVPSmartAICarController));
        // RaceInfo raises its events only for colliders with this tag.
        _car.tag = Constants.PLAYER_TAG;
        _car.GetComponent<EVPSmartAICarController>().enabled = false;
        // AvailableColors.Awake reads this index: Police's colour 2 gets the key COLOR_STATE_PREF
        // + "1_2".
        _car.AddComponent<CarLocked>().carIndex = index;
        // Three colours, the last locked: IsAvailable is false for it until a nonzero value is
        // stored under its key.
        _car.AddComponent<AvailableColors>().colors = new[]
        {
            new AvailableColors.ColorState { color = new Color(0.8f, 0.1f, 0.1f) },
            new AvailableColors.ColorState { color = new Color(0.1f, 0.2f, 0.8f) },
            new AvailableColors.ColorState { color = new Color(1, 0.8f, 0.2f), locked = true }
        };
        _car.AddComponent<CarNumberController>().plateText = Label("Plate", _car);
        // CarPainter reaches this body's CarColorChanger through the car's children; its
        // MeshFilter is the only entry in DamageParts' list.
        GameObject _body = Obj("Body", _car);
        _body.AddComponent<MeshRenderer>();
        _body.AddComponent<CarColorChanger>();
        _car.AddComponent<DamageParts>().deformMeshesList = new List<MeshFilter> { _body.AddComponent<MeshFilter>() };

        CarBehaviour _behaviour = _car.AddComponent<CarBehaviour>();
        _behaviour.leftLight = Obj("LeftLight", _car);
        _behaviour.rightLight = Obj("RightLight", _car);
        _behaviour.stopLight = Obj("StopLight", _car);
        _behaviour.frontLights = Obj("FrontLights", _car);
        _behaviour.hands = Obj("Hands", _car);
        _behaviour.sirenTime = 10;
        _behaviour.regularHornClip = Clip("horn");
        _behaviour.policeHornClip = new[] { Clip("police horn 1"), Clip("police horn 2") };
        _behaviour.blinkerObj = Obj("Blinker", _car, false);
        _behaviour.blinkerObj.AddComponent<MeshRenderer>();
        Blinker _blinker = _behaviour.blinkerObj.AddComponent<Blinker>();
        // Disabled as well as on an inactive object, so the Blinker stays off even once the object
        // is shown.
        _blinker.enabled = false;
        _blinker.light = _behaviour.blinkerObj.AddComponent<Light>();
        _blinker.blinkOn = new Material { name = "blink on" };
        _blinker.blinkOff = new Material { name = "blink off" };
        _blinker.sirenClip = Clip("siren");
        _blinker.interval = 0.25f;
        _blinker.lightIntensity = 2;
        return _car;
    }

    /// <summary>
    /// Builds the free-ride level around a MAIN-tagged object holding the GUI, input, reflection
    /// and game controllers.
    /// </summary>
    static void FreeRide()
    {
        GameObject _main = Obj("MAIN");
        _main.tag = Constants.MAIN_TAG;
        GameObject _hud = Obj("HUD");
        GuiController3 _gui = _main.AddComponent<GuiController3>();
        // Fills the GUI's GameObject fields first, so pausePanel exists for the BringToTop below.
        Hud(_gui, _hud);
        _gui.pausePanel.AddComponent<BringToTop>();
        // Hud skips RaceInfoHolder fields, so the panel and its RaceName label are made here,
        // hidden.
        _gui.raceInfoHolder = Obj("RaceInfoPanel", _hud, false).AddComponent<RaceInfoHolder>();
        _gui.raceInfoHolder.raceNameText = Label("RaceName", _gui.raceInfoHolder.gameObject);
        InputManager3 _input = _main.AddComponent<InputManager3>();
        _input.gearButtons = Obj("GearButtons", _hud);
        // InputManager3 shows the one at the stored control type; with no pref, the steering
        // wheel.
        _input.controlTypes = new[] { Obj("SteeringWheel", _hud), Obj("Arrows", _hud), Obj("Tilt", _hud) };
        _main.AddComponent<ReflectionManager>().reflectColor = new Color(0.5f, 0.6f, 0.7f);

        GameController3 _controller = _main.AddComponent<GameController3>();
        _controller.spawnPoint = Obj("SpawnPoint", null, true, 0, -20).transform;
        _controller.cameraController = Obj("Camera").AddComponent<VehicleCameraController>();
        _controller.enableGasoline = true;
        _controller.dynamicMass = true;
        _controller.multiplayerSpawnPoints = Obj("MultiplayerSpawnPoints").transform;
        for (int i = 0; i < 3; i++)
        {
            // Three radius-3 triggers at x 0, 10 and 20, all at z -40.
            Trigger<SpawnPointController>("MultiplayerSpawnPoint" + i, _controller.multiplayerSpawnPoints.gameObject, 3, i * 10, -40);
        }
        _controller.singlePlayerContent = Obj("SinglePlayerContent");
        _controller.commonCanvas = _hud;
        _controller.multiplayerCanvas = Obj("MultiplayerCanvas");
        _controller.preloader = Obj("Preloader", _controller.multiplayerCanvas);
        _controller.nicknameUI = Obj("NicknameUI", _controller.multiplayerCanvas);
        _controller.nicknameField = Obj("NicknameField", _controller.nicknameUI).AddComponent<InputField>();
        GameObject _mirror = Obj("MirrorCamera");
        _mirror.AddComponent<Camera>();
        _mirror.AddComponent<CameraInverter>();

        // A player-tagged car within 5 m of (50, 0, 0) raises onRaceEnter; leaving raises
        // onRaceExit.
        RaceInfo _race = Trigger<RaceInfo>("RaceZone", null, 5, 50, 0);
        _race.raceName = "City race";
        _race.spawnPoint = Obj("RaceReturnPoint", null, true, 50, -10).transform;
        Obj("FreightMission").AddComponent<Mission>();

        GameObject _level = Obj("CourseLevel1", null, false);
        Checkpoints _course = Obj("Checkpoints", _level).AddComponent<Checkpoints>();
        _course.checkpoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Placed at x -50 and z 0, 20 and 40, inside the hidden course.
            _course.checkpoints[i] = Trigger<Checkpoint>("Checkpoint" + i, _course.gameObject, 3, -50, i * 20, false).transform;
        }
        CpController _cpController = Obj("CheckpointCourse").AddComponent<CpController>();
        Obj("StartMarker", _cpController.gameObject);
        _cpController.levels = new[] { _level };
        _cpController.SetLevel(0);

        Obj("Bulb", Obj("BrokenLamp", null, true, 10, 10).AddComponent<BrokenLamp>().gameObject);
        Obj("Build").AddComponent<BuildBehaviour>();
        GameObject _message = new GameObject("WelcomeMessage", typeof(RectTransform));
        _message.transform.SetParent(_hud.transform);
        _message.AddComponent<Text>().text = "Free ride!";
        _message.AddComponent<ExpandingMessages>().color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Builds the race level: MAIN with its controllers, four spawn points and a loop of four
    /// waypoints.
    /// </summary>
    static void Race()
    {
        GameObject _main = Obj("MAIN");
        _main.tag = Constants.MAIN_TAG;
        GameObject _ui = Obj("UI");
        GameController _controller = _main.AddComponent<GameController>();
        // positionText becomes a label under UI; the private car array is untouched.
        Hud(_main.AddComponent<Leaderboard>(), _ui);
        Hud(_main.AddComponent<GuiController3>(), _ui);
        _main.AddComponent<ReflectionManager>();
        _main.AddComponent<AdsManager>();

        _controller.spawnPointContainer = Obj("SpawnPoints").transform;
        for (int i = 0; i < 4; i++)
        {
            // i * 4 - 6 places the four at x -6, -2, 2 and 6, all at z -10.
            Obj("SpawnPoint" + i, _controller.spawnPointContainer.gameObject, true, i * 4 - 6, -10);
        }
        SAICWaypointsContainer _waypoints = Obj("Waypoints").AddComponent<SAICWaypointsContainer>();
        foreach (Vector3 _corner in new[] { new Vector3(0, 0, 60), new Vector3(60, 0, 60), new Vector3(60, 0, -60), new Vector3(0, 0, -60) })
        {
            // Count is read before Add, so the names run Waypoint0 to Waypoint3 in corner order.
            _waypoints.waypoints.Add(Obj("Waypoint" + _waypoints.waypoints.Count, _waypoints.gameObject, true, _corner.x, _corner.z).transform);
        }
        _controller.cameraController = Obj("Camera").AddComponent<VehicleCameraController>();
        _controller.selfScene = OGScene.RACE_1;
        _controller.countDownSeconds = 3;
        _controller.enableLights = true;
        Hud(_controller, _ui);
    }
}
