// The race jobs (17-28 of DESIGN.md) and the rules they rest on, played through the example's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Play's prefs, loads a race scene, then drives it by placing the trunk,
/// holding keys, touching objects and running frames of 0.02 s. Distances follow the trunk's x: a
/// run starts at 82.6 and 4 units make a metre, so x 1122.6 is (1122.6 - 82.6) / 4 = 260 m.
/// </summary>
public class RaceTests
{
    // with one life: a head hit takes it (strengthOut), a body hit then ends the run
    static readonly string[] crash = { "hit Head", "hit Player" };

    // what the last PlayerPrefs.Save() wrote to the file
    static string Saved(string key)
    {
        // Reads the file afresh on each call, splitting the key-tab-value lines Play writes; a key
        // not in the file gives null.
        return File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS"))
            .Select(l => l.Split('\t')).Where(kv => kv[0] == key).Select(kv => kv[1]).FirstOrDefault();
    }

    /// <summary>
    /// Parses with the invariant culture, whatever the current culture is. A missing key passes
    /// null to float.Parse, which throws.
    /// </summary>
    static float SavedFloat(string key) { return float.Parse(Saved(key), CultureInfo.InvariantCulture); }

    // holds a key over frames without the release frame that `key` adds, to see the held state
    static void Hold(Play p, string key, int frames)
    {
        // Host.keysHeld is shared by every Play, so the key is taken out again before the next
        // command.
        Host.keysHeld.Add(key);
        p.Run("frames " + frames);
        Host.keysHeld.Remove(key);
    }

    // a stage data file of the test's own, beside the shipped ones
    static void Resource(string path, string text)
    {
        // The file goes into the test output's Resources folder, creating its folders first, and
        // it stays there for every later Play.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    /// <summary>
    /// The unboxing cast needs energy to be a float field.
    /// </summary>
    static float Energy(Play p) { return (float)p.Field<WorldController>("WorldController", "energy"); }

    [Fact] // 17
    public void StageWorldIsBuiltFromTheStageData()
    {
        using (var p = new Play(("stageselection", "Island"), ("stageNormalselection", "Island")))
        {
            p.Run("load GameRunning", "frames 4");
            EdgeCollider2D edge = p.Get<EdgeCollider2D>("terrain");
            // One collider point for each of the file's 4000 heights.
            Assert.Equal(4000, edge.points.Length);
            Assert.Equal("(1, 3)", edge.points[0].ToString());      // height 6 halved, 1 unit apart
            Assert.Equal("(102, 4)", edge.points[101].ToString());  // height 8
            Assert.Equal("terrainMaterial", edge.sharedMaterial.name);
            Mesh ground = p.Get<MeshFilter>("terrain").mesh;
            // Four vertices and six triangle indices for each of the 4000 points make 16000 and
            // 24000.
            Assert.Equal(16000, ground.vertices.Length);
            Assert.Equal(24000, ground.triangles.Length);
            // Index 4 * 101 + 3 is the last vertex of point 101, whose collider point is (102, 4).
            Assert.Equal("(101.6, 3.6, -2.9)", ground.vertices[4 * 101 + 3].ToString());
            Assert.Equal("textureStage4", p.Get<MeshRenderer>("terrain").material.mainTexture.name);
            Assert.Equal("ground1", p.Get<SpriteRenderer>("groundObjects0").sprite.name);
            Assert.Equal("ground2", p.Get<SpriteRenderer>("groundObjects1").sprite.name);

            // the backdrop: Island's height 3, shifted by the zoom 9; the far ground follows the camera
            Assert.Equal("(-8.19, 3, 10)", p.Get("backGround").transform.localPosition.ToString());
            Vector3 cam = p.Get("Main Camera").transform.position;
            Assert.Equal(new Vector3(cam.x, cam.y, 0).ToString(), p.Get("ground").transform.position.ToString());

            Assert.Equal("(20, 20, 0)", p.Get<MeshFilter>("mesh").mesh.vertices[3].ToString());
            Assert.Equal("(100, 100, 0)", p.Get<MeshFilter>("meshDev").mesh.vertices[2].ToString());

            Assert.Equal("RGBA(0, 0, 0, 1)", p.Get<Text>("distanceText").color.ToString());
            // Island's distance text is black with an invisible shadow; the default stage below
            // gives white text with a black shadow.
            Assert.Equal(0, p.Get<Shadow>("distanceText").effectColor.a);

            // one black copy of the stage text, 10 right and 10 down, that copies nothing itself
            Assert.Single(Host.Objects, o => o.name == "stageText(Clone)");
            Assert.Equal("(10, -10, 0)", p.Get("stageText(Clone)").transform.position.ToString());
            Assert.False(p.Get<BlackText>("stageText(Clone)").enabled);
        }
        using (var p = new Play())
        {
            p.Run("load GameRunning");
            Assert.Equal("RGBA(1, 1, 1, 1)", p.Get<Text>("distanceText").color.ToString());
            Assert.Equal("RGBA(0, 0, 0, 1)", p.Get<Shadow>("distanceText").effectColor.ToString());
            Assert.Equal("textureStage1", p.Get<MeshRenderer>("terrain").material.mainTexture.name);
        }
        // a stage with a fractional height and no decoration file, on a device with a decimal comma
        Resource("StagesTxt/stage_Stone_1.txt", "6.5;" + string.Join(";", Enumerable.Repeat("6", 3999)));
        // The file holds 4000 heights, the first of them 6.5, so halving gives 3.25 even though
        // the culture is switched to a decimal comma before load.
        using (var p = new Play(("stageselection", "Stone")))
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            p.Run("load GameRunning", "frames 4");
            Assert.Equal(3.25f, p.Get<EdgeCollider2D>("terrain").points[0].y);
            Assert.DoesNotContain(p.log, l => l.StartsWith("Error"));  // nothing to stream is no fault
        }
    }

