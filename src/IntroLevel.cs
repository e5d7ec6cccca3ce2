using UnityEngine;

public class IntroLevel : MonoBehaviour {
	
	private Game game;
	
	public GameObject playButton;
	
	public GameObject socialMediaButtons;
	
	public UISprite topCurtain;
	
	private bool curtainRising;
	private float curtainRiseWait = 0.5f;
	
	void Awake(){
		game = FindObjectOfType<Game>();

		// Set only when the game starts from the intro, and AddNewGameToLevelSelect saves progress
		// only when it is set.
		game.properGameStart = true;
	}
	
	void Start(){

		Invoke("ActivateButtons", 0.2f);
		
		Invoke("CurtainRise", curtainRiseWait);
	}
	
	void Update(){
		if(curtainRising){
			// Based on the time since the scene loaded. For example, 0.3 s after the wait it gives
			// 800*(1-0.345)=524. Rising stops once the height drops below 70.
			topCurtain.height = (int)(800 * (1-(Time.timeSinceLevelLoad - curtainRiseWait)* 1.15f));
		}
		if(topCurtain.height < 70){
			curtainRising = false;
		}
	}
	
	void ActivateButtons(){
		
		playButton.SetActive(true);
		
		// The social media buttons are never shown on Linux.
		if(Application.platform != RuntimePlatform.LinuxPlayer){
			socialMediaButtons.SetActive(true);
		}
	}
	
	public void PlayGame(){
		GA.API.Design.NewEvent("Game Flow:Go to Level Select");

		game.gameTimeElapsed = 0;

		game.CloseEscapeMenu();

		Invoke("GotoLevelSelect", 0.3f);
	}
	
	void GotoLevelSelect(){
		// Build index 1 is the level select scene.
		Application.LoadLevel(1);
	}

	void CurtainRise(){
		curtainRising = true;
	}
}
