/*
 * Tests of Trixball scoring, the multiplier, the shot limit and the end screen. Ring picks a
 * scoring ring by whether its multValue is above 1. Tests move the marble by setting its position
 * directly between short waits, so each ring or zone is hit in a known order. Fields such as
 * trixballShots are also set directly, to reach the end of a game in one launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of the Trixball score, its multiplier, its shots and its end.</summary>
public class TrixballRuleTests : PlayerTest
{
	static TrixballPointGiver Ring(bool multiplies)
	{
		// First throws if no ring of the requested kind exists.
		return FindAll<TrixballPointGiver>().First(r => (r.multValue > 1) == multiplies);
	}

	[Fact]
	public void RingsAndPointZonesScoreAndTheMultiplierScalesTheShot()
	{
		Play("Trixball 0");
		TrixballManager tm = Find<TrixballManager>();
		// The adding ring's position is saved first, because the check below expects the ring to
		// have moved once it is hit.
		Vector3 addSpot = Ring(false).transform.position;
		Marble marble = Drop(addSpot.x, addSpot.y);
		Run("wait 0.04");
		Assert.NotEqual(addSpot, Ring(false).transform.position);
		// Two hits on the multiplying ring bring the multiplier to x4 and the audio pitch to 1.33.
		foreach (int i in new[] { 1, 2 }) {
			marble.transform.position = Ring(true).transform.position;
			Run("wait 0.04");
		}
		Assert.Equal("x4", tm.newMultiplier.text);
		Assert.Equal(1.33f, tm.audio.pitch);
		// Stopping the marble in this zone scores 15 for the round.
		marble.transform.position = new Vector3(8.2f, -3.2f, 0);
		marble.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Run("wait 0.3");
		Assert.Equal("15", tm.newScoreForRound.text);
		// Leaving the screen at y -4.9 ends the shot: 15 × 4 = 60 is added to the total, and the
		// multiplier text is cleared.
		marble.transform.position = new Vector3(0, -4.9f, 0);
		Run("wait 1");
		Assert.Equal("60", tm.newScoreAllTime.text);
		Assert.Equal("", tm.newMultiplier.text);
	}

	[Fact]
	public void OnlyOneMarbleIsInPlayAtATime()
	{
		// A second click 1.1 s after the first, with the marble still in play, is refused with a
		// warning, and the shot count stays at 1.
		Play("Trixball 0", "click -7 -3.5", "wait 1.1", "click -7 -3.5");
		Assert.Single(FindAll<Marble>());
		Assert.Equal(1, Find<TrixballManager>().GetShots());
		Assert.Equal("Please wait until the first Trix you launched has left the screen.", Find<GameManager>().warningPrompt.text);
	}

	[Fact]
	public void ScreensToLeaveOrResetShowOnlyBeforeTheEnd()
	{
		Play("Trixball 0", "press TrixballManager.RevealLeaveScreen");
		TrixballManager tm = Find<TrixballManager>();
		Assert.True(tm.trixballLeaveScreen.activeSelf);
		Run("press TrixballManager.RevealResetScreen");
		Assert.False(tm.trixballLeaveScreen.activeSelf);
		Assert.True(tm.trixballResetScreen.activeSelf);
		Run("press TrixballManager.HideResetScreen");
		// With trixballShots at 9, one more launch reaches the end screen. After that, the leave
		// and reset presses no longer show their screens.
		tm.trixballShots = 9;
		Run("click -7 -3.5", "wait 2.5", "press TrixballManager.RevealLeaveScreen", "press TrixballManager.RevealResetScreen");
		Assert.True(tm.trixballEndScreen.activeSelf);
		Assert.False(tm.trixballLeaveScreen.activeSelf || tm.trixballResetScreen.activeSelf);
	}

	[Fact]
	public void AnEndBelowThePersonalBestShowsYourScoreAndPlayAgainStartsAfresh()
	{
		Play("Trixball 0");
		// The stored best is set to 100000 so that the final score falls below it. The title then
		// reads "Your Score" and the stored value is unchanged.
		PlayerPrefs.SetInt("HighestTotalScore", 100000);
		TrixballManager tm = Find<TrixballManager>();
		tm.trixballShots = 9;
		string log = Run("click -7 -3.5", "wait 2.5");
		Assert.Equal("Your Score", tm.yourScoreTitle.text);
		Assert.Equal(100000, PlayerPrefs.GetInt("HighestTotalScore"));
		Assert.Contains("Steam leaderboard Trixball: " + tm.endScreenTotalScore.text, log);
		Assert.True(tm.playTrixballAgainQuestion.activeSelf);
		Assert.Contains("Steam leaderboard Trixball", Run("press TrixballManager.SendStatsToSteam"));
		// RestartTrixball reloads the scene with 0 shots. The scene name is then read from the
		// "scene" line of show, past its first 7 characters.
		Run("press TrixballManager.RestartTrixball");
		Assert.Equal("Trixball 0", Application.loadedLevelName);
		Assert.Equal(0, Find<TrixballManager>().GetShots());
		Assert.Equal("Trixball 0", Run("press GameManager.RestartLevel", "show").Split('\n').First(l => l.StartsWith("scene")).Substring(7));
	}
}
