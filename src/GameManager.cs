using System.Collections.Generic;
using Rewired;

public class GameManager : Singleton<GameManager>
{
    public List<UILobbyPlayer> players = new List<UILobbyPlayer>();
    public List<int> unlockedCharacterTypes = new List<int>();

    // The game's boot.
    void Start()
    {
        SettingsManager settingsManager = Singleton<SettingsManager>.Instance;
        settingsManager.LoadOptions(gameOptions =>
        {
            settingsManager.ApplyKeyBindings();
            settingsManager.ApplyControllerOptions();
        });
        settingsManager.LoadModifiedMatchSettings(null);
        Singleton<ParticleManager>.Instance.Setup();
    }

    public bool IsCharacterUnlocked(int characterType)
    {
        return unlockedCharacterTypes.Contains(characterType);
    }

    /// <summary>
    /// Puts every player's maps back to the defaults, then applies the saved key bindings again.
    /// </summary>
    public void ResetRewired()
    {
        ReInput.Reset();
        Singleton<SettingsManager>.Instance.ApplyKeyBindings();
    }
}
