/*
 * Marble launcher. Fire checks the game mode and, in Trixball, the remaining shots and whether a
 * marble is still present. FireScript then spawns and pushes a marble if the recharge time has
 * passed. It also replaces the single last-shot trail and updates stats and Trixball counters.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
	
	public GameObject ball;
	public Transform ballSpawnPoint;
	public Transform shadow;
	GameManager gm;
	
	//shot power
	float shotForce = 600f;
	
	public float timer;
	public float rechargeTime = 1f;
	
	public AudioClip shoot;
	
	public AudioClip getHit;
	
	public GameObject lastShotTrailPrefab;
	LastShotTrail lastShotTrail;
	
	void Awake()
	{
		gm = FindObjectOfType<GameManager>();
	}
	
	// Use this for initialization
	void Start () {
		// Starting at rechargeTime makes the first shot available immediately.
		timer = rechargeTime;
		// Offsets the shadow slightly right and down from its placed position.
		shadow.position = shadow.position + new Vector3(0.01f, -0.01f, 0);
	}
	
	// Update is called once per frame
	void Update () {

		if(timer < rechargeTime)
		{
			timer += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// In Levels mode firing is limited only by the recharge. In Trixball it also needs shots left
	/// and no marble still present.
	/// </summary>
	public void Fire()
	{
		
		//check game mode just in case there's a bug with the inspector
		if (gm.gameMode == GameMode.Levels)
		{
			FireScript();
			
		}
		else if (gm.gameMode == GameMode.Trixball
			&& gm.tm.GetShots() < gm.tm.GetTotalShots())
		{

			//check here: are there any marbles on the screen? if not, fire.
			if(gm.totalMarbles <= 0)
			{
				FireScript();
			}
			else
			{
				gm.ShowWarning("Please wait until the first Trix you launched has left the screen.");
			}
		}
	}
	
	void FireScript()
	{
		// Update raises timer by frame time up to rechargeTime, so with a recharge of 1 shots are
		// at least about one second apart.
		if(timer >= rechargeTime)
		{
			GameObject b = Instantiate(ball, ballSpawnPoint.position, Quaternion.identity) as GameObject;
			Rigidbody2D rb = b.GetComponent<Rigidbody2D>();
			
			// The marble is pushed along the line from the shooter's centre through the spawn
			// point, with force 600.
			Vector3 force = (ballSpawnPoint.position-this.transform.position).normalized * shotForce;
			rb.AddForceAtPosition(force, transform.position);
			
			gm.HideTutorialTrigger("BallLaunch");
			
			timer = 0;
			audio.clip = shoot;
			audio.Play();
			
			gm.game.ballsUsed++;
			
			// Only one last-shot trail exists; the previous one is destroyed before the new one
			// follows this marble.
			if(lastShotTrail != null)
			{
				Destroy(lastShotTrail.gameObject);
			}
			GameObject l = Instantiate(lastShotTrailPrefab, transform.position, Quaternion.identity) as GameObject;
			lastShotTrail = l.GetComponent<LastShotTrail>();
			lastShotTrail.SetUp(b.GetComponent<Marble>());
			
			StatsAndAchievements.numberOfTrixShot += 1;
			StatsAndAchievements.SetStat("TOTAL_TRIX_SHOT", StatsAndAchievements.numberOfTrixShot);
			
			
			// In Trixball each shot is counted and one indicator is removed from the shaft.
			if(gm.gameMode == GameMode.Trixball)
			{
				gm.tm.NewShot();
				gm.tm.trixIndShaft.RemoveTrix();
			}
			
		}
	}
}
