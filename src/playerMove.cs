/*
 * Controls one orb of a group that all answer the same keys: the arrows accelerate and space
 * jumps. Every splitInterval seconds an orb larger than 2 splits into two smaller clones, and a
 * smaller one pops. Orbs add themselves to counter.objectCount and counter.orbs in Start and
 * remove themselves in OnDestroy. Touching orbs merge, a killer trigger burns an orb, and hard
 * impacts score through scoreGUI.
 */
using UnityEngine;

public class playerMove : MonoBehaviour
{
	private float timer;
	/// <summary>
	/// Time of the last scored hard impact; Start sets it one second back so the first impact is
	/// not held off by the cooldown.
	/// </summary>
	private float impactTimer;
	public GameObject particleSplit;
	public GameObject particleTrail;
	public GameObject particleBurn;
	public GameObject particlePop;
	public static float splitInterval = 3f; //Time between clone devisions

	private float maxVelocity = 40f;
	private float acceleration = 1f;
	private float jumpPower = 300f;
	private float cloneScale = 0.1f; //Allows the player objects to scale up and down without recurring gaps in size. 
	/// <summary>
	/// Blocks merging until 0.2 seconds past timer, which covers the moments just after an orb
	/// spawns.
	/// </summary>
	private bool collided = true;
	public scoreCounter scoreGUI;

	void Start ()
	{
		impactTimer = Time.timeSinceLevelLoad - 1;
		GetComponent<SpriteRenderer> ().color = getColor ();
		GetComponent<TrailRenderer> ().startWidth = transform.localScale.x;
		GetComponent<TrailRenderer> ().time = transform.localScale.x / 10;
		GetComponent<TrailRenderer> ().renderer.sortingLayerID = -50; //Kind a hacky but its fine :)
		GetComponent<TrailRenderer> ().material.SetColor ("_TintColor", new Color (GetComponent<SpriteRenderer> ().color.r / 2,
		                                                                            GetComponent<SpriteRenderer> ().color.g / 2, 
		                                                                            GetComponent<SpriteRenderer> ().color.b / 2, 1));
		particleTrail.GetComponent<ParticleSystem> ().startColor = GetComponent<SpriteRenderer> ().color;
		counter.objectCount++;
		counter.orbs.Add (transform);
		// Rounded to whole seconds, so the split countdown and the merge guard start from a time
		// up to half a second off.
		timer = Mathf.Round (Time.timeSinceLevelLoad);
	}
	
	void Update ()
	{
		if (collided && Time.timeSinceLevelLoad - timer > 0.2f) {
			collided = false;
		}
		if (Time.timeSinceLevelLoad - timer > splitInterval) {
			if (transform.localScale.x > 2) {
				float scale = transform.localScale.x - cloneScale;
				// Destroy takes effect after the frame's updates, so transform and gameObject are
				// still usable to place and copy the two clones below.
				Destroy (gameObject);
				GameObject particle = Instantiate (particleSplit, transform.position, Quaternion.identity) as GameObject;
				particle.transform.localScale = new Vector3 (transform.localScale.x / 4, transform.localScale.x / 4, transform.localScale.x / 4);
				particle.GetComponent<ParticleSystem> ().startColor = GetComponent<SpriteRenderer> ().color;
				Destroy (particle, 1f);
				soundManager.playSplit ();
				GameObject clone = Instantiate (gameObject, transform.position + new Vector3 (1, 0, 0), Quaternion.identity) as GameObject;
				// Each half loses one cloneScale step. For example, a scale of 3 splits into two
				// orbs of 2.9, set one unit left and right and pushed apart upward.
				clone.transform.localScale = new Vector3 (scale, scale, 1);
				clone.name = "" + Random.Range (1, 1000000);
				clone.collider2D.enabled = true;
				clone.GetComponent<playerMove> ().enabled = true;
				clone.rigidbody2D.AddForce (new Vector2 (111, 111));
				clone = Instantiate (gameObject, transform.position - new Vector3 (1, 0, 0), Quaternion.identity) as GameObject;
				clone.transform.localScale = new Vector3 (scale, scale, 1);
				clone.name = "" + Random.Range (1, 1000000);
				clone.collider2D.enabled = true;
				clone.GetComponent<playerMove> ().enabled = true;
				clone.rigidbody2D.AddForce (new Vector2 (-111, 111));
			} else {
				destroyPlayer (2);
			}
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			// Speed is checked before adding, so it can overshoot maxVelocity by one step, e.g.
			// 39.5 becomes 40.5; right wins when both are held.
			if (rigidbody2D.velocity.x < maxVelocity) {
				rigidbody2D.velocity += new Vector2 (acceleration, 0);
			}
		} else if (Input.GetKey (KeyCode.LeftArrow)) {
			if (rigidbody2D.velocity.x > -maxVelocity) {
				rigidbody2D.velocity += new Vector2 (-acceleration, 0);
			}
		}
		if (Input.GetKeyDown (KeyCode.Space)) {
			rigidbody2D.velocity = new Vector3 (rigidbody2D.velocity.x, 0, 0);
			rigidbody2D.AddForce (Vector2.up * (jumpPower + (Random.value * 50)));
		}
	}
	
