/*
 * Clicking the switch toggles gravity between down and up, starting from the initial setting. Each
 * toggle plays the matching sound and calls DisplayGravity, which sets the switch sprite and arrow
 * objects and writes a gravity of ±9.81 on the y axis into every assigned GravityBounds. A click
 * also hides the tutorial named "GravitySwitch" through GameManager.
 */
using UnityEngine;

public class GravitySwitch : MonoBehaviour {

	public bool initialGravityDown;
	private bool isGravityDown;

	public SpriteRenderer switchSprite;

	public Sprite gravityDown;
	public Sprite gravityUp;

	public GameObject gravityDownArrows;
	public GameObject gravityUpArrows;

	public GravityBounds[] gb;
	
	private GameManager gm;

	public AudioClip gravitySoundUp;
	public AudioClip gravitySoundDown;

	void Awake () {
		gm = FindObjectOfType<GameManager>();
	}

	void Start(){
		if(initialGravityDown){
			isGravityDown = true;
		}else{
			isGravityDown = false;
		}
		
		DisplayGravity();
		
		Debug.Log(switchSprite);
	}
	
	void OnMouseDown(){
		SwitchGravity();

		gm.HideTutorialTrigger("GravitySwitch");
	}

	void SwitchGravity(){
		isGravityDown = !isGravityDown;

		if(isGravityDown){
			audio.clip = gravitySoundDown;
		}else{
			audio.clip = gravitySoundUp;
		}
		audio.Play();

		DisplayGravity();
	}
	
	void DisplayGravity(){
		if(isGravityDown){
			switchSprite.sprite = gravityDown;
			
			// Down writes -9.81 and up writes +9.81 on the y axis of each assigned bound.
			foreach(GravityBounds bound in gb){
				bound.gravity = new Vector2(0, -9.81f);
			}

			gravityDownArrows.SetActive(true);
			gravityUpArrows.SetActive(false);
		}else{
			switchSprite.sprite = gravityUp;
			
			foreach(GravityBounds bound in gb){
				bound.gravity = new Vector2(0, 9.81f);
			}
			
			gravityUpArrows.SetActive(true);
			gravityDownArrows.SetActive(false);
		}	
	}
}
