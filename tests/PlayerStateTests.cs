/*
 * Checks the player's profile through GlobalPlayerState.Instance: defaults, coin and awesomeness
 * arithmetic, rank thresholds, high scores, a save-and-reload round trip and a cooldown that lasts
 * across a reload. Reload copies the saved XML into a subfolder and points
 * Application.persistentDataPath at it. After that, Instance yields a distinct object read from
 * the copy, as the round-trip test proves with NotSame. File.Copy throws if playerstate.xml is not
 * yet in dataPath, so Reload needs the profile written first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's profile: a new profile, coins and their doubling, rank from awesomeness, high
    /// scores, saving and loading, and the cooldowns kept in it.
    /// </summary>
    public class PlayerStateTests : GameTest
    {
        /// <summary>
        /// The property reads Instance on every access, so after Reload it returns the newly loaded
        /// profile.
        /// </summary>
        private static GlobalPlayerState State => GlobalPlayerState.Instance;

        /// <summary>
        /// The saved profile as the next run loads it: from a copy of the save folder.
        /// </summary>
        private GlobalPlayerState Reload()
        {
            // The copy goes into its own subfolder so the original save stays in place. File.Copy
            // throws if the target exists, so each test calls Reload at most once.
            string copy = Path.Combine(dataPath, "next-run");
            Directory.CreateDirectory(copy);
            File.Copy(Path.Combine(dataPath, "playerstate.xml"), Path.Combine(copy, "playerstate.xml"));
            Application.persistentDataPath = copy;
            // Pointing persistentDataPath at the copy makes Instance load from there; the
            // round-trip test confirms the result is a different object.
            return GlobalPlayerState.Instance;
        }

        [Fact]
        public void ANewProfileOwnsAndSelectsTheStarterWithTheOilRigAndSurvivalOpen()
        {
            Assert.IsType<StarterChoppa>(State.SelectedChoppa);
            Assert.Same(State.SelectedChoppa, Assert.Single(State.Choppas));
            // The owned starter is a separate object from the catalogue entry, so edits to the
            // player's choppa are not made on the shared list.
            Assert.NotSame(GlobalPlayerState.ALL_CHOPPAS[0], State.SelectedChoppa);
            Assert.True(State.SelectedChoppa.Unlocked);
            Assert.Equal(new[] { LevelConfig.Level.OIL_RIG, LevelConfig.Level.SURVIVAL }, State.GetUnlockedLevels());
            Assert.Equal(GlobalPlayerState.BASE_DESERT_COST, State.DesertCost);
            Assert.Equal((0, 0, 0), (State.coins, State.awesomeness, State.Missions.Count));
            Assert.True(State.isFirstTimeGameServicesAuthentication);
            Assert.False(State.HasPassedTutorial || State.isGDPRConsentGiven || State.isVirtualJoystickDialogShown || State.IsSoundMuted);
            Assert.Null(State.LastMissionType);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void SavesAndMissionsPayCoinsAndAwesomenessDoubledByACoinDoubler(bool doubler, int factor)
        {
            // The doubler is a flag on the selected choppa, set before any coins are earned.
            State.SelectedChoppa.CoinDoubler = doubler;

            State.GiveCoins(50);
            State.SpendCoins(20);
            // Worked case with the doubler: SavePerson(3) returns 6 and the mission returns 10.
            // Coins are then 50 - 20 + 6 + 10 = 46, which is 30 + 8 * 2.
            Assert.Equal(3 * factor, State.SavePerson(3));
            Assert.Equal(5 * factor, State.OnMissionComplete(new SavePeople()));

            // Coins given outright are not doubled; only those earned in flight.
            Assert.Equal(30 + 8 * factor, State.coins);
            // Awesomeness is not doubled: it is one for the single save call plus five for the
            // mission.
            Assert.Equal(1 + 5, State.awesomeness);
            // The lifetime COINS stat counts coins given and earned but is not lowered by
            // spending, which COINS_SPENT tracks on its own.
            Assert.Equal(50 + 8 * factor, StatsUtil.GetInt(StatsUtil.Stat.COINS));
            Assert.Equal(20, StatsUtil.GetInt(StatsUtil.Stat.COINS_SPENT));
            Assert.Equal(1, StatsUtil.GetInt(StatsUtil.Stat.SAVES));
            Assert.Equal(1, StatsUtil.GetInt(StatsUtil.Stat.MISSIONS_COMPLETED));
        }

        [Theory]
        [InlineData(0, 0, 0f)]
        [InlineData(9, 0, 0.9f)]
        [InlineData(10, 1, 0f)]
        [InlineData(29, 1, 0.95f)]
        [InlineData(30, 2, 0f)]
        [InlineData(45, 2, 0.5f)]
        public void RankIsReachedAtFiveTimesRankTimesRankPlusOneAwesomeness(int awesomeness, int rank, float progress)
        {
            // The rows follow a threshold of 5 * r * (r + 1): rank 1 at 10, rank 2 at 30, rank 3
            // at 60. Progress is the fraction between thresholds: 9 gives 9/10, 29 gives (29 - 10)
            // / 20 = 0.95, and 45 gives (45 - 30) / 30 = 0.5.
            State.awesomeness = awesomeness;

            Assert.Equal(rank, State.GetCurrentRank());
            // The comparison is to four decimal places because progress is a float quotient.
            Assert.Equal(progress, State.GetRankProgress(), 4);
        }

        [Fact]
        public void OnlyAHigherStageIsANewHighScoreOfItsLevel()
        {
            // A stage counts as a new high score only when it is strictly above the stored best: 2
            // is new, 2 again and 1 are not, and 4 is.
            Assert.True(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 2));
            Assert.False(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 2));
            Assert.False(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 1));
            Assert.True(State.OnFinishLevel(LevelConfig.Level.OIL_RIG, 4));

            Assert.Equal(4, State.GetHighScore(LevelConfig.Level.OIL_RIG));
            // A level never finished reports 0.
            Assert.Equal(0, State.GetHighScore(LevelConfig.Level.DESERT));
        }

        [Fact]
        public void ASavedProfileLoadsWithEveryFieldAndTheSelectedChoppaIsItsOwnedEntry()
        {
            GlobalPlayerState state = State;
            state.coins = 42;
            state.awesomeness = 17;
            state.isFirstTimeGameServicesAuthentication = false;
            state.isGDPRConsentGiven = state.isVirtualJoystickDialogShown = state.IsSoundMuted = true;
            // A second choppa with non-default upgrades is owned and selected, so the reload must
            // restore which owned entry is selected, not just the starter.
            BasicChoppa basic = new BasicChoppa { Unlocked = true, Power = 2, UnlockedPower = 3, Ladder = 1 };
            state.Choppas.Add(basic);
            state.SelectedChoppa = basic;
            SavePeople mission = new SavePeople();
            // One save event gives the mission a partial progress of 1/3, which must survive the
            // round trip.
            mission.OnMissionEvent(new MissionEvent(MissionEventType.PERSON_SAVE));
            state.Missions.Add(mission);
            state.LastMissionType = typeof(PassLevelMission);
            // GetUnlockedLevels returns the profile's own list, so this addition is kept and
            // saved.
            state.GetUnlockedLevels().Add(LevelConfig.Level.DESERT);
            state.OnFinishLevel(LevelConfig.Level.DESERT, 7);
            state.DesertCost = GlobalPlayerState.DISCOUNTED_DESERT_COST;
            state.BestTime = 83.5f;
            state.OnFinishTutorial();
            // Save writes playerstate.xml, the file Reload copies.
            GlobalPlayerState.Save();

            GlobalPlayerState loaded = Reload();

            Assert.NotSame(state, loaded);
            Assert.Equal((42, 17), (loaded.coins, loaded.awesomeness));
            Assert.False(loaded.isFirstTimeGameServicesAuthentication);
            Assert.True(loaded.isGDPRConsentGiven && loaded.isVirtualJoystickDialogShown && loaded.IsSoundMuted && loaded.HasPassedTutorial);
            Assert.Equal(2, loaded.Choppas.Count);
            // The selection comes back as a reference to the loaded list's second entry, not as a
            // separate object.
            Assert.Same(loaded.Choppas[1], loaded.SelectedChoppa);
            Choppa choppa = loaded.SelectedChoppa;
            Assert.IsType<BasicChoppa>(choppa);
            Assert.Equal(("basic", true, 2, 3, 1), (choppa.Id, choppa.Unlocked, choppa.Power, choppa.UnlockedPower, choppa.Ladder));
            SavePeople loadedMission = Assert.IsType<SavePeople>(Assert.Single(loaded.Missions));
            Assert.Equal(mission.MissionText, loadedMission.MissionText);
            Assert.Equal(1 / 3f, loadedMission.Progress);
            Assert.Equal(typeof(PassLevelMission), loaded.LastMissionType);
            Assert.Contains(LevelConfig.Level.DESERT, loaded.GetUnlockedLevels());
            Assert.Equal(7, loaded.GetHighScore(LevelConfig.Level.DESERT));
            Assert.Equal(GlobalPlayerState.DISCOUNTED_DESERT_COST, loaded.DesertCost);
            Assert.Equal(83.5f, loaded.BestTime);
        }

        [Fact]
        public void ACooldownStartsAtZeroRunsFromItsResetAndLastsAcrossAReload()
        {
            // A timer that was never reset reports 0 remaining.
            Assert.Equal(0, Timers.GetRemaining(Timer.STORE_COIN_REWARD_COOLDOWN));

            Timers.ResetTimer(Timer.STORE_COIN_REWARD_COOLDOWN);
            long remaining = Timers.GetRemaining(Timer.STORE_COIN_REWARD_COOLDOWN);

            // The store reward cooldown is thirty minutes, less the time already spent; the reroll
            // timer still at 0 shows that the timers are independent.
            Assert.InRange(remaining, TimeSpan.FromMinutes(29).Ticks, TimeSpan.FromMinutes(30).Ticks);
            Assert.Equal(0, Timers.GetRemaining(Timer.MISSION_REROLL_COOLDOWN));
            Reload();
            // After the reload the cooldown keeps counting from its saved reset instead of
            // restarting: it is at least one tick and no more than before.
            Assert.InRange(Timers.GetRemaining(Timer.STORE_COIN_REWARD_COOLDOWN), 1, remaining);
        }
    }
}
