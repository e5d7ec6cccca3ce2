/*
 * A launched marble. Awake adds it to the game manager's count and DestroyMarble removes it.
 * FixedUpdate applies its own gravity from any GravityBounds it is inside. Update destroys it
 * after it rests for about two seconds. Collision and trigger callbacks play sounds, count hits
 * toward a perfect shot, collect up to two gems, score Trixball points and send it through
 * wormholes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Marble : MonoBehaviour {
	
	public Sprite[] faces;
	SpriteRenderer spriteRenderer;
	GameManager gm;
	public float velocity;
	Rigidbody2D rb;
	/// <summary>
	/// Holds the first two gems collected, in order, so re-entering either is ignored.
	/// </summary>
	Diamond[] diamonds = new Diamond[2];
	public AudioClip marbleRollSteel;
	[HideInInspector]
	public ElasticBand metalRollElastic;
	/// <summary>
	/// Counts targets and new gems hit; see IncreaseRank.
	/// </summary>
	int rank = 0;
	bool superbounce;
	public GameObject soundEffectOneShot;
	
	public Vector2 gravity;
	
	/// <summary>
	/// Used as the force whenever the marble is outside every GravityBounds.
	/// </summary>
	Vector2 normalGravity = new Vector2(0f, -9.81f);
	
	bool inWormhole = false;
	GameObject thisWormhole;
	
	public GameObject trail;
	public GameObject trail2;
	public GameObject newTrail;
	
	public GameObject flameParticleSystem;
	
	Vector2 oldGravity;
	
	bool isSleeping; 
	float totalLifetime;
	float sleepTimer;
	float destroyTime;
	
	public GameObject trixPoof;
	bool sentLifetimeStat;
	
	int faceChoice;
	
	int gemsHit = 0;
	
	int myCounter;
	
	void Awake ()
	{
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		gm = FindObjectOfType<GameManager>();
		gm.TotalMarblesChange(1);
		rb = gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Use this for initialization
	void Start () {
		// Picks one of the first four faces; the first gem adds 4 to the index, so faces needs at
		// least eight sprites.
		faceChoice = Random.Range(0,4);
		spriteRenderer.sprite = faces[faceChoice];
		
		destroyTime = Random.Range(2f, 2.5f);
	}
	
	// Update is called once per frame
	void Update () {
		velocity = rb.velocity.magnitude;
		
		// A squared speed under 0.0001 means a speed under 0.01.
		isSleeping = rb.velocity.sqrMagnitude < 0.0001f;
		
		if(isSleeping)
		{
			sleepTimer += Time.deltaTime;
			
			// For example, with destroyTime 2.2, the marble poofs away once it has rested for just
			// over 2.2 seconds; any movement resets sleepTimer to zero.
			if(sleepTimer > destroyTime)
			{
				DestroyMarble(true);
			}
		}
		else
		{
			sleepTimer = 0f;
		}
		
		audio.volume = Mathf.Clamp(velocity/3f,0f,1f);

		// Dividing the scaled delta by timeScale counts real time; at timeScale 0.5, a 0.01 delta
		// adds 0.02.
		totalLifetime += Time.deltaTime / Time.timeScale;
		
		// The lifetime stat is sent once, after 60 seconds; DestroyMarble sends it again on
		// removal.
		if(!sentLifetimeStat)
		{
			if(totalLifetime > 60f)
			{
				StatsAndAchievements.SetStat("MAX_TRIX_LIFE", totalLifetime);
				sentLifetimeStat = true;
			}
		}
	}
	
	void FixedUpdate()
	{
		myCounter++;
		
		if(superbounce){
			// A superbounce flagged by a wall hit or a band exit keeps the direction and sets the
			// speed to 7 on the next physics step.
			rb.velocity = rb.velocity.normalized * 7;
			superbounce = false;
		}
		
		bool hit = false;
		// If bounds overlap, the last one in the list that contains the marble sets the gravity.
		foreach(GravityBounds g in gm.gravityBounds)
		{
			Bounds b = g.boxCollider.bounds;
			if(b.Contains(new Vector3(transform.position.x, transform.position.y, 0)))
			{
				gravity = g.gravity;
				hit = true;
			}
		}
		if(!hit){
			gravity = normalGravity;
		}
		rb.AddForce(gravity);
		

		if(oldGravity != gravity)
		{
			oldGravity = gravity;
		}
	}
	
	/// <summary>
	/// Updates the marble count and lifetime stat. In Trixball mode it scores the shot and ends the
	/// game when the last shot's marble is gone. It then destroys the object.
	/// </summary>
	public void DestroyMarble(bool poofsAway)
	{
		gm.TotalMarblesChange(-1);
		
		if(poofsAway)
		{
			GameObject poof = Instantiate(trixPoof, transform.position, Quaternion.identity) as GameObject;	
			poof.audio.pitch = Random.Range(0.9f, 1.1f);
			Destroy(poof, 3);
		}
		
		//save the trix time
		StatsAndAchievements.SetStat("MAX_TRIX_LIFE", totalLifetime);
		
		if(gm.gameMode == GameMode.Trixball)
		{
			gm.tm.SetNewScore();
			if(gm.tm.GetShots() == gm.tm.GetTotalShots())
			{
				gm.tm.EndGame();
			}
		}
		
		Destroy(gameObject);
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{

		// The clip is cleared first, so OnCollisionStay2D has a rolling loop to replay only if
		// StartMetalRoll sets one below.
		audio.clip = null;
		
		switch(coll.gameObject.tag)
		{
		case "Band":
			ElasticBand eb = coll.transform.parent.gameObject.GetComponent<ElasticBand>();
			// Pitch is sqrt(18 / length): a band of length 2 plays at 3 and one of length 18 at 1.
			// Volume follows speed, with 0.2 as the floor.
			eb.HitSound(Mathf.Sqrt(18/eb.length), Mathf.Clamp(velocity/3f, 0.2f,1f));
			switch(eb.elasticType)
			{
			case ElasticType.MetalBeam:
				StartMetalRoll(coll);
				metalRollElastic = eb;
				break;
			case ElasticType.Superbounce:
				iTween.PunchScale(eb.elasticMesh.gameObject, iTween.Hash("y", 2f, "time", 0.3f));
				break;
			}
			break;
		case "Nail":
			AudioSource nailSound = coll.transform.parent.gameObject.audio; 
			nailSound.Play();
			break;
		case "Wall":
			ColliderAudioPlay(coll);
				Wall w = coll.gameObject.GetComponent<Wall>();
				switch(w.wallType)
				{
				case WallType.Steel:
					// Steel walls that move or rotate do not start the rolling loop.
					if(w.gameObject.GetComponent<MovingObject>()){
						//Do Nothing
					}
					else if (w.gameObject.GetComponent<RotatingObject>()){
						//Do Nothing
					}
					else{
						StartMetalRoll(coll);
					}
					break;
				case WallType.Superbounce:
					superbounce = true;
					iTween.PunchScale(w.wallMesh, new Vector3(0.05f, 0.05f, 0.05f), 0.3f);
					break;
				}
			break;
		case "Target":
			ColliderAudioPlay(coll);
			Target t = coll.gameObject.GetComponent<Target>();
			// The coroutine runs on the target, so it continues after this marble is destroyed.
			t.StartCoroutine(t.Destroy());
			IncreaseRank();
			Instantiate(soundEffectOneShot, transform.position, Quaternion.identity);
			LastShotTrail l = FindObjectOfType<LastShotTrail>();
			l.followingTarget = false;
			break;
		case "Shooter":
			Shooter s = coll.gameObject.GetComponent<Shooter>();
			// The hit clip is set only when the shooter is silent, so a launch sound is not cut
			// off.
			if(!s.audio.isPlaying)
			{
				s.audio.clip = s.getHit;
				ColliderAudioPlay(coll);
			}
			break;
		default:
			ColliderAudioPlay(coll);
			Debug.Log(coll.gameObject.name);
			break;
		}
	}
	
	void OnCollisionExit2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Band")
		{
			ElasticBand eb = coll.transform.parent.gameObject.GetComponent<ElasticBand>();
			if(eb.elasticType == ElasticType.Superbounce)
			{
				superbounce = true;
			}
		}
		
		// Any collision exit clears the metal band and stops this marble's loop.
		metalRollElastic = null;
		audio.Stop();
	}
	
	//this should just be used for continuous loop sounds (like rolling)
	void OnCollisionStay2D(Collision2D coll)
	{
		if(!audio.isPlaying){
			audio.Play();
		}
	}
	
	//Essentially a collider function. It'll be messy.
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "Diamond")
		{
			// Entering a stored gem again is ignored.
			if((diamonds[0] == null || (diamonds[0] != null && diamonds[0].gameObject != other.gameObject))
				&& (diamonds[1] == null || diamonds[1].gameObject != other.gameObject))
			{
				IncreaseRank();
	
				Diamond d = other.gameObject.GetComponent<Diamond>();
				
				// A third new gem still raises rank but is neither stored nor hit.
				if(gemsHit < 2)
				{
					diamonds[gemsHit] = d;
					gemsHit++;
					d.Hit(gemsHit);
				}
				
	
				// The face switch to the gem variant happens only when the count becomes 1.
				if(gemsHit == 1)
				{
					faceChoice += 4;
					spriteRenderer.sprite = faces[faceChoice];
				}
				
				if(gemsHit == 2)
				{
					flameParticleSystem.SetActive(true);
					trail2.SetActive(true);
				}
			}
		}
		else if(other.gameObject.tag == "TrixballPoint")
		{
			TrixballPointTrigger point = other.transform.parent.gameObject.GetComponent<TrixballPointTrigger>();
			gm.tm.SetScore(point.pointValue);
			point.gameObject.audio.Play();
			point.StartCoroutine(point.PointGet());
		}
		else if(other.gameObject.tag == "TrixballPointTarget")
		{
			TrixballPointGiver g = other.gameObject.GetComponent<TrixballPointGiver>();
			// Only a positive add or a multiplier other than 1 changes the score; every ring is
			// counted and removed.
			if(g.addValue > 0)
			{
				gm.tm.SetScore(g.addValue);
				gm.tm.NewAddPoint();
			}
			
			if(g.multValue != 1)
			{
				gm.tm.MultScore(g.multValue);
				gm.tm.NewMultPoint();
			}
			
			g.CreateGlow();

			gm.tm.RingCollect();
			
			Destroy(g.gameObject);
		}
		
		// inWormhole stops the arrival trigger at the destination from starting another trip.
		if(!inWormhole && other.gameObject.tag == "Wormhole")
		{
			inWormhole = true;
			StartCoroutine(WormholeTravel(other.gameObject));
			
			LastShotTrail l = FindObjectOfType<LastShotTrail>();
			l.followingTarget = false;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Wormhole")
		{
			// Leaving the entry wormhole keeps the flag set; only leaving the other wormhole
			// clears it.
			if(inWormhole && other.gameObject != thisWormhole)
			{
				inWormhole = false;
				thisWormhole = null;
			}
		}
	}
	
	/// <summary>
	/// Pauses the flame, waits two physics steps, replaces both trails with fresh children, moves
	/// the marble to the paired wormhole, then resumes the flame one step later.
	/// </summary>
	IEnumerator WormholeTravel(GameObject g)
	{
		thisWormhole = g;
		
		flameParticleSystem.particleSystem.Stop();
		
		
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
			
		Wormhole w = g.GetComponent<Wormhole>();
			
		TrailTeleport(trail);
		
		trail = newTrail;
		
		TrailTeleport(trail2);
		
		trail2 = newTrail;
		
		transform.position = w.OtherWormholePoint();
		
		yield return new WaitForFixedUpdate();
		
		flameParticleSystem.particleSystem.Play();
	}
	
	/// <summary>
	/// Clones the trail as a child of the marble and detaches the old one so it stays behind and is
	/// destroyed after 2 seconds. The clone is returned through newTrail, because assigning t
	/// changes only the local copy.
	/// </summary>
	void TrailTeleport(GameObject t)
	{
		Debug.Log(t.name);
		newTrail = Instantiate(t) as GameObject;
		Debug.Log (newTrail.name);
		newTrail.transform.parent = transform;
		t.transform.parent = null;
		Destroy(t, 2);
		newTrail.name = t.name;
		t = newTrail;
		t.transform.position = gameObject.transform.position;
	}
	
	void StartMetalRoll(Collision2D coll)
	{
		audio.clip = marbleRollSteel;
		audio.loop = true;
		if(!audio.isPlaying){
			audio.Play();
		}
	}
	
	void ColliderAudioPlay(Collision2D coll)
	{
		AudioSource theSound = coll.gameObject.audio;
		if(theSound != null && !theSound.isPlaying){

			theSound.volume = Mathf.Clamp(velocity/3f, 0f,1f);
			theSound.Play();
		}
	}
	
	/// <summary>
	/// The third hit sets perfectShot; rank then jumps to 4, so later hits never equal 3 again.
	/// </summary>
	void IncreaseRank()
	{
		rank++;
		if(rank == 3)
		{
			rank++;
			gm.perfectShot = true;
		}
	}
}
