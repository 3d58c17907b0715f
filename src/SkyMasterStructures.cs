/*
 * Serializable groups of sky settings: the place and time of the cycle, day and night looks, sun
 * and moon light, and cloud appearance. The classes only hold data with defaults. The attribute
 * lets Unity save them and show them as nested fields of a component that declares them.
 */
using UnityEngine;

[System.Serializable]
public class CycleParameters
{
	public float Latitude = 0f;
	public float Longitude = 0f;
	/// <summary>
	/// Starts at 12 on the hour scale this field uses.
	/// </summary>
	public float TimeOfDay = 12f;
	public float JulianDate = 180f;
}

[System.Serializable]
public class DayParameters
{
	public float RayleighMultiplier = 1f;
	public float MieMultiplier = 0.1f;
	public float Brightness = 10f;
	public float Haziness = 0.5f;
	public Color Color = Color.black;
}

[System.Serializable]
public class NightParameters
{
	public float Haziness = 0.5f;
	public Color Color = Color.black;
	public Color HazeColor = Color.black;
	public Color CloudColor = Color.clear;
}

[System.Serializable]
public class SunParameters
{
	public float LightIntensity = 0.75f;
	public float Falloff = 1.25f;
	public float Coloring = 0.25f;
}

[System.Serializable]
public class MoonParameters 
{
	public float Phase = 0f;
	public float LightIntensity = 0.05f;

	public Color HaloColor = Color.black;
}

[System.Serializable]
public class CloudParameters
{
	public float Tone = 1.5f;
	public float Shading = 0.5f;

	public float Density = 1f;
	public float Sharpness = 1f;

    /// <summary>
    /// Two speed and scale pairs, one per cloud layer value.
    /// </summary>
    public float Speed1 = 0.5f;
    public float Speed2 = 1f;

    public float Scale1 = 3f;
    public float Scale2 = 7f;
}
