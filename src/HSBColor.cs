/*
 * Converts between RGB Color and hue, saturation and brightness, with hue as a fraction of a full
 * turn. ColorManager converts to HSB, changes saturation and brightness, and converts back.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness, each from 0 to 1, with alpha.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public static HSBColor FromColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float delta = max - Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        // Brightness is the largest channel and saturation is spread divided by max; black gets
        // saturation 0.
        HSBColor hsbColor = new HSBColor { b = max, s = max > 0f ? delta / max : 0f, a = color.a };
        // A grey has no spread, so its hue stays 0.
        if (delta > 0f)
        {
            if (max == color.r)
            {
                hsbColor.h = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hsbColor.h = 2f + (color.b - color.r) / delta;
            }
            else
            {
                hsbColor.h = 4f + (color.r - color.g) / delta;
            }
            // The raw hue runs from -1 to 5 sectors, and adding one turn before % 1 wraps
            // negatives. For example, (1, 0, 0.5) gives -0.5, then (-0.5/6 + 1) % 1 ≈ 0.917.
            hsbColor.h = (hsbColor.h / 6f + 1f) % 1f;
        }
        return hsbColor;
    }

    public static Color ToColor(HSBColor hsbColor)
    {
        float sector = hsbColor.h * 6f;
        // f is how far along the hue is within its sixth of the circle.
        float f = sector - Mathf.FloorToInt(sector);
        float v = hsbColor.b;
        float p = v * (1f - hsbColor.s);
        float q = v * (1f - hsbColor.s * f);
        float t = v * (1f - hsbColor.s * (1f - f));
        // % 6 sends a hue of exactly 1 to sector 0, the same as hue 0.
        switch (Mathf.FloorToInt(sector) % 6)
        {
            case 0:
                return new Color(v, t, p, hsbColor.a);
            case 1:
                return new Color(q, v, p, hsbColor.a);
            case 2:
                return new Color(p, v, t, hsbColor.a);
            case 3:
                return new Color(p, q, v, hsbColor.a);
            case 4:
                return new Color(t, p, v, hsbColor.a);
            default:
                return new Color(v, p, q, hsbColor.a);
        }
    }
}
