/*
 * A pickup ring that shows its add or multiply value, spins, and can spawn a short-lived glow.
 */
using UnityEngine;

public class TrixballPointGiver : MonoBehaviour {
	
	public int addValue, multValue = 1;
	public Transform ring;
	public AudioClip sfx;
	public TextMesh textMesh;
	
	public GameObject ringGlow;
	
	void Start () {
		// An add value takes precedence; multValue defaults to 1, which means no multiplier.
		if( addValue > 0 ){
			textMesh.text = "+" + addValue;
		}
		else if( multValue > 1 ){
			textMesh.text = "x" + multValue;
		}
		else {
			Debug.LogWarning("This will not add or multiply any value.");
		}
	}
	
	void Update () {
		// Spins at 20 degrees per second around the local z axis.
		ring.Rotate(Vector3.forward * 20 * Time.deltaTime);
	}

	public void CreateGlow () {
		GameObject glow = Instantiate( ringGlow, transform.position, Quaternion.identity ) as GameObject;
		// Each glow is destroyed 4 seconds after it is spawned.
		Destroy( glow, 4.0f );
	}
}
