/*
 * Checks the config rules through the parser and through a played session. A remote element whose
 * advName equals the local applicationName is dropped, and a link comes from the android entry,
 * else the default. A local config still named AppNameHere logs an error. The second test presses
 * a social button without starting RemoteConfigServer and expects the fetch error to be logged
 * while PlayGame still reaches LevelSelect.
 */
using System.Linq;
using HHConfig;
using UnityEngine;
using Xunit;

/// <summary>The rules of the local and remote configs behind the social links.</summary>
public class ConfigRuleTests : PlayerTest
{
	[Fact]
	public void TheParserSkipsThisAppAndTakesThePlatformLinkThenTheDefault()
	{
		LocalConfig local = ConfigParser.ParseLocalConfig(Resources.Load<TextAsset>("LocalConfig"));
		string remote = "<r><mediaElement id='a'><advName>" + local.applicationName + "</advName><imageUrl>self</imageUrl></mediaElement>"
			+ "<mediaElement id='a'><advName>Other</advName><imageUrl>i</imageUrl><link platform='default'>d</link><link platform='android'>p</link></mediaElement>"
			+ "<mediaElement id='b'><advName>B</advName><imageUrl>i</imageUrl><link platform='default'>d</link></mediaElement>"
			+ "<mediaElement id='c'><advName>C</advName><imageUrl>i</imageUrl><link platform='ios'>x</link></mediaElement></r>";
		RemoteConfig config = ConfigParser.ParseRemoteConfig(local, new TextAsset(remote));
		Assert.Equal(new[] { "a", "b", "c" }, config.mediaElements.Select(m => m.id));
		Assert.Equal("p", config.GetMediaElement("a").link);
		Assert.Equal("d", config.GetMediaElement("b").link);
		// Element c has only an ios link and no default, so its link is null.
		Assert.Null(config.GetMediaElement("c").link);

		Assert.Equal("u", ConfigParser.ParseLocalConfig(new TextAsset("<c><applicationName>AppNameHere</applicationName><remoteConfigUrl>u</remoteConfigUrl></c>")).remoteConfigUrl);
		Assert.Contains("Error: Please define an app name.", Output);
	}

	[Fact]
	public void AFailedFetchIsLoggedAndTheGameGoesOn()
	{
		string log = Play(null, "press SocialMediaUIController.OnClick_Facebook", "press IntroLevel.PlayGame", "wait 0.5");
		Assert.Contains("Error: Unable to load remote config: ", log);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}
}
