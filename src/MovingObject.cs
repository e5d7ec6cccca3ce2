/*
 * Loops the object through wayPoints with iTween. Each time StopMotion, the oncomplete callback,
 * clears inMotion, Update starts a MoveTo toward the next point.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour {
	
	public Vector2[] wayPoints;
	int destinationWayPoint;
	public float speed = 1.0f;
	bool inMotion;
	public iTween.EaseType easeType;
	float currentZ;
	
	// Use this for initialization
	void Start () {
		if(wayPoints.Length < 2)
		{
			Debug.LogWarning("Your object isn't going to move anywhere.", this.gameObject);
		}
		
		currentZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		if(!inMotion)
		{
			// With three waypoints, destinations go 1, 2, 0, 1, …; the first move heads to index
			// 1, not 0.
			if(destinationWayPoint < wayPoints.Length-1)
			{
				destinationWayPoint++;
			}
			else
			{
				destinationWayPoint = 0;
			}
			// Keeps the starting z so only x and y change.
			Vector3 destination = new Vector3(wayPoints[destinationWayPoint].x, wayPoints[destinationWayPoint].y, currentZ);
			iTween.MoveTo(gameObject, iTween.Hash("position", destination, "easetype", easeType, "speed", speed, "oncomplete", "StopMotion"));
			inMotion = true;
		}
	}
	
	void StopMotion()
	{
		inMotion = false;
	}
}
