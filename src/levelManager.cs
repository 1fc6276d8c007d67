using UnityEngine;

/// <summary>
/// Hands the menu's impossible mode on to the level.
/// </summary>
public class levelManager : MonoBehaviour
{
	public static bool impossibleMode;
}
