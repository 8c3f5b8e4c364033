/*
 * Plays Level_1 as a free ride, single and multiplayer, by sending main the messages its buttons
 * send and reading back the car, HUD, prefs and scene. Gui and Car are looked up again on every
 * use, so they follow whatever car the frames have spawned. JoinMultiplayer loads the level in
 * multiplayer mode and seeds a PhotonServer room after loading. It then steps through the
 * preloader and nickname entry that the multiplayer tests start from.
 */
using UnityEngine;
using EVP;
using OG;
using Xunit;

public class FreeRideTests
{
    GameObject main = Level.Load("Level_1");
    GuiController3 Gui => main.GetComponent<GuiController3>();
    CarBehaviour Car => Level.Car.GetComponent<CarBehaviour>();

    /// <summary>
    /// A null value still reaches handlers that take no parameter, such as OnBtnRestart.
    /// </summary>
    void Send(string message, object value = null) => main.SendMessage(message, value);

    /// <summary>
    /// Reads one colour slot of the car body's material, _RedColor by default.
    /// </summary>
    static Color Paint(string name = "_RedColor") => Level.Car.FindChild("Body").GetComponent<MeshRenderer>().material.GetColor(name);

    [Fact]
    public void SinglePlayerStartSpawnsThePaintedCarForTheLevel()
    {
        // Car 1, its colour 1 and plate number 42 are chosen through PlayerPrefs before the first
        // frame spawns the car.
        PlayerPrefs.SetInt(Constants.CURRENT_CAR_PREF, 1);
        PlayerPrefs.SetInt(Constants.CAR_COLOR_PREF + 1, 1);
        PlayerPrefs.SetInt(Constants.CAR_NUMBER_PREF, 42);
        Level.Run(2);
        Transform car = Level.Car;
        // Car 1 spawns as Police(Clone) at the level's start point (0,0,-20) with mass 1500.
        Assert.Equal(("Police(Clone)", new Vector3(0, 0, -20), 1500f), (car.gameObject.name, car.position, car.GetComponent<Rigidbody>().mass));
        Assert.Equal((new Color(0.1f, 0.2f, 0.8f), new Color(0.5f, 0.6f, 0.7f), "42"), (Paint(), Paint("_ReflectColor"), car.FindChild("Plate").GetComponent<UnityEngine.UI.Text>().text));
        Assert.Equal((car, car), (main.GetComponent<GameController3>().cameraController.target, Level.Find<Mission>().player));
    }

