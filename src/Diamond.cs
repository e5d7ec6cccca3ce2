/*
 * Gem the marble collects. Hit shows and plays its particles, picks a sound from its collection
 * order (1 or 2), fades the sprite to 30% alpha and marks it collected.
 */
using UnityEngine;

public class Diamond : MonoBehaviour {
	
	public GameObject particles;
	public AudioClip gem1;
	public AudioClip gem2;
	public SpriteRenderer gemSprite;
	public bool collected;
	
	// Use this for initialization
	void Start () {
		particles.SetActive(false);	
	}
	
	public void Hit(int i)
	{
		particles.SetActive(true);
		particles.particleSystem.Play();
		if(i == 1)
		{
			audio.clip = gem1;
		}
		else if (i == 2)
		{
			audio.clip = gem2;
		}
		audio.Play();
		gemSprite.color = new Color(1f, 1f, 1f, 0.3f);
		
		collected = true;
	}
}
