using UnityEngine;

/// <summary>
/// Hands the menu's hard-core mode and its still playing theme on to the level.
/// </summary>
public class levelRotate : MonoBehaviour
{
	public static AudioSource theme;
	public static bool hardCoreMode;
}
