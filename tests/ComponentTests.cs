/*
 * Checks single components inside a freshly loaded Level_1: checkpoint order, the blinker and
 * lamp, the daily colour bonus, car paint and damage meshes, the mirrored camera, fading messages
 * and the published build. xUnit builds a new instance for each test, so the main field loads a
 * new level every time. Each test then steps frames with Level.Run and reads state back through
 * Level.Find and Level.Car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using Xunit;

public class ComponentTests
{
    GameObject main = Level.Load("Level_1");

    /// <summary>
    /// Added to the main object to record what CpController sends there; SendMessage calls matching
    /// methods on every component of the target object, private ones included.
    /// </summary>
    class CourseReceiver : MonoBehaviour
    {
        public List<string> calls = new List<string>();

        void CheckpointTriggered(string count) => calls.Add("checkpoint " + count);

        void FinishLineTriggered(string count) => calls.Add("finish " + count);
    }

    [Fact]
    public void ThePlayerDrivesTheCheckpointsInOrderToTheFinishAndCpControllerHandsThemOn()
    {
        CourseReceiver receiver = main.AddComponent<CourseReceiver>();
        Level.Run(2);
        Transform[] checkpoints = Level.Find<Checkpoints>().checkpoints;
        Assert.False(Level.Find<CpController>().transform.GetChild(0).gameObject.activeSelf);
        // Driving to the second checkpoint first must send nothing, because only the next
        // checkpoint in order counts.
        Level.Car.position = checkpoints[1].position;
        Level.Run(1);
        Assert.Empty(receiver.calls);
        // Checkpoints 0 and 1 in order, two frames each, give "checkpoint 1" and "checkpoint 2",
        // so the counts are one-based.
        for (int i = 0; i < 2; i++)
        {
            Level.Car.position = checkpoints[i].position;
            Level.Run(2);
        }
        // With both checkpoints passed, one more CheckpointTriggered on CpController is handed on
        // as the finish, numbered 3.
        Level.Find<CpController>().SendMessage("CheckpointTriggered");
        Assert.Equal(new[] { "checkpoint 1", "checkpoint 2", "finish 3" }, receiver.calls);
    }

    [Fact]
    public void TheBlinkerBlinksAndSoundsWhileOnTheLampFlickersAndAPanelComesOnTop()
    {
        HashSet<bool> bulb = new HashSet<bool>();
        // The bulb state is sampled after each frame in the loop's iterator, and the HashSet keeps
        // distinct values, so a count of 2 means the bulb was seen both on and off within 50
        // frames, one second.
        for (int i = 0; i < 50; i++, bulb.Add(Level.Find<BrokenLamp>().transform.GetChild(0).gameObject.activeSelf))
        {
            Level.Run(1);
        }
        Blinker blinker = Level.Car.GetComponent<CarBehaviour>().blinkerObj.GetComponent<Blinker>();
        blinker.gameObject.SetActive(true);
        // Both the object and the Blinker's own switch must be on before the 13 frames run.
        blinker.SetActive(true);
        Level.Run(13);
        AudioSource siren = blinker.GetComponent<AudioSource>();
        // Tuples compare item by item: the bulb seen in 2 states, the light on, the siren playing,
        // the lit material and intensity 2.
        Assert.Equal((2, true, true, blinker.blinkOn, 2f), (bulb.Count, blinker.light.enabled, siren.isPlaying, blinker.GetComponent<Renderer>().material, blinker.light.intensity));
        // Stop silences the siren and shows the off material; OnOff then starts the siren again.
        blinker.Stop();
        Assert.Equal((false, blinker.blinkOff), (siren.isPlaying, blinker.GetComponent<Renderer>().material));
        blinker.OnOff();
        Assert.True(siren.isPlaying);
        Transform panel = main.GetComponent<GuiController3>().pausePanel.transform;
        panel.gameObject.SetActive(true);
        // A panel that is shown must become the last sibling of its parent, which Unity UI draws
        // on top of the others.
        Assert.Equal(panel, panel.parent.GetChild(panel.parent.childCount - 1));
    }

    /// <summary>
    /// Rows: car 0 with an unlocked colour runs without being bought, a locked colour never runs,
    /// and car 1 runs only after PlayerBuyedCar.
    /// </summary>
    [Theory]
    [InlineData(0, false, false, true)]
    [InlineData(0, true, false, false)]
    [InlineData(1, false, false, false)]
    [InlineData(1, false, true, true)]
    public void ADailyBonusRunsForAnOpenCarsUnlockedColour(int car, bool colourLocked, bool bought, bool runs)
    {
        // The key is the colour-state prefix, the car number and "_1", so car 1 uses prefix +
        // "1_1"; 0 marks the colour locked and 1 unlocked.
        PlayerPrefs.SetInt(Constants.COLOR_STATE_PREF + car + "_1", colourLocked ? 0 : 1);
        DailyBonus bonus = new GameObject("Bonus").AddComponent<DailyBonus>();
        (bonus.carNum, bonus.colorNum) = (car, 1);
        Level.Run(1);
        if (bought)
        {
            bonus.PlayerBuyedCar();
        }
        ColorButton button = new GameObject("Colour").AddComponent<ColorButton>();
        button.lockObject = new GameObject("Lock");
        // SetLocked(true) shows the lock object, so a colour whose bonus runs has its lock hidden.
        button.SetLocked(!runs);
        // A running bonus is reached, saves LastPlayTime_<car>_1 and has more than 23 hours left.
        Assert.Equal((runs, runs, runs, !runs), (bonus.IsReached(), PlayerPrefs.HasKey("LastPlayTime_" + car + "_1"), bonus.GetRemainingTime() > TimeSpan.FromHours(23), button.lockObject.activeSelf));
    }

    [Fact]
    public void CarVisualsPaintMirrorDeformAndFade()
    {
        Level.Run(2);
        Transform body = Level.Car.FindChild("Body");
        body.GetComponent<CarColorChanger>().SetColor(new Color(0, 1, 0));
        // SetColor writes the same colour into all four shader colour slots, not only the red one.
        Assert.All(new[] { "_RedColor", "_GreenColor", "_BlueColor", "_AlphaColor" }, name => Assert.Equal(new Color(0, 1, 0), body.GetComponent<MeshRenderer>().material.GetColor(name)));
        DamageParts parts = Level.Car.GetComponent<DamageParts>();
        parts.SetDamageParts();
        // SetDamageParts hands DamageParts' mesh list to VehicleDamage; after SetNoDamageParts and
        // ten frames, that list is empty.
        Assert.Equal(parts.deformMeshesList, Level.Car.GetComponent<VehicleDamage>().deformMeshes);
        parts.SetNoDamageParts();
        Text message = Level.Find<ExpandingMessages>().GetComponent<Text>();
        Level.Run(10);
        // The camera is mirrored: -1 in the projection's x scale, with GL.invertCulling set so the
        // faces the mirror turns around still draw. The message has also grown past scale 1 and
        // begun to fade.
        Assert.Equal((-1f, false, 0, true), (Level.Find<CameraInverter>().GetComponent<Camera>().projectionMatrix[0, 0], GL.invertCulling,
            Level.Car.GetComponent<VehicleDamage>().deformMeshes.Count, message.transform.localScale.x > 1 && message.color.a < 1));
        Level.Run(100);
        // Unity's bool conversion of a destroyed object is false, so after 100 more frames, two
        // seconds, the message object is gone.
        Assert.False(message);
    }

    [Fact]
    public void BuildBehaviourPublishesTheBuild()
    {
        Level.Run(1);
        // One frame lets the build behaviour fill Build's static name, version and code.
        Assert.Equal(("com.example.game", "1.0", 1), (Build.BundleName, Build.Version, Build.Code));
    }
}
