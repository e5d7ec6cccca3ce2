/*
 * Shows a point value, and when PointGet runs as a coroutine it fades the background from white
 * back to its original colour.
 */
using UnityEngine;
using System.Collections;

public class TrixballPointTrigger : MonoBehaviour {

	public int pointValue;
	public TextMesh textMesh;
	public SpriteRenderer bg;
	Color bgColor;
	
	// Use this for initialization
	void Start () {
		textMesh.text = pointValue.ToString();
		bgColor = bg.color;
	}
	
	public IEnumerator PointGet () {
		bg.color = bgColor;
		yield return null;
		float t = 1.0f;
		// t steps down from 1.0 by 0.05. Lerp clamps t, so the last steps below 0 hold the
		// original colour.
		while( t >= -0.1f ){
			bg.color = Color.Lerp(bgColor, Color.white, t);
			Debug.Log( bg.color + " " + t );
			t -= 0.05f;
			yield return null;
		}
	}
}
