/*
 * Checks that SettingsManager reads, applies, saves and restores game options: language,
 * resolution, audio bus volumes, XInput and keyboard bindings. Tests set
 * Application.systemLanguage before Boot because a boot without an options file takes its language
 * from it. Rewired keyboard maps are inspected through Key and FMOD buses through BusVolume.
 */
using System.IO;
using System.Linq;
using I2.Loc;
using Rewired;
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest
{
    static float BusVolume(string path)
    {
        // FMOD returns the volume through an out parameter, and the call's result code is
        // discarded.
        FMODUnity.RuntimeManager.GetBus(path).getVolume(out float volume);
        return volume;
    }

    /// <summary>
    /// Takes the first element in the map whose action id and axis contribution match, and
    /// Pole.Negative picks the negative half of a split axis.
    /// </summary>
    static KeyCode Key(int playerId, int mapId, int actionId, Pole pole = Pole.Positive) =>
        Settings.GetKeyboardMap(ReInput.players.GetPlayer(playerId), mapId).AllMaps.First(a => a.actionId == actionId && a.axisContribution == pole).keyCode;

    [Fact]
    public void FirstBootStartsOnDefaultsAndSavedOptionsApplyOnTheNextBoot()
    {
        Application.systemLanguage = SystemLanguage.German;
        Boot();
        GameOptions options = Settings.GameOptions;
        // With no options file, the defaults are 1920 by 1080 and the system language.
        Assert.Equal((1920, 1080, "German"), (options.graphicsResolutionWidth, options.graphicsResolutionHeight, options.language));
        Assert.Equal((1f, 1f), (BusVolume("bus:/Music"), BusVolume("bus:/SFX")));

        options.language = "French";
        options.graphicsResolutionWidth = 1280;
        options.graphicsResolutionHeight = 720;
        // Volumes use a 0 to 10 scale, so 3 and 7 come back as bus volumes 0.3 and 0.7 after
        // reboot.
        options.musicVolume = 3;
        options.sfxVolume = 7;
        bool saved = false;
        Settings.SaveOptions(result => saved = result);
        Assert.True(saved);
        Boot();
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal((0.3f, 0.7f), (BusVolume("bus:/Music"), BusVolume("bus:/SFX")));

        Settings.GameOptions.graphicsResolutionWidth = 1000;
        Settings.ApplyGraphicsOptions();
        // 1000 by 720 is not a valid mode, so the current 1280 by 720 is used and the fallback is
        // logged.
        Assert.Contains("Saved resolution 1000 x 720 is not valid on this screen, using current screen resolution 1280 x 720", log.ToString());
    }

    [Fact]
    public void UnreadableOptionsBootOnDefaultsAndRestoreGivesThemBack()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "options.xml"), "<GameOptions><musicVolume>");
        Boot();
        // The file fails to parse and boot falls back to defaults with the English language set by
        // SceneTest, while RestoreDefaultOptions resets the volume but leaves the language empty.
        Assert.Equal((10, "English"), (Settings.GameOptions.musicVolume, Settings.GameOptions.language));
        Settings.GameOptions.musicVolume = 2;
        Settings.RestoreDefaultOptions();
        Assert.Equal((10, ""), (Settings.GameOptions.musicVolume, Settings.GameOptions.language));
    }

    [Fact]
    public void TurningXInputOffResetsRewiredAndTheLobby()
    {
        Boot();
        UICharacterGridCell cell = Scene.Get<UICharacterGridCell>("Cell0");
        UILobbyPlayer lobbyPlayer = Scene.Get<UILobbyPlayer>("LobbyPlayer0");
        UIManager ui = Scene.Get<UIManager>("UI");
        cell.OnSelect(lobbyPlayer);
        // Removes map 7 from player 0 so the test can see ApplyControllerOptions bring it back.
        ReInput.players.GetPlayer(0).controllers.maps.RemoveMap(ControllerType.Keyboard, 0, 7, 0);
        Settings.GameOptions.keyboardOneBindings.Dash = KeyCode.Space;
        Settings.GameOptions.xinput = false;
        Settings.ApplyControllerOptions();
        // With XInput off, Rewired is reset: map 7 is back, the custom Space Dash key sits on map
        // 2 action 2, lobby selections are cleared and the UI takes the new player list.
        Assert.False(ReInput.configuration.useXInput);
        Assert.NotNull(Settings.GetKeyboardMap(ReInput.players.GetPlayer(0), 7));
        Assert.Equal(KeyCode.Space, Key(0, 2, 2));
        Assert.Empty(cell.lobbyPlayersCurrentlySelecting);
        Assert.Equal(ReInput.players.Players, ui.eventSystemPlayers);

        cell.OnSelect(lobbyPlayer);
        // Applying again with XInput already off does not clear the lobby selection this time.
        Settings.ApplyControllerOptions();
        Assert.Single(cell.lobbyPlayersCurrentlySelecting);
    }

    [Fact]
    public void KeyBindingsStartFromRewiredDefaultsAndChangesReplaceKeys()
    {
        Boot();
        KeyBindings one = Settings.GameOptions.keyboardOneBindings;
        Assert.True(one.useCustomBindings && Settings.GameOptions.keyboardTwoBindings.useCustomBindings);
        // Keyboard one's defaults are read from Rewired's maps, and keyboard two moves up with the
        // up arrow.
        Assert.Equal(new[] { KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.W, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.Escape, KeyCode.Space, KeyCode.Backspace },
            new[] { one.MoveLeft, one.MoveRight, one.MoveDown, one.MoveUp, one.Dash, one.Swipe, one.Throw, one.Back, one.UISubmit, one.UICancel });
        Assert.Equal(KeyCode.UpArrow, Settings.GameOptions.keyboardTwoBindings.MoveUp);

        one.MoveUp = KeyCode.K;
        one.MoveLeft = KeyCode.L;
        Settings.ApplyKeyBindings();
        // On map 2, action 1 is move up and action 0 is the horizontal axis, negative for left. K
        // and L replace W and A, and D is left alone.
        Assert.Equal((KeyCode.K, KeyCode.L, KeyCode.D), (Key(0, 2, 1), Key(0, 2, 0, Pole.Negative), Key(0, 2, 0)));

        // Disabling map 7 everywhere shows that loading default bindings re-enables it as well as
        // resetting keys.
        ReInput.players.Players.ForEach(player => player.controllers.maps.SetMapsEnabled(false, 7));
        Settings.LoadDefaultKeyBindings();
        Assert.Equal((KeyCode.W, KeyCode.W), (Key(0, 2, 1), one.MoveUp));
        Assert.All(ReInput.players.Players, player => Assert.True(Settings.GetKeyboardMap(player, 7).enabled));
    }

    [Fact]
    public void ChangeLanguageSetsI2TheOptionsAndLocalisedObjects()
    {
        Application.systemLanguage = SystemLanguage.Italian;
        Boot();
        Settings.ChangeLanguage("Japanese");
        Assert.Equal(("Japanese", "Japanese"), (LocalizationManager.CurrentLanguage, Settings.GameOptions.language));
        Assert.Equal((true, false), (Scene.objects["Japanese"].activeSelf, Scene.objects["Italian"].activeSelf));
        // Each of the 12 language indices round-trips through its name.
        for (int i = 0; i < 12; i++)
        {
            Settings.ChangeLanguage(Settings.GetLanguageString(i));
            Assert.Equal(i, Settings.GetCurrentLanguageIndex());
        }

        Settings.ChangeLanguage("Klingon");
        Assert.Contains("Language Klingon not found in i2!", log.ToString());
        // The unknown name is logged and the option keeps Dutch, the language set at index 11.
        Assert.Equal("Dutch", Settings.GameOptions.language);

        Settings.ChangeLanguage("");
        // An empty name falls back to the Italian system language and shows its localised object.
        Assert.Equal(("Italian", true), (LocalizationManager.CurrentLanguage, Scene.objects["Italian"].activeSelf));
    }
}
