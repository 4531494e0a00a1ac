// Stand-ins for the image effects on the ship camera (Unity's standard-assets NoiseEffect,
// GrayscaleEffect, GlowEffect and the glareFxClassic asset): plain behaviours holding the
// settings the game writes; nothing is rendered.
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
    public float grainIntensityMin;
    public float grainIntensityMax;
    public float scratchIntensityMin;
    public float scratchIntensityMax;
}

public class GrayscaleEffect : MonoBehaviour
{
}

public class GlowEffect : MonoBehaviour
{
}

public class glareFxClassic : MonoBehaviour
{
    public float intensity;
}
