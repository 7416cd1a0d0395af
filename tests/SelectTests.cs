// The theme select and the level select: lock states, medals, scrolling, loading a
// level, and buying the next level with gold, played through the main menu as a player does.
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectTests : GameTest
{
	static playerStats Stats => Player.currentPlayer;

	// The main menu, once the new player is stored and read back.
	void StartMenu()
	{
		Start();
		Host.Wait(1);
	}

	// PlayGame, then the theme shown first (the last played), then its level select.
	static void OpenLevels(string theme)
	{
		Assert.Equal("", Host.Tap("PlayGame"));
		Host.Wait(3);
		Assert.Equal("", Host.Tap(theme));
		Host.Wait(3.5f);
	}

	// The five level items' state texts, "|" between them.
	static string States()
	{
		return string.Join("|", Enumerable.Range(1, 5).Select(l => Host.TextOf("Levels/" + l + "/StateText")));
	}

	static bool Tappable(string name)
	{
		return Host.Find(name).collider.enabled;
	}

	static Vector3 CamAt => GameObject.Find("Main Camera").transform.localPosition;

	[Fact]
	public void ThemeSelectShowsLocksScrollsAndOpensAnUnlockedTheme()
	{
		StartMenu();
		Assert.Equal("", Host.Tap("PlayGame"));
		Host.Wait(3);
		Assert.Equal("Unlocked|Locked|Locked|Locked", string.Join("|", new[] { "T1", "T2", "T3", "T4" }.Select(t => Host.TextOf(t + "/StateText"))));
		Assert.Equal("Locked", Host.Find("T2").renderer.material.name);
		Assert.False(Tappable("T2"));
		Assert.True(Host.Find("Background0").renderer.enabled);

		Assert.Equal("", Host.Tap("NextThemeButton"));
		Host.Wait(2.5f);
		Assert.Equal(2, Host.Find("Themes").transform.localPosition.z, 3);
		Assert.False(Host.Find("Background0").renderer.enabled);
		Assert.True(Host.Find("Background1").renderer.enabled);
		// The locked theme in front takes no tap.
		Assert.StartsWith("touch on T2", Host.Tap("T2"));
		Host.Wait(2);
		Assert.Null(Host.Find("LevelSelect1(Clone)"));

		Assert.Equal("", Host.Tap("LastThemeButton"));
		Host.Wait(2.5f);
		Assert.Equal(0, Host.Find("Themes").transform.localPosition.z, 3);
		Assert.True(Host.Find("Background0").renderer.enabled);
		Assert.Equal("", Host.Tap("T1"));
		Host.Wait(3.5f);
		Assert.NotNull(Host.Find("LevelSelect0(Clone)"));
		Assert.Null(Host.Find("ThemeSelect(Clone)"));
		Assert.Equal(new Vector3(0, 0, -4), CamAt);
	}

	[Fact]
	public void LevelSelectShowsStatesScrollsAndLoadsAnUnlockedLevel()
	{
		StartMenu();
		OpenLevels("T1");
		Assert.Equal("Unlocked|Unlocked|Locked|Locked|Locked", States());
		Assert.Equal("Level 2", Host.TextOf("2/LevelText"));
		Assert.False(Tappable("3"));
		Assert.DoesNotContain(Enumerable.Range(0, 3), a => Host.Find("2/Award" + a).renderer.enabled);

		float back = Host.Find("LevelBackground").transform.localPosition.z;
		Assert.Equal("", Host.Tap("NextLevelButton"));
		Host.Wait(1);
		Assert.Equal(0.3f, Host.Find("Levels").transform.localPosition.z, 3);
		Assert.True(Host.Find("LevelBackground").transform.localPosition.z > back + 0.2f);
		Assert.Equal("", Host.Tap("LastLevelButton"));
		Host.Wait(1);
		Assert.Equal(0, Host.Find("Levels").transform.localPosition.z, 3);

		Assert.StartsWith("touch on 3", Host.Tap("3"));
		Assert.Equal("", Host.Tap("2"));
		Host.Wait(1.5f);
		Assert.Equal("Loading...", Host.TextOf("LoadingScreen(Clone)/LoadingText"));
		Assert.Equal(new Vector3(0, 1, -4), CamAt);
		Vector3 seen = Camera.main.WorldToScreenPoint(Host.Find("LoadingScreen(Clone)").transform.position);
		Assert.True(seen.z > 0 && seen.y > 0 && seen.y < Screen.height, "the loading screen is in view");
		Host.Wait(2);
		Assert.Equal("M2", Application.loadedLevelName);
		Assert.Equal(2, GameMain.thisLevel);
		Assert.Equal(0, ((LevelSettings)GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings))).thisTheme);
	}

	// An unlocked later theme opens its own level select, whose levels load that theme's scenes.
	[Theory]
	[InlineData(1, "I")]
	[InlineData(2, "T")]
	[InlineData(3, "B")]
	public void AnUnlockedThemeOpensItsLevels(int theme, string letter)
	{
		StartMenu();
		Stats.theme = theme;
		Stats.level = 3;
		Stats.playerSystemSettings.lastPlayedTheme = theme;
		OpenLevels("T" + (theme + 1));
		Assert.NotNull(Host.Find("LevelSelect" + theme + "(Clone)"));
		Assert.Equal("", Host.Tap("3"));
		Host.Wait(3.5f);
		Assert.Equal(letter + "3", Application.loadedLevelName);
		Assert.Equal(3, GameMain.thisLevel);
		Assert.Equal(theme, ((LevelSettings)GameObject.Find("SCENE/00LevelSettings").GetComponent(typeof(LevelSettings))).thisTheme);
	}

	// The real path: the player's highest level cleared makes the next one unlockable; back in the
	// level select it shows "Unlock this" and the level's medals, and gold buys it.
	[Fact]
	public void ClearingTheHighestLevelLetsTheNextBeBoughtWithGold()
	{
		StartMenu();
		OpenLevels("T1");
		Assert.Equal("", Host.Tap("2"));
		Host.Wait(3.5f);
		Assert.Equal("M2", Application.loadedLevelName);
		Assert.Equal("", Host.Tap("StartRound"));
		Host.Wait(3);
		Assert.Equal("", Host.Tap("15"));
		for (int i = 0; i < 60 && Application.loadedLevelName != "MainMenu"; i++)
			Host.Wait(0.5f);
		Host.Wait(3);
		Assert.Equal("Unlocked|Unlocked|Unlock this|Locked|Locked", States());
		Assert.True(Tappable("3"));
		// The drive is under the gold time: all three medals.
		Assert.All(Enumerable.Range(0, 3), a => Assert.True(Host.Find("2/Award" + a).renderer.enabled));

		int gold = Stats.gold;
		Assert.Equal("", Host.Tap("3"));
		Host.Wait(0.1f);
		Assert.Equal("Unlock level 3 ?\ncost 300 gold", Host.TextOf("UnlockText"));
		Assert.Equal("", Host.Tap("unlocklevel"));
		Host.Wait(0.1f);
		Assert.Equal("Unlocked Level 3", Host.TextOf("UnlockText"));
		Assert.Equal((gold - 300, 3, "locked"), (Stats.gold, Stats.level, Stats.levelstate));
		Assert.Equal(3, Settings.ReadNumber("levelPlayer1"));
		Assert.Equal("", Host.Tap("unlockOKbutton"));
		Host.Wait(0.1f);
		Assert.Null(Host.Find("Unlocker(Clone)"));
		Assert.Equal("Unlocked|Unlocked|Unlocked|Locked|Locked", States());
	}

	// Too little gold: the dialog says how much there is, nothing changes, OK closes it; cancel
	// closes it too.
	[Fact]
	public void BuyingALevelIsRefusedWhenGoldIsShort()
	{
		StartMenu();
		Stats.levelstate = "unlockable";
		Stats.gold = 299;
		OpenLevels("T1");
		Assert.Equal("", Host.Tap("3"));
		Host.Wait(0.1f);
		Assert.Equal("", Host.Tap("cancelunlock"));
		Host.Wait(0.1f);
		Assert.Null(Host.Find("Unlocker(Clone)"));

		Assert.Equal("", Host.Tap("3"));
		Host.Wait(0.1f);
		Assert.Equal("", Host.Tap("unlocklevel"));
		Host.Wait(0.1f);
		Assert.Equal("Sorry!\nYou only have\n299 gold", Host.TextOf("UnlockText"));
		Assert.Equal((299, 2, "unlockable"), (Stats.gold, Stats.level, Stats.levelstate));
		Assert.Null(Host.Find("cancelunlock"));
		Assert.Equal("", Host.Tap("unlockOKbutton"));
		Host.Wait(0.1f);
		Assert.Null(Host.Find("Unlocker(Clone)"));
		Assert.Equal("Unlocked|Unlocked|Unlock this|Locked|Locked", States());
	}

	// LevelItem's checks in order: the player's level unlocks up to it, "unlockable" offers the
	// next, and a later theme than this one unlocks every level, whatever came before.
	[Theory]
	[InlineData(0, 2, "unlockable", "T1", "Unlocked|Unlocked|Unlock this|Locked|Locked")]
	[InlineData(1, 1, "unlockable", "T1", "Unlocked|Unlocked|Unlocked|Unlocked|Unlocked")]
	[InlineData(1, 0, "locked", "T2", "Locked|Locked|Locked|Locked|Locked")]
	public void LevelStatesFollowTheirOrder(int theme, int level, string levelstate, string select, string states)
	{
		StartMenu();
		Stats.theme = theme;
		Stats.level = level;
		Stats.levelstate = levelstate;
		Stats.playerSystemSettings.lastPlayedTheme = select[1] - '1';
		OpenLevels(select);
		Assert.Equal(states, States());
		string[] each = states.Split('|');
		for (int l = 1; l <= 5; l++)
		{
			Assert.Equal(each[l - 1] != "Locked", Tappable("Levels/" + l));
			Assert.Equal(each[l - 1] == "Locked" ? "Locked" : each[l - 1] == "Unlocked" ? "Unlocked" : "Unlockable",
				Host.Find("Levels/" + l).renderer.material.name);
		}
	}

	// A level costs 100 gold per level number.
	[Theory]
	[InlineData(0, 4, 5, 500)]
	public void LevelPricesGrowWithTheLevel(int theme, int level, int next, int price)
	{
		StartMenu();
		Stats.theme = theme;
		Stats.level = level;
		Stats.levelstate = "unlockable";
		Stats.gold = 1000;
		Stats.playerSystemSettings.lastPlayedTheme = theme;
		OpenLevels("T" + (theme + 1));
		Assert.Equal("", Host.Tap(next.ToString()));
		Host.Wait(0.1f);
		Assert.Equal("Unlock level " + next + " ?\ncost " + price + " gold", Host.TextOf("UnlockText"));
		Assert.Equal("", Host.Tap("unlocklevel"));
		Host.Wait(0.1f);
		Assert.Equal((1000 - price, next), (Stats.gold, Stats.level));
	}

	// Medals (bronze, silver, gold: "1" lit) by the best time against the level's award times, the
	// normal table at physics level 0 and the pro table (2 s shorter) above it.
	[Theory]
	[InlineData(0, "111|110|100|000")]
	[InlineData(1, "110|100|000|000")]
	public void MedalsFollowTheTimeTables(int physics, string medals)
	{
		StartMenu();
		Stats.playerSystemSettings.physicsLevel = physics;
		// Level l: gold 10 + 2l s, silver 6 s more, bronze 18 s more.
		float[] times = { 11, 19, 33, 999999 };
		for (int l = 1; l <= 4; l++)
			Player.minesPlayerLevelTimes[l].levelTime = times[l - 1];
		OpenLevels("T1");
		string lit = string.Join("|", Enumerable.Range(1, 4).Select(l =>
			string.Concat(Enumerable.Range(0, 3).Select(a => Host.Find(l + "/Award" + a).renderer.enabled ? "1" : "0"))));
		Assert.Equal(medals, lit);
	}
}
