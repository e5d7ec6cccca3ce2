/*
 * Tests of what happens after a level: the win text and GameManager.rank, the Steam achievements
 * and stats and the GA events logged, the SavedGame JSON in PlayerPrefs, and the next scene
 * loaded. HitTarget drops a marble with a third argument of -2 and waits 1.6 s. Gem pickups are
 * made by setting the marble's position between 0.04 s waits.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of the win screen's rank, the achievements it sets, the saved progress and what
/// comes after a level.</summary>
public class WinRuleTests : PlayerTest
{
	/// <summary>A marble sent straight onto the target, with no gem and no band.</summary>
	string HitTarget()
	{
		Drop(8.1f, 0.1f, -2);
		return Run("wait 1.6");
	}

	[Fact]
	public void RankOneWithNoBandSetsTheNoGemsAndNoBandAchievements()
	{
		// A directly opened scene hit with no band gives rank 1, "Great!", and both achievements,
		// and it leaves SavedGame empty.
		Play("Basic 2");
		string log = HitTarget();
		Assert.Equal("Great!", Text("Win"));
		Assert.Equal(1, Find<GameManager>().rank);
		Assert.Contains("Steam achievement: NO_BAND_CHALLENGE", log);
		Assert.Contains("Steam achievement: BASIC_3_NO_GEMS", log);
		Assert.Equal("", PlayerPrefs.GetString("SavedGame"));
	}

	[Fact]
	public void BothGemsGiveExcellentAndBothOnTheWayToTheTargetArePerfect()
	{
		Play("Basic 0");
		// The marble visits both gem spots before HitTarget, so the result is "Excellent!" and no
		// NO_GEMS achievement is logged.
		Marble gems = Drop(3.5f, 3);
		Run("wait 0.04");
		gems.transform.position = new Vector3(6.5f, -0.3f, 0);
		Run("wait 0.04");
		gems.transform.position = new Vector3(6.5f, 1, 0);
		Run("wait 0.04");
		gems.transform.position = new Vector3(6.5f, -0.3f, 0);
		string log = Run("wait 0.04") + HitTarget();
		Assert.Equal("Excellent!", Text("Win"));
		Assert.DoesNotContain("NO_GEMS", log);

		Play("Basic 0");
		Marble perfect = Drop(3.5f, 3);
		Run("wait 0.04");
		perfect.transform.position = new Vector3(6.5f, -0.3f, 0);
		Run("wait 0.04");
		// This time the marble is sent right at speed 2 from (7, 0.1) to the target, without
		// HitTarget, and the result is rank 4, "Perfect Shot!" and the trix sprite.
		perfect.transform.position = new Vector3(7, 0.1f, 0);
		perfect.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
		Run("wait 2");
		GameManager gm = Find<GameManager>();
		Assert.Equal(4, gm.rank);
		Assert.Equal("Perfect Shot!", Text("Win"));
		Assert.True(gm.trixSprite.activeSelf);
	}

	[Fact]
	public void ALowerRankNeverOverwritesTheSavedOne()
	{
		// The first run, loaded by command with a band, saves rank 2. After a restart, a rank 1
		// hit leaves the saved "rank":2 in place.
		Play(null, "load Basic 0", "drag 5 -1.5 7 -1.5", "click -7 -3.5", "wait 3", "press GameManager.RestartLevel");
		HitTarget();
		Assert.Equal(1, Find<GameManager>().rank);
		Assert.Contains("\"rank\":2", PlayerPrefs.GetString("SavedGame"));
	}

	[Fact]
	public void SkipLevelSavesTheLevelMarkedSkippedAndGoesOn()
	{
		// SkipLevel loads Basic 1 and saves level 0 as skipped with rank 0. It also logs the GA
		// event and a completed count of 0.
		string log = Play(null, "load Basic 0", "press GameManager.SkipLevel");
		Assert.Equal("Basic 1", Application.loadedLevelName);
		LevelProgress level = Find<Game>().gameProgress.chapters["Basic"].levels[0];
		Assert.True(level.skipped);
		Assert.Equal(0, level.rank);
		Assert.Contains("GA event: Skip Level:Basic 0", log);
		Assert.Contains("Steam stat: BASIC_LEVELS_COMPLETED = 0", log);
	}

	[Fact]
	public void AfterAChaptersLastLevelAndFromTheMenuPlayGoesToTheLevelSelect()
	{
		// NextLevel from Basic 29 goes to LevelSelect, as does LevelSelectMenu from Gravity 2,
		// which also logs its GA event.
		Play(null, "load Basic 29", "press GameManager.NextLevel");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		string log = Play(null, "load Gravity 2", "press GameManager.LevelSelectMenu");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Contains("GA event: Game Flow:Level Select from Gravity 2", log);
	}

	[Fact]
	public void RestartLevelReloadsTheSceneWithOneMoreTry()
	{
		// RestartLevel reloads the same scene, and levelTries becomes 1.
		string log = Play("Basic 7", "press GameManager.RestartLevel");
		Assert.Equal("Basic 7", Application.loadedLevelName);
		Assert.Equal(1, Find<Game>().levelTries);
		Assert.Contains("GA event: Game Flow:Restart Basic 7", log);
	}
}
