/// <summary>
/// Whether a lobby player is a human or a bot.
/// </summary>
public enum PlayerType
{
    Human,
    Bot,
}