    [Fact] // 18
    public void GasAndBrakeDriveTheRearMotorTunedByBikeAndLevels()
    {
        using (var p = new Play())
        {
            p.Run("load GameRunning");
            WheelJoint2D rear = p.Get<WheelJoint2D>("trunk");
            Rigidbody2D trunk = p.Get<Rigidbody2D>("trunk");
            ParticleSystem smoke = p.Get<ParticleSystem>("Smoke Particle System");
            Assert.True(p.Active("gasArrow"));  // countDrive below 2

            // With gas on Grand Pappa at level 0, the motor speed is -1150, the motor torque 21,
            // the trunk torque 50 and the smoke 50.
            Hold(p, "d", 2);  // Grand Pappa at level 0
            Assert.Equal(-1150, rear.motor.motorSpeed);
            Assert.Equal(21, rear.motor.maxMotorTorque);
            Assert.Equal(50, trunk.torque);
            Assert.Equal(50, smoke.emission.rateOverTime.constant);
            Assert.False(p.Active("gasArrow"));
            Assert.True(p.Get<WorldController>("WorldController").gasButtonDown);

            // This sets the trunk's speed to 10. The brake torque is then 50 * 1.14 = 57, acting
            // the other way.
            p.Run("place trunk 82.6 4 10 0");
            Hold(p, "a", 1);  // braking while rolling forward: speed 10 lifts the torque by 1 + 100 * 0.4 * 0.0035
            Assert.Equal(1150, rear.motor.motorSpeed);
            Assert.Equal(-57, trunk.torque, 3);
            Assert.Equal(500, p.Get<Rigidbody2D>("frontwheel").angularDrag);
            Assert.Equal(10, smoke.emission.rateOverTime.constant);

            // With nothing held for a frame, the motor torque and trunk torque go to 0 and the
            // front wheel drag goes back to 10.
            p.Run("frames 1");  // nothing held: the motor is let go
            Assert.Equal(0, rear.motor.maxMotorTorque);
            Assert.Equal(0, trunk.torque);
            Assert.Equal(10, p.Get<Rigidbody2D>("frontwheel").angularDrag);

            // The on-screen gas button tilts to 35. While a button is in use, held keys are
            // ignored.
            p.Run("click BikeControls gasButtonDown");
            Assert.Equal(35, p.Get("buttonGas").transform.eulerAngles.x);
            Hold(p, "a", 1);  // the buttons are in use: the keys are not read
            Assert.Equal(-1150, rear.motor.motorSpeed);
            p.Run("click BikeControls gasButtonUp", "click BikeControls brakeButtonDown");
            Assert.Equal(0, p.Get("buttonGas").transform.eulerAngles.x);
            Assert.Equal(35, p.Get("buttonBrake").transform.eulerAngles.x);
            Assert.Equal(1150, rear.motor.motorSpeed);
        }
        // Levels are stored per bike, under speedMonster, torqueMonster and weightMonster.
        using (var p = new Play(("bikeselection", "Monster"), ("speedMonster", 4), ("torqueMonster", 5), ("weightMonster", 10)))
        {
            p.Run("load GameRunning", "click BikeControls gasButtonDown");
            WheelJoint2D rear = p.Get<WheelJoint2D>("trunk");
            Assert.Equal(840, -rear.motor.motorSpeed);        // 800 + 4 * 10
            Assert.Equal(31, rear.motor.maxMotorTorque, 4);   // 30 + 5 * 0.2
            Assert.Equal(52.5, p.Get<Rigidbody2D>("trunk").torque, 4);  // 54 - 5 * 0.3
            Assert.Equal(0.95, p.Get<Rigidbody2D>("rearwheel").mass, 4);  // weight 10: 1.05 - 0.1
        }
    }

