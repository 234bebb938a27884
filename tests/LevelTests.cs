/*
 * Plays through whole levels in scenes the host builds, from start-up to finish, death, continue
 * and the menus, and asserts on state, HUD and coins. StartLevel loads a scene, and RunLevel steps
 * frames until the level runs, failing after 600. FlyTo, Hull, Crash, ToRaft and Menu are the
 * moves and lookups that the tests share, and GameplayRuleTests calls them too. Most frames run
 * through Contacts, while some tests step EngineHost directly. Output captures the console where
 * the game reports only by printing.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Level play, each part started in a level scene the host builds: level start, flying, rescue,
    /// hazards, level flow, missions, loot and spawners, sharing and the tutorial.
    /// </summary>
    public class LevelTests : GameTest
    {
        public LevelTests()
        {
            // The stage number and the high score flag are static and outlive a scene.
            LevelConfig.levelNumber = 1;
            LevelConfig.isHighScore = false;
            // A held mission that no test here completes, so that no random one pays coins.
            GlobalPlayerState.Instance.Missions.Add(new PassLevelMission());
        }

        /// <summary>
        /// Loads the level scene and runs it.
        /// </summary>
        internal static LevelConfig StartLevel(string scene)
        {
            EngineHost.LoadScene(scene);
            return RunLevel();
        }

        /// <summary>
        /// Runs frames, with the host's contacts, until the level runs.
        /// </summary>
        internal static LevelConfig RunLevel()
        {
            // At most 600 frames are run. A level that has not reached RUNNING by then fails the
            // assert below instead of looping on.
            for (int i = 0; i < 600 && LevelConfig.instance.levelState != LevelConfig.LevelState.RUNNING; i++)
                Contacts.Frames(1);
            Assert.Equal(LevelConfig.LevelState.RUNNING, LevelConfig.instance.levelState);
            return LevelConfig.instance;
        }

        /// <summary>
        /// Puts the chopper at a place, at rest, and runs two frames there.
        /// </summary>
        internal static void FlyTo(PlayerLogic player, Vector2 position)
        {
            // Setting both position and velocity on the rigid body leaves the chopper at rest at
            // the new place, and the two frames let contacts there fire.
            player.RigidBody.position = position;
            player.RigidBody.velocity = Vector2.zero;
            Contacts.Frames(2);
        }

        internal static Collider2D Hull()
        {
            // The hull is looked up as the object named Body, and the tests hit its collider.
            return GameObject.Find("Body").GetComponent<Collider2D>();
        }

        internal static void Crash()
        {
            // A crash is the hull entering the die zone, sent as a trigger.
            EngineHost.SendTrigger(GameObject.Find("DeathZone").GetComponent<Collider2D>(), Hull());
        }

        internal static void ToRaft(Component person)
        {
            // The person's collider is sent into the first Goal found, the raft.
            EngineHost.SendTrigger(Object.FindObjectOfType<Goal>().GetComponent<Collider2D>(), person.GetComponent<Collider2D>());
        }

        internal static Transform Menu(string path)
        {
            // Paths are relative to MenuCanvas, and Find gives null for a missing path.
            return GameObject.Find("MenuCanvas").transform.Find(path);
        }


        [Theory]
        [InlineData("testscene", "Oil Rig")]
        [InlineData("desert", "Desert")]
        [InlineData("survival", "Survival")]
        public void LevelStartLaysOutTheStageAndRunsAfterTheCameraDrive(string scene, string folder)
        {
            // With the missions cleared, the assert at the end shows that the level has added
            // exactly one mission by the time it runs.
            GlobalPlayerState.Instance.Missions.Clear();
            EngineHost.LoadScene(scene);
            // One frame in, the level must still be starting up, with the stage text shown, the
            // layout made, the raft and chopper placed and the camera drive running.
            Contacts.Frames(1);
            LevelConfig level = LevelConfig.instance;
            Assert.Equal(LevelConfig.LevelState.STARTING_UP, level.levelState);
            Assert.Equal("STAGE 1", level.helpText.text);
            Assert.Equal('S', LevelConfig.levelData[0]);
            Assert.NotNull(GameObject.Find("Raft(Clone)"));
            Assert.NotNull(Object.FindObjectOfType<PlayerLogic>());
            Assert.True(Camera.main.GetComponent<FollowPlayer>().CameraDriveActive);

            // Collects the names of every blocker and platform prefab in tiers 0 to 2 of the
            // scene's folder, each with the (Clone) suffix that an instance gets.
            string[] modules = Enumerable.Range(0, 3)
                .SelectMany(i => Resources.LoadAll<GameObject>(folder + "/Blockers/" + i).Concat(Resources.LoadAll<GameObject>(folder + "/Platforms/" + i)))
                .Select(m => m.name + "(Clone)").ToArray();
            Blocker[] placed = Object.FindObjectsOfType<Blocker>().Where(b => b.name != "Boundary(Clone)").ToArray();
            // Each layout character after the leading S gives one placed module, boundaries not
            // counted.
            Assert.Equal(LevelConfig.levelData.Length - 1, placed.Length);
            Assert.All(placed, b => Assert.Contains(b.name, modules));

            RunLevel();
            Assert.Single(GlobalPlayerState.Instance.Missions);
        }

        [Fact]
        public void FlyingSteersByPointerOrStickHoversWhenLetGoAndKeepsUnderMaxSpeed()
        {
            // Ladder 2 is checked at the end: the ladder must have 5 + 2 children, and the last
            // one, at index 6, must be tagged Ladder.
            GlobalPlayerState.Instance.SelectedChoppa.Ladder = 2;
            StartLevel("testscene");
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            Vector3 start = player.transform.position;

            // Holding the pointer at the top centre of the screen flies the chopper up. After 90
            // frames it must be moving, must have risen more than 3 units and must keep a speed
            // between 1 and its MaxSpeed, with 0.01 allowed for float error.
            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height), true);
            Contacts.Frames(90);
            Assert.Equal(PlayerLogic.PlayerState.MOVING, player.state);
            Assert.True(player.transform.position.y > start.y + 3);
            Assert.InRange(player.RigidBody.velocity.magnitude, 1, player.GetComponent<MaxSpeed>().maxSpeed + 0.01f);

            // Letting go hovers, and the stick does nothing until the settings' toggle turns it on.
            Input.SetMouse(Vector3.zero, false);
            DragStick();
            Contacts.Frames(3);
            Assert.Equal(PlayerLogic.PlayerState.HOVERING, player.state);

            // Setting the stick's key to 1 and loading the level again makes the same drag steer
            // the chopper more than 0.5 to the right in 30 frames.
            PlayerPrefs.SetFloat(VirtualJoystick.PrefsKey, 1);
            StartLevel("testscene");
            player = Object.FindObjectOfType<PlayerLogic>();
            DragStick();
            float x = player.transform.position.x;
            Contacts.Frames(30);
            Assert.Equal(PlayerLogic.PlayerState.MOVING, player.state);
            Assert.True(player.transform.position.x > x + 0.5f);

            Transform ladder = player.GetComponentInChildren<ExternalLadder>().transform;
            Assert.Equal(5 + 2, ladder.childCount);
            Assert.Equal("Ladder", ladder.GetChild(6).tag);
        }

        private static void DragStick()
        {
            VirtualJoystick stick = Object.FindObjectOfType<VirtualJoystick>();
            // The drag ends 200 pixels to the right of where the press went down.
            stick.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(100, 100) });
            stick.OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(300, 100) });
        }

        [Fact]
        public void RescueHooksThePersonWithTheLadderAndTheRaftSavesItAndFinishesTheStage()
        {
            LevelConfig level = StartLevel("testscene");
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            Human person = Object.FindObjectOfType<Human>();
            Assert.Single(GameObject.FindGameObjectsWithTag(Constants.TAG_PEOPLE));

            // Hovering low over the person, the bottom rung touches it.
            FlyTo(player, (Vector2)person.transform.position + new Vector2(0, 1.5f));
            // The grab is a HingeJoint2D on the person, connected to the ladder's body.
            Assert.NotNull(person.GetComponent<HingeJoint2D>());
            Assert.Equal("Ladder", person.GetComponent<HingeJoint2D>().connectedBody.tag);

            Transform raft = Object.FindObjectOfType<Goal>().transform;
            // Hovering 3.8 above the raft brings the person in: it becomes the raft's child, the
            // joint is gone, one coin is credited, the stage is finished and the complete menu
            // shows.
            FlyTo(player, raft.position + new Vector3(0, 3.8f));
            Assert.Same(raft, person.transform.parent);
            Assert.Null(person.GetComponent<HingeJoint2D>());
            Assert.Equal(1, GlobalPlayerState.Instance.coins);
            Assert.Equal(LevelConfig.LevelState.FINISHED, level.levelState);
            Assert.True(Menu("CompleteMenu").gameObject.activeSelf);
        }

        [Fact]
        public void HazardsABarrelBlastKillsTheChopperAndSetsOffTheNextBarrel()
        {
            // The mission from the constructor is replaced, so the barrel blasts count toward this
            // one.
            GlobalPlayerState.Instance.Missions[0] = new ExplodeBarrelsMission();
            StartLevel("testscene");
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            // The barrels are placed 2.5 to the right of and 2 below the chopper, close enough
            // that the first blast must kill it.
            GameObject barrels = Object.Instantiate(Resources.Load<GameObject>("Oil Rig/Blockers/0/Barrels"), player.transform.position + new Vector3(2.5f, -2), Quaternion.identity);
            ExplodeOnHit[] pair = barrels.GetComponentsInChildren<ExplodeOnHit>();

            // The first barrel is hit against the module's loot crate at speed 5. Two frames on,
            // it must have exploded while the second barrel has not.
            EngineHost.SendCollision(pair[0].GetComponent<Collider2D>(), barrels.GetComponentInChildren<LootCrate>().GetComponent<Collider2D>(), "Enter", new Vector2(5, 0));
            EngineHost.Frames(2);
            Assert.True(pair[0].IsExploded());
            Assert.True(player.IsDead());
            Assert.False(pair[1].IsExploded());

            // The second barrel must go off within 95 more frames, and the two blasts bring the
            // mission to two thirds.
            EngineHost.Frames(95);
            Assert.True(pair[1].IsExploded());
            Assert.Equal(2f / 3, GlobalPlayerState.Instance.Missions[0].Progress);
        }

        [Fact]
        public void LevelFlowPauseFinishDieContinueAndStartOver()
        {
            LevelConfig level = StartLevel("testscene");
            // Escape pauses the level: time stops and the pause menu gets a screenshot. A second
            // Escape resumes the level and brings back the HUD.
            Input.PressKey(KeyCode.Escape);
            Contacts.Frames(1);
            Assert.Equal(LevelConfig.LevelState.PAUSED, level.levelState);
            Assert.Equal(0, Time.timeScale);
            Assert.NotNull(Menu("PauseMenu/Dialog/RawImage/Screenshot").GetComponent<RawImage>().texture);
            Input.PressKey(KeyCode.Escape);
            Contacts.Frames(1);
            Assert.Equal(LevelConfig.LevelState.RUNNING, level.levelState);
            Assert.True(Menu("Hud").gameObject.activeSelf);

            // Finishing stage 1 reloads the scene at stage 2.
            ToRaft(Object.FindObjectOfType<Human>());
            // 320 frames let the finish run through to the reload. RunLevel then waits for the new
            // instance, so level now points at stage 2.
            Contacts.Frames(320);
            Assert.Equal(2, LevelConfig.levelNumber);
            level = RunLevel();
            Assert.Equal("STAGE 2", level.helpText.text);

            // A crash offers a continue; the ad's continue brings a new chopper.
            Crash();
            Contacts.Frames(180);
            Assert.Equal(LevelConfig.LevelState.CONTINUE, level.levelState);
            // The coin continue must be disabled, so only the video continue is open here.
            Assert.False(Menu("ContinueMenu/HorizontalButtons/CoinContinue").GetComponent<Button>().interactable);
            level.ContinueWithVideo();
            Contacts.Frames(1);
            Assert.Equal(LevelConfig.LevelState.RUNNING, level.levelState);
            Assert.False(Object.FindObjectOfType<PlayerLogic>().IsDead());

            // With the ad cooling down and too few coins, the next crash ends the run.
            Crash();
            Contacts.Frames(180);
            Assert.Equal(LevelConfig.LevelState.DEAD, level.levelState);
            Assert.True(Menu("FinishedMenu/Dialog/NewHighScore").gameObject.activeSelf);
            Assert.NotNull(Menu("FinishedMenu/Dialog/RawImage/Screenshot").GetComponent<RawImage>().texture);
            Assert.Equal(1, GlobalPlayerState.Instance.GetHighScore(LevelConfig.Level.OIL_RIG));

            // Starting over resets the stage to 1 with a new LevelConfig. Going to the main menu
            // must load the menutest scene within 40 frames.
            level.StartOver();
            Contacts.Frames(2);
            Assert.Equal(1, LevelConfig.levelNumber);
            Assert.NotSame(level, LevelConfig.instance);
            LevelConfig.instance.GoToMainMenu();
            Contacts.Frames(40);
            Assert.Equal("menutest", Application.loadedLevelName);
        }

        [Fact]
        public void SurvivalTimesTheFlightOnTheHudKeepsTheBestAndReportsItInMilliseconds()
        {
            // The platform is set to Android before the scene loads, and the score report is then
            // expected in the printed output.
            Application.platform = RuntimePlatform.Android;
            LevelConfig level = StartLevel("survival");
            Contacts.Frames(150);
            // Worked: 150 frames bring the timer to about 2.5 seconds, so the HUD text must begin
            // with 00:02:.
            Assert.InRange(level.stopwatchTimer, 2.4f, 2.6f);
            Text stopwatch = Menu("Hud/Stopwatch").GetComponent<Text>();
            Assert.StartsWith("00:02:", stopwatch.text);

            string output = Output(() => { Crash(); Contacts.Frames(180); });
            // The HUD text read after the crash must not change over 30 more frames, so the
            // stopwatch stops at death.
            string shown = stopwatch.text;
            Contacts.Frames(30);
            Assert.Equal(shown, stopwatch.text);
            // The score is reported in whole milliseconds, so a timer of 2.5 s reports 2500. The
            // same time is kept as the best time.
            Assert.Contains("report score " + (int)(level.stopwatchTimer * 1000) + " to SURVIVAL_LEADERBOARD_ID", output);
            Assert.Equal(level.stopwatchTimer, GlobalPlayerState.Instance.BestTime);
        }

        [Fact]
        public void MissionsAHeldSomersaultMissionShowsItsStatusAndPaysWithACoinShower()
        {
            GlobalPlayerState.Instance.Missions.Clear();
            // The somersault mission is the only one held, so the coins counted afterward come
            // from it alone.
            GlobalPlayerState.Instance.Missions.Add(new SomersaultMission());
            StartLevel("testscene");
            // After 20 frames the status panel must be the first popup.
            Contacts.Frames(20);
            Transform popups = Object.FindObjectOfType<MissionProgress>().transform;
            Assert.Equal("MissionStatusPanel(Clone)", popups.GetChild(0).name);

            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            // Worked: 12 turns of 30° make one full 360° somersault. It must complete the mission,
            // pay 5 coins and attach a coin shower with 5 to spawn, all spent within 30 frames.
            for (int i = 0; i < 12; i++)
            {
                player.transform.Rotate(new Vector3(0, 0, 30));
                Contacts.Frames(2);
            }
            Assert.Empty(GlobalPlayerState.Instance.Missions);
            Assert.Equal(5, GlobalPlayerState.Instance.coins);
            ConstantSpawner shower = player.GetComponentInChildren<ConstantSpawner>();
            Assert.Equal("CoinShower(Clone)", shower.name);
            Assert.Equal(5, shower.spawnCount);
            Contacts.Frames(30);
            Assert.Equal(0, shower.spawnCount);
            Assert.Contains(popups.Cast<Transform>(), t => t.name == "MissionCompletePanel(Clone)");
        }

        [Fact]
        public void LootAndSpawnersFillTheModuleAndCratesAndTheHardRoutePayCoins()
        {
            StartLevel("testscene");
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            // The hard route module is placed 30 above the chopper. Two frames later its spawners
            // must have filled it with two crates and two coins in the row, with the buoy off.
            GameObject module = Object.Instantiate(Resources.Load<GameObject>("Oil Rig/Blockers/0/HardRoute"), player.transform.position + new Vector3(0, 30), Quaternion.identity);
            Contacts.Frames(2);
            Assert.Equal(2, module.GetComponentsInChildren<LootCrate>().Length);
            Assert.Equal(2, module.transform.Find("CoinRow").GetComponentsInChildren<MultiCoin>().Length);
            Assert.False(module.transform.Find("Buoy").gameObject.activeSelf);

            LootCrate crate = module.GetComponentInChildren<LootCrate>();
            // A crate pays 5 per step of its type, so a type with value 1 pays 10.
            int value = 5 * ((int)crate.type + 1);
            // The crate is collected on touch. One frame later it has been destroyed, which
            // Unity's overloaded == reports as null.
            EngineHost.SendCollision(crate.GetComponent<Collider2D>(), Hull(), "Enter", Vector2.zero);
            Contacts.Frames(1);
            Assert.True(crate == null);
            Assert.Equal(value, GlobalPlayerState.Instance.coins);

            Transform route = module.transform.Find("HardRoute");
            // Flying to the route's start and then 5 above it must pay 10 coins for the hard
            // route.
            FlyTo(player, route.position);
            FlyTo(player, route.position + new Vector3(0, 5));
            Assert.Equal(value + 10, GlobalPlayerState.Instance.coins);
            // After 200 frames the fountain's spawnCount must read 2.
            Contacts.Frames(200);
            Assert.Equal(2, module.transform.Find("CoinFountain").GetComponent<ConstantSpawner>().spawnCount);
        }

        [Fact]
        public void SharingSharesTheScreenshotAndStageAndRecordsAVideoToReplay()
        {
            LevelConfig level = StartLevel("testscene");
            EveryplayManager recorder = Object.FindObjectOfType<EveryplayManager>();
            // Everything runs inside Output, so each printed call can be matched afterward.
            string output = Output(() =>
            {
                recorder.StartRecording();
                Crash();
                Contacts.Frames(180);
                // Escape is pressed after the crash, and the level must then be DEAD with the
                // replay button shown.
                Input.PressKey(KeyCode.Escape);
                Contacts.Frames(1);
                recorder.StopRecording();
                Assert.Equal(LevelConfig.LevelState.DEAD, level.levelState);
                Assert.True(Menu("FinishedMenu/Dialog/Buttons/ReplayButton").gameObject.activeSelf);
                recorder.ShareVideo();
                Object.FindObjectOfType<ShareUtil>().ShareImageAndStatus();
            });
            Assert.Contains("Everyplay: recording stopped", output);
            Assert.Contains("Everyplay: playing the last recording", output);
            Assert.Contains("putExtra(\"\", \"I got to stage 1 in @ChoppaGame!", output);
            // The image is shared as a file in the save folder, and that file must exist.
            Assert.Contains("java.io.File.new(\"" + Application.persistentDataPath + "/screenshot.png\")", output);
            Assert.True(File.Exists(Application.persistentDataPath + "/screenshot.png"));
            Assert.Contains("putExtra(\"\", <fromFile>)", output);
            // With false, the share must be sent as plain text.
            output = Output(() => Object.FindObjectOfType<ShareUtil>().DoShareImageAndStatus(false));
            Assert.Contains("setType(\"text/plain\")", output);
        }

        [Fact]
        public void TutorialCountsInputOnlyWhileTheButtonIsHeldAndFinishesAtTheRaft()
        {
            StartLevel(Scenes.Tutorial);
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            // In the tutorial the held pointer alone must not move the chopper; it moves only
            // after the tutorial button is pressed.
            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height), true);
            Contacts.Frames(10);
            Assert.Equal(PlayerLogic.PlayerState.HOVERING, player.state);
            Object.FindObjectOfType<TutorialHelper>().OnPointerDown(null);
            Contacts.Frames(10);
            Assert.Equal(PlayerLogic.PlayerState.MOVING, player.state);
            Input.SetMouse(Vector3.zero, false);

            Transform hookStep = GameObject.Find("HookStep").transform;
            // Reaching the hook step must swap the fly hint for the hook hint.
            FlyTo(player, hookStep.position);
            Assert.True(Menu("Hud/HintHook").gameObject.activeSelf);
            Assert.False(Menu("Hud/HintFly").gameObject.activeSelf);

            Human person = Object.FindObjectOfType<Human>();
            // An explosion effect on the person must make the talker say one of the sorry lines,
            // in the current language.
            person.SendMessage("ApplyExplosionEffect", SendMessageOptions.DontRequireReceiver);
            Contacts.Frames(1);
            Assert.Contains(Menu("Hud/Talker/Text").GetComponent<Text>().text, Constants.sorries.Select(k => SmartLocalization.LanguageManager.Instance.GetTextValue(k)));

            // Saving the person passes the tutorial and shows the after-tutorial panel, and 360
            // frames later the selectchoppa scene must be loaded.
            ToRaft(person);
            Contacts.Frames(1);
            Assert.True(GlobalPlayerState.Instance.HasPassedTutorial);
            Assert.True(Menu("Hud/AfterTutorial").gameObject.activeSelf);
            Contacts.Frames(360);
            Assert.Equal("selectchoppa", Application.loadedLevelName);
        }
    }
}
