/*
 * Plays Race_1: spawning, AI car choice, countdown, leaderboard, finish, pause buttons and AI
 * laps. Start runs two setup frames, sends StartCountDown and runs on; its 155 frames, 3.1 s,
 * carry the countdown past GO!. DriveALap teleports the player car onto each waypoint in list
 * order, one frame apiece, so a lap counts without any driving.
 */
using System.Linq;
using UnityEngine;
using EVP;
using Xunit;

public class RaceTests
{
    GameObject main = Level.Load("Race_1");
    GameController Controller => main.GetComponent<GameController>();
    EVPSmartAICarController PlayerAI => Level.Car.GetComponent<EVPSmartAICarController>();

    void Start(int frames = 155)
    {
        Level.Run(2);
        main.SendMessage("StartCountDown");
        Level.Run(frames);
    }

    void DriveALap()
    {
        foreach (Transform waypoint in Level.Find<SAICWaypointsContainer>().waypoints)
        {
            Level.Car.position = waypoint.position;
            Level.Run(1);
        }
    }

    [Fact]
    public void EverySpawnPointGetsACarThePlayersLastAndTheAIWaits()
    {
        // The player chooses car 1 with colour 1.
        PlayerPrefs.SetInt(Constants.CURRENT_CAR_PREF, 1);
        PlayerPrefs.SetInt(Constants.CAR_COLOR_PREF + 1, 1);
        Level.Run(2);
        // The player takes the fourth and last spawn point, (6,0,-10), as Police(Clone) in the
        // chosen colour.
        GameObject player = Controller.carsInLevel[3];
        Assert.Equal((player, "Police(Clone)", new Vector3(6, 0, -10), new Color(0.1f, 0.2f, 0.8f)), (Level.Car.gameObject, player.name, player.transform.position,
            player.transform.FindChild("Body").GetComponent<MeshRenderer>().material.GetColor("_RedColor")));
        // Before the countdown each car's AI controller is off, its front lights are on and it has
        // a leaderboard position holder; only the player has standard input.
        Assert.All(Controller.carsInLevel, car => Assert.Equal((false, true, true), (car.GetComponent<EVPSmartAICarController>().enabled,
            car.transform.FindChild("FrontLights").gameObject.activeSelf, (bool)car.GetComponent<Leaderboard.PositionHolder>())));
        Assert.Single(Object.FindObjectsOfType<VehicleStandardInput>());
    }

    /// <summary>
    /// The player's car here is Sedan: EXCLUDE_PLAYER_CAR gives the three AI cars other models, and
    /// ONLY_PLAYER_CAR makes them all Sedan.
    /// </summary>
    [Theory]
    [InlineData(AIRandomType.EXCLUDE_PLAYER_CAR, false)]
    [InlineData(AIRandomType.ONLY_PLAYER_CAR, true)]
    public void TheRandomTypeChoosesTheAICars(AIRandomType type, bool playersCar)
    {
        Controller.randomType = type;
        Level.Run(2);
        Assert.All(Controller.carsInLevel.Take(3), car => Assert.Equal(playersCar, car.name == "Sedan(Clone)"));
    }

    [Fact]
    public void TheCountDownStartsTheRaceAndTheLeaderboardRanksByDistance()
    {
        // 50 frames, 1 s after StartCountDown, show "2" with the AI still off; at 155 frames "GO!"
        // enables the player's input and every AI.
        Start(50);
        Assert.Equal(("2", false), (Controller.countDownText.text, PlayerAI.enabled));
        Level.Run(105);
        Assert.Equal(("GO!", true), (Controller.countDownText.text, Level.Car.GetComponent<VehicleStandardInput>().enabled));
        Assert.All(Controller.carsInLevel, car => Assert.True(car.GetComponent<EVPSmartAICarController>().enabled));
        // Another 50 frames clear the text; the player starts 4th of 4, the speed text is three
        // characters then " km/h", and the timer reads just over one second.
        Level.Run(50);
        Assert.Equal(("", "4/4", " km/h"), (Controller.countDownText.text, main.GetComponent<Leaderboard>().positionText.text, Controller.speedText.text.Substring(3)));
        Assert.StartsWith("00:1.", Controller.raceTimerText.text);
        // Moved 30 units ahead, the player ranks 1/4.
        Level.Car.position = new Vector3(0, 0, 30);
        Level.Run(1);
        Assert.Equal("1/4", main.GetComponent<Leaderboard>().positionText.text);
    }

    /// <summary>
    /// Starting 800 frames, 16 s, later lets the AI finish first, so the player loses.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(800, false)]
    public void TheFinishWinsFirstAndLosesBehindAndTheAIDrivesOn(int framesBehind, bool win)
    {
        Start(155 + framesBehind);
        DriveALap();
        // At the finish the result UI replaces the game UI, input goes off and the player's AI
        // controller is no longer marked as user controlled.
        Assert.Equal((true, false, win, !win), (Controller.finishedUI.activeSelf, Controller.gameUI.activeSelf, Controller.winUI.activeSelf, Controller.looseUI.activeSelf));
        Assert.Equal((false, false), (Level.Car.GetComponent<VehicleStandardInput>().enabled, PlayerAI.controlledByUser));
    }

    [Fact]
    public void TheFinishPlaneShowsOnTheLastLap()
    {
        // With 2 laps the finish plane stays hidden on lap 1 and appears after it, without the
        // race finishing.
        Controller.laps = 2;
        Start();
        Assert.False(Controller.finishPlane.activeSelf);
        DriveALap();
        Assert.Equal((true, false), (Controller.finishPlane.activeSelf, Controller.finishedUI.activeSelf));
    }

    /// <summary>
    /// Rows: restart loads Race_1, garage loads Garage and exit loads Level_1.
    /// </summary>
    [Theory]
    [InlineData("OnRestartButtonClick", "Race_1")]
    [InlineData("OnGarageButtonClick", "Garage")]
    [InlineData("OnExitButtonClick", "Level_1")]
    public void PauseTogglesTheGameAndTheButtonsLoadTheirScenes(string button, string scene)
    {
        Level.Run(2);
        // The first Pause hides the game UI, shows the pause panel and stops time and audio; the
        // second brings the game UI back and time to 1.
        main.SendMessage("Pause");
        Assert.Equal((false, true, 0f, true), (Controller.gameUI.activeSelf, main.GetComponent<GuiController3>().pausePanel.activeSelf, Time.timeScale, AudioListener.pause));
        main.SendMessage("Pause");
        Assert.Equal((true, 1f), (Controller.gameUI.activeSelf, Time.timeScale));
        main.SendMessage(button);
        Assert.Equal(scene, Level.Scene);
    }

    [Fact]
    public void TheAIDrivesRoundTheWaypointsAndCountsItsLapsButNotTheUsersSteering()
    {
        Start();
        // Steering set on the player's AI controller is still what the vehicle gets 1500 frames,
        // 30 s, later.
        PlayerAI.steerInput = 0.5f;
        Level.Run(1500);
        Assert.Equal(0.5f, Level.Car.GetComponent<VehicleController>().steerInput);
        EVPSmartAICarController ai = Controller.carsInLevel[0].GetComponent<EVPSmartAICarController>();
        // In that time an AI car has done at least one lap, counted at least four waypoints per
        // lap and covered more than 300 units.
        Assert.True(ai.lap >= 1 && ai.totalWaypointPassed >= 4 * ai.lap && ai.totalDistancePassed > 300);
        ai.Reset();
        // After Reset, lap, waypoints passed and current waypoint add up to 0.
        Assert.Equal(0, ai.lap + ai.totalWaypointPassed + ai.currentWaypoint);
    }
}
