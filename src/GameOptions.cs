/*
 * Holds the player's settings as public fields, marked serializable so the whole object can be
 * written out and read back. The constructor sets the defaults used when nothing was loaded, and
 * SettingsManager applies these values to the screen, audio, language and input.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Helped class for serializing game options to disk
/// </summary>
[System.Serializable]
public class GameOptions
{
    public string language;

    public bool secondKeyboardAllowed;
    public bool recordReplays;
    public bool vibrationEnabled;
    public bool screenShakeEnabled;
    public bool freezeFramesEnabled;
    public bool conventionMode;
    public bool showButtonHints;
    public bool showRoundTips;
    public bool xinput;

    public bool enableSlowMo;

    public int graphicsQuality;
    public int graphicsVsync;
    public int graphicsResolutionWidth;
    public int graphicsResolutionHeight;
    public FullScreenMode graphicsFullscreen;

    public int sfxVolume;
    public int musicVolume;

    public KeyBindings keyboardOneBindings;
    public KeyBindings keyboardTwoBindings;

    public GameOptions()
    {
        // An empty language makes SettingsManager.ChangeLanguage fall back to the system language.
        language = "";

        secondKeyboardAllowed = false;
        xinput = true;
        vibrationEnabled = true;
        screenShakeEnabled = true;
        freezeFramesEnabled = true;
        conventionMode = false;
        showButtonHints = true;
        showRoundTips = false;
        recordReplays = true;
        enableSlowMo = true;
        // Zero width or height marks the resolution as unset, so ApplyGraphicsOptions fills it in
        // from the current screen.
        graphicsResolutionWidth = 0;
        graphicsResolutionHeight = 0;
        graphicsQuality = 1;
        graphicsVsync = 1;
        graphicsFullscreen = FullScreenMode.FullScreenWindow;
        sfxVolume = 10;
        musicVolume = 10;

        keyboardOneBindings = new KeyBindings();
        keyboardTwoBindings = new KeyBindings();
    }
}
