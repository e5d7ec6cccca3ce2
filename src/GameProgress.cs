using System.Collections.Generic;

/// <summary>
/// The player's progress by chapter, saved as JSON in the "SavedGame" preference.
/// </summary>
public class GameProgress
{
	public Dictionary<string, ChapterProgress> chapters = new Dictionary<string, ChapterProgress>();

	/// <summary>
	/// Marks the level skipped, growing the chapter's list to reach it.
	/// </summary>
	public void SkipLevel(string chapter, int level)
	{
		List<LevelProgress> levels = chapters[chapter].levels;
		while (levels.Count <= level) {
			levels.Add(new LevelProgress());
		}
		levels[level].skipped = true;
	}
}

public class ChapterProgress
{
	public List<LevelProgress> levels = new List<LevelProgress>();
}

public class LevelProgress
{
	public int rank;
	public bool skipped;
}