    [Fact] // 19
    public void CameraFollowsZoomsMovesByKeysAndEasesToTheRiderAfterACrash()
    {
        // With one life, the crash sequence ends the run and the camera turns to the rider.
        using var p = new Play(("currentLifes", 1));
        p.Run("load GameRunning", "place trunk 100 7", "frames 1");
        Camera camera = p.Get<Camera>("Main Camera");
        Transform cam = camera.transform;
        Assert.Equal("(106, 8, -10)", cam.position.ToString());  // 6 ahead (zoom 9 - 3), 1 above
        Assert.Equal(9, camera.orthographicSize);

        // 10 * 0.02 * 3 * 10 = 6, so x goes from 106 to 112.
        p.Run("key right 10");  // 10 steps of 0.02 s at 3 times the size 10
        Assert.Equal("(112, 8, -10)", cam.position.ToString());
        p.Run("key d 1");  // a or d gives the camera back to the bike
        Assert.Equal("(106, 8, -10)", cam.position.ToString());

        p.Run(crash);
        p.Run("frames 2");  // eases from the trunk towards the rider's body at (82.6, 5)
        // Two frames move the camera only slightly towards (88.6, 6), which is the body at (82.6,
        // 5) plus the same 6 ahead and 1 above; 150 frames reach it.
        Assert.Equal("(105.62, 7.96, -10)", cam.position.ToString());
        p.Run("frames 150");
        Assert.Equal("(88.6, 6, -10)", cam.position.ToString());

        // 50 steps * 0.008 = 0.4, taking the size from 9 to 9.4.
        p.Run("place trunk 100 7 20 0", "frames 50");  // speed 20: zoom grows 0.008 a step
        Assert.Equal(9.4, camera.orthographicSize, 3);
        Assert.Equal("(1.04, 1.04, 1)", p.Get("backGround").transform.localScale.ToString());
        // On the first of five z frames the size goes to 10, and the other four grow it 2% each,
        // to about 10.82; the ten frames after leave it there.
        p.Run("key z 5", "frames 10");  // at least 10, then 2% a step; speed zoom is off for good
        Assert.Equal(10 * Math.Pow(1.02, 4), camera.orthographicSize, 3);
    }

    [Fact] // 20
    public void SceneryAppearsAheadOfTheTrunkAndGoesFarBehind()
    {
        using var p = new Play(("stageselection", "Mountain"), ("stageNormalselection", "Mountain"));
        p.Run("load GameRunning", "frames 4");
        Assert.Equal("(90, 5.8, 0)", p.Get("startsign").transform.position.ToString());  // x 180 halved
        Assert.Equal("(120, 5.3, 0)", p.Get("coin1").transform.position.ToString());
        Assert.Null(p.Get("gold"));  // x 200 is more than 100 ahead

        // At x 300 the start sign at 90 is 210 behind and gone, while the gold at 200 now stands.
        p.Run("place trunk 300 4", "frames 30");
        Assert.Null(p.Get("startsign"));  // more than 100 behind
        Assert.Null(p.Get("coin2"));
        Assert.Equal("(200, 5.3, 0)", p.Get("gold").transform.position.ToString());
        // boxes take the file's size times 0.08: rectangles double height, verticals 4.5 times width
        Assert.Equal("(0.8, 0.8, 1)", p.Get("square1").transform.localScale.ToString());
        Assert.Equal("(1.6, 0.8, 1)", p.Get("rectangle1").transform.localScale.ToString());
        Assert.Equal("(1.8, 1.6, 1)", p.Get("vertical1").transform.localScale.ToString());
        Assert.Equal("(360, 2.8, 0)", p.Get("triangle1").transform.position.ToString());
    }

