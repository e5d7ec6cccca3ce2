/*
 * Describes one level; its scene name is the given name, a space and the ID.
 */
using UnityEngine;

public class Level {
	public int ID;

	public string publicLevelName;

	public string unityLevelName;

	public int[] bands;

	public Level(int i, string n){
		ID = i;

		unityLevelName = n + " " + ID;
	}
}