	void OnDestroy ()
	{
		counter.objectCount--;
		counter.orbs.Remove (transform);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "killer") {
			destroyPlayer (1);
		}
	}

	void OnCollisionEnter2D (Collision2D other)
	{
		// Both orbs get this event, and names are parsed as numbers. Only the orb with the larger
		// name destroys itself, growing the other by one cloneScale step with a new color, so a
		// pair merges once. With equal names, neither acts.
		if (other.gameObject.tag == "player" && !collided) {
			int thisObj = int.Parse (gameObject.name);
			int otherObj = int.Parse (other.gameObject.name);
			if (thisObj > otherObj) {
				other.gameObject.GetComponent<SpriteRenderer> ().color = getColor ();
				other.gameObject.GetComponent<TrailRenderer> ().material.SetColor ("_TintColor", new Color (other.gameObject.GetComponent<SpriteRenderer> ().color.r / 2,
                                                                            other.gameObject.GetComponent<SpriteRenderer> ().color.g / 2, 
                                                                            other.gameObject.GetComponent<SpriteRenderer> ().color.b / 2, 1));
				other.transform.localScale += new Vector3 (cloneScale, cloneScale, 0);
				destroyPlayer (3);
			}
		} else {
			float mag = other.relativeVelocity.sqrMagnitude;
			// A squared relative speed over 5000, about 70.7 units per second, counts as a hard
			// drop, at most once per second.
			if (mag > 5000f && (Time.timeSinceLevelLoad - impactTimer) > 1) {
				impactTimer = Time.timeSinceLevelLoad;
				scoreGUI.highDrop ();
				// Volume grows with impact and size. For example, mag 10000 on a scale 4.5 orb
				// gives 1 × 0.5 = 0.5.
				soundManager.playBounce ((mag - 5000f) / 5000f * (transform.localScale.x / 9f));
				GetComponent<SpriteRenderer> ().color = getColor ();
				GetComponent<TrailRenderer> ().material.SetColor ("_TintColor", new Color (GetComponent<SpriteRenderer> ().color.r / 2,
				                                                                            GetComponent<SpriteRenderer> ().color.g / 2, 
				                                                                            GetComponent<SpriteRenderer> ().color.b / 2, 1));
			}
		}

	}
	
	/// <summary>
	/// Type 1 burns after a killer trigger, 2 pops a small orb at split time, and 3 is a full-size
	/// pop for the absorbed orb of a merge. Any other value does nothing.
	/// </summary>
	private void destroyPlayer (byte type)
	{
		switch (type) {
		case 1:
			GameObject burn = Instantiate (particleBurn, transform.position, Quaternion.identity) as GameObject;
			burn.transform.localScale = new Vector3 (transform.localScale.x * 0.7f, transform.localScale.x * 0.7f, transform.localScale.x * 0.7f);
			Destroy (burn, 1);
			soundManager.playBurn ();
			Destroy (gameObject);
			break;
		case 2:
			GameObject pop = Instantiate (particlePop, transform.position, Quaternion.identity) as GameObject;
			Destroy (pop, 1);
			Destroy (gameObject);
			break;
		case 3:
			GameObject bigPop = Instantiate (particlePop, transform.position, Quaternion.identity) as GameObject;
			bigPop.transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.x, transform.localScale.x);
			bigPop.particleSystem.renderer.sortingLayerName = "Default";
			bigPop.particleSystem.renderer.sortingLayerID = 150;
			Destroy (bigPop, 1);
			soundManager.playPop ();
			Destroy (gameObject);
			break;
		}
	
	}

	/// <summary>
	/// a is random, b takes a random share of what is left, and c is the rest, so they sum to 1.
	/// Each is mapped into 0.5 to 1, e.g. 0.4, 0.3, 0.3 give (0.7, 0.65, 0.65).
	/// </summary>
	private Color getColor ()
	{
		float a = Random.value;
		float b = Mathf.Lerp (0, 1 - a, Random.value);
		float c = 1 - a - b;
		return new Color (a / 2 + 0.5f, b / 2 + 0.5f, c / 2 + 0.5f, 1);
	}
}
