/*
 * Spins the object about Z at rotationSpeed degrees per second, stepped with physics.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour {

	public float rotationSpeed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.fixedDeltaTime));	
	}
}
