using UnityEngine;

public class Wormhole : MonoBehaviour {
	
	Wormhole otherWormhole;
	
	// Update is called once per frame
	void Update () {		
	}
	
	public void WormholeAssignment(Wormhole other)
	{
		otherWormhole = other;
	}
	
	public Vector3 OtherWormholePoint()
	{
		// WormholeAssignment must have been called before a marble enters, or otherWormhole is
		// null here.
		return otherWormhole.gameObject.transform.position;
	}
}
