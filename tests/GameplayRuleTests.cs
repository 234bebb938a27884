/*
 * Checks the rules of level play one at a time, each on the fresh engine and empty save folder
 * that GameTest gives it. Most tests load the rig scene through LoadLevel and place a module
 * prefab with Place. They then drive the engine by frames and by collisions and triggers sent
 * through EngineHost, and assert on the chopper, the people, missions and coins. Missions are
 * added to GlobalPlayerState before the scene loads so that the level finds them, and console
 * output is captured where a rule shows only as a printed achievement line. LevelTests supplies
 * the helpers for the hull, a crash, the raft and a running level.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The rules that level play rests on: the chopper's hit points, death, stall, somersaults and
    /// coins; the layout; the people; the camera drive; the desert ground; the hazards; and the
    /// rope and loot crate art.
    /// </summary>
    public class GameplayRuleTests : GameTest
    {
        public GameplayRuleTests()
        {
            // levelNumber is static and outlives a scene, so each test starts at stage 1 unless it
            // sets a stage itself before loading, as the difficulty test does.
            LevelConfig.levelNumber = 1;
        }

        /// <summary>
        /// The oil rig at its first frame: the layout made and the chopper spawned, before the
        /// camera drive ends.
        /// </summary>
        private static PlayerLogic LoadLevel()
        {
            EngineHost.LoadScene("testscene");
            // One frame through Contacts runs the scene's start-up. Tests that need the level
            // already running use LevelTests.StartLevel instead.
            Contacts.Frames(1);
            // FindObjectOfType gives null when no PlayerLogic exists, so a scene without a chopper
            // shows up as a null reference in the calling test.
            return Object.FindObjectOfType<PlayerLogic>();
        }

        private static GameObject Place(string module)
        {
            // Every placed module goes to the same point, (0, 50), unrotated. Tests then look up
            // named children of the returned instance, so a renamed child in a prefab makes Find
            // return null.
            return Object.Instantiate(Resources.Load<GameObject>(module), new Vector3(0, 50), Quaternion.identity);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void TheChopperTakesOnePlusArmorHitsAndOnlyASurvivedHitCounts(int armor)
        {
            GlobalPlayerState.Instance.SelectedChoppa.Armor = armor;
            LaunchPanicMission mission = new LaunchPanicMission();
            GlobalPlayerState.Instance.Missions.Add(mission);
            PlayerLogic player = LoadLevel();

            // TakeDamage is called until IsDead turns true, and the loop has no cap. Worked: with
            // armor 0 the chopper dies on the first hit, so hits is 1 and the mission stays open.
            // With armor 2 it survives two hits and dies on the third, so hits is 3 and a survived
            // hit completes the mission.
            int hits = 0;
            while (!player.IsDead())
            {
                player.TakeDamage();
                hits++;
            }
            Assert.Equal(1 + armor, hits);
            Assert.Equal(armor > 0, mission.Completed);
        }

        [Fact]
        public void OnlyCollisionsFasterThanTheDamageVelocityAndSawbladesCostHitPoints()
        {
            // With armor 1 the chopper dies on its second hit. The collision at 0.9 times
            // chopperDamageVelocity must cost nothing and the one at 1.1 times costs the first
            // hit, which is why the chopper still lives. The sawblade then kills it at zero
            // relative velocity, so the saw's hit does not depend on speed.
            GlobalPlayerState.Instance.SelectedChoppa.Armor = 1;
            PlayerLogic player = LoadLevel();
            Collider2D rock = new GameObject("Rock").AddComponent<BoxCollider2D>();
            EngineHost.SendCollision(LevelTests.Hull(), rock, "Enter", new Vector2(player.chopperDamageVelocity * 0.9f, 0));
            EngineHost.SendCollision(LevelTests.Hull(), rock, "Enter", new Vector2(player.chopperDamageVelocity * 1.1f, 0));
            Assert.False(player.IsDead());

            Collider2D saw = Place("Oil Rig/Blockers/1/Sawblade").transform.Find("Sawblade").GetComponent<Collider2D>();
            EngineHost.SendCollision(saw, LevelTests.Hull(), "Enter", Vector2.zero);
            Assert.True(player.IsDead());
        }

        [Theory]
        [InlineData("testscene", LevelConfig.LevelState.CONTINUE)]
        [InlineData(Scenes.Tutorial, LevelConfig.LevelState.RESTARTING)]
        public void DeathInTheDieZoneHandsOverToTheLevelButTheLadderDoesNotDie(string scene, LevelConfig.LevelState handedOver)
        {
            LevelConfig level = LevelTests.StartLevel(scene);
            PlayerLogic player = Object.FindObjectOfType<PlayerLogic>();
            // The ladder entering the die zone must leave the chopper alive; only the hull's
            // entry, sent by Crash, kills it.
            EngineHost.SendTrigger(GameObject.Find("DeathZone").GetComponent<Collider2D>(), GameObject.FindGameObjectWithTag("Ladder").GetComponent<Collider2D>());
            Assert.False(player.IsDead());

            LevelTests.Crash();
            // One frame lets the level react to the death before its state is read.
            Contacts.Frames(1);
            Assert.True(player.IsDead());
            Assert.Equal(handedOver, level.levelState);
            // Only the tutorial shows the die text. After 130 frames LevelConfig.instance is a new
            // object there, which shows that the scene has been loaded again.
            if (scene == Scenes.Tutorial)
            {
                Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue(Constants.TUTORIAL_DIE), level.helpText.text);
                Contacts.Frames(130);
                Assert.NotSame(level, LevelConfig.instance);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AFiringEmpCannonShowsItsLightningAndStallsOnlyAVulnerableChoppa(bool vulnerable)
        {
            // The flag is set before loading, so the spawned chopper carries it; the same drone
            // and timing then stall it or leave it hovering.
            GlobalPlayerState.Instance.SelectedChoppa.EMPVulnerable = vulnerable;
            PlayerLogic player = LoadLevel();
            GameObject drone = Place("Oil Rig/Blockers/1/Drone");
            // The arc's activeSelf is read as whether the cannon is showing its lightning.
            GameObject arc = drone.transform.Find("Drone/EmpCannon/Lightning/Arc").gameObject;
            Contacts.Frames(2);
            Assert.False(arc.activeSelf);
            Assert.Equal(PlayerLogic.PlayerState.HOVERING, player.state);

            // Just before it fires, the chopper hovers in the cannon's beam.
            Contacts.Frames(170);
            player.RigidBody.position = drone.transform.Find("Drone/EmpCannon").position;
            Contacts.Frames(15);
            Assert.True(arc.activeSelf);
            Assert.Equal(vulnerable ? PlayerLogic.PlayerState.STALLING : PlayerLogic.PlayerState.HOVERING, player.state);
            // 90 frames after the firing check the arc must be off again.
            Contacts.Frames(90);
            Assert.False(arc.activeSelf);
        }

        [Fact]
        public void EveryFullTurnOneWayIsASomersaultWhileRockingCancelsOut()
        {
            PlayerLogic player = LoadLevel();
            // The console is captured by hand rather than with Output, because turn reads the text
            // between steps and the asserts compare running totals. The finally block puts the
            // console back even when an assert fails.
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // turn rotates the chopper by step degrees, times times, and runs two frames after
                // each step. It returns how many somersault achievement lines have been printed so
                // far across all calls, not in this call alone.
                Func<float, int, int> turn = (step, times) =>
                {
                    for (int i = 0; i < times; i++)
                    {
                        player.transform.Rotate(new Vector3(0, 0, step));
                        EngineHost.Frames(2);
                    }
                    return Regex.Matches(output.ToString(), "progress 100 of achievement.stuntman").Count;
                };
                // Worked: 10 × 35° = 350° is not yet a turn, and 10° more makes 360° and the first
                // somersault. Rocking +90, −90, +90, −90 nets nothing and adds none. Turning back
                // 11 × 30° = 330° falls short of a turn, and one more 30° completes 360° the other
                // way, the second somersault.
                Assert.Equal(0, turn(35, 10));
                Assert.Equal(1, turn(10, 1));
                turn(90, 1);
                turn(-90, 1);
                turn(90, 1);
                Assert.Equal(1, turn(-90, 1));
                Assert.Equal(1, turn(-30, 11));
                Assert.Equal(2, turn(-30, 1));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Theory]
        [InlineData(LootCrate.LootType.REGULAR, false, 5, 10)]
        [InlineData(LootCrate.LootType.X2, false, 10, 10)]
        [InlineData(LootCrate.LootType.X3, true, 30, 20)]
        public void CratesPayByTheirMultiplierAndTheHardRouteABonusDoubledByTheCoinDoubler(LootCrate.LootType type, bool doubler, int crateCoins, int routeCoins)
        {
            // Worked: a crate pays 5 coins per multiplier, so REGULAR gives 5 and X2 gives 10. X3
            // gives 15, doubled to 30. The hard route pays 10, doubled to 20. The coin total
            // checks that both returned amounts were also credited.
            GlobalPlayerState.Instance.SelectedChoppa.CoinDoubler = doubler;
            PlayerLogic player = LoadLevel();
            Assert.Equal(crateCoins, player.CollectLootCrate(type));
            Assert.Equal(routeCoins, player.OnTraverseHardRoute());
            Assert.Equal(crateCoins + routeCoins, GlobalPlayerState.Instance.coins);
        }

        [Theory]
        [InlineData(2, 3, 1, 0, 0)]
        [InlineData(5, 5, 2, 1, 2)]
        [InlineData(1, 4, 3, 0, 2)]
        public void TheLayoutStartsAtTheSpawnAndEndsAtAPlatformWithinItsBounds(int minLen, int maxLen, int rescuees, int minDifficulty, int maxDifficulty)
        {
            // Each run uses a new LevelGenerator, and the layout must keep every rule on all 200
            // runs.
            for (int run = 0; run < 200; run++)
            {
                char[] level = new LevelGenerator().Generate(minLen, maxLen, rescuees, minDifficulty, maxDifficulty);
                // Worked for (2, 3, 1, 0, 0): a layout such as S, 0, 0, P passes. The spawn comes
                // first, a digit module comes right after it, there are two or three digit modules
                // all of difficulty 0, and a single P comes last.
                Assert.Equal('S', level[0]);
                Assert.Equal(1, level.Count(c => c == 'S'));
                Assert.Equal(rescuees, level.Count(c => c == 'P'));
                Assert.Equal('P', level[level.Length - 1]);
                Assert.True(char.IsDigit(level[1]));
                Assert.InRange(level.Count(char.IsDigit), minLen, maxLen);
                // c - '0' turns a digit character into its value, so '2' is checked as difficulty
                // 2.
                Assert.All(level.Where(char.IsDigit), c => Assert.InRange(c - '0', minDifficulty, maxDifficulty));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AGrabTellsWhetherThePersonWasInTheSeaAndTheRaftSavesAPersonOnce(bool inSea)
        {
            // The mission is added before the level starts, so the level holds it.
            SavePersonFromWaterMission mission = new SavePersonFromWaterMission();
            GlobalPlayerState.Instance.Missions.Add(mission);
            LevelTests.StartLevel("testscene");
            Collider2D person = Object.FindObjectOfType<Human>().GetComponent<Collider2D>();
            // Only the sea case sends the person through the sea before the ladder collision grabs
            // it, and the mission must be completed exactly in that case.
            if (inSea)
                EngineHost.SendTrigger(GameObject.Find("Sea").GetComponent<Collider2D>(), person);
            EngineHost.SendCollision(GameObject.FindGameObjectWithTag("Ladder").GetComponent<Collider2D>(), person);
            LevelTests.ToRaft(person);
            // Coins are read after the first raft entry. The second entry must pay nothing, and
            // the saved person must have lost its tag.
            int coins = GlobalPlayerState.Instance.coins;
            LevelTests.ToRaft(person);

            Assert.Equal(inSea, mission.Completed);
            Assert.Equal(coins, GlobalPlayerState.Instance.coins);
            Assert.Equal("Untagged", person.tag);
        }

        [Fact]
        public void SmokeBurnsAPersonOnceUntilTheSeaWashesItClean()
        {
            NeedABathMission mission = new NeedABathMission();
            GlobalPlayerState.Instance.Missions.Add(mission);
            LoadLevel();
            Collider2D person = Object.FindObjectOfType<Human>().GetComponent<Collider2D>();
            Collider2D smoke = Place("Oil Rig/Blockers/2/OilPump").transform.Find("Smoke").GetComponent<Collider2D>();
            Collider2D sea = GameObject.Find("Sea").GetComponent<Collider2D>();
            // Two smoke entries must print the burn achievement once. The sea entry after the
            // burn, its exit and a second entry must raise the mission by a third only once, since
            // the second entry follows no new burn.
            string output = Output(() =>
            {
                EngineHost.SendTrigger(smoke, person);
                EngineHost.SendTrigger(smoke, person);
                EngineHost.SendTrigger(sea, person);
                EngineHost.SendTrigger(sea, person, "Exit");
                EngineHost.SendTrigger(sea, person);
            });
            Assert.Single(Regex.Matches(output, "progress 100 of achievement.first_degree_burn"));
            Assert.Equal(1f / 3, mission.Progress);

            EngineHost.SendTrigger(smoke, person);
            // The person is still in the sea from the last entry, so it exits first. The fresh
            // burn makes the next entry count, which takes progress to two thirds.
            EngineHost.SendTrigger(sea, person, "Exit");
            EngineHost.SendTrigger(sea, person);
            Assert.Equal(2f / 3, mission.Progress);
        }

        [Fact]
        public void AHurtPersonSpoilsAnUnharmedSave()
        {
            SavePersonNoHarmMission mission = new SavePersonNoHarmMission();
            GlobalPlayerState.Instance.Missions.Add(mission);
            LevelTests.StartLevel("testscene");
            Collider2D person = Object.FindObjectOfType<Human>().GetComponent<Collider2D>();
            Collider2D saw = Place("Oil Rig/Blockers/1/Sawblade").transform.Find("Sawblade").GetComponent<Collider2D>();
            // A saw hit on the person before the raft must leave the mission open and still held
            // in the list.
            EngineHost.SendCollision(saw, person, "Enter", Vector2.zero);
            LevelTests.ToRaft(person);
            Assert.False(mission.Completed);
            Assert.Contains(mission, GlobalPlayerState.Instance.Missions);
        }

        [Fact]
        public void TheCameraDriveStartsAtTheFarthestPlatformAndEndsOnTheChopper()
        {
            // A camera with no level around it must not start a drive.
            FollowPlayer alone = new GameObject("Camera").AddComponent<FollowPlayer>();
            alone.InitCamera();
            Assert.False(alone.CameraDriveActive);

            PlayerLogic player = LoadLevel();
            FollowPlayer camera = Camera.main.GetComponent<FollowPlayer>();
            float spawn = player.transform.position.x;
            // The farthest platform is the one whose x lies farthest from the spawn's x.
            float farthest = Object.FindObjectsOfType<Platform>().Select(p => p.transform.position.x).OrderBy(x => Math.Abs(x - spawn)).Last();
            // After the first frame the camera may already have moved by up to driveSpeed / 30
            // from that platform, toward lower x.
            Assert.InRange(camera.transform.position.x, farthest - camera.driveSpeed / 30, farthest);
            // The level must stay STARTING_UP for every frame of the drive, and this loop has no
            // cap.
            while (camera.CameraDriveActive)
            {
                Assert.Equal(LevelConfig.LevelState.STARTING_UP, LevelConfig.instance.levelState);
                Contacts.Frames(1);
            }
            // The drive ends with the camera on the chopper's x to three decimals, and the level
            // runs from the next frame.
            Assert.Equal(player.transform.position.x, camera.transform.position.x, 3);
            Contacts.Frames(1);
            Assert.Equal(LevelConfig.LevelState.RUNNING, LevelConfig.instance.levelState);
        }

        [Theory]
        [InlineData(1, Blocker.Difficulty.EASY, Blocker.Difficulty.EASY, Blocker.Difficulty.EASY)]
        [InlineData(12, Blocker.Difficulty.MEDIUM, Blocker.Difficulty.HARD, Blocker.Difficulty.MEDIUM)]
        public void ModulesGetTheirDifficultyByStageAndTakeTheirOwnWidth(int stage, Blocker.Difficulty easiest, Blocker.Difficulty hardest, Blocker.Difficulty platformTier)
        {
            // The stage is set before loading, so the layout is generated for it.
            LevelConfig.levelNumber = stage;
            LoadLevel();
            Blocker[] modules = Object.FindObjectsOfType<Blocker>().OrderBy(b => b.transform.position.x).ToArray();
            foreach (Blocker module in modules)
            {
                // Boundary modules have difficulty NONE. Platforms take the stage's platform tier,
                // and all other blockers take a tier within the stage's range.
                if (module.name == "Boundary(Clone)")
                    Assert.Equal(Blocker.Difficulty.NONE, module.difficulty);
                else if (module.GetComponent<Platform>() != null)
                    Assert.Equal(platformTier, module.difficulty);
                else
                    Assert.InRange(module.difficulty, easiest, hardest);
            }
            // Modules sorted by x may touch but not overlap: each gap between centres must be at
            // least half the two widths added, less 0.001 for float error. Worked: widths 4 and 6
            // need a gap of at least 5.
            for (int i = 1; i < modules.Length; i++)
                Assert.True(modules[i].transform.position.x - modules[i - 1].transform.position.x >= (modules[i].size + modules[i - 1].size) / 2 - 0.001f);
        }

        [Theory]
        [InlineData(-5, 0, 0)]
        [InlineData(5, 2.5f, -26.565f)]
        [InlineData(15, 5, 0)]
        [InlineData(25, 5, 0)]
        public void TheDesertGroundFollowsItsPointsAndIsLevelPastTheEnds(float x, float y, float angle)
        {
            // The ground is built by hand from three child points, given out of x order.
            DesertLand land = new GameObject("Land").AddComponent<DesertLand>();
            float[][] points = { new[] { 10f, 5f }, new[] { 0f, 0f }, new[] { 20f, 5f } };
            foreach (float[] p in points)
            {
                GameObject point = new GameObject("Point");
                point.transform.SetParent(land.transform);
                point.transform.position = new Vector3(p[0], p[1]);
            }
            // Worked: x = 5 lies halfway from (0, 0) to (10, 5), so y is 2.5, and the slope of 0.5
            // gives an angle of magnitude 26.565°. x = 15 lies on the flat part at height 5. x =
            // −5 and x = 25 lie past the ends, where the ground is level at the end points'
            // heights.
            Assert.Equal(y, land.GetPositionAt(x).y, 3);
            // DeltaAngle turns eulerAngles.z, which runs from 0 to 360, into the −180 to 180
            // range, so −26.565 is compared rather than 333.435.
            Assert.Equal(angle, Mathf.DeltaAngle(0, land.GetRotationAt(new Vector3(x, 0)).eulerAngles.z), 2);
        }

        [Theory]
        [InlineData("Oil Rig/Blockers/1/MissileCannon", "Cannon", typeof(MissileManiacMission))]
        [InlineData("Oil Rig/Blockers/1/Sawblade", "Sawblade", typeof(LumberjackMission))]
        [InlineData("Oil Rig/Blockers/1/GrenadeLauncher", "Launcher", null)]
        [InlineData("Oil Rig/Blockers/1/Drone", "Drone", null)]
        [InlineData("Desert/Blockers/0/Jeep", "Jeep", null)]
        public void AnExplosionPutsAHazardOutOfActionInSmoke(string module, string hazard, Type mission)
        {
            // A mission is added only for hazards that name one, created from its type.
            if (mission != null)
                GlobalPlayerState.Instance.Missions.Add((Mission)Activator.CreateInstance(mission));
            LoadLevel();
            Transform target = Place(module).transform.Find(hazard);
            // The explosion is placed on the hazard itself. 30 frames later the hazard must carry
            // a Smoke(Clone) child, and any held mission must have been completed and taken off
            // the list.
            Object.Instantiate(Prefabs.Explosion, target.position, Quaternion.identity);
            EngineHost.Frames(30);
            Assert.NotNull(target.Find("Smoke(Clone)"));
            if (mission != null)
                Assert.Empty(GlobalPlayerState.Instance.Missions);
        }

        [Fact]
        public void OneBlastHitsAndPushesTheChopperOnceHoweverManyOfItsCollidersItReaches()
        {
            GlobalPlayerState.Instance.SelectedChoppa.Armor = 1;
            PlayerLogic player = LoadLevel();
            // A second collider on the hull gives the blast two colliders to reach. With armor 1,
            // two hits would kill, so a living chopper shows that the blast hit once.
            LevelTests.Hull().gameObject.AddComponent<CircleCollider2D>();
            Object.Instantiate(Prefabs.Explosion, player.transform.position + new Vector3(1, 0), Quaternion.identity);
            EngineHost.Frames(2);
            Assert.False(player.IsDead());
        }

        [Fact]
        public void AnExplosionKnocksOutEachSeagullOnce()
        {
            PestControlMission mission = new PestControlMission();
            GlobalPlayerState.Instance.Missions.Add(mission);
            LoadLevel();
            GameObject birds = Place("Oil Rig/Blockers/1/Seagulls");
            // Two rounds of blasts reach the birds, the second with one blast on each bird. The
            // final progress of two thirds must not grow from a bird being hit twice.
            Object.Instantiate(Prefabs.Explosion, birds.transform.position + new Vector3(0, 1.25f), Quaternion.identity);
            EngineHost.Frames(2);
            foreach (Rigidbody2D bird in birds.GetComponentsInChildren<Rigidbody2D>())
                Object.Instantiate(Prefabs.Explosion, bird.transform.position, Quaternion.identity);
            EngineHost.Frames(2);
            Assert.Equal(2f / 3, mission.Progress);
        }

        [Fact]
        public void AnExplosionSnapsTheRope()
        {
            LoadLevel();
            Breakable[] rope = Place("Oil Rig/Blockers/0/Crane").GetComponentsInChildren<Breakable>();
            // Every rope segment starts with at least one HingeJoint2D, and one blast at the first
            // segment must remove the joints of all of them.
            Assert.All(rope, r => Assert.NotEmpty(r.GetComponents<HingeJoint2D>()));
            Object.Instantiate(Prefabs.Explosion, rope[0].transform.position, Quaternion.identity);
            EngineHost.Frames(2);
            Assert.All(rope, r => Assert.Empty(r.GetComponents<HingeJoint2D>()));
        }

        [Fact]
        public void WindPushesTheChopperAndTheSeaLiftsWhatFloatsInIt()
        {
            PlayerLogic player = LoadLevel();
            Collider2D wind = Place("Oil Rig/Blockers/2/OilPump").transform.Find("Wind").GetComponent<Collider2D>();
            // The wind's Stay trigger must lower the chopper's x velocity, a push toward lower x.
            float x = player.RigidBody.velocity.x;
            EngineHost.SendTrigger(wind, LevelTests.Hull(), "Stay");
            Assert.True(player.RigidBody.velocity.x < x);

            Human person = Object.FindObjectOfType<Human>();
            // The person is moved to (0, −2) before the sea's Stay trigger, which must give it
            // upward velocity.
            person.transform.position = new Vector3(0, -2);
            EngineHost.SendTrigger(GameObject.Find("Sea").GetComponent<Collider2D>(), person.GetComponent<Collider2D>(), "Stay");
            Assert.True(person.GetComponent<Rigidbody2D>().velocity.y > 0);
        }

        [Fact]
        public void TheRopePlacesSegmentIAtIPlusOneStepsFromTheHook()
        {
            LoadLevel();
            Transform hook = Place("Oil Rig/Blockers/0/Crane").transform.Find("Hook");
            Breakable[] rope = hook.GetComponentsInChildren<Breakable>();
            // Worked: segment 0 hangs 0.5 below the hook and segment 1 hangs 1.0 below it, checked
            // to four decimals.
            Assert.Equal(2, rope.Length);
            for (int i = 0; i < rope.Length; i++)
                Assert.Equal(hook.position.y - 0.5f * (i + 1), rope[i].transform.position.y, 4);
        }

        [Fact]
        public void ALootCrateKeepsItsChristmasArtWhenOnlyTheChristmasChildIsActive()
        {
            LoadLevel();
            LootCrate crate = Place("Oil Rig/Blockers/0/Barrels").GetComponentInChildren<LootCrate>();
            // The birthday art is switched off so that it cannot be the one that sets the crate's
            // art.
            crate.transform.Find("Birthday").gameObject.SetActive(false);
            DisableByDateRange christmas = crate.transform.Find("Christmas").GetComponent<DisableByDateRange>();
            if (!christmas.IsDateRangeActive())
            {
                // Outside the season: the range is read from today's date in Awake and kept in a
                // private field with no setter, so it is forced here.
                typeof(DisableByDateRange).GetField("dateRangeActive", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(christmas, true);
                // The Christmas child is switched on as well, so it is active whatever the date.
                christmas.gameObject.SetActive(true);
            }
            // One frame lets the crate set its sprite from the active child.
            EngineHost.Frames(1);
            Assert.StartsWith("crate_xmas", crate.GetComponent<SpriteRenderer>().sprite.name);
        }
    }
}
