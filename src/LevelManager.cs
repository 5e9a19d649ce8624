public class LevelManager : Singleton<LevelManager>
{
    // Null when no level is loaded.
    public Level level;
}
