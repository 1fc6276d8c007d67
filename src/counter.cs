using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps track of the living orbs for the score, the percent and the sounds.
/// </summary>
public class counter : MonoBehaviour
{
	public static int objectCount;
	public static List<Transform> orbs = new List<Transform> ();

	/// <summary>
	/// The mean scale of the living orbs as a whole percent, e.g. one orb of scale 2.5 gives 250.
	/// </summary>
	public static int orbScale {
		get {
			float sum = 0;
			foreach (Transform orb in orbs) {
				sum += orb.localScale.x;
			}
			return orbs.Count == 0 ? 0 : (int)Mathf.Round (sum / orbs.Count * 100);
		}
	}
}
