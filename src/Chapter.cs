/*
 * Holds a chapter's name and its levels; AddLevels appends one Level per index from zero, each
 * tagged with this chapter's name.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * Chapter manages its own levels. 
 */
public class Chapter
{
	public string name;
	public List<Level> levels = new List<Level>();
	
	public Chapter(string n)
	{
		name = n;
	}
	
	public void AddLevels(int totalLevels)
	{
		for(int i = 0; i < totalLevels; i++)
		{
			levels.Add(new Level(i, name));
		}
	}
}
