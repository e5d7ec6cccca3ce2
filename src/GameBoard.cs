/*
 * Sets the board renderer's texture from BGtextures by the given index.
 */
using UnityEngine;

public class GameBoard : MonoBehaviour
{
	private Game game;

	public Texture[] BGtextures;

	public Renderer boardBGRenderer;

	public void SetBoardBG(int boardBG)
	{
		boardBGRenderer.material.mainTexture = BGtextures[boardBG];
	}
}
