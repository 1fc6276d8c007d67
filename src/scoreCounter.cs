/*
 * Accumulates a shared score while the game runs, shows it in a label and two shadows, and resets
 * it on each level load.
 */
using UnityEngine;

public class scoreCounter : MonoBehaviour
{
	public GUIText shadow1;
	public GUIText shadow2;
	public static float score;

	void Start ()
	{
		guiText.fontSize = (Screen.height * 80) / 900;
		shadow1.fontSize = (Screen.height * 84) / 900;
		shadow2.fontSize = (Screen.height * 88) / 900;
	}
	
	void Update ()
	{
		if (Time.timeScale > 0.5) {
			// Adds 0.1 per live orb per frame, so the rate follows frame rate.
			score += 0.1f * counter.objectCount; 
			guiText.text = "" + (int)score;
			shadow1.text = guiText.text;
			shadow2.text = guiText.text;
			if (guiText.color.b < 1) {
				// After highDrop turns the text yellow, blue returns in 0.05 steps, reaching white
				// after 20 frames.
				guiText.color += new Color (0, 0, 0.05f, 0);
			}
		}
	}

	void OnLevelWasLoaded ()
	{
		score = 0;
	}

	public void highDrop ()
	{
		score += 200;
		guiText.color = new Color (1, 1, 0);
	}
}
