using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class SettingsManager : Singleton<SettingsManager>
{
    public enum BotDifficulty
    {
        easy = 0,
        medium = 1,
        hard = 2,
        impossible = 3,
    }

    public enum MatchType
    {
        DeathMatch = 0,
        GoldenDisc = 1,
        KingOfTheHill = 2,
    }

    public enum Platform
    {
        PC = 0,
        Switch = 1,
        Xbox = 2,
    }

    [SerializeField]
    private GameOptions _gameOptions = new GameOptions();
    private List<Resolution> availableResolutions = new List<Resolution>();
    #region controls

    [SerializeField]
    public MatchSettings MatchSettings = new MatchSettings();
    private MatchSettings customMatchSettings = new MatchSettings();
    #endregion

    [NonSerialized]
    public int matchScoreGoal = 10;

    [NonSerialized]
    public MatchType matchType;

    [NonSerialized]
    public bool teamMatch;

    [NonSerialized]
    public BotDifficulty botDifficulty = BotDifficulty.medium;
    [NonSerialized]
    public int numBots;
    [NonSerialized]
    public int numPlayers;
    [NonSerialized]
    public bool tieBreaker;
    [NonSerialized]
    public bool showcaseMode;
    [NonSerialized]
    public float goalTimeStart;
    [NonSerialized]
    public float roundDuration;
    [NonSerialized]
    public Platform currentPlatform;
    public static float goalTimeMin = 1f;
    public bool trailerMode;
    public bool localizationMode;
    public bool demoMode;
    public bool debugMode;

    public GameOptions GameOptions
    {
        get
        {
            if (_gameOptions == null)
            {
                Debug.LogError("GameOptions are null");
            }
            return _gameOptions;
        }

        set { _gameOptions = value; }
    }

    public VictoryCondition GetVictoryCondition
    {
        get
        {
            if (teamMatch)
            {
                return MatchSettings.victoryConditionTeamUp;
            }
            else if (matchType == MatchType.GoldenDisc)
            {
                return MatchSettings.victoryConditionGoldenBoomerang;
            }
            else
            {
                return MatchSettings.victoryConditionDeathMatch;
            }
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

#if UNITY_EDITOR
        currentPlatform = Platform.PC;
#else
        currentPlatform = Platform.PC;
#endif
    }

    public void LoadOptions(Action<GameOptions> OnOptionsLoaded)
    {
        Action<GameOptions> callback = OnOptionsLoaded_InternalCallback;
        callback += OnOptionsLoaded;
        DataManager.Instance.LoadOptionsFromDisk(callback);
    }

    void OnOptionsLoaded_InternalCallback(GameOptions loadedOptions)
    {
        if (loadedOptions == null)
        {
            loadedOptions = new GameOptions();
        }

        _gameOptions = loadedOptions;

        ApplyLocalizationOption();
        ApplyGraphicsOptions();
        ApplySoundOptions();
    }

    public void SaveOptions(Action<bool> OnOptionsSaved)
    {
        DataManager.Instance.SaveOptionsToDisk(_gameOptions, OnOptionsSaved);
    }

    public void RestoreDefaultOptions()
    {
        _gameOptions = DataManager.Instance.RestoreDefaultOptions();
    }
    public List<Resolution> GetAvailableResolutions()
    {
        if (this.availableResolutions != null)
        {
            this.availableResolutions.Clear();
        }

        var resolutions = Screen.resolutions;

        int x = 0; int y = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width != x || resolutions[i].height != y)
            {
                this.availableResolutions.Add(resolutions[i]);
                x = resolutions[i].width;
                y = resolutions[i].height;
            }
        }
        return availableResolutions;
    }
    public void ApplyGraphicsOptions()
    {
        var resolutions = this.GetAvailableResolutions();
        if (resolutions.Count <= 0)
        {
            Debug.LogWarning("No available resolutions found on this screen!");
            return;
        }

        if (GameOptions.graphicsResolutionWidth == 0 || GameOptions.graphicsResolutionHeight == 0)
        {
            // Bugfix for switch build - switch tends to forget it's current resolution when app is suspended
            if (currentPlatform == Platform.Switch)
            {
                GameOptions.graphicsResolutionWidth = 1280;
                GameOptions.graphicsResolutionHeight = 720;
            }
            else
            { 
                // No options saved - overriding screen resolution anyways, so save screen res
                GameOptions.graphicsResolutionWidth = Screen.currentResolution.width;
                GameOptions.graphicsResolutionHeight = Screen.currentResolution.height;                
                return;
            }
        }
        

        bool foundMatchingResolution = false;

        int newWidth = 0;
        int newHeight = 0;

        for (int i = 0; i < resolutions.Count; i++)
        {
            if (resolutions[i].width == GameOptions.graphicsResolutionWidth)
            {
                if (resolutions[i].height == GameOptions.graphicsResolutionHeight)
                {
                    // Found a match!
                    newWidth = resolutions[i].width;
                    newHeight = resolutions[i].height;
                    foundMatchingResolution = true;
                    break;
                }
            }
        }

        if (!foundMatchingResolution)
        {
            Debug.Log("Saved resolution " + GameOptions.graphicsResolutionWidth + " x " + GameOptions.graphicsResolutionHeight + " is not valid on this screen, using current screen resolution " + 
                Screen.currentResolution.width + " x " + Screen.currentResolution.height);

            newWidth = Screen.currentResolution.width;
            newHeight = Screen.currentResolution.height;
        }

        // Apply new dimensions
        Debug.Log("Set resolution to " + newWidth + " x " + newHeight);

        // Skip this call to Screen.SetResolution if we haven't changed anything.
        if (Screen.currentResolution.width != newWidth ||
            Screen.currentResolution.height != newHeight ||
            Screen.fullScreenMode != this.GameOptions.graphicsFullscreen)
        {
            Screen.SetResolution(newWidth, newHeight, GameOptions.graphicsFullscreen);
        }
    }

    public void ApplySoundOptions()
    {
        AudioManager.Instance.SetMusicBusVolume(GameOptions.musicVolume);
        AudioManager.Instance.SetSFXBusVolume(GameOptions.sfxVolume);
    }

    public void ApplyControllerOptions()
    {
        if (ReInput.configuration.useXInput != GameOptions.xinput)
        {
            ReInput.configuration.useXInput = GameOptions.xinput;
            Singleton<GameManager>.Instance.ResetRewired();

            UIMenuLobby lobbyMenu = Singleton<UIManager>.Instance.GetMenu(UIMenuBase.MenuType.Lobby) as UIMenuLobby;

            if (lobbyMenu != null)
            {
                lobbyMenu.ResetAllPlayers();
            }

            Singleton<UIManager>.Instance.AssignAllPlayersToEventSystem();
        }
    }

    #region Keyboard Rebinding

    private const int Action_ID_MoveHorizontal = 0;
    private const int Action_ID_MoveVertical = 1;
    private const int Action_ID_Dash = 2;
    private const int Action_ID_Swipe = 3;
    private const int Action_ID_Throw = 4;
    private const int Action_ID_Back = 5;
    private const int Action_ID_UISubmit = 18;
    private const int Action_ID_UICancel = 19;

    // Used maps in this project.
    // Rewired_MapID_Keyboard_One and Rewired_MapID_Keyboard_Two is used for gameplay inputs on a keyboard.
    // Rewired_MapID_Keyboard_UI is used for UI interactions.
    public static int Rewired_MapID_Keyboard_One = 2;
    public static int Rewired_MapID_Keyboard_Two = 4;
    public static int Rewired_MapID_Keyboard_UI = 7;

    public void ApplyKeyBindings()
    {
        if (GameOptions.keyboardOneBindings.useCustomBindings)
        {
            foreach (Rewired.Player player in ReInput.players.Players)
            {
                ReplaceKeyboardMapWithCustomBindings(player, Rewired_MapID_Keyboard_One, GameOptions.keyboardOneBindings);
            }
        }
        else
        {
            Debug.LogWarning("Custom Bindings not initialized for keyboard one. Saving Rewired defaults into GameOptions.");
            SaveCurrentKeyBindingsToDisk(Rewired_MapID_Keyboard_One, GameOptions.keyboardOneBindings);
        }

        if (GameOptions.keyboardTwoBindings.useCustomBindings)
        {
            foreach (Rewired.Player player in ReInput.players.Players)
            {
                ReplaceKeyboardMapWithCustomBindings(player, Rewired_MapID_Keyboard_Two, GameOptions.keyboardTwoBindings);
            }
        }
        else
        {
            Debug.LogWarning("Custom Bindings not initialized for keyboard two. Saving Rewired defaults into GameOptions.");
            SaveCurrentKeyBindingsToDisk(Rewired_MapID_Keyboard_Two, GameOptions.keyboardTwoBindings);
        }
    }

    public void LoadDefaultKeyBindings()
    {
        foreach (Rewired.Player player in ReInput.players.Players)
        {
            RestoreDefaultKeyboardMaps(player);
        }

        SaveCurrentKeyBindingsToDisk(Rewired_MapID_Keyboard_One, GameOptions.keyboardOneBindings);
        SaveCurrentKeyBindingsToDisk(Rewired_MapID_Keyboard_Two, GameOptions.keyboardTwoBindings);
    }

    void SaveCurrentKeyBindingsToDisk(int mapID, KeyBindings keyBindings)
    {
        Rewired.Player rwPlayer = GetFirstPlayerWithKeyboardMap(mapID);
        if (rwPlayer == null)
        {
            Debug.LogError($"No Rewired Players have a keyboard map for mapID {mapID} for some reason...");
            return;
        }

        ControllerMap map = GetKeyboardMap(rwPlayer, mapID);
        if (map == null)
        {
            Debug.Log($"P{rwPlayer.id} keyboard map not found for mapID {mapID}");
            return;
        }

        foreach (Rewired.ActionElementMap aem in map.AllMaps)
        {
            switch (aem.actionId)
            {
                case Action_ID_Dash:
                    keyBindings.Dash = aem.keyCode;
                    break;
                case Action_ID_Swipe:
                    keyBindings.Swipe = aem.keyCode;
                    break;
                case Action_ID_Throw:
                    keyBindings.Throw = aem.keyCode;
                    break;
                case Action_ID_Back:
                    keyBindings.Back = aem.keyCode;
                    break;
                case Action_ID_MoveHorizontal:
                    if (aem.axisContribution == Pole.Positive)
                    {
                        keyBindings.MoveRight = aem.keyCode;
                    }
                    else
                    {
                        keyBindings.MoveLeft = aem.keyCode;
                    }
                    break;
                case Action_ID_MoveVertical:
                    if (aem.axisContribution == Pole.Positive)
                    {
                        keyBindings.MoveUp = aem.keyCode;
                    }
                    else
                    {
                        keyBindings.MoveDown = aem.keyCode;
                    }
                    break;
                case Action_ID_UISubmit:
                    keyBindings.UISubmit = aem.keyCode;
                    break;
                case Action_ID_UICancel:
                    keyBindings.UICancel = aem.keyCode;
                    break;
            }
        }

        keyBindings.useCustomBindings = true;
    }

    void ReplaceKeyboardMapWithCustomBindings(Rewired.Player rwPlayer, int mapID, KeyBindings keyBindings)
    {
        Rewired.ControllerMap map = GetKeyboardMap(rwPlayer, mapID);
        if (map == null)
        {
            Debug.Log($"P{rwPlayer.id} keyboard map not found for mapID {mapID}");
            return;
        }

        foreach (Rewired.ActionElementMap aem in map.AllMaps)
        {
            switch (aem.actionId)
            {
                case Action_ID_Dash:
                    aem.keyCode = keyBindings.Dash;
                    break;
                case Action_ID_Swipe:
                    aem.keyCode = keyBindings.Swipe;
                    break;
                case Action_ID_Throw:
                    aem.keyCode = keyBindings.Throw;
                    break;
                case Action_ID_Back:
                    aem.keyCode = keyBindings.Back;
                    break;
                case Action_ID_MoveHorizontal:
                    if (aem.axisContribution == Pole.Positive)
                    {
                        aem.keyCode = keyBindings.MoveRight;
                    }
                    else
                    {
                        aem.keyCode = keyBindings.MoveLeft;
                    }
                    break;
                case Action_ID_MoveVertical:
                    if (aem.axisContribution == Pole.Positive)
                    {
                        aem.keyCode = keyBindings.MoveUp;
                    }
                    else
                    {
                        aem.keyCode = keyBindings.MoveDown;
                    }
                    break;
                case Action_ID_UISubmit:
                    aem.keyCode = keyBindings.UISubmit;
                    break;
                case Action_ID_UICancel:
                    aem.keyCode = keyBindings.UICancel;
                    break;
            }
        }

        // Remove Default and add Custom Keyboard Map
        rwPlayer.controllers.maps.RemoveMap(ControllerType.Keyboard, 0, map.categoryId, 0);
        rwPlayer.controllers.maps.AddMap(ControllerType.Keyboard, 0, map);
    }

    void RestoreDefaultKeyboardMaps(Rewired.Player rwPlayer)
    {
        rwPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        rwPlayer.controllers.maps.SetMapsEnabled(true, Rewired_MapID_Keyboard_UI);
    }

    public Rewired.Player GetFirstPlayerWithKeyboardMap(int mapID)
    {
        foreach (Rewired.Player rwPlayer in ReInput.players.Players)
        {
            if (GetKeyboardMap(rwPlayer, mapID) != null)
                return rwPlayer;
        }
        return null;
    }

    public ControllerMap GetKeyboardMap(Rewired.Player rwPlayer, int mapID)
    {
        foreach (ControllerMap map in rwPlayer.controllers.maps.GetAllMaps())
        {
            if (map.controllerType != Rewired.ControllerType.Keyboard)
                continue;

            if (map.categoryId == mapID)
                return map;
        }
        return null;
    }

    #endregion Keyboard Rebinding

    #region matchSettings

    public void LoadModifiedMatchSettings(Action<MatchSettings> OnMatchSettingsLoaded)
    {
        if (demoMode)
        {
            return;
        }

        Action<MatchSettings> callback = OnMatchSettingsLoaded_InternalCallback;
        callback += OnMatchSettingsLoaded;
        DataManager.Instance.LoadMatchSettingsFromDisk(callback);
    }

    void OnMatchSettingsLoaded_InternalCallback(MatchSettings loadedMatchSettings)
    {
        if (loadedMatchSettings == null)
        {
            loadedMatchSettings = new MatchSettings();
        }

        this.MatchSettings = customMatchSettings = loadedMatchSettings;
    }

    public void SaveModifiedMatchSettings(Action<bool> OnMatchSettingsSaved)
    {
        DataManager.Instance.SaveMatchSettingsToDisk(customMatchSettings, OnMatchSettingsSaved);
    }

    public void RestoreDefaultMatchSettings(Action<bool> OnMatchSettingsSaved)
    {
        this.MatchSettings = customMatchSettings = new MatchSettings();
        SaveModifiedMatchSettings(OnMatchSettingsSaved);
    }

    public void ToggleStealOpponentDiscs(bool toggle)
    {
        if (toggle)
        {
            MatchSettings.canStealOpponentDiscs = true;
            MatchSettings.dashDisarmsOpponents = true;
        }
        else
        {
            MatchSettings.canStealOpponentDiscs = false;
            MatchSettings.dashDisarmsOpponents = false;
        }
    }

    public void ToggleFriendlyFire(bool toggle)
    {
        if (toggle)
        {
            MatchSettings.friendlyFire = true;
        }
        else
        {
            MatchSettings.friendlyFire = false;
        }
    }

    #endregion matchSettings

    #region gameState
    public void PrepareMatchLength()
    {
        MatchLength matchLength = MatchSettings.matchLength;
        if (GameOptions.conventionMode)
        {
            matchLength = MatchLength.Short;
        }

        switch (matchLength)
        {
            default:
                break;
            case MatchLength.Short:
                if (matchType == MatchType.GoldenDisc || matchType == MatchType.KingOfTheHill)
                {
                    // for golden boomerang
                    matchScoreGoal = 5;
                }
                else if (numPlayers + numBots < 3 || (GetVictoryCondition == VictoryCondition.Survival && !teamMatch))
                {
                    // For a 1v1 death match or a survival match
                    matchScoreGoal = 10;
                }
                else if (teamMatch)
                {
                    // for team  up 2v2
                    matchScoreGoal = 12;
                }
                else
                {
                    // For a death match with > 2 total players
                    matchScoreGoal = 15;
                }
                break;
            case MatchLength.Medium:
                if (matchType == MatchType.GoldenDisc || matchType == MatchType.KingOfTheHill)
                {
                    matchScoreGoal = 7;
                }
                else if (numPlayers + numBots < 3 || (GetVictoryCondition == VictoryCondition.Survival && !teamMatch))
                {
                    matchScoreGoal = 12;
                }
                else if (teamMatch)
                {
                    matchScoreGoal = 14;
                }
                else
                {
                    matchScoreGoal = 16;
                }
                break;
            case MatchLength.Long:
                if (matchType == MatchType.GoldenDisc || matchType == MatchType.KingOfTheHill)
                {
                    matchScoreGoal = 10;
                }
                else if (numPlayers + numBots < 3 || (GetVictoryCondition == VictoryCondition.Survival && !teamMatch))
                {
                    matchScoreGoal = 16;
                }
                else if (teamMatch)
                {
                    matchScoreGoal = 20;
                }
                else
                {
                    matchScoreGoal = 24;
                }
                break;
        }
    }

    #endregion gameState

    #region selectors
    public void SelectMatchType(int index)
    {
        switch (index)
        {
            case 0:
                matchType = MatchType.DeathMatch;
                teamMatch = false;
                break;
            case 1:
                matchType = MatchType.DeathMatch;
                teamMatch = true;
                break;
            case 2:
                matchType = MatchType.GoldenDisc;
                teamMatch = false;
                break;
            default:
                break;
        }
    }

    public void SelectVictoryCondition(int index)
    {
        VictoryCondition vicCon = VictoryCondition.Kills;
        switch (index)
        {
            case 0:
                vicCon = VictoryCondition.Kills;
                break;
            case 1:
                vicCon = VictoryCondition.Survival;
                break;
        }

        if (teamMatch)
        {
            MatchSettings.victoryConditionTeamUp = vicCon;
        }
        else if (matchType == MatchType.GoldenDisc)
        {
            MatchSettings.victoryConditionGoldenBoomerang = vicCon;
        }
        else
        {
            MatchSettings.victoryConditionDeathMatch = vicCon;
        }
    }

    public void SelectBotDifficulty(int index)
    {
        switch (index)
        {
            default:
                break;
            case 0:
                botDifficulty = BotDifficulty.easy;
                break;
            case 1:
                botDifficulty = BotDifficulty.medium;
                break;
            case 2:
                botDifficulty = BotDifficulty.hard;
                break;
            case 3:
                botDifficulty = BotDifficulty.impossible;
                break;
        }
    }

    public void SelectNumberOfBots(int val)
    {
        numBots = val;
    }
    #endregion

    #region goldenBoomerang
    public void SetupGoldenDisc()
    {
        // Now based on the current victory condition
        if (GetVictoryCondition == VictoryCondition.Survival)
        {
            goalTimeStart = 11f;

            // Decrease the total time based on the number of players
            if (Singleton<GameManager>.Instance.players.Count == 3)
            {
                goalTimeStart = 10f;
            }
            else if (Singleton<GameManager>.Instance.players.Count == 4)
            {
                goalTimeStart = 9f;
            }
            else if (Singleton<GameManager>.Instance.players.Count == 5)
            {
                goalTimeStart = 10f;
            }
            else if (Singleton<GameManager>.Instance.players.Count == 6)
            {
                goalTimeStart = 10f;
            }
        }
        else if (GetVictoryCondition == VictoryCondition.Kills)
        {
            goalTimeStart = 5f;
        }
    }

    public void SetupKingOfTheHill()
    {
        goalTimeStart = 5f;

        roundDuration = 45f;
    }
    #endregion

    #region localization
    public void LoadSystemLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;

        string systemLanguageString = systemLanguage.ToString();

        if (string.IsNullOrEmpty(systemLanguageString))
        {
            Debug.LogError("System language returned an empty string for some reason!");
            return;
        }

        Debug.Log("Load system language:" + systemLanguageString);

        ChangeLanguage(systemLanguageString);
    }

    public void ChangeLanguage(string newLanguage)
    {
        if (string.IsNullOrEmpty(newLanguage))
        {
            // reset to system language.
            LoadSystemLanguage();
        }
        else if (I2.Loc.LocalizationManager.HasLanguage(newLanguage))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = newLanguage;
            GameOptions.language = I2.Loc.LocalizationManager.CurrentLanguage;
        }
        else
        {
            Debug.LogWarning("Language " + newLanguage + " not found in i2!");
        }

        int count = gameObjectLocalizations.Count;
        for (int i = 0; i < count; i++)
        {
            GameObjectLocalization goLoc = gameObjectLocalizations[i];

            goLoc.UpdateLanguage();
        }
    }

    public string GetLanguageString(int value)
    {
        string languageString = "English";

        switch (value)
        {
            case 0:
                languageString = "English";
                break;
            case 1:
                languageString = "Japanese";
                break;
            case 2:
                languageString = "ChineseSimplified";
                break;
            case 3:
                languageString = "Korean";
                break;
            case 4:
                languageString = "German";
                break;
            case 5:
                languageString = "French";
                break;
            case 6:
                languageString = "Italian";
                break;
            case 7:
                languageString = "Spanish";
                break;
            case 8:
                languageString = "Portuguese";
                break;
            case 9:
                languageString = "Turkish";
                break;
            case 10:
                languageString = "Polish";
                break;
            case 11:
                languageString = "Dutch";
                break;

        }
        return languageString;
    }
    public int GetCurrentLanguageIndex()
    {
        switch (I2.Loc.LocalizationManager.CurrentLanguage)
        {
            case "English":
                return 0;
            case "Japanese":
                return 1;
            case "ChineseSimplified":
                return 2;
            case "Korean":
                return 3;
            case "German":
                return 4;
            case "French":
                return 5;
            case "Italian":
                return 6;
            case "Spanish":
                return 7;
            case "Portuguese":
                return 8;
            case "Turkish":
                return 9;
            case "Polish":
                return 10;
            case "Dutch":
                return 11;
        }

        Debug.LogWarning("Current language not found!");
        return 0;
    }
    public void ApplyLocalizationOption()
    {
        ChangeLanguage(_gameOptions.language);
    }

    List<GameObjectLocalization> gameObjectLocalizations = new List<GameObjectLocalization>();
    public void RegisterGameObjectLocalization(GameObjectLocalization goLoc)
    {
        gameObjectLocalizations.Add(goLoc);
    }

    #endregion localization
}
