using UnityEngine;

public class startScene : MonoBehaviour
{
	public GUITexture help;
	public GUITexture logo;
	public GUITexture title;
	public GUITexture titleLD;
	public GUITexture darkCircle;
	public GUITexture tint;
	public GameObject audioTheme;
	private byte step;
	private float timer;
	private float f;
	private float refAlpha;

	void Start ()
	{
		float aspect = 1.6666f;
		// Logo and titles fill the screen height at a width of 1.6666 heights, centered; the help
		// image is 90% of that and the dark circle 120%.
		logo.pixelInset = new Rect (-Screen.height * aspect / 2, -Screen.height / 2, Screen.height * aspect, Screen.height);
		title.pixelInset = logo.pixelInset;
		titleLD.pixelInset = logo.pixelInset;
		help.pixelInset = new Rect (-Screen.height * aspect / 2 * 0.9f, -Screen.height / 2, Screen.height * aspect * 0.9f, Screen.height);
		float circleScale = 1.2f;
		darkCircle.pixelInset = new Rect (logo.pixelInset.x * circleScale, logo.pixelInset.y * circleScale, logo.pixelInset.width * circleScale, logo.pixelInset.height * circleScale);
		timer = Time.time;
		DontDestroyOnLoad (audioTheme);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.F)) {
			if (Screen.fullScreen) {
				Screen.fullScreen = false;
			} else {
				Screen.fullScreen = true;
			}
		}
		
		darkCircle.color = new Color (darkCircle.color.r,
		                              darkCircle.color.g,
		                              darkCircle.color.b,
		                              Mathf.SmoothDamp (darkCircle.color.a, 0.5f + Random.value / 4, ref refAlpha, 0.1f));
		// The circle's alpha drifts toward random values from 0.5 to 0.75, so this alpha stays
		// about 0 to 1, e.g. 0.6 gives 0.4.
		titleLD.color = new Color (titleLD.color.r,
		                           titleLD.color.g,
		                           titleLD.color.b,
		                           (darkCircle.color.a - 0.5f) * 4);
		switch (step) {
		case 0: 
			if (Time.time - timer > 0.5f) {
				step = 1;
				timer = Time.time;
			}
			break;
		case 1:
			// f doubles elapsed time, so this fade lasts half a second; the music starts once it
			// ends.
			f = (Time.time - timer) * 2f; 
			tint.color = new Color (0, 0, 0, Mathf.Lerp (0.5f, 0, f));
			
			if (f > 1) {
				step = 2;
				timer = Time.time;
				audioTheme.audio.Play ();
			}
			break;
		case 2:
			if (Time.time - timer > 1f) {
				step = 3;
				timer = Time.time;
			}
			break;
		case 3:
			f = (Time.time - timer) * 2f; 
			tint.color = new Color (0, 0, 0, Mathf.Lerp (0f, 0.5f, f));
			if (f > 1) {
				step = 4;
				timer = Time.time;
				// The swap happens while the tint is fully dark, so the change is hidden.
				logo.gameObject.SetActive (false);
				title.gameObject.SetActive (true);
				titleLD.gameObject.SetActive (true);
			}
			break;
		case 4:
			// This fade takes three seconds. Keys are only read past its midpoint, 1.5 seconds in,
			// and Space jumps to the help screen.
			f = (Time.time - timer) / 3f;
			tint.color = new Color (0, 0, 0, Mathf.Lerp (0.5f, 0, f));
			if (f > 1) {
				step = 5;
				timer = Time.time;
				
			} else if (f > 0.5f) {
				if (Input.GetKeyDown (KeyCode.Return)) {
					Application.LoadLevel (1);
				}
				if (Input.GetKeyDown (KeyCode.Space)) {
					step = 6;
					timer = Time.time;
				}
			} 
			break;
		case 5:
			if (Input.GetKeyDown (KeyCode.Return)) {
				Application.LoadLevel (1);
			} else if (Input.GetKeyDown (KeyCode.I)) {
				Application.LoadLevel (1);
				levelManager.impossibleMode = true;
			} else if (Input.GetKeyDown (KeyCode.H)) {
				Application.LoadLevel (1);
				// Hard-core mode is handed the theme AudioSource that DontDestroyOnLoad keeps
				// alive.
				levelRotate.theme = audioTheme.GetComponent<AudioSource>();
				levelRotate.hardCoreMode = true; 
			} else if (Input.GetKeyDown (KeyCode.Space)) {
				step = 6;
				timer = Time.time;
			}
			break;
		case 6:
			f = (Time.time - timer) * 2f; 
			tint.color = new Color (0, 0, 0, Mathf.Lerp (0, 0.5f, f));
			if (f > 1) {
				step = 7;
				timer = Time.time;
				title.gameObject.SetActive (false);
				titleLD.gameObject.SetActive (false);
				help.gameObject.SetActive (true);
			}
			break;
		case 7:
			f = (Time.time - timer) * 2f; 
			tint.color = new Color (0, 0, 0, Mathf.Lerp (0.5f, 0, f));
			
			if (f > 1) {
				step = 8;
			}
			break;
		case 8:
			if (Input.anyKeyDown) {
				Application.LoadLevel (1);
			}
			break;
		}
	}
}