    /// <summary>
    /// Colour 2 is chosen for car 0; it is used only when its state pref is 1, otherwise colours[0]
    /// is used.
    /// </summary>
    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 2)]
    public void ALockedColourFallsBackToTheFirst(bool unlocked, int colour)
    {
        PlayerPrefs.SetInt(Constants.CAR_COLOR_PREF + 0, 2);
        PlayerPrefs.SetInt(Constants.COLOR_STATE_PREF + "0_2", unlocked ? 1 : 0);
        Level.Run(2);
        Assert.Equal(Level.Car.GetComponent<AvailableColors>().colors[colour].color, Paint());
    }

    [Fact]
    public void TheSpawnPlaceHandedOnIsTakenOnce()
    {
        // A spawn_pos put before the first frame sets where the car appears.
        SceneTransaction.Instance.Put("spawn_pos", new Vector3(5, 0, 5));
        Level.Run(2);
        Assert.Equal(new Vector3(5, 0, 5), Level.Car.position);
        // After the restart the car is back at (0,0,-20), so the first spawn took spawn_pos out.
        Send("OnBtnRestart");
        Level.Run(2);
        Assert.Equal(new Vector3(0, 0, -20), Level.Car.position);
    }

    /// <summary>
    /// Load clears PhotonServer.rooms, so the room must be added after it; it holds 10, so
    /// playersInRoom = 10 makes it full.
    /// </summary>
    static GameController3 JoinMultiplayer(int playersInRoom = 0)
    {
        GameController3 controller = Level.Load("Level_1", GameType.MULTIPLAYER_FREE_RIDE).GetComponent<GameController3>();
        PhotonServer.rooms["FREE_RIDE_Level_1"] = new Room { name = "FREE_RIDE_Level_1", MaxPlayers = 10, PlayerCount = playersInRoom };
        // One frame shows the preloader and one more reaches the nickname step; two frames after
        // OnNicknameEntered the room is joined and the car spawned.
        Level.Run(1);
        Assert.True(controller.preloader.activeSelf);
        Level.Run(1);
        controller.nicknameField.text = "Bob";
        controller.SendMessage("OnNicknameEntered");
        Level.Run(2);
        return controller;
    }

    [Fact]
    public void MultiplayerJoinsTheRoomWithTheNicknameAndSpawnsTheNetworkCar()
    {
        JoinMultiplayer();
        // The nickname goes to PlayerInfo and the Photon player name, the car property is 0, and
        // the seeded room is joined.
        Assert.Equal(("Bob", "Bob", 0, "FREE_RIDE_Level_1"), (PlayerInfo.Nickname, PhotonNetwork.playerName, PhotonNetwork.player.CustomProperties["car"], PhotonNetwork.room.name));
        // The network car spawns at z -40 with NetworkCar and PhotonView both enabled.
        Assert.Equal((-40f, true), (Level.Car.position.z, Level.Car.GetComponent<NetworkCar>().enabled && Level.Car.GetComponent<PhotonView>().enabled));
        // Losing the connection sends the player to Garage within two frames.
        PhotonNetwork.Disconnect();
        Level.Run(2);
        Assert.Equal("Garage", Level.Scene);
    }

    [Fact]
    public void AFullRoomShowsTheNicknamePanelAgain()
    {
        GameController3 controller = JoinMultiplayer(10);
        // With the room full, the nickname panel is shown again, the preloader is hidden and no
        // player car is spawned.
        Assert.Equal((true, false, 0), (controller.nicknameUI.activeSelf, controller.preloader.activeSelf, Object.FindObjectsOfType<VehicleStandardInput>().Length));
    }

    [Fact]
    public void PauseFreezesTimeAndAudio()
    {
        Level.Run(2);
        // Escape pauses: the panel shows, Time.timeScale becomes FREEZE_TIME and the audio
        // listener pauses; OnBtnContinue brings timeScale back to 1.
        Input.Press(KeyCode.Escape);
        Level.Run(1);
        Assert.Equal((true, Constants.FREEZE_TIME, true), (Gui.pausePanel.activeSelf, Time.timeScale, AudioListener.pause));
        Send("OnBtnContinue");
        Assert.Equal((false, 1f), (Gui.pausePanel.activeSelf, Time.timeScale));
    }

    [Fact]
    public void MultiplayerPauseKeepsTimeRunningAndLeavingDisconnects()
    {
        GameController3 controller = JoinMultiplayer();
        Input.Press(KeyCode.Escape);
        Level.Run(1);
        // In multiplayer the panel opens but timeScale stays 1; OnBtnMenu disconnects and loads
        // Menu.
        Assert.Equal((true, 1f), (controller.GetComponent<GuiController3>().pausePanel.activeSelf, Time.timeScale));
        controller.OnBtnMenu();
        Assert.Equal((false, "Menu"), (PhotonNetwork.connected, Level.Scene));
    }

    [Fact]
    public void LeavingUnpausesAndLoadsTheScene()
    {
        Level.Run(2);
        Send("OnBtnContinue");
        Send("OnBtnGarage");
        Assert.Equal((1f, false, "Garage"), (Time.timeScale, AudioListener.pause, Level.Scene));
    }

    [Fact]
    public void LightButtonsSwitchTheCarAndTheHudAndTheHornSoundsWhileHeld()
    {
        Level.Run(2);
        // Emergency lights the right indicator and the emergency HUD lamp; the front light button
        // lights the headlights and their lamp.
        Send("OnBtnEmergency");
        Send("OnBtnFrontLight");
        Assert.True(Car.rightLight.activeSelf && Gui.emergencyBtnLit.activeSelf && Car.frontLights.activeSelf && Gui.frontLightBtnLit.activeSelf);
        // Left and then right end with only the right indicator and its lamp on, and the emergency
        // lamp off.
        Send("OnBtnLeftLight");
        Send("OnBtnRightLight");
        // The horn plays from OnBtnHorn until OnBtnHornUp.
        Send("OnBtnHorn");
        Assert.Equal((true, true, false, false, false, true), (Car.rightLight.activeSelf, Gui.rightLightBtnLit.activeSelf, Car.leftLight.activeSelf,
            Gui.leftLightBtnLit.activeSelf, Gui.emergencyBtnLit.activeSelf, Car.hornSource.isPlaying));
        Send("OnBtnHornUp");
        Assert.False(Car.hornSource.isPlaying);
    }

    [Fact]
    public void TheSirenPickUpLastsItsTime()
    {
        Level.Run(2);
        // The pickup, given the time "1", shows the siren button; OnBtnSirene swaps the horn for a
        // police clip and sounds the blinker.
        Send("SirenTaked", "1");
        Send("OnBtnSirene");
        Assert.Equal((true, true, true), (Gui.sirenBtn.activeSelf, Car.hornSource.clip.name.StartsWith("police"), Car.blinkerObj.GetComponent<AudioSource>().isPlaying));
        // 55 frames are 1.1 s, past that time: the button is hidden, the blinker is off and the
        // horn clip is back to "horn".
        Level.Run(55);
        Assert.Equal((false, false, "horn"), (Gui.sirenBtn.activeSelf, Car.blinkerObj.activeSelf, Car.hornSource.clip.name));
    }

    [Fact]
    public void ResetShowsAtRestAndPutsTheCarOnItsWheelsOncePerDelay()
    {
        // 110 frames, 2.2 s at rest, show the reset button; ten frames of full throttle hide it
        // again.
        Level.Run(110);
        Assert.True(Gui.resetBtn.activeSelf);
        Level.Car.GetComponent<VehicleController>().throttleInput = 1;
        Level.Run(10);
        Assert.False(Gui.resetBtn.activeSelf);
        // Upside down and facing 90°, the car is set upright with its heading kept, forward x 1
        // and up y 1, and its speed drops to 0.
        Level.Car.rotation = Quaternion.Euler(0, 90, 180);
        Send("OnBtnResetCar");
        Quaternion reset = Level.Car.rotation;
        // Flipped again, a second press straight away leaves it upside down, with up y -1, because
        // a reset is allowed only once per delay.
        Level.Car.rotation = Quaternion.Euler(0, 0, 180);
        Send("OnBtnResetCar");
        // One camera press moves from SmoothFollow to MouseOrbit.
        Send("OnBtnChangeCam");
        // Level.Round to two places lets float error such as 0.9999 still equal 1.
        Assert.Equal((0f, 1f, 1f, -1f, VehicleCameraController.Mode.MouseOrbit), (Level.Car.GetComponent<VehicleController>().speed, Level.Round((reset * new Vector3(0, 1)).y),
            Level.Round((reset * Vector3.forward).x), Level.Round((Level.Car.rotation * new Vector3(0, 1)).y), Level.Find<VehicleCameraController>().mode));
    }

    [Fact]
    public void SettingsRepairTheCarAndKeepTransmissionAndControls()
    {
        Level.Run(2);
        // Turning damage off repairs it to 0, manual transmission is saved as 1 and shows the gear
        // buttons, and control type 2 shows its panel and hides type 0.
        Level.Car.GetComponent<VehicleDamage>().damage = 5;
        Send("SetCarDamage", false);
        Send("SetManualTransmission", true);
        Send("SetControlType", 2);
        InputManager3 input = main.GetComponent<InputManager3>();
        Assert.Equal((0f, 1, true, true, false), (Level.Car.GetComponent<VehicleDamage>().damage, PlayerPrefs.GetInt(Constants.TRANSMISSION_PREF),
            input.gearButtons.activeSelf, input.controlTypes[2].activeSelf, input.controlTypes[0].activeSelf));
    }

    [Fact]
    public void ARaceZoneShowsItsRaceAndStartsIt()
    {
        Level.Run(2);
        // At (50,0,2) the race zone shows "City race"; back at the origin the panel hides.
        Level.Car.position = new Vector3(50, 0, 2);
        Level.Run(1);
        Assert.Equal(("City race", true), (Gui.raceInfoHolder.raceNameText.text, Gui.raceInfoHolder.gameObject.activeSelf));
        Level.Car.position = Vector3.zero;
        Level.Run(1);
        Assert.False(Gui.raceInfoHolder.gameObject.activeSelf);
        // Starting loads Race_1 and leaves spawn_pos (50,0,-10); Pop's default of zero would show
        // if it were missing.
        Send("OnRaceStartButtonClick");
        Assert.Equal(("Race_1", new Vector3(50, 0, -10)), (Level.Scene, SceneTransaction.Instance.Pop("spawn_pos", Vector3.zero)));
    }

    [Fact]
    public void FuelBurnsWithDistanceAndCansRefuelAsBought()
    {
        Level.Run(2);
        Gasoline gasoline = Level.Car.GetComponent<Gasoline>();
        // From (0,0,-20) to z 5980 is 6000 units in one frame, enough to empty the tank and switch
        // the vehicle controller off.
        Level.Car.position = new Vector3(0, 0, 5980);
        Level.Run(1);
        Assert.Equal((false, 0f), (Level.Car.GetComponent<VehicleController>().enabled, gasoline.fuel));
        // After the freight mission, two can refuels bring fuel to 20 and turn the car back on;
        // OnBtnRefuel then gives 60.
        Send("OnFreightMissionComplete");
        Send("RefuelWithCans");
        Send("RefuelWithCans");
        Level.Run(1);
        Assert.Equal((true, 20f), (Level.Car.GetComponent<VehicleController>().enabled, gasoline.fuel));
        Send("OnBtnRefuel");
        Assert.Equal(60, gasoline.fuel);
    }
}
