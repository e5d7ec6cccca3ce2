/*
 * Holds a 2D box and a gravity vector, which GravitySwitch rewrites.
 */
using UnityEngine;

public class GravityBounds : MonoBehaviour {
	
	public BoxCollider2D boxCollider;
	
	public Vector2 gravity;
}
