/*
 * Holds the shared button and team colours; the dust colour comes from the level that LevelManager
 * holds, and team backgrounds are worked out through HSBColor.
 */
using UnityEngine;

public class ColorManager : Singleton<ColorManager>
{
    public Color buttonNormalSelectedColor;
    public Color buttonDarkSelectedTextColor;
    public Color[] teamColors;

    public Color GetDustColorAtPosition(Vector3 position)
    {
        return Singleton<LevelManager>.Instance.level.dustColor;
    }

    /// <summary>
    /// A near-white tint of the team colour.
    /// </summary>
    public Color GetTeamBackgroundColor(int team)
    {
        HSBColor hsbColor = HSBColor.FromColor(teamColors[team]);
        hsbColor.b = 0.97f;
        // Saturation is capped at 0.33. For example, red (0.9, 0.2, 0.2) has s = 0.7/0.9 ≈ 0.78,
        // which drops to 0.33, with brightness 0.97.
        hsbColor.s = Mathf.Min(hsbColor.s, 0.33f);
        return HSBColor.ToColor(hsbColor);
    }
}
