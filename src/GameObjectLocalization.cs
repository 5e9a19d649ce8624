using UnityEngine;

/// <summary>
/// Shows the child named after the current language and hides the others.
/// </summary>
public class GameObjectLocalization : MonoBehaviour
{
    void Awake()
    {
        Singleton<SettingsManager>.Instance.RegisterGameObjectLocalization(this);
        UpdateLanguage();
    }

    public void UpdateLanguage()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == I2.Loc.LocalizationManager.CurrentLanguage);
        }
    }
}
