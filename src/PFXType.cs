public enum PFXType
{
    Hit,
    Dust,
    Splash,
    Smoke,
}

/// <summary>
/// Where an effect takes its tint from: nowhere, the level's dust or the level's water.
/// </summary>
public enum PFXColor
{
    None,
    Dust,
    Water,
}
