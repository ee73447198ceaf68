/*
 * Race tests reach a race through GameTest.Race, which passes car and level selection and waits
 * past the scene load. They then drive it with text commands: "wait" advances time, "cross" takes
 * a car index (0 for the player) followed by the waypoints that car passes, "touch", "release",
 * "tilt" and "key" give input, and "tap" presses a HUD button. Checks read the HUD lines on the
 * screen, the RaceManager and car controllers found in the scene, and the saved prefs. Positions
 * are compared with the Near tolerance, and waypoint objects are found by their "Waypoint N"
 * names. Finishing, restarting and going home load new scenes, so the tests find the RaceManager
 * again after those steps.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RaceTests : GameTest
    {
        /// <summary>
        /// One lap's waypoints in order. Crossing 0 after all eight closes a lap, so "cross 0" +
        /// Lap + " 0" moves the player from lap 1 to lap 2.
        /// </summary>
        const string Lap = " 0 1 2 3 4 5 6 7";

        /// <summary>
        /// Text after "Text_Timer: " on the current screen.
        /// </summary>
        string Timer => Regex.Match(screen, "Text_Timer: (.*)").Groups[1].Value;

        static Vector3 Position(int waypoint) => GameObject.Find("Waypoint " + waypoint).transform.position;

        /// <summary>
        /// Vectors count as equal when they lie within 0.001 of each other.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);

        static RCC_CarControllerV3 Controller(Car car) => car.thisCarObject.GetComponent<RCC_CarControllerV3>();

        [Fact]
        public void TheTrackMakesTheRaceTunesTheCarsAndReleasesThemAfterTheLights()
        {
            // Level 0 has three cars: the player's car id 0 and two opponents with id 1.
            RaceManager race = Race();
            Assert.Equal(3, race.raceCars.Count);
            Assert.Equal(0, race.myCar.id);
            Assert.All(race.raceCars, c => Assert.Equal(c == race.myCar ? 0 : 1, c.id));
            var starts = GameObject.Find("StartPositions").transform.Cast<Transform>().Select(t => t.position).ToList();
            foreach (Car car in race.raceCars)
            {
                Transform t = car.thisCarObject.transform;
                // The player's car stands 3 above its start point, while the opponents sit exactly
                // on theirs.
                Vector3 start = t.position - (car == race.myCar ? new Vector3(0, 3, 0) : Vector3.zero);
                Assert.Contains(start, starts);
                // Each car starts facing waypoint 0.
                Near((Position(0) - start).normalized, t.forward);
            }
            Assert.Equal(3, race.raceCars.Select(c => c.thisCarObject.transform.position).Distinct().Count());
            RCC_CarControllerV3 player = race.myCarController, opponent = Controller(race.raceCars.First(c => c != race.myCar));
            // Tuning differs by side. The player gets 300 top speed, 6000 engine torque, 4000
            // brake torque and a 35 steer angle without the sensitivity adjuster. Opponents get
            // 350, 7000, 7200 and 63, with the adjuster.
            Assert.Equal((300f, 6000f, 4000f, 35f, false), (player.maxspeed, player.engineTorque, player.brakeTorque, player.orgSteerAngle, player.steerAngleSensitivityAdjuster));
            Assert.Equal((350f, 7000f, 7200f, 63f, true), (opponent.maxspeed, opponent.engineTorque, opponent.brakeTorque, opponent.orgSteerAngle, opponent.steerAngleSensitivityAdjuster));

            // The lights go on one per second. After 3 s Light_2 is lit and no car can move; at 4
            // s the lights clear and every car is released.
            Run("wait 1");
            Shows("Light_0");
            Hides("Light_1");
            Run("wait 1", "wait 1");
            Shows("Light_2");
            Assert.DoesNotContain(race.raceCars, c => Controller(c).canControl);
            Run("wait 1");
            Hides("Light_0");
            Assert.All(race.raceCars, c => Assert.True(Controller(c).canControl));
        }

        [Theory]
        [InlineData(0, "0,1")]
        [InlineData(1, "1")]
        [InlineData(2, "0,1,2")]
        [InlineData(3, "2,3")]
        [InlineData(4, "2,3")]
        [InlineData(5, "3,4")]
        [InlineData(6, "1,2,3,4")]
        [InlineData(7, "3,4,5,6")]
        [InlineData(8, "3,4,5,6")]
        [InlineData(9, "3,4,5,6")]
        [InlineData(10, "3,4,5,6")]
        [InlineData(11, "3,4,5,6")]
        [InlineData(12, "4,5,6,7")]
        [InlineData(13, "4,5,6,7")]
        [InlineData(14, "7,8,9")]
        [InlineData(15, "3,4,5,6,7,8,9")]
        [InlineData(16, "3,4,5,6,7,8,9")]
        [InlineData(17, "3,4,5,6,7,8,9")]
        [InlineData(18, "8,9")]
        [InlineData(19, "8,9")]
        [InlineData(20, "8,9")]
        [InlineData(21, "0,1,2,3,4,5")]
        public void OpponentsComeFromTheDifficultysPoolAndFillTheLevelsField(int difficulty, string pool)
        {
            Begin();
            Run("tap Button_Race", "tap Button_Race");
            // The level selection already wrote its race keys when it was shown, so overriding
            // them here, before the Race tap, makes the race read level index 46 and this
            // difficulty.
            PlayerPrefs.SetInt("UR_Level", 46);
            PlayerPrefs.SetInt("UR_Difficulty", difficulty);
            Run("tap Button_Race");
            Run("wait 0.3");
            RaceManager race = Find<RaceManager>();
            // Level index 46 fills 11 distinct start positions.
            Assert.Equal(11, race.raceCars.Select(c => c.thisCarObject.transform.position).Distinct().Count());
            // Every opponent id must come from this difficulty's pool. The sets merge repeated
            // ids, and a pool id need not appear.
            Assert.Subset(pool.Split(',').Select(int.Parse).ToHashSet(), race.raceCars.Where(c => c != race.myCar).Select(c => c.id).ToHashSet());
            Shows("Text_Position: 1/11");
        }

        [Fact]
        public void TheHudShowsPlaceLapAndTimer()
        {
            Race();
            // After 5 s the HUD shows first of three, lap 1 of 2, and the elapsed time.
            Run("wait 5");
            Shows("Text_Position: 1/3");
            Shows("Text_Lap: 1/2");
            Shows("Text_Timer: 00:05");
            // One full lap plus waypoint 0 advances the lap display to 2/2.
            Run("cross 0" + Lap + " 0", "wait 0.3");
            Shows("Text_Lap: 2/2");
        }

        [Fact]
        public void TouchesInTheBottomThirdGiveGasOrBrakeAndTiltSteers()
        {
            RCC_CarControllerV3 car = Race().myCarController;
            // At y 100, a touch at x 200 or 640 brakes and a touch at x 1000 gives gas. A touch at
            // y 500 leaves the last input unchanged.
            Run("touch 200 100");
            Assert.Equal((0f, 1f), (car.gasInput, car.brakeInput));
            Run("touch 1000 500", "touch 640 100");
            Assert.Equal((0f, 1f), (car.gasInput, car.brakeInput));
            Run("touch 1000 100", "touch 200 500");
            Assert.Equal((1f, 0f), (car.gasInput, car.brakeInput));
            // Release clears gas and brake, and the tilt value passes straight into steerInput.
            Run("release", "tilt -0.4");
            Assert.Equal((0f, 0f, -0.4f), (car.gasInput, car.brakeInput, car.steerInput));
        }

        [Fact]
        public void NosPushesThePlayersCarWithItsOwnNitroDrainsAndRefills()
        {
            // UR_Car 9 makes the player race car 9.
            RaceManager race = Race(0, ("UR_Car", 9));
            GameObject nos = race.playerCarObject.Find("NOS").gameObject;
            // The gauge is empty at the start, so the first tap does nothing.
            Run("tap Button_NOS");
            Assert.False(nos.activeInHierarchy);
            // After 7 s of filling, a tap fires NOS: its object turns on, its button hides and a
            // sound is logged.
            Run("wait 7", "tap Button_NOS");
            Assert.True(nos.activeInHierarchy);
            Hides("[Button_NOS]");
            Assert.Contains("Sound: nos", Log);
            var body = race.playerCarObject.GetComponent<Rigidbody>();
            Vector3 before = body.velocity;
            Run("wait 0.02");
            // A single 0.02 s step adds forward × 180 to the velocity.
            Near(race.playerCarObject.forward * 180, body.velocity - before);
            // One second later the boost has ended: the button is back and the gauge image is
            // gone. Another second refills the gauge to 0.02.
            Run("wait 1");
            Assert.False(nos.activeInHierarchy);
            Shows("[Button_NOS]");
            Hides("Image_NOS");
            Run("wait 1");
            Shows("Image_NOS fill=0.02");
            Run("wait 80", "tap Button_NOS", "wait 7");
            Shows("[Button_NOS]");
        }

        [Fact]
        public void TheNKeyBoostsWhileTheGaugeLasts()
        {
            RaceManager race = Race();
            var extras = race.playerCarObject.GetComponent<CarExtras>();
            var body = race.playerCarObject.GetComponent<Rigidbody>();
            // With the gauge still empty, pressing N right away does nothing.
            Run("key N", "wait 0.1");
            Assert.False(extras.nos.activeInHierarchy);
            Run("wait 6");
            // About 6.1 s after the start, the gauge reads 0.06.
            Assert.Equal(0.06f, extras.nosSprite.fillAmount, 2);
            Run("key N", "wait 0.45");
            Assert.True(extras.nos.activeInHierarchy);
            Assert.True(extras.nosSprite.fillAmount < 0.05f);
            // Mid-boost, the speed matches forward × 0.8 × 4, which is 3.2, within three decimals.
            Assert.Equal(0, Vector3.Distance(race.playerCarObject.forward * 0.8f * 4, body.velocity), 3);
            Run("wait 1");
            Assert.False(extras.nos.activeInHierarchy);
        }

        [Fact]
        public void WaypointsCountInOrderAndALapNeedsThemAll()
        {
            RaceManager race = Race();
            Car player = race.myCar;
            // Trace: 0 counts; 2 is skipped because 1 is still missing; 1 counts; 3 is skipped
            // because 2 is missing. That leaves [0, 1].
            Run("cross 0 0 2 1 3");
            Assert.Equal(new[] { 0, 1 }, player.waypointsInCurrentLap);
            // Crossing 0 again without the rest of the waypoints does not close a lap.
            Run("cross 0 0");
            Assert.Equal(0, player.currentLap);
            // The 2 through 7 fill the lap, and the final 0 closes it, starting lap 1 with only
            // waypoint 0 counted.
            Run("cross 0" + Lap + " 0");
            Assert.Equal((1, 1), (player.currentLap, player.waypointsInCurrentLap.Count));
        }

        [Fact]
        public void CarsRankByLapThenWaypointsThenDistance()
        {
            RaceManager race = Race();
            // The opponent has three waypoints and the player two, so the player is second.
            Run("cross 1 0 1 2", "cross 0 0 1", "wait 0.5");
            Shows("Text_Position: 2/3");
            // Both cars now have three waypoints in the same lap. With those tied, only the
            // positions placed below separate them, and they are expected to rank the player
            // first.
            Run("cross 0 2");
            race.playerCarObject.position = Position(1) + new Vector3(20, 0, 0);
            race.raceCars.First(c => c != race.myCar && c.waypointsInCurrentLap.Count == 3).thisCarObject.transform.position = Position(1) + new Vector3(5, 0, 0);
            Run("wait 0.6");
            Shows("Text_Position: 1/3");
            // The opponent reaches a fourth waypoint and moves ahead again.
            Run("cross 1 3", "wait 0.5");
            Shows("Text_Position: 2/3");
        }

        [Fact]
        public void FinishingFirstWinsTheRewardAndUnlocksTheNextLevel()
        {
            Race();
            // The first 0 is repeated and does not count, so after one Lap the player has not
            // finished.
            Run("wait 2", "cross 0 0" + Lap);
            Hides("Text_Reward: 500");
            // This 0 closes lap 1, and the trailing 0 closes lap 2, which finishes the two-lap
            // race after the 2 s waited.
            Run("cross 0" + Lap + " 0");
            Shows("Text_LevelTitle: LEVEL 1");
            Shows("Text_Reward: 500");
            Shows("Text_Position: 1/3");
            Shows("Text_Time: 00:02");
            Shows("[Button_NextLevel]");
            // The first place earns 500 coins (2,500 + 500) and unlocks level 1. An interstitial
            // shows at the Race tap in the menu and another at the finish.
            Assert.Equal(3000, PlayerPrefs.GetInt("UR_Coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("isLevel1Unlocked"));
            Assert.Equal(2, Regex.Matches(Log, "Ad: interstitial").Count);
            Run("tap Button_Home");
            Shows("Text_Coins: 3,000");
        }

        [Fact]
        public void FinishingLaterLosesWithThePlaceAndFiftyCoins()
        {
            Race();
            // Opponent 2 finishes first with two full laps, and the result panel does not yet
            // appear.
            Run("cross 2 0" + Lap + Lap + " 0");
            Hides("Text_Reward: 50");
            Run("cross 0 0" + Lap + Lap + " 0");
            Shows("Text_Reward: 50");
            Shows("Text_Position: 2/3");
            Shows("Text_LevelTitle: LEVEL 1");
            // A later finish pays 50 (2,500 + 50) and leaves level 1 locked.
            Assert.Equal(2550, PlayerPrefs.GetInt("UR_Coins"));
            Assert.Equal(0, PlayerPrefs.GetInt("isLevel1Unlocked"));
        }

        [Fact]
        public void WinningTheLastLevelHidesNextLevel()
        {
            Race(49);
            // These crossings cover five laps on level 50, with 11 cars in the field.
            Run("cross 0 0" + string.Concat(Enumerable.Repeat(Lap, 5)) + " 0");
            Shows("Text_LevelTitle: LEVEL 50");
            Shows("Text_Position: 1/11");
            Hides("[Button_NextLevel]");
        }

        [Fact]
        public void PauseStopsTimeUntilResumeAndRestartOrHomeLeave()
        {
            RaceManager race = Race();
            Run("wait 2", "tap Button_Pause");
            string paused = Timer;
            Run("wait 3");
            // Pausing sets timeScale to 0, and the timer stands still through the wait.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(paused, Timer);
            Run("tap Button_Resume", "wait 2");
            Assert.NotEqual(paused, Timer);
            Hides("[Button_Resume]");
            // Restart loads a new scene: a fresh RaceManager with no waypoints counted and
            // timeScale back at 1.
            Run("cross 0 0 1", "tap Button_Pause", "tap Button_Restart", "wait 0.3");
            Assert.Equal(1, Time.timeScale);
            Assert.NotSame(race, Find<RaceManager>());
            Assert.Empty(Find<RaceManager>().myCar.waypointsInCurrentLap);
            Shows("Text_Timer: 00:01");
            // Home returns to the menu and also restores timeScale to 1.
            Run("tap Button_Pause", "tap Button_Home");
            Assert.StartsWith("-- Menu --", screen);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void CameraButtonCyclesThreePresets()
        {
            RaceManager race = Race();
            var camera = Find<RCC_Camera>();
            // The camera follows the player's car. Each tap moves to the next distance and height
            // preset, and the third tap wraps back to the first.
            Assert.Same(race.playerCarObject, camera.playerCar);
            Assert.Equal((2.6f, 1.09f), (camera.TPSDistance, camera.TPSHeight));
            Run("tap Button_Camera");
            Assert.Equal((1.6f, 0.9f), (camera.TPSDistance, camera.TPSHeight));
            Run("tap Button_Camera");
            Assert.Equal((5f, 3f), (camera.TPSDistance, camera.TPSHeight));
            Run("tap Button_Camera");
            Assert.Equal((2.6f, 1.09f), (camera.TPSDistance, camera.TPSHeight));
        }

        [Fact]
        public void ResetPutsTheCarOnItsLastWaypointFacingTheNextAndLiftsIt()
        {
            Transform car = Race().playerCarObject;
            Vector3 start = car.position;
            // With no waypoint crossed yet, a reset puts the car 3 above where it stood at the
            // start.
            Run("tap Button_Reset");
            Near(start + new Vector3(0, 3, 0), car.position);
            // A reset puts the car 3 above the last waypoint it counted, facing the next waypoint.
            Run("cross 0 0 1 2 3", "tap Button_Reset");
            Near(Position(3) + new Vector3(0, 3, 0), car.position);
            Near((Position(4) - Position(3)).normalized, car.forward);
            // From waypoint 7, the next one wraps to 0.
            Run("cross 0 4 5 6 7", "tap Button_Reset");
            Near((Position(0) - Position(7)).normalized, car.forward);
        }

        [Fact]
        public void AfterARaceNextLevelRestartAndHomeLoadTheirScenes()
        {
            Race();
            // A first place on level 0 leads through Next Level to Track1, which carries level 1's
            // keys and opponents from difficulty 2's pool.
            Run("cross 0 0" + Lap + Lap + " 0", "tap Button_NextLevel", "wait 0.1");
            Assert.StartsWith("-- Track1 --", screen);
            RaceManager race = Find<RaceManager>();
            Assert.Equal((1, 2, 2), (race.levelID, race.difficulty, race.totalLaps));
            Assert.Subset(new[] { 0, 1, 2 }.ToHashSet(), race.raceCars.Where(c => c != race.myCar).Select(c => c.id).ToHashSet());
            // Each finish lets the opponent finish first, and the result panel's Restart and Home
            // still load their scenes.
            Run("cross 1 0" + Lap + Lap + " 0", "cross 0 0" + Lap + Lap + " 0", "tap Button_Restart", "wait 0.1");
            Assert.StartsWith("-- Track1 --", screen);
            Assert.NotSame(race, Find<RaceManager>());
            Run("cross 1 0" + Lap + Lap + " 0", "cross 0 0" + Lap + Lap + " 0", "tap Button_Home");
            Assert.StartsWith("-- Menu --", screen);
        }

        [Fact]
        public void AutoScreenshotWritesAPngEveryTimeFactorSecondsAboveTwo()
        {
            const string folder = "/Users/teltator/Desktop/UR";
            string created = null;
            // This finds the highest folder that does not exist yet, so the finally block deletes
            // only what the test created.
            for (string d = folder; !Directory.Exists(d); d = Path.GetDirectoryName(d))
            {
                created = d;
            }
            Directory.CreateDirectory(folder);
            string[] before = Directory.GetFiles(folder);
            // Files in the folder that were not there before the test.
            string[] Screenshots() => Directory.GetFiles(folder).Except(before).ToArray();
            try
            {
                Begin();
                new GameObject("Screenshots").AddComponent<AutoScreenshot>().timeFactor = 3;
                // With timeFactor 3, one file exists after 3.1 s. The test checks its first four
                // bytes against the expected header.
                Run("wait 3.1");
                Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Screenshots().Single()).Take(4));
                Run("wait 3");
                Assert.Equal(2, Screenshots().Length);
                System.Array.ForEach(Screenshots(), File.Delete);

                // A second Begin starts a new world. With timeFactor 2, no file is written in 5 s.
                Begin();
                new GameObject("Screenshots").AddComponent<AutoScreenshot>().timeFactor = 2;
                Run("wait 5");
                Assert.Empty(Screenshots());
            }
            finally
            {
                System.Array.ForEach(Screenshots(), File.Delete);
                if (created != null)
                {
                    Directory.Delete(created, true);
                }
            }
        }
    }
}
