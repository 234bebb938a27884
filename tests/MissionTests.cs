/*
 * Drives missions through the static MissionManager.Event in a loaded test scene and checks each
 * mission's progress, completion, payout and the manager's refill and rerolls. Each test puts
 * missions into GlobalPlayerState.Instance.Missions and loads the scene, usually through Hold. It
 * then fires events and reads progress and profile state back. LevelConfig.levelNumber is shared
 * static state, so the constructor sets it to 1, giving the stage-based mission a known start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The missions' counting rules, told through MissionManager's events in a level, and the
    /// manager's refill and rerolls.
    /// </summary>
    public class MissionTests : GameTest
    {
        public MissionTests()
        {
            // The PassLevelMission test raises this static to 2 and 3, so each test resets it
            // here.
            LevelConfig.levelNumber = 1;
        }

        /// <summary>
        /// The oil rig at its first frame, holding the given mission, with the manager's pop-ups
        /// found as when the level runs.
        /// </summary>
        private static Mission Hold(Mission mission)
        {
            // The mission is added before the scene loads and the check runs. Otherwise the list
            // would be empty, and CheckForMissions refills an empty list, as
            // TheRefillNeverRepeatsTheLastCompletedType shows.
            GlobalPlayerState.Instance.Missions.Add(mission);
            EngineHost.LoadScene("testscene");
            // One frame lets the scene's objects start before the manager is asked to check for
            // missions.
            Contacts.Frames(1);
            MissionManager.Instance.CheckForMissions();
            return mission;
        }

        private static void Event(MissionEventType type)
        {
            // Every event carries the same payload, with submerged set true, so the tests differ
            // only in the event type.
            MissionManager.Event(new MissionEvent(type, new Dictionary<string, object> { { "submerged", true } }));
        }

        [Theory]
        [InlineData(typeof(CollectCrates), MissionEventType.COLLECT_CRATE, 3)]
        [InlineData(typeof(ExplodeBarrelsMission), MissionEventType.BARREL_EXPLODE, 3)]
        [InlineData(typeof(NeedABathMission), MissionEventType.PERSON_CLEANSED, 3)]
        [InlineData(typeof(PestControlMission), MissionEventType.NEUTRALIZE_SEAGULL, 3)]
        [InlineData(typeof(SavePeople), MissionEventType.PERSON_SAVE, 3)]
        [InlineData(typeof(FowlPlayMission), MissionEventType.SEAGULL_ATTACK_SURVIVED, 1)]
        [InlineData(typeof(HardRouteMission), MissionEventType.TRAVERSE_HARD_ROUTE, 1)]
        [InlineData(typeof(LaunchPanicMission), MissionEventType.SURVIVE_MISSILE_HIT, 1)]
        [InlineData(typeof(LumberjackMission), MissionEventType.DESTROY_SAWBLADE, 1)]
        [InlineData(typeof(MissileManiacMission), MissionEventType.DESTROY_MISSILE_CANNON, 1)]
        [InlineData(typeof(SomersaultMission), MissionEventType.SOMERSAULT, 1)]
        public void AMissionCountsItsOwnEventAndPaysItsRewardWhenComplete(Type type, MissionEventType counted, int needed)
        {
            // PLAYER_DEATH is fired first as an unrelated event; progress staying 0 shows that a
            // mission ignores other types.
            Mission mission = Hold((Mission)Activator.CreateInstance(type));
            Event(MissionEventType.PLAYER_DEATH);
            Assert.Equal(0, mission.Progress);
            // The loop stops one short of needed. With needed 3 it sees progress 1/3 and then 2/3
            // with the mission still open, and the event after the loop completes it.
            for (int i = 1; i < needed; i++)
            {
                Event(counted);
                Assert.Equal((float)i / needed, mission.Progress);
                Assert.False(mission.Completed);
            }
            Event(counted);
            Assert.True(mission.Completed);
            // Completion removes the mission from the profile, credits RewardCoins to coins, which
            // start at 0, and records its type as LastMissionType.
            Assert.Empty(GlobalPlayerState.Instance.Missions);
            Assert.Equal(mission.RewardCoins, GlobalPlayerState.Instance.coins);
            Assert.Equal(type, GlobalPlayerState.Instance.LastMissionType);
        }

        [Fact]
        public void PassingAStageCompletesThePassLevelMissionFromItsStageOn()
        {
            // Progress follows the current level number: passing at stage 2 gives 1/3, and passing
            // at stage 3 completes the mission.
            Mission mission = Hold(new PassLevelMission());
            LevelConfig.levelNumber = 2;
            Event(MissionEventType.PASS_LEVEL);
            Assert.False(mission.Completed);
            Assert.Equal(1f / 3, mission.Progress);
            LevelConfig.levelNumber = 3;
            Event(MissionEventType.PASS_LEVEL);
            Assert.True(mission.Completed);
        }

        [Fact]
        public void AnEventStillReachesTheMissionAfterOneItCompletes()
        {
            // Two LumberjackMissions are held, one added directly and one through Hold. A single
            // DESTROY_SAWBLADE completes the first and must still be delivered to the second after
            // the first leaves the list.
            GlobalPlayerState.Instance.Missions.Add(new LumberjackMission());
            Mission next = Hold(new LumberjackMission());
            Event(MissionEventType.DESTROY_SAWBLADE);
            Assert.True(next.Completed);
        }

        [Theory]
        [InlineData(typeof(SavePersonFromWaterMission), MissionEventType.PERSON_GRAB, null, true)]
        [InlineData(typeof(SavePersonFromWaterMission), MissionEventType.PERSON_GRAB, MissionEventType.PLAYER_DEATH, false)]
        [InlineData(typeof(SmokediverMission), MissionEventType.PERSON_BURN, null, true)]
        [InlineData(typeof(SmokediverMission), MissionEventType.PERSON_BURN, MissionEventType.START_LEVEL, false)]
        [InlineData(typeof(SavePersonNoHarmMission), MissionEventType.PERSON_DAMAGE, null, false)]
        [InlineData(typeof(SavePersonNoHarmMission), MissionEventType.PERSON_DAMAGE, MissionEventType.START_LEVEL, true)]
        public void ASaveCountsByWhatHappenedToThePersonInTheSameLife(Type type, MissionEventType before, MissionEventType? cleared, bool completes)
        {
            // Each row fires a before event about the person, optionally a clearing event, then a
            // save; completes says whether the save counted. For example, a grab then a save
            // completes SavePersonFromWaterMission, but a death in between does not. For
            // SavePersonNoHarmMission, damage blocks the save unless a level start clears it.
            Mission mission = Hold((Mission)Activator.CreateInstance(type));
            Event(before);
            if (cleared != null)
                Event(cleared.Value);
            Event(MissionEventType.PERSON_SAVE);
            Assert.Equal(completes, mission.Completed);
        }

        [Fact]
        public void TheRefillNeverRepeatsTheLastCompletedType()
        {
            // Hold loads the scene once. The loop then empties the list and sets LastMissionType
            // to SomersaultMission 60 times, giving a random refill many chances to repeat that
            // type.
            Hold(new SomersaultMission());
            for (int i = 0; i < 60; i++)
            {
                GlobalPlayerState.Instance.Missions.Clear();
                GlobalPlayerState.Instance.LastMissionType = typeof(SomersaultMission);
                MissionManager.Instance.CheckForMissions();
                // Assert.Single also proves the refill adds exactly one mission.
                Assert.IsNotType<SomersaultMission>(Assert.Single(GlobalPlayerState.Instance.Missions));
            }
        }

        [Fact]
        public void ARerollFromThePauseMenuDrawsAnotherMissionAndStartsTheCooldown()
        {
            // The full level is started here instead of Hold, so the pause menu exists. Escape
            // opens it, and two frames let its mission panels be built.
            GlobalPlayerState.Instance.Missions.Add(new SomersaultMission());
            LevelTests.StartLevel("testscene");
            Input.PressKey(KeyCode.Escape);
            Contacts.Frames(2);
            Transform panels = LevelTests.Menu("PauseMenu/Missions");
            MissionPanel panel = panels.GetComponentInChildren<MissionPanel>();
            // Reroll starts enabled because the cooldown timer has not yet been reset in this
            // test.
            Assert.True(panel.transform.Find("RerollButton").GetComponent<Button>().interactable);

            panel.RerollMission();
            Contacts.Frames(2);
            Assert.IsNotType<SomersaultMission>(Assert.Single(GlobalPlayerState.Instance.Missions));
            // The remaining cooldown is in ticks; converted to minutes, the range 59 to 60 allows
            // for time passing since the reset.
            Assert.InRange(TimeSpan.FromTicks(Timers.GetRemaining(Timer.MISSION_REROLL_COOLDOWN)).TotalMinutes, 59, 60);
            // The old panel is replaced by a single new one, whose reroll button stays off while
            // the cooldown runs.
            MissionPanel rerolled = panels.GetComponentsInChildren<MissionPanel>().Single();
            Assert.NotSame(panel, rerolled);
            Assert.False(rerolled.transform.Find("RerollButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void TheDebugRerollKeyDrawsAnotherTypeThanTheCurrentMission()
        {
            // The debug-build flag is turned on before any press of M, the debug reroll key.
            Debug.isDebugBuild = true;
            Hold(new SomersaultMission());
            for (int i = 0; i < 100; i++)
            {
                // Each round compares against the type held just before the key press, so every
                // one of the 100 rerolls must change the type.
                Type current = GlobalPlayerState.Instance.Missions[0].GetType();
                Input.PressKey(KeyCode.M);
                EngineHost.Frame();
                Assert.NotEqual(current, GlobalPlayerState.Instance.Missions[0].GetType());
            }
        }
    }
}
