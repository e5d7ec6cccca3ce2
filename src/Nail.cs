/*
 * Holds a nail's ID and hides its glow object when the nail wakes.
 */
using UnityEngine;

public class Nail : MonoBehaviour {
	
	public int ID;
	
	public GameObject glow;
	
	void Awake()
	{
		glow.SetActive(false);
	}

}
