/*
 * Plays one-shot sounds. Start loads the clips from Resources into static fields, and every play
 * method hands one to playClip. playClip builds a throwaway GameObject with an AudioSource and
 * destroys it after the clip's length. The static methods rely on Start having loaded the clips
 * first.
 */
using UnityEngine;

public class soundManager : MonoBehaviour
{
	public static AudioClip pop;
	public static AudioClip split;
	public static AudioClip burn;
	public static AudioClip bounce;
	public static AudioClip swish;

	void Start ()
	{
		pop = Resources.Load ("pop") as AudioClip;
		burn = Resources.Load ("burn") as AudioClip;
		split = Resources.Load ("split") as AudioClip;
		bounce = Resources.Load ("bounce2") as AudioClip;
		swish = Resources.Load ("swish") as AudioClip;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space) && counter.objectCount > 0) {
			// The swish gets louder with more orbs, e.g. 5 orbs give a volume of 0.5.
			playClip (swish, 1 + Random.value, 0.1f * counter.objectCount);
		}
	}
	
	public static void playBurn ()
	{
		playClip (burn, 1.75f + Random.value / 2);
	}
	
	public static void playPop ()
	{
		playClip (pop, 1 + Random.value / 2);
	}

	public static void playSplit ()
	{
		playClip (split, 1 + Random.value / 2);
	}

	public static void playSmallPop ()
	{
		playClip (pop, 2);
	}

	public static void playBounce (float volume)
	{
		playClip (bounce, 2 + Random.value, volume);
	}
	
	public static void playClip (AudioClip clip, float pitch, float volume = 1)
	{
		GameObject temp = new GameObject ();
		temp.transform.localPosition = new Vector3 (0, 0, 0);
		AudioSource a = temp.AddComponent<AudioSource> ();
		a.clip = clip;
		a.Play ();
		a.pitch = pitch;
		a.volume = volume;
		a.dopplerLevel = 0;
		Destroy (temp, a.clip.length);
	}
}
