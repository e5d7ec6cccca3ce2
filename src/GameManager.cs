/*
 * Runs one puzzle level: it finds or creates the shared Game object, wires up scene objects in
 * Awake, and sets band stock and toolbar state in Start. Each frame, Update turns mouse input into
 * placing, removing or aiming bands between nails, fires the launcher and drives its recharge
 * timer. Placing works in two steps: a click on a nail sets a request flag, and a later block in
 * Update compares it with the current state to create or commit the band. Winning stops level
 * input, plays the ranked win screen, and saves the best rank as JSON in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameManager : MonoBehaviour {
	public GameObject gamePrefab;
	
	[HideInInspector]
	public Game game;

	[HideInInspector]
	public TrixballManager tm;

	public GameObject levelsBottomBar;
	public GameObject trixballBottomBar;

	public GameMode gameMode;

	//Placing Elastic
	private bool placingElasticDetection = false;
	/// <summary>
	/// Bands placed and still on the board; a click on the background removes a band from this list
	/// and frees its nail-pair key.
	/// </summary>
	private List<ElasticBand> allElastics = new List<ElasticBand>();
	/// <summary>
	/// Keys are "id1,id2" nail-ID pairs of placed bands, used so two nails can hold only one band
	/// between them in either order.
	/// </summary>
	private Dictionary<string, int> elasticNailList = new Dictionary<string, int>();

	/// <summary>
	/// Copy of placingElasticDetection from the last frame; a difference between the two marks the
	/// start or end of a drag.
	/// </summary>
	private bool isPlacingElastic;
	private ElasticBand currentElastic;
	public bool elasticWasCreated;
	
	//Raycasting
	public Camera uiCamera;

	[HideInInspector]
	public int totalMarbles;

	//Winning
	public int rank;
	public bool perfectShot;
	[HideInInspector]
	public Diamond[] diamonds;
	private bool winLevel;

	//Elastic/MetalBeam prefabs
	public GameObject elasticBandGameObject;
	public GameObject metalBeamGameObject;
	public GameObject superbounceGameObject;
	
	//Mouse detection
	private Vector3 mousePoint;
	
	private Nail[] allNails;
	
	private Nail nail1;
	private Nail nail2;
	private Nail nailGlow;
	
	private Vector3 nailPosition1;
	private Vector3 nailPosition2;
	
	private ElasticType elasticType;
	
	private bool elasticOverlapsWall;
	
	//GameBoard
	private GameBoard gameBoard;
	
	private EventSystem eventSystem;
	
	//Gravity
	public GravityBounds[] gravityBounds;
	
	/// <summary>
	/// Remaining stock per band type, indexed by the ElasticType cast to int; slot 0 is shown as
	/// Elastic, 1 as Steel and 2 as Super Bounce.
	/// </summary>
	private int[] levelElasticQuantities;
	
	public UISprite toolHighlight;
	public UIButton elasticButton;
	public UIButton steelButton;
	public UIButton superbounceButton;
	public UILabel elasticLabel;
	public UILabel steelLabel;
	public UILabel superbounceLabel;
	public UILabel warningPrompt;
	public GameObject warningPromptBG;
	
	public UILabel levelName;
	
	public GameObject nextLevel;

	//Launcher
	private Transform launcher;
	private Shooter launcherShooter;
	public Transform launchTimer;
	public UISprite launchTimerCircle;
	
	private void Awake(){
		// Reuses a Game already in the scene, or creates one from the prefab, so the rest of Awake
		// always has a Game to call.
		if(!FindObjectOfType<Game>()){
			GameObject g = Instantiate(gamePrefab) as GameObject;
			game = g.GetComponent<Game>();
		}else{
			game = FindObjectOfType<Game>();
		}
		game.LevelLoaded();
		
		gameBoard = FindObjectOfType<GameBoard>();
		muteToggle.value = game.IsMuted();
		
		HideWarning();

		// Hides every tutorial, then shows only the child named after the loaded scene, if one
		// exists.
		for (int c = 0; c < tutorials.childCount; c++) {
			tutorials.GetChild(c).gameObject.SetActive(false);
		}
		if (tutorials.Find(Application.loadedLevelName)) {
			Debug.Log ("Found " + Application.loadedLevelName);
			Debug.Log(Application.loadedLevelName);
			tutorials.Find(Application.loadedLevelName).gameObject.SetActive(true);
		}
		
		launcherShooter = FindObjectOfType<Shooter>();
		launcher = launcherShooter.transform;
		
		gravityBounds = FindObjectsOfType<GravityBounds>();
		
		Wormhole[] w = FindObjectsOfType<Wormhole>();
		
		// Wormholes only work in pairs: exactly two are linked to each other, and one or three or
		// more only log an error.
		if(w.Length == 1){
			Debug.LogError("You need a second wormhole in the scene.");
		}else if(w.Length >= 3){
			Debug.LogError("You have too many wormholes. Only two are allowed.");
		}else if(w.Length == 2){
			w[0].WormholeAssignment(w[1]);
			w[1].WormholeAssignment(w[0]);
		}
		diamonds = FindObjectsOfType<Diamond>();
		
		tm = FindObjectOfType<TrixballManager>();
		eventSystem = FindObjectOfType<EventSystem>();
	}
	
	private void Start(){
		switch(gameMode){			
		case GameMode.Levels:
			levelsBottomBar.SetActive(true);
			trixballBottomBar.SetActive(false);
			Debug.Log(game.chapters);
			if(game.chapters[game.currentChapter].levels[game.currentLevel].bands != null){
				Debug.Log(game.chapters[game.currentChapter].levels[game.currentLevel].bands[0] + " Elastics");
				// Clones the level's band counts so that placing and removing bands changes this
				// copy, not the level data in Game.
				levelElasticQuantities = (int[])game.chapters[game.currentChapter].levels[game.currentLevel].bands.Clone();
			}else{
				// Levels with no band data get 8 of each type.
				levelElasticQuantities = new int[3]{8, 8, 8};
			}
			break;
			
		case GameMode.Trixball:
			levelsBottomBar.SetActive(false);
			trixballBottomBar.SetActive(true);
			
			levelElasticQuantities = new int[3]{3, 3, 0};
			
			tm.InitializeTrixball();

			break;
		}

		ResetElasticButtons();

		// Selects the first tool that has stock; the inner break ends the loop, so with counts {0,
		// 2, 1} only AssignMetalBeam runs.
		for(int i = 0; i < levelElasticQuantities.Length; i++){
			if(levelElasticQuantities[i] > 0){
				switch(i){
				case 0:
					AssignElastic();
					break;
				case 1:
					AssignMetalBeam();
					break;
				case 2:
					AssignSuperBounce();
					break;
				}
				break;
			}
		}

		// Level indices are zero-based, so the label shows index 2 as "3".
		levelName.text = (game.currentLevel+1).ToString();
		
		// Converts the launcher's world position into a screen point with the main camera, then
		// back into the UI camera's space, so the timer sits over the launcher.
		Vector2 launchTimerLocation = Camera.main.WorldToScreenPoint(launcher.position);
		launchTimer.position = uiCamera.ScreenToWorldPoint(launchTimerLocation);

		allNails = FindObjectsOfType<Nail>();
		
		// Nail IDs are their positions in the array that FindObjectsOfType returns, and the pair
		// keys in elasticNailList are built from them.
		for(int i = 0; i < allNails.Length; i++){
			allNails[i].ID = i;
		}
		
		// Each chapter name equal to the current chapter passes its index to SetBoardBG.
		for(int c = 0; c < game.chapterNames.Length; c++){
			if(game.currentChapter == game.chapterNames[c]){
				gameBoard.SetBoardBG(c);
			}
		}
	}
	
	private float timeElapsed;

	void Update(){
		timeElapsed += Time.deltaTime;
		mousePoint = Camera.main.ScreenToWorldPoint(new Vector3( Input.mousePosition.x ,  Input.mousePosition.y , 5f ) );
		
		elasticOverlapsWall = Physics2D.Raycast(nailPosition1, (mousePoint - nailPosition1),(nailPosition1 - mousePoint).magnitude,-512); 
		Debug.DrawLine(nailPosition1, mousePoint);

		if(!winLevel){
			// Clicks over either UI system are ignored, so pressing a button doesn't also place or
			// remove a band.
			if(Input.GetMouseButtonDown(0) && !eventSystem.IsPointerOverGameObject() && UICamera.hoveredObject == null){
				// While the warning is open, a click only closes it.
				if(warningPromptBG.activeSelf){
					HideWarning();
				}else{
					nail1 = null;
					// MOUSEDOWN
					RaycastHit hit;
					if ( Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10) )
					{
						if((hit.collider.gameObject.tag == "Nail")){
							nail1 = hit.collider.gameObject.GetComponent<Nail>();
							NearestNailPlacement(nail1);
						}else if(hit.collider.gameObject.tag == "Shooter"){
							launcherShooter.Fire();
						}else if(hit.collider.gameObject.tag == "BG" || hit.collider.gameObject.tag == "Gravity Trigger"){
							ElasticBand eb = null;
							//Removing Elastic
							for(int i = 0; i < allElastics.Count; i++){
								if(allElastics[i] != null && allElastics[i].CheckForOverlap(new Vector2(mousePoint.x, mousePoint.y))){
									eb = allElastics[i];
									levelElasticQuantities[(int)allElastics[i].elasticType]++;
									elasticNailList.Remove(allElastics[i].nailConnection);
									ResetElasticButtons();
									Destroy(allElastics[i].gameObject);
									allElastics.Remove(allElastics[i]);
									// A removed steel beam also stops the audio of every marble
									// whose metalRollElastic was that beam.
									if(eb.elasticType == ElasticType.MetalBeam){
										Marble[] ms = FindObjectsOfType<Marble>();
										foreach(Marble m in ms){
											if(eb == m.metalRollElastic){
												m.audio.Stop();
											}
										}
									}
								}
							}
							// No band was under the click, so the press snaps to the nearest
							// usable nail within one unit instead.
							if(eb == null){
								Debug.Log("No removal necessary. Search for nearest nail.");
								nail1 = NearestNailDetection(hit.point);
								
								if(nail1 != null)
									NearestNailPlacement(nail1);
							}
						}
					}
				}
			}
			
			// While the button is held, the nail under the cursor glows; moving off nails turns
			// the glow off.
			if(Input.GetMouseButton(0))
			{
				RaycastHit hit;
				if ( Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10) )
				{
					if(hit.collider.gameObject.tag == "Nail"){
						nailGlow = hit.collider.gameObject.GetComponent<Nail>();
						nailGlow.glow.SetActive(true);
					}else{
						if(nailGlow != null){
							nailGlow.glow.SetActive(false);
						}
						nailGlow = null;
					}
				}
				
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// MOUSEUP
			RaycastHit hit;
			if ( Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10) )
			{
				// Ends a drag: the release point snaps to a second nail, and the new band is
				// destroyed here if it would end on its start nail or cross a Wall.
				if(placingElasticDetection){
					placingElasticDetection = false;
					nail2 = NearestNailDetection(hit.point);
					
					if(nail2 != null){
						nailPosition2 = nail2.transform.position;
						
						// Z is set to 0 so the 2D raycast and the band lie in the board plane.
						nailPosition2 = new Vector3(nailPosition2.x, nailPosition2.y, 0);
						
						// Tests the straight line between the two nails against layer 9 only.
						RaycastHit2D wallCheck = Physics2D.Raycast(nailPosition1, nailPosition2 - nailPosition1, Vector3.Distance(nailPosition2, nailPosition1), 1 << 9); 
						Debug.DrawLine(nailPosition1, nailPosition2);
						
						if(nail1 == nail2){
							Destroy(currentElastic.gameObject);
						}
						
						if(wallCheck.collider != null && wallCheck.transform.tag == "Wall"){
							// Clearing nail2 makes the commit block below skip this band.
							nail2 = null;
							Destroy(currentElastic.gameObject);
						}
					}else{
						if(currentElastic != null){
							Destroy(currentElastic.gameObject);
						}
					}
				}
			}
		}
		
		// Runs only on the frame the request flag changes: on true it creates a band of the chosen
		// type at the start nail, and on false it commits or drops it.
		if(isPlacingElastic != placingElasticDetection){
			isPlacingElastic = placingElasticDetection;
			if(isPlacingElastic){
				GameObject g;
				switch(elasticType){
				case ElasticType.Regular:
					g = Instantiate(elasticBandGameObject) as GameObject;
					break;
				case ElasticType.MetalBeam:
					g = Instantiate(metalBeamGameObject) as GameObject;
					break;
				case ElasticType.Superbounce:
					g = Instantiate(superbounceGameObject) as GameObject;
					break;
				default:
					g = Instantiate(elasticBandGameObject) as GameObject;
					break;
				}
				g.transform.position = nailPosition1;
				currentElastic = g.GetComponent<ElasticBand>();
				
				currentElastic.SetActive(true);
				
				// Turns the new band -90 degrees about z before it is aimed at the cursor.
				currentElastic.transform.Rotate(new Vector3(0,0,-90));
				currentElastic.elasticType = elasticType;
				
				currentElastic.StartStretchSound();
			}else{
				if(nailGlow != null){
					nailGlow.glow.SetActive(false);
				}
				// A band is kept only with two distinct nails and a free pair; nails 3 and 7 give
				// "3,7", and "7,3" is checked as well so the reverse pair is also refused.
				if(nail1 != null && nail2 != null){
					if(nail1.ID != nail2.ID){
						string s = nail1.ID + "," + nail2.ID;
						string sInverse = nail2.ID + "," + nail1.ID;
						if(!elasticNailList.ContainsKey(s) && !elasticNailList.ContainsKey(sInverse)){
							// Takes one band of this type out of stock only once the band is
							// committed.
							levelElasticQuantities[(int)elasticType]--;
							ResetElasticButtons();

							allElastics.Add(currentElastic);
							currentElastic.SetOnNail(2, nailPosition2);
							
							currentElastic.SetActive(false);
							currentElastic.nailConnection = s;
							currentElastic.StopStretchSound();
							
							currentElastic = null;
							
							HideTutorialTrigger("ElasticDone");
							
							elasticNailList.Add(s, allElastics.IndexOf(currentElastic));
							
							nail1 = null;
							nail2 = null;
							
							elasticWasCreated = true;
						}else{
							Destroy(currentElastic.gameObject);
						}
					}else{
						Destroy(currentElastic.gameObject);
					}
				}
			}
		}
		
		// While dragging, the band points at the cursor each frame.
		if(isPlacingElastic){
			currentElastic.transform.LookAt(mousePoint, -Vector3.forward);
		}
		
		// The timer shows only while recharging; timer 0.5 of rechargeTime 2 fills the circle to
		// 0.25.
		if(launcherShooter.timer < launcherShooter.rechargeTime){
			launchTimer.gameObject.SetActive(true);
			launchTimerCircle.fillAmount = launcherShooter.timer / launcherShooter.rechargeTime;
		}else{
			launchTimer.gameObject.SetActive(false);
		}
		
	}
	/// <summary>
	/// Returns the closest nail within 1 unit of the origin whose raycast hits a Nail- or
	/// Band-tagged collider, or null if none does.
	/// </summary>
	Nail NearestNailDetection(Vector3 origin){
		float[] diffs = new float[allNails.Length];
		float maxDiff = 1f;
		Nail nn = null;
		
		for(int i = 0; i < allNails.Length; i++){
			diffs[i] = Vector3.Distance(origin, allNails[i].transform.position);
			
			if (diffs[i] < maxDiff){
				RaycastHit2D nailCheck = Physics2D.Raycast(origin, allNails[i].transform.position - origin, 10f, 4095); 
				if((nailCheck.collider.gameObject.tag == "Nail")||(nailCheck.collider.gameObject.tag == "Band")){
					// The limit shrinks to each accepted distance, so after a nail at 0.8 is taken
					// only nails closer than 0.8 can replace it.
					maxDiff = diffs[i];
					nn = allNails[i];
				}
			}
		}
		return nn;
	}
	
	/// <summary>
	/// Records the start nail in every case, but a drag only begins when the selected type still
	/// has stock; otherwise a warning is shown.
	/// </summary>
	void NearestNailPlacement(Nail nail){
		if(levelElasticQuantities[(int)elasticType] > 0){
			placingElasticDetection = true;
		}else{
			ShowWarning("You don't have any more of that kind of band left!");
		}
		nailPosition1 = nail.transform.position;
		
		nailPosition1 = new Vector3(nailPosition1.x, nailPosition1.y, 0);
	}
	
	public void Win(){
		// Setting winLevel stops the press and hold input in Update.
		winLevel = true;
		
		// StartCoroutine runs WinScreen up to its first yield before returning, so rank is already
		// set when AddNewGameToLevelSelect reads it below.
		StartCoroutine(WinScreen());
		
		GA.API.Design.NewEvent("Balls Used By Level:Balls Used " + Application.loadedLevelName, game.ballsUsed);

		// The no-band achievement applies only if no band was committed during this level.
		if(!elasticWasCreated){
			StatsAndAchievements.SetAchievement("NO_BAND_CHALLENGE");
		}
		
		AddNewGameToLevelSelect();
	}
	
	private void AddNewGameToLevelSelect(){
		// Progress is saved only when the game began through the intro scene, which sets
		// properGameStart.
		if(game.properGameStart){
			Debug.Log (game.currentChapter);
			Debug.Log (game.gameProgress.chapters);
			Debug.Log (game.gameProgress.chapters[game.currentChapter]);
			List<LevelProgress> lps = game.gameProgress.chapters[game.currentChapter].levels;
			
			// Adds one LevelProgress when the chapter's list doesn't yet reach the current level.
			if(lps.Count <= game.currentLevel){
				Debug.Log("Adding Level");
				lps.Add(new LevelProgress());
			}
			
			// A lower rank never replaces a stored one; on an equal or higher rank, the whole
			// progress is saved as JSON under "SavedGame".
			if(lps[game.currentLevel].rank <= rank){
				lps[game.currentLevel].rank = rank;
			
				string gameProgressToJson = JsonMapper.ToJson(game.gameProgress);
			
				PlayerPrefs.SetString("SavedGame", gameProgressToJson);
				Debug.Log(gameProgressToJson);
			}
			
			game.statsAndAchievements.CheckCompletionStats();
		}
	}
	
	public UILabel winLabel;
	
	public GameObject winScreen;
	public GameObject targetSprite;
	public GameObject gem1Sprite;
	public GameObject gem2Sprite;
	public GameObject trixSprite;
	public AudioClip harp;
	public AudioClip yahoo;
	public AudioClip bell;
	
	public IEnumerator WinScreen(){
		winScreen.SetActive(true);
		TweenAlpha.Begin(winScreen, 0f, 0f);
		
		UISprite winScreenSprite = winScreen.GetComponent<UISprite>();
		
		// Rank starts at 1 and gains one for each of the first two diamonds collected and one for
		// a perfect shot, giving 1 to 4; one diamond plus a perfect shot gives 3, "Excellent!".
		rank = 1;
		if(diamonds[0].collected){
			rank += 1;
		}
		if(diamonds[1].collected){
			rank += 1;
		}
		if(perfectShot){
			rank += 1;
		}
		
		if(rank == 4){
			winLabel.text = "Perfect Shot!";
		}else if(rank == 3){
			winLabel.text = "Excellent!";
		}else{
			winLabel.text = "Great!";
		}
		
		if(rank == 1){
			// For a rank of 1, the name is the upper-cased chapter, the one-based level and
			// "_NO_GEMS", so chapter "ab" at index 0 gives "AB_1_NO_GEMS".
			string noGemAchievementName = game.currentChapter.ToUpper() + "_" + (game.currentLevel+1) + "_NO_GEMS";
			StatsAndAchievements.SetAchievement(noGemAchievementName);
		}

		TweenAlpha.Begin(winScreen, 0.3f, 1f);

		yield return new WaitForSeconds(0.2f);
		
			targetSprite.SetActive(true);
			
			audio.clip = bell;
			audio.Play();

		// Shows one gem per extra rank point, each after a short pause and with the bell.
		if(rank >= 2){
			yield return new WaitForSeconds(0.1f);
			
			gem1Sprite.SetActive(true);
			
			audio.clip = bell;
			audio.Play();
		}
		
		if(rank >= 3){
			yield return new WaitForSeconds(0.1f);
			
			gem2Sprite.SetActive(true);
			
			audio.clip = bell;
			audio.Play();
		}
		
		// Only a perfect rank slides the trix sprite 305 local units right, recolors the label and
		// background, and shakes the screen; other ranks end with the harp.
		if(rank == 4){
			yield return new WaitForSeconds(0.2f);
			
			trixSprite.SetActive(true);
			
			TweenAlpha.Begin(trixSprite, 0f, 0f);
			TweenAlpha.Begin(trixSprite, 0.1f, 1f);
			
			winScreen.audio.Play();
			
			iTween.MoveTo(trixSprite, iTween.Hash(
				"islocal", true,
				"position", trixSprite.transform.localPosition + new Vector3(305, 0f),
				"easetype", "easeInQuad",
				"time", 0.3f));

			yield return new WaitForSeconds(0.3f);

			winLabel.gradientTop = new Color32(255, 216, 0, 255);
			winLabel.gradientBottom = new Color32(255, 255, 255, 255);
			winLabel.effectStyle = UILabel.Effect.Outline;
			winLabel.effectColor = new Color32(129, 104, 0, 255);

			winScreenSprite.color = new Color32(242, 100, 14, 255);

			iTween.PunchPosition(winScreen, new Vector3(0.01f, 0.01f, 0.01f), 0.2f);
		}else{
			yield return new WaitForSeconds(0.2f);
			
			audio.clip = harp;
			audio.Play();
		}
	}

	public UIToggle muteToggle;

	public LayerMask clickTriggerLayerMask;
	
	public void RecolorHighlight(){
		// Yellow while the selected type has stock left, red once it is used up.
		if(levelElasticQuantities[(int)elasticType] > 0){
			toolHighlight.color = new Color32(255,227,0,255);
		}else{
			toolHighlight.color = Color.red;
		}
	}
	
	public void AssignElastic(){
		elasticType = ElasticType.Regular;
		
		// Places the highlight at the position of the button's parent.
		toolHighlight.transform.localPosition = elasticButton.transform.parent.localPosition;
		
		RecolorHighlight();
	}
	
	public void AssignMetalBeam(){
		elasticType = ElasticType.MetalBeam;
		
		toolHighlight.transform.localPosition = steelButton.transform.parent.localPosition;
		
		HideTutorialTrigger("ChooseSteel");
		
		RecolorHighlight();
	}
	
	public void AssignSuperBounce(){
		elasticType = ElasticType.Superbounce;
		
		toolHighlight.transform.localPosition = superbounceButton.transform.parent.localPosition;
		
		RecolorHighlight();
	}

	void ResetElasticButtons(){
		// Covers all three types even if the stock array is shorter; missing slots show 0 and
		// their buttons are disabled.
		for(int i = 0; i < 3; i++){
			bool enabled = false;
			
			int count = 0;

			if(levelElasticQuantities.Length > i){
				count = levelElasticQuantities[i];
				if(levelElasticQuantities[i] > 0){
					enabled = true;
				}
			}
			switch(i){
			case 0:
				elasticLabel.text = "Elastic\nx" + count;
				elasticButton.isEnabled = enabled;
				break;
			case 1:
				steelLabel.text = "Steel\nx" + count;
				steelButton.isEnabled = enabled;
				break;
			case 2:
				superbounceLabel.text = "Super\nBounce\nx" + count;
				superbounceButton.isEnabled = enabled;
				break;
			}
		}

		RecolorHighlight();
	}

	public void NextLevel(){
		GA.API.Design.NewEvent("Finish Level:" + Application.loadedLevelName);
		GA.API.Design.NewEvent("Gems:" + game.currentChapter +" "+ game.currentLevel +":" + rank);
		
		NextLevelRaw();
	}

	public void SkipLevel(){
		GA.API.Design.NewEvent("Skip Level:" + Application.loadedLevelName);

		// Records the current rank before the level is marked as skipped.
		AddNewGameToLevelSelect();
		game.gameProgress.SkipLevel(game.currentChapter, game.currentLevel);

		NextLevelRaw();
	}

	/// <summary>
	/// Scene names are the chapter, a space and the zero-based level index; after the chapter's
	/// last level it returns to LevelSelect.
	/// </summary>
	void NextLevelRaw(){
		game.AddTime(timeElapsed, true);
		
		if(game.chapters[game.currentChapter].levels.Count > game.currentLevel+1){
			game.currentLevel += 1;
			Application.LoadLevel(game.currentChapter + " " + game.currentLevel);
		}else{
			Application.LoadLevel("LevelSelect");
			
			game.Fade(false);
		}
	}
	
	public void RestartLevel(){
		game.AddTime(timeElapsed, false);

		if(gameMode == GameMode.Trixball){
			GA.API.Design.NewEvent("Trixball:Shots Made when Resetting Trixball:" + tm.GetShots());
		}

		// Reloads the current level's scene by the same chapter-and-index name.
		Application.LoadLevel(game.currentChapter + " " + game.currentLevel);
		game.CloseEscapeMenu();

		HideTutorialTrigger("RestartLevel");
		
		GA.API.Design.NewEvent("Game Flow:Restart " + game.currentChapter + " " + game.currentLevel);
	}
	
	public void LevelSelectMenu(){
		Application.LoadLevel("LevelSelect");

		if(gameMode == GameMode.Trixball){
			GA.API.Design.NewEvent("Trixball:Shots Made when Leaving Trixball Early:" + tm.GetShots());
		}
	
		// Resets the mode to Levels before game.GetGameMode is called.
		gameMode = GameMode.Levels;

		game.GetGameMode();

		game.CloseEscapeMenu();

		game.Fade(false);
		
		GA.API.Design.NewEvent("Game Flow:Level Select from " + game.currentChapter + " " + game.currentLevel);
	}
	
	public Transform tutorials;

	public void HideTutorialTrigger(string s){
		// Sends to this object and its children; DontRequireReceiver means no error when nothing
		// handles it.
		BroadcastMessage("HideTutorial", s, SendMessageOptions.DontRequireReceiver);
	}

	public void ShowTutorialTrigger(string s){
		BroadcastMessage("ShowTutorial", s, SendMessageOptions.DontRequireReceiver);
	}

	public void HideWarning(){
		warningPrompt.text = string.Empty;
		warningPromptBG.SetActive(false);
	}

	public void ShowWarning(string warning){
		warningPrompt.text = warning;
		warningPromptBG.SetActive(true);
	}

	public void Mute(){
		Debug.Log("Muting!");
		game.Mute();
	}
	
	public void TotalMarblesChange(int amountOfIncrease){
		totalMarbles += amountOfIncrease;

		// The stat is only written on increases, so removing marbles leaves the stored value as it
		// was.
		if(amountOfIncrease > 0){
			StatsAndAchievements.SetStat("TOTAL_TRIX_ONSCREEN",totalMarbles);
		}
	}
}
