// Stand-in for the Steamworks plug-in: a Steam client that is up, keeping the achievements, stats and
// leaderboard scores that it is given in memory and printing each.
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get { return true; } }
}

namespace Steamworks
{
	public static class SteamUserStats
	{
		static HashSet<string> achievements = new HashSet<string>();
		static Dictionary<string, object> stats = new Dictionary<string, object>();
		static Dictionary<string, int> leaderboards = new Dictionary<string, int>();

		public static bool SetAchievement(string name)
		{
			achievements.Add(name);
			Debug.Log("Steam achievement: " + name);
			return true;
		}

		public static bool SetStat(string name, int data) { return Set(name, data); }
		public static bool SetStat(string name, float data) { return Set(name, data); }

		static bool Set(string name, object data)
		{
			stats[name] = data;
			Debug.Log("Steam stat: " + name + " = " + data);
			return true;
		}

		public static bool StoreStats()
		{
			Debug.Log("Steam: " + achievements.Count + " achievements and " + stats.Count + " stats stored");
			return true;
		}

		/// <summary>Posts the score to the named board; a board keeps each player's best.</summary>
		public static void UploadLeaderboardScore(string leaderboard, int score)
		{
			int best;
			if (!leaderboards.TryGetValue(leaderboard, out best) || score > best)
				leaderboards[leaderboard] = score;
			Debug.Log("Steam leaderboard " + leaderboard + ": " + score + " (best " + leaderboards[leaderboard] + ")");
		}
	}
}
