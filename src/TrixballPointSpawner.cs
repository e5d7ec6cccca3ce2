/*
 * Empty marker component whose positions TrixballManager uses as pickup spawn points.
 */
using UnityEngine;

public class TrixballPointSpawner : MonoBehaviour {
	void Start () {}
	void Update () {}
}
