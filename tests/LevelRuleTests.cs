/*
 * Tests of level setup, band placement and marble play, each driven through PlayerTest helpers.
 * Play starts a run from a named scene, or with null only through its commands, and Run sends more
 * commands to the open scene. Commands such as "drag", "click", "press Type.Method" and "wait
 * seconds" act on the scene, and Play and Run return a text log that tests search for messages.
 * The tests then read fields of Game, GameManager, Marble and ElasticBand. Command order matters,
 * because each wait advances scene time before the next assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that opening a level, placing bands and the marble's play rest on.</summary>
public class LevelRuleTests : PlayerTest
{
	[Fact]
	public void ALevelLoadedFromTheIntroKeepsItsGame()
	{
		// After a load command for level 3, currentLevel is 3 but the shown text reads "Level: 4",
		// so the displayed level is one above the stored one.
		string shown = Play(null, "load Gravity 3", "show");
		Game game = Assert.Single(FindAll<Game>());
		Assert.Equal("Game", game.name);
		Assert.True(game.properGameStart);
		Assert.Equal(3, game.currentLevel);
		Assert.Contains("Level: 4", shown);
		Assert.Contains("board: Gravity Background", shown);
	}

	[Fact]
	public void ASceneOpenedOnItsOwnReadsChapterAndLevelFromItsName()
	{
		// Opening "Gravity 12" directly gives a cloned Game, and its chapter "Gravity" and level
		// 12 come from the scene name, with properGameStart false.
		Play("Gravity 12");
		Game game = Find<Game>();
		Assert.Equal("Game(Clone)", game.name);
		Assert.Equal("Gravity", game.currentChapter);
		Assert.Equal(12, game.currentLevel);
		Assert.False(game.properGameStart);
		Assert.Equal("Elastic\nx6", Text("Elastic"));
		Assert.Equal(2, game.gameProgress.chapters.Count);

		// A Trixball scene opened directly still gets its chapter name, but its chapters list
		// stays empty.
		Play("Trixball 0");
		Assert.Empty(Find<Game>().chapters);
		Assert.Equal("Trixball", Find<Game>().currentChapter);
	}

	[Fact]
	public void ABandIsRefusedOnOneNailOnAJoinedPairAndAcrossAWall()
	{
		// A drag that starts and ends on the same point makes no band.
		Play("Basic 1", "drag 5 -1.5 5 -1.5", "wait 0.1");
		Assert.Empty(FindAll<ElasticBand>());
		// Two drags over the same pair of points in opposite directions leave one band, so the
		// second is refused.
		Run("drag 5 -1.5 7 -1.5", "drag 7 -1.5 5 -1.5", "wait 0.1");
		Assert.Single(FindAll<ElasticBand>());
		// This drag is refused too, and the stock text reads x2 afterwards.
		Run("drag -1 2.5 1 2.5", "wait 0.1");
		Assert.Single(FindAll<ElasticBand>());
		Assert.Equal("Elastic\nx2", Text("Elastic"));
	}

	[Fact]
	public void WithNoStockLeftAWarningShowsAndTheNextClickOnlyClosesIt()
	{
		// After AssignElastic with none left, a drag turns toolHighlight red, shows the warning
		// and makes no band.
		Play("Basic 4", "press GameManager.AssignElastic", "drag 5 -1.5 7 -1.5");
		GameManager gm = Find<GameManager>();
		Assert.Equal(Color.red, gm.toolHighlight.color);
		Assert.Equal("You don't have any more of that kind of band left!", gm.warningPrompt.text);
		Assert.Empty(FindAll<ElasticBand>());
		// While the warning is up, the click that launches a marble in other tests only hides the
		// warning background.
		Run("press GameManager.AssignMetalBeam", "click -7 -3.5");
		Assert.False(gm.warningPromptBG.activeSelf);
		Assert.Empty(FindAll<Marble>());
	}

	[Fact]
	public void AMarbleAtRestOnABandPoofsAfterTwoSeconds()
	{
		Play("Basic 0", "drag 5 -1.5 7 -1.5");
		Marble marble = Drop(6, -0.88f);
		// At 1.9 s the marble still exists with speed 0, and by 2.6 s it is destroyed, a Poof
		// clone exists and totalMarbles is 0.
		Run("wait 1.9");
		Assert.True(marble);
		Assert.Equal(0f, marble.velocity);
		Run("wait 0.7");
		Assert.False(marble);
		Assert.NotNull(GameObject.Find("Poof(Clone)"));
		Assert.Equal(0, Find<GameManager>().totalMarbles);
	}

	[Fact]
	public void ASteelBeamRollsAMarbleUntilTheBeamIsRemoved()
	{
		// On Basic 4 the same drag makes a MetalBeam, and 0.2 s after the drop the marble holds
		// that beam as metalRollElastic and plays the "Steel Roll" clip.
		Play("Basic 4", "drag 5 -1.5 7 -1.5");
		ElasticBand beam = Find<ElasticBand>();
		Assert.Equal(ElasticType.MetalBeam, beam.elasticType);
		Marble marble = Drop(6, -0.88f);
		Run("wait 0.2");
		Assert.Same(beam, marble.metalRollElastic);
		Assert.Equal("Steel Roll", marble.audio.clip.name);
		Assert.True(marble.audio.isPlaying);
		// Clicking on the beam removes it, and the marble's audio stops with it.
		Run("click 5.5 -2.2");
		Assert.False(beam);
		Assert.False(marble.audio.isPlaying);
	}

	[Fact]
	public void SuperbounceWallsAndBandsSendAMarbleOffAtSpeedSeven()
	{
		Play("Basic 0");
		// The last two arguments set a starting velocity of (0, -3). Within 0.06 s the speed is 7
		// to zero decimals and the y velocity has turned positive.
		Marble marble = Drop(-6, 3.95f, 0, -3);
		Run("wait 0.06");
		Assert.Equal(7f, marble.velocity, 0);
		Assert.True(marble.GetComponent<Rigidbody2D>().velocity.y > 0);

		Play("Basic 18", "drag 5 -1.5 7 -1.5");
		marble = Drop(6, -0.85f, 0, -3);
		Run("wait 0.06");
		Assert.Equal(7f, marble.velocity, 0);
	}

	[Fact]
	public void AWormholeCarriesAMarbleToTheOther()
	{
		Play("Basic 0");
		// A marble moving down from (-2, -3.1) is within 0.3 of (1, 4.2) after 0.1 s and has a
		// child named Trail.
		Marble marble = Drop(-2, -3.1f, 0, -1);
		Run("wait 0.1");
		Assert.True(Vector3.Distance(marble.transform.position, new Vector3(1, 4.2f, 0)) < 0.3f);
		Assert.NotNull(marble.transform.Find("Trail"));
	}

	[Fact]
	public void WormholesOtherThanAPairAreAnErrorAndNoneIsLinked()
	{
		Play("Basic 0");
		// sceneBuilder replaces scene construction. First a wormhole is deactivated after
		// Scenes.Build, then an extra copy is instantiated, and each case logs its own error.
		Engine.sceneBuilder = s => { Scenes.Build(s); GameObject.Find("Wormhole").SetActive(false); };
		Assert.Contains("Error: You need a second wormhole in the scene.", Run("load Basic 0"));
		Engine.sceneBuilder = s => { Scenes.Build(s); Object.Instantiate(GameObject.Find("Wormhole")); };
		Assert.Contains("Error: You have too many wormholes. Only two are allowed.", Run("load Basic 0"));
		Marble marble = Drop(-2, -3.1f, 0, -1);
		// With three wormholes none is linked, so entering one logs a NullReferenceException and
		// the marble falls on below y -3.
		Assert.Contains("NullReferenceException", Run("wait 0.1"));
		Assert.True(marble.transform.position.y < -3);
	}

	[Fact]
	public void MovingAndRotatingWallsMove()
	{
		Play("Basic 0");
		Transform moving = GameObject.Find("Moving Wall").transform, rotating = GameObject.Find("Rotating Wall").transform;
		Run("wait 1");
		Assert.Equal(4f, moving.position.x, 1);
		// rotation.z is the quaternion component, not an angle, checked here to one decimal.
		Assert.Equal(0.7f, rotating.rotation.z, 1);
		// After 2 more seconds the moving wall is back at x 4.
		Run("wait 2");
		Assert.Equal(4f, moving.position.x, 1);
	}
}
