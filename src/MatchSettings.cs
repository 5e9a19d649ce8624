/*
 * Match rule enums and a serializable settings class. A new MatchSettings starts at medium length,
 * kills as the victory condition in all three modes, stealing discs and dash disarming on, and
 * friendly fire off.
 */
using System;

public enum VictoryCondition
{
    Kills,
    Survival,
}

public enum MatchLength
{
    Short,
    Medium,
    Long,
}

[Serializable]
public class MatchSettings
{
    public MatchLength matchLength = MatchLength.Medium;
    public VictoryCondition victoryConditionDeathMatch = VictoryCondition.Kills;
    public VictoryCondition victoryConditionTeamUp = VictoryCondition.Kills;
    public VictoryCondition victoryConditionGoldenBoomerang = VictoryCondition.Kills;
    public bool canStealOpponentDiscs = true;
    public bool dashDisarmsOpponents = true;
    public bool friendlyFire;
}
