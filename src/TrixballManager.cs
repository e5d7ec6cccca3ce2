/*
 * Runs the Trixball mode's scoring, the pickups and the end-of-game flow. During a shot, SetScore
 * adds to the round score and MultScore raises the multiplier. SetNewScore then multiplies the
 * round score and folds it into the total. Label changes animate through the GradualIntegerChange
 * coroutine, and the centre lights spin until the total label catches up and then flash. Add and
 * multiply pickups respawn at randomly chosen TrixballPointSpawner positions. EndGame shows the
 * end screen, reports the score to stats, the leaderboard and analytics, and keeps the personal
 * best in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class TrixballManager : MonoBehaviour {
	
	GameManager gm;
	[HideInInspector]
	public TrixballIndicatorShaft trixIndShaft;
	public int trixballShots = 0;
	/// <summary>
	/// The number of shots is handed to the indicator shaft in Start.
	/// </summary>
	int totalTrixballShots = 10;
	int trixballTotalScore = 0;
	int trixballNewRoundScore = 0;
	int highestNewRoundScore = 0;
	/// <summary>
	/// A value of 1 means no multiplier is active; SetNewScore resets it to 1 after each shot.
	/// </summary>
	int trixballNewMultiplier = 1;
	public UILabel trixballScoreLabel, personalBestLabel, yourScoreTitle, newScoreForRound, newScoreAllTime, newMultiplier;
	
	TrixballPointSpawner[] tpSpawners;
	/// <summary>
	/// Indices into tpSpawners; both start at 0.
	/// </summary>
	int addPointLocation, multPointLocation;
	public GameObject addPointObj, multPointObj;
	
	public GameObject trixballEndScreen;
	public GameObject trixballLeaveScreen;
	public GameObject trixballResetScreen;
	public GameObject steamStoreSubmissionQuestion, playTrixballAgainQuestion;
	public UILabel endScreenTotalScore;
	
	public AudioClip ringCollect;
	int ringPitchShift;
	bool gameEnded;
	
	public UISprite[] centerLights;
	
	void Awake () {

		gm = FindObjectOfType(typeof(GameManager)) as GameManager;
		tpSpawners = FindObjectsOfType(typeof(TrixballPointSpawner)) as TrixballPointSpawner[];
		// trixIndShaft is found only in Trixball mode, and Start uses it only under the same
		// check.
		if( gm.gameMode == GameMode.Trixball ){
			gm.game.currentChapter = "Trixball";
			gm.game.currentLevel = 0;
			
			// Both locations are 0 on this first call, so the add point avoids spawner 0 and the
			// multiply point avoids both 0 and the add point. With 3 spawners they take 1 and 2.
			// Fewer than 3 spawners leave these reroll loops with no valid index.
			NewAddPoint();
			NewMultPoint();
			
			StartCoroutine(gm.game.PlayMusic(GameMode.Trixball));
			
			trixIndShaft = FindObjectOfType(typeof(TrixballIndicatorShaft)) as TrixballIndicatorShaft;
		}
	}
	
	void Start () {
		trixballEndScreen.SetActive(false);
		// On this call the round score and shot count are 0, so it only resets the multiplier, the
		// label and the ring pitch, with no light spin.
		SetNewScore();
		if( gm.gameMode == GameMode.Trixball ){
			trixIndShaft.CreateTrix(totalTrixballShots);
		}
		// GetInt returns 0 when no best score has been saved yet.
		personalBestLabel.text = PlayerPrefs.GetInt("HighestTotalScore").ToString();
	}
	
	public void InitializeTrixball () {
		SetScore(0);
		newScoreForRound.text = trixballNewRoundScore.ToString();
		newScoreAllTime.text = trixballTotalScore.ToString();
	}
	
	public void SetScore (int score) {
		// The animation receives the old value before the field is updated, so the label counts up
		// from the previous score.
		StartCoroutine( GradualIntegerChange( trixballNewRoundScore, (trixballNewRoundScore + score), newScoreForRound ) );
		trixballNewRoundScore += score;
	}
	
	public void SetNewScore () {
		
		// The multiplier is applied once per shot: a round of 5 with multiplier 3 adds 15 to the
		// total.
		trixballNewRoundScore *= trixballNewMultiplier;
		trixballNewMultiplier = 1;
		newMultiplier.text = "";
		
		StartCoroutine( GradualIntegerChange( trixballTotalScore, (trixballTotalScore + trixballNewRoundScore), newScoreAllTime ) );
		trixballTotalScore += trixballNewRoundScore;
		
		// Skips the spin for the call made from Start, before any shot.
		if( trixballShots > 0 ){
			StartCoroutine(CenterLightsSpin(0.025f));
		}
		
		// Animates the round label from its final multiplied value down to zero; the field is
		// reset to zero only afterwards.
		StartCoroutine( GradualIntegerChange( trixballNewRoundScore, 0, newScoreForRound ) );
		// Compares the multiplied round score, so the achievement needs exactly 10 after
		// multiplying.
		if (trixballNewRoundScore == 10){
			StatsAndAchievements.SetAchievement("TRIXBALL_SHOT_10_POINTS");
		}
        
		
		StatsAndAchievements.SetStat("HIGHEST_TRIXBALL_SINGLE_SHOT_SCORE", trixballNewRoundScore);
		if( trixballNewRoundScore > highestNewRoundScore ){
			highestNewRoundScore = trixballNewRoundScore;
		}
		
		trixballNewRoundScore = 0;
		ringPitchShift = 0;
	}
	
	public void MultScore (int multiplier) {
		// The first multiplier always becomes 2 whatever the argument, and later ones add. Three
		// calls with 1 give 2, then 3, then 4.
		if( trixballNewMultiplier == 1 ){
			trixballNewMultiplier = 2;
		}
		else {
			trixballNewMultiplier += multiplier;
		}
		
		newMultiplier.text = "x" + trixballNewMultiplier;
		StartCoroutine( TweenMultiplierLabel(trixballNewMultiplier) );
	}
	
	public IEnumerator TweenMultiplierLabel (float multiplier) {
		
		// Pops the label to 1 + m/4 scale, so x2 gives 1.5, then eases back to 1 over 0.3 seconds.
		TweenScale.Begin(newMultiplier.gameObject, 0.1f, Vector3.one * (1 + multiplier/4));
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(newMultiplier.gameObject, 0.3f, Vector3.one);
	}
	
	public void NewShot () {
		trixballShots ++;
	}
	
	public void NewAddPoint () {
		int temp = addPointLocation;
		
		// The integer Random.Range excludes its maximum, so the result is a valid spawner index.
		addPointLocation = Random.Range( 0, tpSpawners.Length );
		// Rerolls until the index differs from the other pickup and from this pickup's previous
		// spot.
		while( addPointLocation == multPointLocation || addPointLocation == temp ){
			addPointLocation = Random.Range( 0, tpSpawners.Length );
			Debug.Log( addPointLocation + " New Add Point" );
		}
		
		NewPoint( addPointLocation, addPointObj );
	}
	
	public void NewMultPoint () {
		int temp = multPointLocation;
		
		multPointLocation = Random.Range( 0, tpSpawners.Length );
		while( multPointLocation == addPointLocation || multPointLocation == temp ){
			multPointLocation = Random.Range( 0, tpSpawners.Length );
			Debug.Log( multPointLocation + " New Mult Point" );
		}
		
		NewPoint( multPointLocation, multPointObj );
	}
	
	void NewPoint ( int i, GameObject prefab ) {
		GameObject pnt = Instantiate( prefab ) as GameObject;
		pnt.transform.position = tpSpawners[i].transform.position;
	}
	
	public int GetShots () {
		return trixballShots;
	}
	
	public int GetTotalShots () {
		return totalTrixballShots;
	}
	
	public void EndGame () {
		trixballEndScreen.SetActive(true);
		
		// Submits to the leaderboard only when Steam is initialised; SendStatsToSteam submits
		// without that check.
		if (SteamManager.Initialized){
	        StatsAndAchievements.SendTrixballLeaderboardScore( trixballTotalScore );
		}
		
		// Hides the submission question and goes straight to the play-again question.
		GoToPlayAgainQuestion();
		
		endScreenTotalScore.text = trixballTotalScore.ToString();
		StatsAndAchievements.SetStat("HIGHEST_TRIXBALL_SCORE", trixballTotalScore);
		// Once set, RevealLeaveScreen and RevealResetScreen do nothing.
		gameEnded = true;
		trixballLeaveScreen.SetActive( false );
		trixballResetScreen.SetActive( false );

		GA.API.Design.NewEvent("Trixball:Trixball High Score:" + trixballTotalScore);
		GA.API.Design.NewEvent("Trixball:Trixball Highest Single Shot Score:" + highestNewRoundScore);
		
		int personalBestTrixballScore = PlayerPrefs.GetInt("HighestTotalScore");
		// Strictly greater, so tying the saved best is not shown as a new record.
		if( trixballTotalScore > personalBestTrixballScore ){
			PlayerPrefs.SetInt("HighestTotalScore", trixballTotalScore);
			personalBestLabel.text = trixballTotalScore.ToString();
			yourScoreTitle.text = "NEW RECORD!";
			trixballEndScreen.audio.Play();
		}
		else {
			yourScoreTitle.text = "Your Score";
		}
	}
	
	public void SendStatsToSteam () {
        StatsAndAchievements.SendTrixballLeaderboardScore(trixballTotalScore);
		GoToPlayAgainQuestion();
	}
	
	public void GoToPlayAgainQuestion () {
		steamStoreSubmissionQuestion.SetActive(false);
		playTrixballAgainQuestion.SetActive(true);
	}
	
	public void RestartTrixball () {
		Application.LoadLevel("Trixball 0");
	}
	
	public void RingCollect () {
		// The pitch rises with each ring in a shot and holds at 2.0 from the sixth ring on;
		// SetNewScore resets the index.
		audio.pitch = ringPitchShifts[ringPitchShift];
		audio.clip = ringCollect;
		audio.Play();
		if( ringPitchShift < ringPitchShifts.Length - 1 ){
			ringPitchShift ++;
		}
	}
	
	IEnumerator GradualIntegerChange ( int originalInt, int targetInt, UILabel affectedLabel ) {
		int tempInt = originalInt;
		while( tempInt != targetInt ){
			int difference = targetInt - tempInt;
			// difference/10 is integer division, and adding the sign guarantees a step of at least
			// 1 without overshooting. Going from 0 to 25 gives 3, then 6, and so on, ending in
			// steps of 1.
			tempInt += Mathf.RoundToInt(difference/10 + Mathf.Sign(difference));
			affectedLabel.text = tempInt.ToString();
			// Only the total label restarts its tick sound on every step.
			if( affectedLabel == newScoreAllTime ){
				newScoreAllTime.gameObject.audio.Stop();
				newScoreAllTime.gameObject.audio.Play();
			}
			yield return null;
		}
	}

	
	/// <summary>
	/// Pitch factors for successive ring pickups within one shot.
	/// </summary>
	float[] ringPitchShifts = {1.0f, 1.12f, 1.33f, 1.498f, 1.681f, 2.0f};
	

		public void RevealLeaveScreen () {
			// Has no effect after EndGame.
			if( !gameEnded ){
				trixballLeaveScreen.SetActive(true);
				trixballResetScreen.SetActive(false);
			}
		}
		
		public void RevealResetScreen () {
			if( !gameEnded ){
				trixballLeaveScreen.SetActive(false);
				trixballResetScreen.SetActive(true);
			}
		}
		
		public void HideLeaveScreen () {
				trixballLeaveScreen.SetActive(false);
		}
		
		public void HideResetScreen () {
				trixballResetScreen.SetActive(false);
		}
		IEnumerator CenterLightsFlash (float flashSpeed, int counter) {
			int tempCounter = 0;
			while( tempCounter < counter ){
				foreach( UISprite l in centerLights ){
					l.spriteName = "Light Bulb On"; 
				}
				yield return new WaitForSeconds(flashSpeed);
				foreach( UISprite l in centerLights ){
					l.spriteName = "Light Bulb Off"; 
				}
				yield return new WaitForSeconds(flashSpeed);
				
				tempCounter ++;
			}
		}
		
		IEnumerator CenterLightsSpin (float spinSpeed) {
			int startingLight = 0;
			// Keeps spinning until the total label text equals the current total, so it lasts as
			// long as the total animation started alongside it.
			while( newScoreAllTime.text != trixballTotalScore.ToString() ){
				yield return new WaitForSeconds(spinSpeed);
				// Turns off the lit bulb and lights the next one, wrapping from the last bulb back
				// to index 0.
				centerLights[startingLight].spriteName = "Light Bulb Off"; 
				if( startingLight < (centerLights.Length - 1) ){
					startingLight ++;
				}
				else {
					startingLight = 0;
				}
				centerLights[startingLight].spriteName = "Light Bulb On"; 
			}
			// Then flashes all bulbs three times, on and off, with 0.11 seconds per phase.
			StartCoroutine(CenterLightsFlash(0.11f, 3));
		}
	}
