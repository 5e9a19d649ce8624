/*
 * Checks the match part of SettingsManager: persisting toggled rules across boots, the type,
 * victory condition and bot selectors, and the score-goal and goal-time calculations. Each Boot
 * rebuilds the scene from the data folder, so a value that survives a Boot was read back from
 * disk. The calculations take their inputs through the selectors and are read from the fields that
 * PrepareMatchLength, SetupGoldenDisc and SetupKingOfTheHill set.
 */
using System.Linq;
using Xunit;

public class MatchTests : SceneTest
{
    [Fact]
    public void ToggledMatchSettingsAreSavedLoadedAndRestored()
    {
        Boot();
        Settings.ToggleStealOpponentDiscs(false);
        Settings.ToggleFriendlyFire(true);
        bool saved = false;
        // The callback receives whether the save succeeded.
        Settings.SaveModifiedMatchSettings(result => saved = result);
        Assert.True(saved);
        Boot();
        // dashDisarmsOpponents also comes back false, though only steal and friendly fire were
        // toggled.
        Assert.Equal((false, false, true), (Settings.MatchSettings.canStealOpponentDiscs, Settings.MatchSettings.dashDisarmsOpponents, Settings.MatchSettings.friendlyFire));

        // Restoring defaults persists, since the next Boot reads true, true, false.
        Settings.RestoreDefaultMatchSettings(null);
        Boot();
        Assert.Equal((true, true, false), (Settings.MatchSettings.canStealOpponentDiscs, Settings.MatchSettings.dashDisarmsOpponents, Settings.MatchSettings.friendlyFire));
        Settings.ToggleFriendlyFire(true);
        bool friendlyFireSeen = true;
        // Loading replaces the unsaved in-memory toggle with the stored false before the callback
        // runs.
        Settings.LoadModifiedMatchSettings(loaded => friendlyFireSeen = Settings.MatchSettings.friendlyFire);
        Assert.False(friendlyFireSeen);

        Settings.ToggleFriendlyFire(true);
        Settings.SaveModifiedMatchSettings(null);
        Scene.Build();
        // demoMode is set after Build but before the boot frame, and that boot ignores the saved
        // friendly-fire value of true.
        Settings.demoMode = true;
        Frames(1);
        Assert.False(Settings.MatchSettings.friendlyFire);
    }

    [Fact]
    public void SelectorsSetTypeTeamPlayAndTheVictoryConditionOfTheCurrentType()
    {
        Boot();
        // Index 1 selects DeathMatch as a team match, so victory condition 1 lands in the team-up
        // field and the death-match field keeps Kills.
        Settings.SelectMatchType(1);
        Settings.SelectVictoryCondition(1);
        Assert.Equal((SettingsManager.MatchType.DeathMatch, true), (Settings.matchType, Settings.teamMatch));
        Assert.Equal((VictoryCondition.Survival, VictoryCondition.Kills), (Settings.MatchSettings.victoryConditionTeamUp, Settings.MatchSettings.victoryConditionDeathMatch));
        // Index 2 is GoldenDisc without teams, and GetVictoryCondition reads that type's own
        // field.
        Settings.SelectMatchType(2);
        Assert.Equal((SettingsManager.MatchType.GoldenDisc, false, VictoryCondition.Kills), (Settings.matchType, Settings.teamMatch, Settings.GetVictoryCondition));
        Settings.SelectVictoryCondition(1);
        Assert.Equal(VictoryCondition.Survival, Settings.MatchSettings.victoryConditionGoldenBoomerang);
        // Difficulty index 3 is impossible.
        Settings.SelectBotDifficulty(3);
        Assert.Equal(SettingsManager.BotDifficulty.impossible, Settings.botDifficulty);
    }

    /// <summary>
    /// Columns are length, type index, player count, victory condition index and expected goal. For
    /// example, Long with four players gives 24 on condition 0 but 16 on condition 1.
    /// </summary>
    [Theory]
    [InlineData(MatchLength.Short, 2, 2, 0, 5)]
    [InlineData(MatchLength.Short, 0, 1, 0, 10)]
    [InlineData(MatchLength.Short, 0, 4, 1, 10)]
    [InlineData(MatchLength.Short, 1, 4, 0, 12)]
    [InlineData(MatchLength.Short, 0, 4, 0, 15)]
    [InlineData(MatchLength.Medium, 2, 2, 0, 7)]
    [InlineData(MatchLength.Medium, 0, 1, 0, 12)]
    [InlineData(MatchLength.Medium, 0, 4, 1, 12)]
    [InlineData(MatchLength.Medium, 1, 4, 0, 14)]
    [InlineData(MatchLength.Medium, 0, 4, 0, 16)]
    [InlineData(MatchLength.Long, 2, 2, 0, 10)]
    [InlineData(MatchLength.Long, 0, 1, 0, 16)]
    [InlineData(MatchLength.Long, 0, 4, 1, 16)]
    [InlineData(MatchLength.Long, 1, 4, 0, 20)]
    [InlineData(MatchLength.Long, 0, 4, 0, 24)]
    public void ScoreGoalFollowsTheLengthTable(MatchLength length, int matchType, int players, int victoryCondition, int goal)
    {
        Boot();
        Settings.MatchSettings.matchLength = length;
        Settings.SelectMatchType(matchType);
        Settings.SelectVictoryCondition(victoryCondition);
        Settings.numPlayers = players;
        Settings.SelectNumberOfBots(1);
        Settings.PrepareMatchLength();
        Assert.Equal(goal, Settings.matchScoreGoal);
    }

    [Fact]
    public void KingOfTheHillAndConventionModeUseTheShortTable()
    {
        Boot();
        Settings.MatchSettings.matchLength = MatchLength.Long;
        Settings.matchType = SettingsManager.MatchType.KingOfTheHill;
        // KingOfTheHill with Long gets 10, and convention mode then drops it to 5.
        Settings.PrepareMatchLength();
        Assert.Equal(10, Settings.matchScoreGoal);
        Settings.GameOptions.conventionMode = true;
        Settings.PrepareMatchLength();
        Assert.Equal(5, Settings.matchScoreGoal);
    }

    /// <summary>
    /// Condition 0 gives 5, and condition 1 gives 11, 10 and 9 for two to four players and 10 for
    /// five or six.
    /// </summary>
    [Theory]
    [InlineData(0, 2, 5f)]
    [InlineData(1, 2, 11f)]
    [InlineData(1, 3, 10f)]
    [InlineData(1, 4, 9f)]
    [InlineData(1, 5, 10f)]
    [InlineData(1, 6, 10f)]
    public void GoldenDiscGoalTimeFollowsVictoryConditionAndPlayerCount(int victoryCondition, int players, float goalTime)
    {
        Boot();
        Settings.SelectMatchType(2);
        Settings.SelectVictoryCondition(victoryCondition);
        // The same lobby player is added once per counted player.
        Scene.Get<GameManager>("Game").players.AddRange(Enumerable.Repeat(Scene.Get<UILobbyPlayer>("LobbyPlayer0"), players));
        Settings.SetupGoldenDisc();
        Assert.Equal(goalTime, Settings.goalTimeStart);
    }

    [Fact]
    public void KingOfTheHillSetsGoalTimeAndRoundLength()
    {
        Boot();
        // Called directly, with no selectors first, the setup gives a goal time of 5 and a round
        // duration of 45.
        Settings.SetupKingOfTheHill();
        Assert.Equal((5f, 45f), (Settings.goalTimeStart, Settings.roundDuration));
    }
}
