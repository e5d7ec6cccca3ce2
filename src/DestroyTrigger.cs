/*
 * When a marble tagged Ball hits this object, destroys it without a poof and plays this object's
 * sound.
 */
using UnityEngine;

public class DestroyTrigger : MonoBehaviour {
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Ball"){
				Marble m = coll.gameObject.GetComponent<Marble>();
				m.DestroyMarble(false);
				audio.Play ();
		}
	}
}
