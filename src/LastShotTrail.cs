/*
 * Moves this trail with the marble given to SetUp until the timer passes 2.6 seconds; Marble also
 * clears followingTarget when it hits a target or enters a wormhole.
 */
using UnityEngine;

public class LastShotTrail : MonoBehaviour {

	public bool followingTarget;
	private Marble targetMarble;
	private float timer; 
	private float followStopTime = 2.6f;
	
	void Update ()
	{
		timer += Time.deltaTime;
		
		if(followingTarget)
		{
			if(timer > followStopTime)
			{
				followingTarget = false;
			}
			// The marble may already be destroyed, so the position is copied only while it exists.
			if(targetMarble != null)
			{
				transform.position = targetMarble.transform.position;
			}
		}
	}
	
	public void SetUp(Marble m)
	{
		targetMarble = m;
		followingTarget = true;
	}
}
