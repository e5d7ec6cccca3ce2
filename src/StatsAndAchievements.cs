using UnityEngine;
using Steamworks;
using LitJson;

/// <summary>
/// Passes achievements, stats and the Trixball leaderboard score to Steam when its client is up.
/// </summary>
public class StatsAndAchievements : MonoBehaviour
{
	public static int numberOfTrixShot;

	public static void SetAchievement(string id)
	{
		if (SteamManager.Initialized) {
			SteamUserStats.SetAchievement(id);
			SteamUserStats.StoreStats();
		}
	}

	public static void SetStat(string id, int value)
	{
		if (SteamManager.Initialized) {
			SteamUserStats.SetStat(id, value);
			SteamUserStats.StoreStats();
		}
	}

	public static void SetStat(string id, float value)
	{
		if (SteamManager.Initialized) {
			SteamUserStats.SetStat(id, value);
			SteamUserStats.StoreStats();
		}
	}

	public static void SendTrixballLeaderboardScore(int score)
	{
		if (SteamManager.Initialized) {
			SteamUserStats.UploadLeaderboardScore("Trixball", score);
		}
	}

	/// <summary>
	/// For each chapter in the saved progress, the number of its levels finished and not skipped.
	/// </summary>
	public void CheckCompletionStats()
	{
		GameProgress saved = JsonMapper.ToObject<GameProgress>(PlayerPrefs.GetString("SavedGame"));
		foreach (var chapter in saved.chapters) {
			int completed = chapter.Value.levels.FindAll(l => l.rank > 0 && !l.skipped).Count;
			SetStat(chapter.Key.ToUpper() + "_LEVELS_COMPLETED", completed);
		}
	}
}
