/*
 * Shows counter.orbScale as a percentage while any orb is live and blanks it otherwise, copying
 * the text into two shadow labels.
 */
using UnityEngine;

public class procentCounter : MonoBehaviour
{
	public GUIText shadow1;
	public GUIText shadow2;

	void Start ()
	{
		// Sizes scale with screen height against 900 pixels, e.g. 720 gives 64, 67 and 70.
		guiText.fontSize = (Screen.height * 80) / 900;
		shadow1.fontSize = (Screen.height * 84) / 900;
		shadow2.fontSize = (Screen.height * 88) / 900;
	}
	
	void Update ()
	{
		if (counter.objectCount > 0) {
			guiText.text = counter.orbScale + "%";
			shadow1.text = guiText.text;
			shadow2.text = guiText.text;

		} else {
			guiText.text = "";
			shadow1.text = guiText.text;
			shadow2.text = guiText.text;
		}
	}
}