    [Fact] // 21
    public void PickupsAddCoinsAndGrowAndHide()
    {
        using var p = new Play();
        p.Run("load GameRunning", "frames 3");
        while (p.Get("coinRand") == null) p.Run("load GameRunning", "frames 3");  // built half the time
        WorldController world = p.Get<WorldController>("WorldController");

        // A touched coin adds its value, 10 for coin1, then grows 0.06 and loses 0.08 alpha a
        // frame.
        p.Run("touch coin1", "frames 1");
        Assert.Equal(10, world.tempCoins);
        Assert.Equal("(1.06, 1.06, 1)", p.Get("coin1").transform.localScale.ToString());
        Assert.Equal(0.92, p.Get<SpriteRenderer>("coin1").color.a, 4);
        p.Run("touch startsign", "frames 1");  // no pickup: it stays as it is, and coin1 goes on growing
        Assert.Equal("(1, 1, 1)", p.Get("startsign").transform.localScale.ToString());
        Assert.Equal("(1.12, 1.12, 1)", p.Get("coin1").transform.localScale.ToString());
        p.Run("frames 10");
        Assert.True(p.Active("coin1"));
        // Frame 13 after the touch is at 0.26 s, the first past 0.25 s, so the coin hides; the
        // untouched sign stays.
        p.Run("frames 1");  // past 0.25 s
        Assert.False(p.Active("coin1"));
        Assert.True(p.Active("startsign"));

        // coin2 adds 50.
        p.Run("touch coin2", "frames 1");
        Assert.Equal(60, world.tempCoins);
        p.Run("touch coinRand");  // hides the coin still growing
        Assert.False(p.Active("coin2"));
        // The random coin adds between 10 and 100.
        Assert.InRange(world.tempCoins - 60, 10, 100);
    }

    [Fact] // 22
    public void HeadHitsCostLivesWithEffectsAndEndTheRunWithoutStrength()
    {
        using var p = new Play();
        p.Run("load GameRunning");
        WorldController world = p.Get<WorldController>("WorldController");
        Assert.True(p.Active("life2"));
        Assert.False(p.Active("life3"));  // currentLifes 2

        p.Run("place trunk 82.6 4 20 0", "hit Player 5");  // 5 * 20^4 * 10 * 0.0000005
        Assert.Equal(4, (float)p.Field<DetectDamage>("shirtBody", "damageSum"), 3);
        p.Run("hit Player 2");  // not above the sensitivity 2
        Assert.Equal(4, (float)p.Field<DetectDamage>("shirtBody", "damageSum"), 3);
        // At speed 30 the same hit adds 4 more, for a sum of 8, and still no crash follows.
        p.Run("place trunk 82.6 4 30 0", "hit Player 5");
        Assert.Equal(8, (float)p.Field<DetectDamage>("shirtBody", "damageSum"));
        Assert.False(world.playerCrashed);

        // The first head hit takes a life, from 2 to 1. It pulses the life icon to 1.04 and
        // flashes the red crash overlay at alpha 0.36.
        p.Run("hit Head", "frames 1");
        Assert.Equal(1, (int)p.Field<WorldController>("WorldController", "lifes"));
        Assert.Equal("(1.04, 1.04, 1)", p.Get("life2").transform.localScale.ToString());
        Assert.Equal("RGBA(1, 0.2, 0.2, 0.36)", p.Get<Image>("crashEffect").color.ToString());
        // A head hit 10 frames later is within the second and costs nothing. After 30 more frames
        // life2 is hidden and the overlay is clear.
        p.Run("frames 10", "hit Head", "frames 30");  // within the second: no life lost
        Assert.Equal(1, (int)p.Field<WorldController>("WorldController", "lifes"));
        Assert.False(p.Active("life2"));
        Assert.True(p.Active("life1"));
        Assert.Equal("RGBA(0, 0, 0, 0)", p.Get<Image>("crashEffect").color.ToString());

        // Past the second, a head hit on the last life sets strengthOut instead of crashing, and
        // only the body hit then ends the run.
        p.Run("frames 10", "hit Head");
        Assert.True(world.strengthOut);
        Assert.False(world.playerCrashed);
        p.Run("hit Player");
        Assert.True(world.playerCrashed);
        Assert.True(p.Active("finishScreen"));
    }

