/*
 * The stand-in host's engine maths.
 */

namespace UnityEngine;

public static class Mathf
{
    public static float Clamp01(float value) => Math.Min(Math.Max(value, 0), 1);
}
