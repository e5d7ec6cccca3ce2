/*
 * Shows one stacked indicator per shot; RemoveTrix takes the oldest away.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrixballIndicatorShaft : MonoBehaviour {
	
	public GameObject indicatorTrixPrefab;
	
	List<GameObject> trix = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void CreateTrix(int numberOfTrix)
	{
		for(int i = 0; i < numberOfTrix; i++)
		{
			// Indicators stack upward 0.14 units apart, so the fourth sits 0.42 above the shaft.
			GameObject t =  Instantiate(indicatorTrixPrefab, transform.position + new Vector3(0, 0.14f*i, 0), Quaternion.identity) as GameObject;
			trix.Add(t);
		}
	}
	
	public void RemoveTrix()
	{
		// Removes index 0, the lowest and first created; the list must not be empty.
		Destroy(trix[0]);
		trix.RemoveAt(0);
	}
}