    [Fact] // 23
    public void GasDrainsEnergyAndAnEnergyPickupRefillsIt()
    {
        using var p = new Play(("stageselection", "Upland"));
        // 150 frames of gas are 3 s: 1 - 3 / 60 = 0.95.
        p.Run("load SpecialStage", "key d 150");  // 3 of the 60 s
        Assert.Equal(0.95, Energy(p), 4);
        // The energy pickup refills it to exactly 1.
        p.Run("touch energy");
        Assert.Equal(1, Energy(p));
        Assert.False(p.Get<WorldController>("WorldController").energyOut);
    }

    [Fact] // 24
    public void RainWeatherPlaysTheRainSoundAndIsSavedAtTheEnd()
    {
        using (var p = new Play(("prevWeather", "Rain"), ("currentLifes", 1), ("stageselection", "Western"), ("stageNormalselection", "Western")))
        {
            // prevWeather Rain makes Rain slot 0 of the logged lot.
            p.Run("load GameRunning", "frames 10");
            Assert.Equal("Rain", Lot(p)[0]);
            AudioSource rain = p.Get<AudioSource>("rain");
            Assert.Equal(0.3f, p.Get<RainScript2D>("rain").RainIntensity);
            Assert.True(rain.isPlaying);
            Assert.Equal("RainSound", rain.clip.name);
            Assert.Equal(0.3 * (1 - Math.Pow(0.98, 11)), rain.volume, 4);  // closes 2% of the gap a frame
            Assert.Equal("RGBA(0.784, 0.784, 0.784, 0.3)", p.Get<SpriteRenderer>("fogSky").color.ToString());
            p.Run(crash);
            // The crash saves the weather, still Rain.
            Assert.Equal("Rain", Saved("prevWeather"));
        }
        using (var p = new Play())
        {
            // With no saved weather, the rain sound is off and the fog is hidden.
            p.Run("load GameRunning", "frames 10");
            Assert.False(p.Get<AudioSource>("rain").isPlaying);
            Assert.Equal(0, p.Get<SpriteRenderer>("fogSky").color.a);
        }
    }

    [Fact] // 25
    public void SkyAndGroundFadeThroughColourBandsEveryHundredMetres()
    {
        using var p = new Play(("stageselection", "Rock"), ("stageNormalselection", "Rock"));
        p.Run("load GameRunning");
        SpriteRenderer sky = p.Get<SpriteRenderer>("sky1"), ground = p.Get<SpriteRenderer>("ground6");
        Assert.Equal("RGBA(0.941, 0.627, 0.549, 1)", sky.color.ToString());  // 240, 160, 140
        Assert.Equal("RGBA(0.078, 0.235, 0.314, 1)", ground.color.ToString());  // 20, 60, 80

        p.Run("place trunk 682.6 4", "frames 25");  // 150 m, half a second into the 2 s fade to set 2
        Assert.Equal(122, Math.Round(sky.color.g * 255));  // 160 + (10 - 160) / 2 * 0.5
        Assert.Equal("RGBA(0.086, 0.224, 0.314, 1)", ground.color.ToString());  // 22, 57, 80
        p.Run("frames 100");
        Assert.Equal("RGBA(0, 0.039, 0.235, 1)", sky.color.ToString());  // set 2: 0, 10, 60

        p.Run("place trunk 2682.6 4", "frames 5");  // 650 m: fading back to set 1
        p.Run("place trunk 3082.6 4", "frames 25");  // 750 m is band 1 again (shifted by 100)
        Assert.Equal(122, Math.Round(sky.color.g * 255));
    }

