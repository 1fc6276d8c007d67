/*
 * Drives the game's scripts without the engine. Main registers build as the level builder, builds
 * level 0, and then hands each input line to run. run turns the line into frames or into made-up
 * collisions and triggers. status prints what the scripts left in their public fields and in the
 * static counters. build creates the objects that level 1's scripts read: the orb with its four
 * particle objects, a ground and a hazard. frame records an AudioSource the first time it is seen
 * playing, into sounds, which run clears for each line and status appends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part, in place of the engine's scenes: builds the title (level 0) and the game
/// (level 1) on the engine stand-in, then runs frames from the lines read on standard input.
/// </summary>
public static class Program
{
	public static int level;
	public static startScene menu;
	public static scoreCounter score;
	public static procentCounter percent;
	static GameObject ground;
	static GameObject hazard;
	static HashSet<AudioSource> heard = new HashSet<AudioSource> ();
	static List<string> sounds = new List<string> ();

	public static void Main ()
	{
		// Must be set before any script calls LoadLevel, because RunFrame calls it at the end of
		// that frame to rebuild the scene.
		Application.buildLevel = build;
		build (0);
		for (string line; (line = Console.ReadLine ()) != null;) {
			Console.WriteLine (run (line) ? status () : "not understood: " + line);
		}
	}

	public static void build (int index)
	{
		level = index;
		if (index == 0) {
			menu = new GameObject ().AddComponent<startScene> ();
			menu.help = texture ("help", false);
			menu.logo = texture ("logo", true);
			menu.title = texture ("title", false);
			menu.titleLD = texture ("titleLD", false);
			menu.darkCircle = texture ("darkCircle", true);
			menu.tint = texture ("tint", true);
			// Keeps the GUITexture default alpha of 0.5 but turns it black instead of grey.
			menu.tint.color = new Color (0, 0, 0, 0.5f);
			menu.audioTheme = new GameObject ();
			menu.audioTheme.name = "audioTheme";
			menu.audioTheme.AddComponent<AudioSource> ();
			return;
		}
		// Any index other than 0 builds the game level.
		new GameObject ().AddComponent<soundManager> ();
		score = text ().gameObject.AddComponent<scoreCounter> ();
		score.shadow1 = text ();
		score.shadow2 = text ();
		percent = text ().gameObject.AddComponent<procentCounter> ();
		percent.shadow1 = text ();
		percent.shadow2 = text ();
		GameObject orb = new GameObject ();
		orb.name = "1";
		// The tests parse orb names as integers, so this name must stay numeric.
		orb.tag = "player";
		// Scale 2.5 shows as 250% through counter.orbScale.
		orb.transform.localScale = new Vector3 (2.5f, 2.5f, 1);
		orb.AddComponent<SpriteRenderer> ();
		orb.AddComponent<TrailRenderer> ();
		orb.AddComponent<Rigidbody2D> ();
		orb.AddComponent<Collider2D> ();
		playerMove player = orb.AddComponent<playerMove> ();
		player.scoreGUI = score;
		player.particleSplit = particle ();
		player.particleTrail = particle ();
		player.particleBurn = particle ();
		player.particlePop = particle ();
		ground = new GameObject ();
		ground.AddComponent<Collider2D> ();
		hazard = new GameObject ();
		hazard.tag = "killer";
		hazard.AddComponent<Collider2D> ();
	}

	static GUITexture texture (string name, bool shown)
	{
		GameObject g = new GameObject ();
		g.name = name;
		// Of the menu textures, logo, darkCircle and tint start active; help, title and titleLD
		// start hidden.
		g.SetActive (shown);
		return g.AddComponent<GUITexture> ();
	}

	static GUIText text () => new GameObject ().AddComponent<GUIText> ();

	static GameObject particle ()
	{
		GameObject g = new GameObject ();
		g.AddComponent<ParticleSystem> ();
		g.AddComponent<Renderer> ();
		return g;
	}

	/// <summary>
	/// One line: a number of frames, the keys down for one frame, or land SPEED, touch or burn and
	/// then one frame. False when the line is not understood.
	/// </summary>
	public static bool run (string line)
	{
		// Runs of spaces collapse. An empty line gives no words, reaches the key branch with no
		// keys and returns false.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		List<Transform> orbs = counter.orbs;
		List<KeyCode> keys = new List<KeyCode> ();
		sounds.Clear ();
		// Zero or a negative count runs no frame but still counts as understood, so "0" just
		// prints the status.
		if (words.Length == 1 && int.TryParse (words [0], out int frames)) {
			while (frames-- > 0) {
				frame ();
			}
			return true;
		}
		// Only the first orb lands, with a purely vertical relative velocity equal to SPEED.
		if (words.Length == 2 && words [0] == "land" && orbs.Count > 0 && float.TryParse (words [1], out float speed)) {
			orbs [0].gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = ground, relativeVelocity = new Vector2 (0, speed) });
		} else if (line.Trim () == "touch" && orbs.Count > 1) {
			GameObject a = orbs [0].gameObject, b = orbs [1].gameObject;
			// Both orbs get the collision, as the physics engine would send it to each side.
			a.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = b });
			b.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = a });
		} else if (line.Trim () == "burn" && orbs.Count > 0) {
			// The hazard's collider is passed, and its object carries the tag "killer".
			orbs [0].gameObject.SendMessage ("OnTriggerEnter2D", hazard.collider2D);
		} else {
			foreach (string word in words) {
				// IsDefined rejects numeric words such as "9", which TryParse would accept as a
				// KeyCode.
				if (!Enum.TryParse (word, out KeyCode key) || !Enum.IsDefined (key)) {
					return false;
				}
				keys.Add (key);
			}
			if (keys.Count == 0) {
				return false;
			}
		}
		// The keys are held for this one frame only, and the next line's frame sees them as last
		// frame's keys. land, touch and burn run their frame with no keys.
		frame (keys.ToArray ());
		return true;
	}

	/// <summary>
	/// One frame, noting each sound that started in it.
	/// </summary>
	static void frame (params KeyCode[] keys)
	{
		Application.RunFrame (keys);
		// Only objects still in the scene after this frame's destroys are checked, so a sound on
		// an object removed in the same frame is missed.
		foreach (GameObject g in Application.objects) {
			AudioSource a = g.audio;
			if (a != null && a.isPlaying && a.clip != null && heard.Add (a)) {
				sounds.Add ($"{a.clip.name} pitch {a.pitch:0.00} volume {a.volume:0.00}");
			}
		}
	}

	public static string status ()
	{
		// Each frame adds 0.02 s times Time.timeScale.
		string s = $"{Time.time:0.00}s";
		if (level == 0) {
			s += $" logo {menu.logo.gameObject.activeSelf} title {menu.title.gameObject.activeSelf} help {menu.help.gameObject.activeSelf}"
				+ $" tint {menu.tint.color.a:0.00} theme {menu.audioTheme.audio.isPlaying} fullscreen {Screen.fullScreen}";
		} else {
			s += $" orbs {counter.orbs.Count} [{string.Join (" ", counter.orbs.ConvertAll (t => t.localScale.x.ToString ("0.0")))}]"
				+ $" score {score.guiText.text} percent {percent.guiText.text}";
			if (counter.orbs.Count > 0) {
				Vector2 v = counter.orbs [0].rigidbody2D.velocity;
				s += $" velocity {v.x:0.00},{v.y:0.00}";
			}
			s += $" impossible {levelManager.impossibleMode} hardcore {levelRotate.hardCoreMode} theme {levelRotate.theme != null && levelRotate.theme.isPlaying}";
		}
		return s + (sounds.Count > 0 ? " sounds: " + string.Join (", ", sounds) : "");
	}
}
