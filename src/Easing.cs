using UnityEngine;

public static class Easing
{
    // Quadratic ease-out; t is clamped to 0..1.
    public static float EaseOut(float t)
    {
        t = Mathf.Clamp01(t);
        return t * (2f - t);
    }
}