    [Fact] // 26
    public void FinishScreenShowsTheRunSavesItAndTheMenuOpensOnTheUpgradeScreen()
    {
        using var p = new Play(("countDrive", 3), ("coins", 500), ("currentLifes", 1));
        // x 1122.6 is 260 m, and 3122 frames are 62.44 s, shown as 1:2.
        p.Run("load GameRunning", "frames 3", "touch startsign", "touch coin1", "place trunk 1122.6 4", "frames 3122");
        p.Run(crash);
        p.Run("frames 40");
        Assert.True(p.Active("finishScreen"));
        Assert.Equal("Alps", p.Text("StageNameText"));
        Assert.Equal("260m", p.Text("yourDistanceMeters"));
        Assert.Equal("+410", p.Text("yourCoinsAmount"));  // coin 10 + goals 100 and 300
        Assert.Equal(" 1:2", p.Text("timeText"));  // 62.44 s
        Assert.True(p.Active("star1"));
        Assert.True(p.Active("star2"));
        Assert.False(p.Active("star3"));
        Assert.False(p.Active("star4"));
        Assert.True(p.Get<Text>("bestRecordNotification").color.a > 0);
        Assert.True(p.Active("buttonExit"));

        // At the end the file holds 500 + 410 coins, one more drive, one race since the menu and
        // the 260 m record.
        Assert.Equal("910", Saved("coins"));
        Assert.Equal("4", Saved("countDrive"));
        Assert.Equal("1", Saved("countFromGame"));
        Assert.Equal(260, SavedFloat("bestRecordAlps"), 3);

        // ClickExit returns to the menu, which opens on the upgrade screen.
        p.Run("click WorldController ClickExit");
        Assert.True(p.Active("upgradeScreen"));
        Assert.False(p.Active("bikeScreen"));
    }

    [Fact] // 27
    public void SpecialStageBuildsItsBoxesAndPickupsFromData()
    {
        using var p = new Play(("stageselection", "Upland"));
        p.Run("load SpecialStage");
        // Clones of the stage's objects, without the stage text copy, number 2000 in all, one per
        // record.
        var built = Host.Objects.Where(o => o.name.EndsWith("(Clone)") && o.name != "stageText(Clone)")
            .GroupBy(o => o.name).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(2000, built.Values.Sum());
        Assert.Equal(1103, built["boxWood(Clone)"]);  // Upland's static boxes are wood
        Assert.Equal(184, built["boxStonedynamic(Clone)"]);
        Assert.Equal(107, built["triangleWood(Clone)"]);
        Assert.Equal(60, built["energy(Clone)"]);
        Assert.Equal(61, built["gold(Clone)"]);
        Assert.False(built.ContainsKey("boxStone(Clone)"));
        Transform first = p.Get("triangleWood").transform;  // record 0; 0; 2; 2; 0; 1; 1
        Assert.Equal("(55, 200, 0)", first.position.ToString());
        Assert.Equal("(0.8, 0.8, 1)", first.localScale.ToString());
        // x = 55 + 120 / 4 = 85 and y = 200 + 24 / 4 = 206, the same rule that puts record 0 at
        // (55, 200).
        Transform coin = p.Get("coin10").transform;  // record 120; 24; 2; 2; 3: pickups keep their scale
        Assert.Equal("(85, 206, 0)", coin.position.ToString());
        Assert.Equal("(1, 1, 1)", coin.localScale.ToString());

        // fractions on a device with a decimal comma
        Resource("Stages/Stone/stage.txt", string.Join(";", Enumerable.Repeat("4.5;0;2.5;2;0;0;0", 2000)));
        // Each record is 4.5;0;2.5;2;0;0;0, giving x = 55 + 4.5 / 4 = 56.125 and scale 2.5 * 0.4 =
        // 1 under de-DE too.
        using var q = new Play(("stageselection", "Stone"));
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        q.Run("load SpecialStage");
        Assert.Equal(56.125f, q.Get("boxStone").transform.position.x);
        Assert.Equal(1f, q.Get("boxStone").transform.localScale.x);
    }

