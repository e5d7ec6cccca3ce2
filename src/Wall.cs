/*
 * Tiles the wall texture by its scale at start. Ghost walls start shrinking when hit and are
 * destroyed once nearly gone.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
		
	public WallType wallType;
	bool isShrinking;
	private Vector3 originalSize;
	float sizeLerp = 1f;
	
	public GameObject wallMesh;
	
	public Vector2 textureScaleOverride = Vector2.zero;
	
	// Use this for initialization
	void Start () {
		originalSize = transform.localScale;
		
		Renderer wallRenderer;
		if(wallMesh != null){
			wallRenderer = wallMesh.renderer;
		}
		else{
			wallRenderer = renderer;
		}
		
		// A zero override means scaling the texture at 20 per unit of scale: a scale of (2, 0.5)
		// gives (40, 10).
		if(textureScaleOverride == Vector2.zero){
			textureScaleOverride = new Vector2(transform.localScale.x * 20, transform.localScale.y * 20);
		}
		
		wallRenderer.material.SetTextureScale("_MainTex", textureScaleOverride);
	}
	
	// Update is called once per frame
	void Update () {
		if(isShrinking)
		{
			sizeLerp -= Time.deltaTime;
			transform.localScale = Vector3.Lerp(Vector3.zero, originalSize, sizeLerp);
		}
		
		// sizeLerp falls by one per second while shrinking, so a ghost wall disappears about one
		// second after it is hit.
		if(sizeLerp < 0.02f)
		{
			Destroy(gameObject);
		}
	}
	
	void OnCollisionEnter2D()
	{
		switch(wallType)
		{
		case WallType.Ghost:
			isShrinking = true;
			break;
		}
	}
}
