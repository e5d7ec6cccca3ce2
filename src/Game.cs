/*
 * Keeps one object alive across scene loads to hold the chapter and level tables, player progress,
 * timing and retry counts, and the music. Awake reads the game mode from a GameManager. In Levels
 * mode it takes the chapter and level from the scene name and builds each chapter with its
 * per-level band arrays. Start records the music volume and starts the music coroutine. Update
 * then eases that volume toward full or half and opens the escape menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public string currentChapter;
	public int currentLevel;
	public bool properGameStart;

	public float levelTimeElapsed, gameTimeElapsed;
	public int levelTries, ballsUsed;

	public GameObject escapeMenu;

	public AudioClip introMusic, themeMusic, trixballMusic;
	private float musicVolume;

	public string[] chapterNames = {"Basic", "Gravity"};
	/// <summary>
	/// Paired by index with chapterNames, so both arrays need the same length or Awake indexes past
	/// this one.
	/// </summary>
	private int[] chapterLevelQuantity = { 30, 30 };

	[HideInInspector]
	public StatsAndAchievements statsAndAchievements;

	private GameManager gm;
	private GameMode gameMode;
	
	//Lets keep it contained here for a bit better oversight for now.
	public Dictionary<string, Chapter> chapters = new Dictionary<string, Chapter>();

	/// <summary>
	/// Set through Fade and read every frame in Update to pick the target volume.
	/// </summary>
	private bool isFaded;
	private bool isMuted;
	
	public GameProgress gameProgress = new GameProgress();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		statsAndAchievements = FindObjectOfType<StatsAndAchievements>();

		// Must run before the mode check below; without a GameManager in the scene gameMode keeps
		// its default value.
		GetGameMode();
		
		if (gameMode == GameMode.Levels) {
			
			if (string.IsNullOrEmpty(currentChapter)) {
				// Scene names are expected as chapter, space, level number: "Basic 12" gives
				// currentLevel 12 and currentChapter "Basic". A name with no space makes IndexOf
				// return -1, so int.Parse gets the whole name and the second Substring throws.
				currentChapter = Application.loadedLevelName;
				// On a proper start currentLevel is kept as already set; only a scene opened
				// directly takes its level from the name.
				if(!properGameStart){
					currentLevel = int.Parse(currentChapter.Substring(currentChapter.IndexOf(" ") + 1));
				}
				currentChapter = currentChapter.Substring(0, currentChapter.IndexOf(" "));
				Debug.Log (currentChapter);
			}
			
			//Setting up the chapters
			int ctr = 0;
			// Each name gets a Chapter and a matching ChapterProgress; a repeated name would make
			// Dictionary.Add throw.
			foreach (string chap in chapterNames) {
				chapters.Add(chap, new Chapter(chap));
				chapters[chap].AddLevels(chapterLevelQuantity[ctr]);
				gameProgress.chapters.Add(chap, new ChapterProgress());
				ctr++;
			}
			
			//Setting up the objects -- does not include powerups
			chapters ["Basic"].levels [0].bands = new int[] { 1 };
			chapters ["Basic"].levels [1].bands = new int[] { 3 };
			chapters ["Basic"].levels [2].bands = new int[] { 3 };
			chapters ["Basic"].levels [3].bands = new int[] { 4 };
			chapters ["Basic"].levels [4].bands = new int[] { 0 , 2 };
			chapters ["Basic"].levels [5].bands = new int[] { 1 , 2 };
			chapters ["Basic"].levels [6].bands = new int[] { 1 , 4 };
			chapters ["Basic"].levels [7].bands = new int[] { 2 , 2 };
			chapters ["Basic"].levels [8].bands = new int[] { 1 };
			chapters ["Basic"].levels [9].bands = new int[] { 1 , 1 };
			chapters ["Basic"].levels [10].bands = new int[] { 2 };
			chapters ["Basic"].levels [11].bands = new int[] { 2 };
			chapters ["Basic"].levels [12].bands = new int[] { 0 , 3 };
			chapters ["Basic"].levels [13].bands = new int[] { 1 };
			chapters ["Basic"].levels [14].bands = new int[] { 3 };
			chapters ["Basic"].levels [15].bands = new int[] { 1 , 0 , 1 };
			chapters ["Basic"].levels [16].bands = new int[] { 0 , 1 , 1 };
			chapters ["Basic"].levels [17].bands = new int[] { 1 , 1 , 1 };
			chapters ["Basic"].levels [18].bands = new int[] { 0 , 0 , 4 };
			chapters ["Basic"].levels [19].bands = new int[] { 1 , 0 , 2 };
			chapters ["Basic"].levels [20].bands = new int[] { 2 };
			chapters ["Basic"].levels [21].bands = new int[] { 0 , 4 };
			chapters ["Basic"].levels [22].bands = new int[] { 4 , 0 , 0 };
			chapters ["Basic"].levels [23].bands = new int[] { 0 , 2 , 2 };
			chapters ["Basic"].levels [24].bands = new int[] { 1 , 0 , 4 };
			chapters ["Basic"].levels [25].bands = new int[] { 0 , 2 , 1 };
			chapters ["Basic"].levels [26].bands = new int[] { 3 , 1 , 0 };
			chapters ["Basic"].levels [27].bands = new int[] { 7 , 0 , 0 };
			chapters ["Basic"].levels [28].bands = new int[] { 0 , 0 , 3 };
			chapters ["Basic"].levels [29].bands = new int[] { 2 , 2 , 1 ,};


			chapters ["Gravity"].levels [0].bands = new int[] { 1 };
			chapters ["Gravity"].levels [1].bands = new int[] { 2 };
			chapters ["Gravity"].levels [2].bands = new int[] { 0 , 0 , 1 };
			chapters ["Gravity"].levels [3].bands = new int[] { 1 , 0 , 1 };
			chapters ["Gravity"].levels [4].bands = new int[] { 1 , 1 , 0 };
			chapters ["Gravity"].levels [5].bands = new int[] { 2 , 2 , 2 };
			chapters ["Gravity"].levels [6].bands = new int[] { 2 , 2 };
			chapters ["Gravity"].levels [7].bands = new int[] { 1 , 2 };
			chapters ["Gravity"].levels [8].bands = new int[] { 2 };
			chapters ["Gravity"].levels [9].bands = new int[] { 2 };
			chapters ["Gravity"].levels [10].bands = new int[] { 2 , 1 , 1 };
			chapters ["Gravity"].levels [11].bands = new int[] { 1 };
			chapters ["Gravity"].levels [12].bands = new int[] { 6 };
			chapters ["Gravity"].levels [13].bands = new int[] { 0 , 4 };
			chapters ["Gravity"].levels [14].bands = new int[] { 0 , 0 , 4 };
			chapters ["Gravity"].levels [15].bands = new int[] { 1 , 1 , 1 };
			chapters ["Gravity"].levels [16].bands = new int[] { 0 , 1 };
			chapters ["Gravity"].levels [17].bands = new int[] { 4 };
			chapters ["Gravity"].levels [18].bands = new int[] { 3 };
			chapters ["Gravity"].levels [19].bands = new int[] { 3 , 5 };
			chapters ["Gravity"].levels [20].bands = new int[] { 2 , 1 , 2 };
			chapters ["Gravity"].levels [21].bands = new int[] { 0 , 0 , 3 };
			chapters ["Gravity"].levels [22].bands = new int[] { 0 , 4 };
			chapters ["Gravity"].levels [23].bands = new int[] { 2 , 2 , 2 };
			chapters ["Gravity"].levels [24].bands = new int[] { 2 , 2 , 2 };
			chapters ["Gravity"].levels [25].bands = new int[] { 4 };
			chapters ["Gravity"].levels [26].bands = new int[] { 1 , 3 };
			chapters ["Gravity"].levels [27].bands = new int[] { 2 , 1 };
			chapters ["Gravity"].levels [28].bands = new int[] { 2 , 3 };
			chapters ["Gravity"].levels [29].bands = new int[] { 3 , 2 , 2 };

			
		}

	}

	void Start()
	{
		// The volume at start becomes the full level that Update fades from and back to.
		musicVolume = audio.volume;
		StartCoroutine(PlayMusic(GameMode.Levels));

		GA.API.Design.NewEvent("Game Flow:Game Start");

		escapeMenu.SetActive(false);
	}

	void Update()
	{
		if (isFaded) {
			// Moves at most 0.01 per frame, so going from 1.0 to the half level of 0.5 takes 50
			// frames.
			audio.volume = Mathf.MoveTowards(audio.volume, musicVolume / 2f, 0.01F);
		} else {
			audio.volume = Mathf.MoveTowards(audio.volume, musicVolume, 0.01F);
		}

		// Escape only opens the menu; closing goes through CloseEscapeMenu.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			escapeMenu.SetActive(true);
		}
	}

	public void LevelLoaded()
	{
		levelTimeElapsed = 0;
	}

	/// <summary>
	/// Adds the time to both totals. A new level reports this level's time and tries to analytics,
	/// then resets tries to 1 and balls to 0; otherwise it counts one more try. levelTimeElapsed is
	/// only cleared by LevelLoaded.
	/// </summary>
	public void AddTime(float time, bool newLevel)
	{ 
		gameTimeElapsed += time;
		levelTimeElapsed += time;
		if (newLevel) {
			GA.API.Design.NewEvent("Level Completion Time:Completion Time " + Application.loadedLevelName, levelTimeElapsed);
			GA.API.Design.NewEvent("Level Tries by Level:Level Tries " + Application.loadedLevelName, levelTries);
			levelTries = 1;
			ballsUsed = 0;
		} else {
			levelTries++;
		}
	}

	public IEnumerator PlayMusic(GameMode g)
	{
		// Waits one frame before choosing a clip.
		yield return null;
		if (g == GameMode.Levels) {
			// Starts the intro only when neither the intro nor the theme is set, so repeated calls
			// don't restart music already playing.
			if (audio.clip != introMusic && audio.clip != themeMusic) {
				audio.clip = introMusic;
				audio.loop = false;
				audio.Play();
				// The theme takes over halfway through the intro rather than at its end.
				yield return new WaitForSeconds(introMusic.length / 2f);
				// Checks the field again, since the mode may have changed through GetGameMode
				// during the wait.
				if (gameMode == GameMode.Levels) {
					audio.clip = themeMusic;
					audio.loop = true;
					audio.Play();
				}
			}
		} else {
			if (g == GameMode.Trixball && audio.clip != trixballMusic) {
				Debug.Log("Trixball music");
				audio.clip = trixballMusic;
				audio.loop = true;
				audio.Play();
			}
		}
	}

	public void Mute()
	{
		// Toggles the global listener volume, separate from the per-source fade.
		isMuted = !isMuted;
		if (isMuted) {
			AudioListener.volume = 0f;
		} else {
			AudioListener.volume = 1f;
		}
	}

	public bool IsMuted()
	{
		return isMuted;
	}

	public void Fade(bool b)
	{
		isFaded = b;
	}

	public void CloseEscapeMenu()
	{
		escapeMenu.SetActive(false);
	}

	public void CloseGame()
	{
		Application.Quit();
	}

	public void GetGameMode()
	{
		gm = FindObjectOfType<GameManager>();
			// With no GameManager found, gameMode keeps its previous value.
			if (gm != null) {
				gameMode = gm.gameMode;
			}
	}
}
