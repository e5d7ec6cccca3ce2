/*
 * Stretchable band between two bones. While active, Update points the band at the mouse and moves
 * the second bone there. SetOnNail anchors the far end and lengthens the edge collider and the
 * click trigger by the measured length. Marble reads length and elasticType on impact and plays
 * the bounce through HitSound.
 */
using UnityEngine;

public class ElasticBand : MonoBehaviour {
	
	public Transform firstBone;
	public Transform secondBone;
	public ElasticType elasticType;
	public Renderer elasticMesh;
	bool isActive;
	public EdgeCollider2D coll;
	public PolygonCollider2D trigger;
	/// <summary>
	/// The seven collider points and six trigger points are kept so SetOnNail can move only the
	/// far-end points and reassign the arrays.
	/// </summary>
	Vector2[] colliderPoints = new Vector2[7];
	Vector2[] triggerPoints = new Vector2[6];
	float elasticWidth = 0.35f;
	float elasticClickWidth = 1f;
	public float length;
	Color origColor;
	public string nailConnection;
	
	public AudioClip stretchSound;
	public AudioClip bounceSound;
	
	void Awake()
	{
		// The untinted colour is cached here so SetActive(false) can restore it after a highlight.
		origColor = elasticMesh.renderer.material.color;
	}
	
	// Use this for initialization
	void Start () {
		
		// Closed diamond outline of half-width 0.35 around the origin; the edge collider does not
		// close itself, so the last point repeats the first.
		colliderPoints[0] = new Vector2(-0.1f, 1f * elasticWidth);
		colliderPoints[1] = new Vector2(-1f * elasticWidth, 0f);
		colliderPoints[2] = new Vector2(-0.1f, -1f * elasticWidth);
		colliderPoints[3] = new Vector2(0.1f, -1f * elasticWidth);
		colliderPoints[4] = new Vector2(1f * elasticWidth, 0f);
		colliderPoints[5] = new Vector2(0.1f, 1f * elasticWidth);
		colliderPoints[6] = new Vector2(-0.1f, 1f * elasticWidth);
		
		coll.points = colliderPoints;
		
		// Same outline at half-width 1 for the click area; the polygon collider closes itself, so
		// six points suffice.
		triggerPoints[0] = new Vector2(-0.1f, 1f * elasticClickWidth);
		triggerPoints[1] = new Vector2(-1f * elasticClickWidth, 0f);
		triggerPoints[2] = new Vector2(-0.1f, -1f * elasticClickWidth);
		triggerPoints[3] = new Vector2(0.1f, -1f * elasticClickWidth);
		triggerPoints[4] = new Vector2(1f * elasticClickWidth, 0f);
		triggerPoints[5] = new Vector2(0.1f, 1f * elasticClickWidth);
		
		trigger.points = triggerPoints;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isActive)
		{
			// Mouse position is converted at z 5 from the main camera, giving the world point the
			// band stretches toward.
			StretchElastic(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f)));
		}
		
	}
	
	public void SetActive(bool b)
	{
		isActive = b;
		Color c = elasticMesh.renderer.material.color;
		if(b){
			// Highlight is the original colour moved 10% toward yellow.
			c = Color.Lerp(origColor, Color.yellow, 0.1f);
		}
		else{ 
			c = origColor;
		}
		
		elasticMesh.renderer.material.color = c;
	}
	
	public bool CheckForOverlap(Vector2 point)
	{
		if(trigger.OverlapPoint(point)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// End 1 does nothing. End 2 stretches the band to the anchor and, if it is longer than 0.02,
	/// shifts the three far-side points of each outline back by the length.
	/// </summary>
	public void SetOnNail(int elasticEnd, Vector3 anchorPoint)
	{
		if(elasticEnd == 1)
		{
		}
		else if(elasticEnd == 2)
		{
			StretchElastic(anchorPoint);
			if(length > 0.02f)
			{	
				// With length 2, the collider's far tip becomes (-2.35, 0) and its corners (-2.01,
				// ±0.35); point 6 is kept equal to point 0 so the edge stays closed.
				colliderPoints[2] = new Vector2(-0.01f-length, -1f * elasticWidth);
				colliderPoints[1] = new Vector2(-1f * elasticWidth-length, 0f);
				colliderPoints[0] = new Vector2(-0.01f-length, 1f * elasticWidth);
				colliderPoints[6] = new Vector2(-0.01f-length, 1f * elasticWidth);
				
				coll.points = colliderPoints;
				
				triggerPoints[2] = new Vector2(-0.01f-length, -1f * elasticClickWidth);
				triggerPoints[1] = new Vector2(-1f * elasticClickWidth-length, 0f);
				triggerPoints[0] = new Vector2(-0.01f-length, 1f * elasticClickWidth);
				
				trigger.points = triggerPoints;
			}
		}
		else
		{
			Debug.LogWarning("Which end of the elastic did you mean again?");
		}
	}
	
	void StretchElastic(Vector3 anchorPoint)
	{
		// Turns the band so its forward axis faces the anchor, using world -Z as up.
		transform.LookAt(anchorPoint, -Vector3.forward);
		
		secondBone.position = anchorPoint;
		// Length is measured between the bones' local positions, so it is in their parent's units.
		length = (firstBone.localPosition - secondBone.localPosition).magnitude;
		// The 0.01 floor keeps length above zero; Marble divides by it to get the bounce pitch.
		length = Mathf.Clamp(length, 0.01f, 100f);
	}
	
	public void StartStretchSound()
	{
		audio.clip = stretchSound;
		audio.loop = true;
		audio.pitch = 1;
		audio.Play();
	}
	
	/// <summary>
	/// Plays the bounce once at the pitch and volume Marble computes from length and speed.
	/// </summary>
	public void HitSound(float pitch, float volume)
	{
		audio.clip = bounceSound;
		audio.loop = false;
		audio.pitch = pitch;
		audio.volume = volume;
		audio.Play();
	}
	
	public void StopStretchSound()
	{
		audio.Stop();
	}
}
