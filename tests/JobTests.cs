/*
 * Drives the game through PlayerTest's command strings (wait, press, click, drag, load, key, show)
 * and checks each feature through found objects, printed lines, PlayerPrefs and the loaded level
 * name. Play starts a session at a scene or the intro, and later Run calls continue that same
 * session in order. Click and drag take world coordinates: -7 -3.5 is the launcher, and 5 -1.5 to
 * 7 -1.5 is a band drag.
 */
using System.Linq;
using System.Reflection;
using UnJect;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, run in the Player as a user would.</summary>
public class JobTests : PlayerTest
{
	[Fact]
	public void IntroRaisesTheCurtainShowsPlayAndGoesToTheLevelSelect()
	{
		Play(null, "wait 1.5");
		IntroLevel intro = Find<IntroLevel>();
		Assert.True(intro.topCurtain.height < 70);
		Assert.True(intro.playButton.activeSelf);
		Assert.False(intro.socialMediaButtons.activeSelf);
		// The intro is still loaded 0.2 s after PlayGame and LevelSelect appears only by 0.4 s, so
		// the change comes after a delay.
		Run("press IntroLevel.PlayGame", "wait 0.2");
		Assert.Equal("Intro", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelTakesItsBandStockFromTheGamesTable()
	{
		string shown = Play("Basic 4", "show");
		// Show prints each label with its line breaks written as backslash n; only steel has stock
		// in Basic 4, so only its button is enabled, and the level number shown is one above the
		// scene's.
		Assert.Contains("Elastic: Elastic\\nx0\nElastic Button: disabled\nSteel: Steel\\nx2\nSteel Button: enabled\nSuperBounce: Super\\nBounce\\nx0", shown);
		Assert.Contains("Level: 5", shown);
		Assert.Contains("board: Basic Background", shown);
		GameManager gm = Find<GameManager>();
		Assert.Equal(gm.steelButton.transform.parent.localPosition, gm.toolHighlight.transform.localPosition);
	}

	[Fact]
	public void ChoosingABandTypeMovesTheHighlightYellowWithStockRedWithout()
	{
		Play("Basic 26", "press GameManager.AssignMetalBeam");
		GameManager gm = Find<GameManager>();
		Assert.Equal(gm.steelButton.transform.parent.localPosition, gm.toolHighlight.transform.localPosition);
		// Steel has stock in Basic 26, so the highlight is yellow; SuperBounce has none there, so
		// the highlight turns red.
		Assert.Equal((Color)new Color32(255, 227, 0, 255), gm.toolHighlight.color);
		Run("press GameManager.AssignSuperBounce");
		Assert.Equal(gm.superbounceButton.transform.parent.localPosition, gm.toolHighlight.transform.localPosition);
		Assert.Equal(Color.red, gm.toolHighlight.color);
	}

	[Fact]
	public void DraggingFromNailToNailPlacesABand()
	{
		Play("Basic 0", "drag 5 -1.5 7 -1.5");
		ElasticBand band = Assert.Single(FindAll<ElasticBand>());
		// From x 5 to x 7 the band is 2 long, and it spends the only regular elastic, so the label
		// drops to x0.
		Assert.Equal(2f, band.length, 2);
		Assert.Equal(ElasticType.Regular, band.elasticType);
		Assert.Equal("Elastic\nx0", Text("Elastic"));
	}

	[Fact]
	public void ClickingABandRemovesItAndGivesItsStockBack()
	{
		Play("Basic 0", "drag 5 -1.5 7 -1.5", "click 6 -1.5");
		// A click at the band's midpoint, x 6, removes it and returns the elastic.
		Assert.Empty(FindAll<ElasticBand>());
		Assert.Equal("Elastic\nx1", Text("Elastic"));
	}

	[Fact]
	public void ClickingTheLauncherFiresOneMarbleThatTheTrailFollows()
	{
		string log = Play(null, "load Basic 0", "click -7 -3.5", "click -7 -3.5", "show");
		// The second click fires nothing, so there is still one marble and ballsUsed is 1.
		Marble marble = Assert.Single(FindAll<Marble>());
		Assert.Equal(1, Find<Game>().ballsUsed);
		Assert.Contains("Steam stat: TOTAL_TRIX_SHOT", log);
		Assert.Contains("Recharge: sprite circle", log);
		Run("wait 0.3");
		Assert.Equal(marble.transform.position, Find<LastShotTrail>().transform.position);
	}

	[Fact]
	public void AShotWithoutABandFallsThroughTheGhostWallToTheFloor()
	{
		string log = Play("Basic 0", "click -7 -3.5", "wait 1");
		// The marble is falling after 1 s; by 5 s the Ghost Wall is gone, the marble is destroyed
		// and the log names the Floor.
		Assert.True(Find<Marble>().GetComponent<Rigidbody2D>().velocity.y < 0);
		log += Run("wait 4");
		Assert.Null(GameObject.Find("Ghost Wall"));
		Assert.Empty(FindAll<Marble>());
		Assert.Contains("Floor", log);
	}

	[Fact]
	public void TheSwitchFlipsTheGravityOfItsZone()
	{
		Play("Gravity 0", "click -7.5 4");
		GravitySwitch sw = Find<GravitySwitch>();
		// The first zone's gravity becomes +9.81 on y, and a marble dropped at rest is rising
		// faster than 1 after 0.2 s.
		Assert.Equal(new Vector2(0, 9.81f), sw.gb[0].gravity);
		Assert.True(sw.gravityUpArrows.activeSelf);
		Assert.False(sw.gravityDownArrows.activeSelf);
		Assert.Equal(sw.gravityUp, sw.switchSprite.sprite);
		Marble marble = Drop(0, 0);
		Run("wait 0.2");
		Assert.True(marble.GetComponent<Rigidbody2D>().velocity.y > 1);
	}

	[Fact]
	public void AMarbleOnTheTargetWinsAndTheProgressIsSaved()
	{
		string log = Play(null, "load Basic 0", "drag 5 -1.5 7 -1.5", "click -7 -3.5", "wait 3");
		// One band and one shot win within 3 s at rank 2; the save holds that Basic level and an
		// empty Gravity chapter.
		Assert.Equal("Great!", Text("Win"));
		Assert.Equal(2, Find<GameManager>().rank);
		Assert.Equal(3f, Find<ElasticBand>().audio.pitch, 2);
		Assert.Equal("{\"chapters\":{\"Basic\":{\"levels\":[{\"rank\":2,\"skipped\":false}]},\"Gravity\":{\"levels\":[]}}}", PlayerPrefs.GetString("SavedGame"));
		Assert.Contains("Steam stat: BASIC_LEVELS_COMPLETED = 1", log);
	}

	[Fact]
	public void NextLevelLoadsTheNextSceneOfTheChapter()
	{
		string log = Play(null, "load Basic 0", "press GameManager.NextLevel");
		// Basic 1 is the next scene, and analytics events are logged for Basic 0.
		Assert.Equal("Basic 1", Application.loadedLevelName);
		Assert.Equal(1, Find<Game>().currentLevel);
		Assert.Contains("GA event: Finish Level:Basic 0", log);
		Assert.Contains("GA event: Level Tries by Level:Level Tries Basic 0", log);
	}

	[Fact]
	public void OnlyTheScenesTipShowsAndItsActionHidesItAndRevealsTheNext()
	{
		Play("Basic 0", "wait 0.6");
		// Of the tips only Basic 0's shows; its child Fire Tip appears once a band is placed and
		// hides after the shot.
		Transform tips = Find<GameManager>().tutorials;
		UILabel tip = tips.Find("Basic 0").GetComponent<UILabel>(), fire = tips.Find("Basic 0/Fire Tip").GetComponent<UILabel>();
		Assert.False(tips.Find("Basic 5").gameObject.activeSelf);
		Assert.Equal(1f, tip.alpha);
		Assert.Equal(0f, fire.alpha);
		Run("drag 5 -1.5 7 -1.5", "wait 0.6");
		Assert.Equal(0f, tip.alpha);
		Assert.Equal(1f, fire.alpha);
		Run("click -7 -3.5", "wait 0.6");
		Assert.Equal(0f, fire.alpha);
	}

	[Fact]
	public void MuteEscapeMenuAndQuit()
	{
		Play(null, "load Basic 0", "press GameManager.Mute", "press GameManager.RestartLevel");
		// Muting survives a restart; escape opens the menu, and Execute returns false for
		// CloseGame.
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Find<GameManager>().muteToggle.value);
		Run("press GameManager.Mute", "key escape");
		Assert.Equal(1f, AudioListener.volume);
		Game game = Find<Game>();
		Assert.True(game.escapeMenu.activeSelf);
		Run("press Game.CloseEscapeMenu");
		Assert.False(game.escapeMenu.activeSelf);
		Assert.False(Player.Execute("press Game.CloseGame"));
	}

	[Fact]
	public void TheIntroTuneGivesWayToTheThemeWhichALevelKeeps()
	{
		Play(null, "wait 0.1");
		AudioSource music = Find<Game>().audio;
		Assert.Equal("Intro Music", music.clip.name);
		// The theme replaces the intro clip once a level loads, Fade(true) settles at 0.5 within 2
		// s, and Trixball switches clips.
		Run("wait 2", "load Basic 0", "wait 1");
		Assert.Equal("Theme Music", music.clip.name);
		Assert.True(music.isPlaying);
		Find<Game>().Fade(true);
		Run("wait 2");
		Assert.Equal(0.5f, music.volume, 2);
		Run("load Trixball 0", "wait 0.1");
		Assert.Equal("Trixball Music", music.clip.name);
	}

	[Fact]
	public void TenTrixballShotsEndOnTheEndScreen()
	{
		Play(null, "load Trixball 0");
		// After ten shots 2.5 s apart the end screen shows a new record equal to the stored
		// HighestTotalScore.
		for (int i = 0; i < 10; i++)
			Run("click -7 -3.5", "wait 2.5");
		TrixballManager tm = Find<TrixballManager>();
		Assert.Equal(10, tm.GetShots());
		Assert.True(tm.trixballEndScreen.activeSelf);
		Assert.Equal("NEW RECORD!", tm.yourScoreTitle.text);
		Assert.Equal(PlayerPrefs.GetInt("HighestTotalScore").ToString(), tm.endScreenTotalScore.text);
		Assert.True(PlayerPrefs.GetInt("HighestTotalScore") > 0);
	}

	[Fact]
	public void SocialButtonsOpenTheRemoteConfigsLinks()
	{
		using (new RemoteConfigServer()) {
			string log = Play(null, "press SocialMediaUIController.OnClick_Facebook", "press SocialMediaUIController.OnClick_Twitter",
				"press SocialMediaUIController.OnClick_Hippo");
			// The three URLs come in press order, two of them android links.
			Assert.Contains("Open URL: https://example.com/facebook/android\nOpen URL: https://example.com/twitter\nOpen URL: https://example.com/puzzle-pond/android", log);
		}
	}

	class Holder : MonoBehaviour
	{
		public Camera viewer;
		public GameObject tagged;
	}

	[Fact]
	public void UnJectFindsAFieldsObjectOrComponent()
	{
		Play("LevelSelect");
		// Root (Holder) over Child (tag Finish) over Grandchild (tag Respawn, holding the Camera).
		Holder holder = new GameObject("Root").AddComponent<Holder>();
		GameObject child = new GameObject("Child") { tag = "Finish" };
		child.transform.parent = holder.transform;
		GameObject grandchild = new GameObject("Grandchild") { tag = "Respawn" };
		grandchild.transform.parent = child.transform;
		Camera camera = grandchild.AddComponent<Camera>();
		FieldInfo cameraField = typeof(Holder).GetField("viewer"), objectField = typeof(Holder).GetField("tagged");
		Component below = child.transform;

		Assert.Same(camera, new InjectByType().FindDependency(holder, cameraField));
		Assert.Null(new InjectByType(false).FindDependency(holder, cameraField));
		Assert.Same(camera, new InjectByType { SearchParents = true }.FindDependency(grandchild.transform, cameraField));
		Assert.Same(child, new InjectByTag("Finish", false).FindDependency(holder, objectField));
		// With false the tag search finds the direct child but not the grandchild two levels down.
		Assert.Null(new InjectByTag("Respawn", false).FindDependency(holder, objectField));
		Assert.Same(camera, new InjectByTag("Respawn").FindDependency(holder, cameraField));
		// Starting from the child, the shared lookups find the grandchild, the camera and the
		// child itself; once the child is inactive, the lookup by name from Root finds nothing.
		Assert.Same(grandchild, new InjectSharedByName("Grandchild").FindDependency(below, objectField));
		Assert.Same(camera, new InjectSharedByType().FindDependency(below, cameraField));
		Assert.Same(child, new InjectSharedByTag("Finish").FindDependency(below, objectField));
		child.SetActive(false);
		Assert.Null(new InjectSharedByName("Grandchild").FindDependency(holder, objectField));
	}

	[Fact]
	public void TheViewportCameraFitsTheScreenAreaBetweenTwoCorners()
	{
		Play("Basic 0");
		Camera main = Camera.main;
		UIViewport viewport = new GameObject("Viewport").AddComponent<Camera>().gameObject.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("Top Left").transform;
		viewport.topLeft.position = main.ScreenToWorldPoint(new Vector3(320, 540, 5));
		viewport.bottomRight = new GameObject("Bottom Right").transform;
		viewport.bottomRight.position = main.ScreenToWorldPoint(new Vector3(960, 180, 5));
		viewport.fullSize = 4;
		Run("wait 0.04");
		// The corners at screen points (320, 540) and (960, 180) give, on a 1280 by 720 screen, x
		// and y from 0.25 to 0.75, hence this rect, and the size fullSize 4 times the height 0.5,
		// which is 2.
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f).ToString(), viewport.camera.rect.ToString());
		Assert.Equal(2f, viewport.camera.orthographicSize, 3);
	}
}