    [Fact] // 28
    public void FpsOverlayAndGasButtonPulse()
    {
        using var p = new Play();
        p.Run("load GameRunning");
        Assert.Equal(new[] { "2.0 ms (500 fps)" }, Host.guiLabels);  // a tenth of the way to 0.02 s
        Transform button = p.Get("buttonGas").transform;
        var scales = new List<float>();
        for (int i = 0; i < 60; i++)
        {
            scales.Add(button.localScale.x);
            p.Run("frames 1");
        }
        Assert.Equal(1.01, scales[9], 4);  // 0.97 + 10 steps of 0.02 * 0.2
        // The pulse peaks near 0.97 + 0.5 s * 0.2 = 1.07, give or take a step around the turn.
        Assert.InRange(scales.Max(), 1.0699f, 1.0741f);  // turns at 0.5
        // Past the turn the scale shrinks again.
        Assert.True(scales[45] < scales[35]);
        // After 200 frames in all, the smoothed frame time has reached 20 ms.
        p.Run("frames 140");
        Assert.Equal(new[] { "20.0 ms (50 fps)" }, Host.guiLabels);
    }

    [Fact]
    public void WheelieCoinsComeFromTheRearWheelAloneOnTheGround()
    {
        using var p = new Play(("wheelieCoins", 2));
        // At speed 50 the trunk covers 50 * 0.02 / 4 = 0.25 m a frame.
        p.Run("load GameRunning", "place trunk 82.6 4 50 0", "frames 1");  // 0.25 m a step
        WorldController world = p.Get<WorldController>("WorldController");
        // With the rear wheel alone on the ground for 9 frames, 2.25 m * 2 = 4.5, counted as 4.
        for (int i = 0; i < 9; i++) p.Run("hit Rearwheel", "frames 1");
        Assert.Equal(4, world.tempCoins);  // 2.25 m at 2 a metre
        // While both wheels touch the ground, no wheelie coins are added.
        for (int i = 0; i < 9; i++) p.Run("hit Rearwheel", "hit Frontwheel", "frames 1");
        p.Run("frames 9");
        Assert.Equal(4, world.tempCoins);
    }

    [Fact]
    public void LivesStrengthOutAndGoldGivingBackALostLifeOnly()
    {
        using var p = new Play(("currentLifes", 1));
        // With one life and none lost, touching the first gold changes nothing.
        p.Run("load GameRunning", "place trunk 150 4", "frames 6", "touch gold", "frames 1");
        WorldController world = p.Get<WorldController>("WorldController");
        Assert.Equal(1, (int)p.Field<WorldController>("WorldController", "lifes"));  // none was lost
        Assert.False(p.Active("lifeAdd"));
        Assert.False(p.Active("life2"));

        // A head hit on the only life hides life1 and sets strengthOut.
        p.Run("hit Head", "frames 40");
        Assert.True(world.strengthOut);
        Assert.False(p.Active("life1"));
        // The gold at 3500 gives the life back, clears strengthOut and shows lifeAdd.
        p.Run("place trunk 3450 4", "frames 10", "touch gold", "frames 1");  // the gold at x 3500
        Assert.Equal(1, (int)p.Field<WorldController>("WorldController", "lifes"));
        Assert.False(world.strengthOut);
        Assert.True(p.Active("life1"));
        Assert.True(p.Active("lifeAdd"));
        p.Run("hit Player");  // a body hit with strength left is nothing
        Assert.False(world.playerCrashed);

        // Ten frames later a head hit takes the strength again. A second head hit, 51 frames on,
        // ends the run.
        p.Run("frames 10", "hit Head");
        Assert.True(world.strengthOut);
        p.Run("frames 51", "hit Head");  // a head hit without strength ends the run
        Assert.True(world.playerCrashed);
    }

    [Fact]
    public void SixtySecondsOfGasRunTheEnergyOutAndEndTheRun()
    {
        using var p = new Play();
        // 2950 frames of gas are 59 s, which leaves 1 / 60 of the energy.
        p.Run("load GameRunning", "key d 2950");
        WorldController world = p.Get<WorldController>("WorldController");
        Assert.False(world.energyOut);
        p.Run("frames 500");  // no gas, no drain
        Assert.Equal(1 / 60f, Energy(p), 4);
        Assert.False(world.energyOut);
        // 60 more frames are 1.2 s of gas, more than the 1 s left, so the energy runs out, the run
        // ends and the smoke stops.
        p.Run("key d 60");
        Assert.True(world.energyOut);
        Assert.True(world.playerCrashed);
        Assert.True(p.Active("finishScreen"));
        Assert.False(p.Get<ParticleSystem>("Smoke Particle System").isPlaying);
    }

