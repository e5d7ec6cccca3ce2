/*
 * A tutorial tip that fades in at level start or when a matching reveal name arrives. It fades out
 * when a matching hide name arrives, and once hidden it never shows again. It can then pass its
 * sendRevealMessage to GameManager so that another tip can appear.
 */
using UnityEngine;

public class TutorialObject : MonoBehaviour {
	
	public bool showOnLevelStart;
	public UILabel tipText;
	public string touchDeviceTipOverride;
	public string hideFunction, revealFunction;
	public string sendRevealMessage;
	GameManager gm;
	bool hasBeenShown;
	
	void Awake () {
		gm = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	void Start () {
		// A zero-duration tween sets alpha to 0 immediately, before any fade-in starts.
		TweenAlpha.Begin( this.gameObject, 0.0f, 0.0f );
		if( showOnLevelStart ){
			TweenAlpha.Begin( this.gameObject, 0.5f, 1.0f );
		}

		// The touch override replaces the tip text only on the iPhone player, and only when it is
		// non-empty.
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			if( !string.IsNullOrEmpty( touchDeviceTipOverride ) ){
				tipText.text = touchDeviceTipOverride;
			}
		}
	}
	
	void HideTutorial (string s) {
		if( s == hideFunction ){
			TweenAlpha.Begin( this.gameObject, 0.5f, 0.0f );
			hasBeenShown = true;
			if( !string.IsNullOrEmpty( sendRevealMessage ) ){
				gm.ShowTutorialTrigger(sendRevealMessage);
			}
		}
	}
	
	void ShowTutorial (string s) {
		if( !hasBeenShown && s == revealFunction ){
			TweenAlpha.Begin( this.gameObject, 0.5f, 1.0f );
		}
	}
}
