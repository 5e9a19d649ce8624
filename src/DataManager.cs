/*
 * Saves and loads GameOptions and MatchSettings as XML, one file each, with XmlSerializer, and
 * calls the callbacks before returning. A load hands over the object or null, so callers must
 * handle null; a save reports true or false.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes the options and match settings as XML files in Application.persistentDataPath.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    private const string OptionsFileName = "options.xml";
    private const string MatchSettingsFileName = "matchsettings.xml";

    public void LoadOptionsFromDisk(Action<GameOptions> OnOptionsLoaded)
    {
        OnOptionsLoaded(Load<GameOptions>(OptionsFileName));
    }

    public void SaveOptionsToDisk(GameOptions gameOptions, Action<bool> OnOptionsSaved)
    {
        Save(gameOptions, OptionsFileName, OnOptionsSaved);
    }

    public void LoadMatchSettingsFromDisk(Action<MatchSettings> OnMatchSettingsLoaded)
    {
        OnMatchSettingsLoaded(Load<MatchSettings>(MatchSettingsFileName));
    }

    public void SaveMatchSettingsToDisk(MatchSettings matchSettings, Action<bool> OnMatchSettingsSaved)
    {
        Save(matchSettings, MatchSettingsFileName, OnMatchSettingsSaved);
    }

    public GameOptions RestoreDefaultOptions()
    {
        // Fresh defaults from the field initializers; nothing is written to disk.
        return new GameOptions();
    }

    // A missing or unreadable file loads as null.
    private T Load<T>(string fileName) where T : class
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (!File.Exists(path))
        {
            Debug.Log("No saved file at " + path);
            return null;
        }
        try
        {
            using (FileStream stream = File.OpenRead(path))
            {
                // Any exception, such as malformed XML or a different root element, is caught
                // below and the load gives null.
                T data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                Debug.Log("Loaded " + path);
                return data;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Could not read " + path + ": " + e.Message);
            return null;
        }
    }

    private void Save<T>(T data, string fileName, Action<bool> OnSaved)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        bool saved = true;
        try
        {
            // Creates the data folder if it is missing and does nothing if it already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            // File.Create replaces any existing file.
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, data);
            }
            Debug.Log("Saved " + path);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Could not save " + path + ": " + e.Message);
            saved = false;
        }
        // The callback may be null; otherwise it gets false only when an exception was caught.
        OnSaved?.Invoke(saved);
    }
}
