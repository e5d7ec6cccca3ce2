/*
 * When hit, Destroy shows particles and hides the collider and art at once so the target cannot be
 * hit again. After one second it reports a win and removes itself.
 */
using UnityEngine;
using System.Collections;

public class Target : MonoBehaviour {
	
	public GameObject particleSys;
	public Renderer targetArt;
	Collider2D coll;
	
	GameManager gm;
	
	void Awake()
	{
		coll = gameObject.GetComponent<Collider2D>();
		gm = FindObjectOfType<GameManager>();
	}
	
	public IEnumerator Destroy()
	{
		particleSys.SetActive(true);
		coll.enabled = false;
		targetArt.enabled = false;
		yield return new WaitForSeconds(1.0f);
		gm.Win();
		Destroy(gameObject);
	}
}