    [Fact]
    public void GoalCoinsForGoalsFirstReachedAndDoubledWithCoinMultiX2()
    {
        // The best of 120 m is already past goal 1, so only goals reached for the first time pay,
        // doubled by coinMultiX2.
        using var p = new Play(("bestRecordAlps", 120), ("coinMultiX2", 1), ("coins", 500), ("currentLifes", 1));
        p.Run("load GameRunning", "frames 3", "touch coin1", "place trunk 3362.6 4", "frames 1");  // 820 m
        p.Run(crash);
        WorldController world = p.Get<WorldController>("WorldController");
        Assert.Equal(1820, world.tempCoins);  // (10 + 300 + 600) * 2: goal 1 was reached before
        Assert.True(world.earnedGoal4show);
        // 500 + 1820 = 2320.
        Assert.Equal("2320", Saved("coins"));
    }

    [Fact]
    public void BestRecordIsKeptOnlyWhenBeaten()
    {
        using var p = new Play(("bestRecordAlps", 300), ("currentLifes", 1));
        p.Run("load GameRunning", "place trunk 150 4", "frames 10");
        Assert.Null(p.Get("gold"));  // a gold before the best record is not built again
        p.Run("place trunk 882.6 4", "frames 1");  // 200 m
        p.Run(crash);
        p.Run("frames 40");
        // 200 m falls short of 300, so the record and the best distance stay 300 and no
        // notification shows.
        Assert.Equal("300", Saved("bestRecordAlps"));
        Assert.Equal(300, p.Get<WorldController>("WorldController").bestDistance);
        Assert.Equal(0, p.Get<Text>("bestRecordNotification").color.a);

        // Reloading in the same Play keeps the saved prefs. 400 m beats 300 and is saved.
        p.Run("load GameRunning", "place trunk 1682.6 4", "frames 1");  // 400 m
        p.Run(crash);
        p.Run("frames 40");
        Assert.Equal(400, SavedFloat("bestRecordAlps"), 3);
        Assert.True(p.Get<Text>("bestRecordNotification").color.a > 0);
    }

    // the weather lot that Weather logs at the start: slot 0 (the saved one) and the three to come
    static string[] Lot(Play p) { return p.log.Last(l => l.Split(", ").Length == 4).Split(", "); }

    [Fact]
    public void WeatherCycleSavesTheStateItHasReached()
    {
        using var p = new Play(("currentLifes", 1));
        string[] lot;
        // Reloads until slot 1 differs from slot 0; with no saved weather, slot 0 is Sun.
        do { p.Run("load GameRunning"); lot = Lot(p); } while (lot[1] == lot[0]);  // a lot that changes
        Assert.Equal("Sun", lot[0]);
        // 3000 frames are 60 s.
        p.Run("frames 3000");  // 60 s: the fade to slot 1 (30-54 s) is done
        // After the fade the rain intensity is slot 1's: 0.3 for Rain and 0 for any other weather.
        Assert.Equal(lot[1] == "Rain" ? 0.3 : 0, p.Get<RainScript2D>("rain").RainIntensity, 3);
        p.Run(crash);
        Assert.Equal(lot[1], Saved("prevWeather"));  // past 42 s, the middle of the first fade

        string[] next;
        // Reloads until slot 2 differs from slot 1, so the saved weather shows which slot was
        // reached.
        do { p.Run("load GameRunning"); next = Lot(p); } while (next[2] == next[1]);
        Assert.Equal(lot[1], next[0]);  // the next run starts where this one ended
        // 4500 frames are 90 s, before 96 s, the middle of 84-108, so slot 1 is saved.
        p.Run("frames 4500");  // 90 s: the fade to slot 2 (84-108 s) is short of its middle
        p.Run(crash);
        Assert.Equal(next[1], Saved("prevWeather"));

        do { p.Run("load GameRunning"); next = Lot(p); } while (next[3] == next[2]);
        // 7000 frames are 140 s, and the third fade has barely begun, so slot 2 is saved.
        p.Run("frames 7000");  // 140 s: the fade to slot 3 (138-162 s) has just begun
        p.Run(crash);
        Assert.Equal(next[2], Saved("prevWeather"));
    }
}
