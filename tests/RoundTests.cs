// The round's end: at the finish the results screen counts the level's items and gold into the
// player's, awards a medal by time, pays the bonuses, keeps the best time, unlocks what comes next,
// saves and goes back to the main menu's level or theme select.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests : CartRunTest
{
	/// <summary>Drives the started round in top gear to the finish; returns the round's time.</summary>
	static float DriveToFinish()
	{
		Tap("15");
		Assert.True(WaitFor(() => !Game.roundOn, 12));
		Assert.NotNull(GameObject.Find("RoundFinisher(Clone)"));
		Assert.False(Controller.inputEnabled);
		return GameMain.mainTimer;
	}

	/// <summary>Runs until the main menu is loaded, keeping the last texts the results showed.</summary>
	static Dictionary<string, string> WatchResults(float seconds)
	{
		Dictionary<string, string> shown = new Dictionary<string, string>();
		Assert.True(WaitFor(() =>
		{
			foreach (string name in new[] { "LevelText", "TimeText", "BonusTimeText", "Inventory0" })
				if (Host.TextOf(name) != null)
					shown[name] = Host.TextOf(name);
			return Application.loadedLevelName == "MainMenu";
		}, seconds));
		// The menu's player reads the saved stats a frame after it starts.
		Host.Wait(0.1f);
		return shown;
	}

	// The round's end as it comes: a clean run in top gear is a gold medal with its bonuses and a new record, all
	// saved, and the level select opens again.
	[Fact]
	public void RoundEndPaysTheMedalKeepsTheRecordAndSaves()
	{
		StartRound();
		float time = DriveToFinish();
		float shownTime = Mathf.Round(time * 100) / 100;
		int gold = Player.currentPlayer.gold, levelGold = Player.currentLevel.gold;
		Assert.True(levelGold > 12);
		// Items the level gave, as a pick-up would.
		Player.currentLevel.inventory.booster = 2;
		Host.Wait(0.1f);
		Assert.Equal("MINES 1 CLEARED", Host.TextOf("LevelText"));
		Assert.Equal("Time : " + Game.SecondsToDisplayTime(shownTime), Host.TextOf("TimeText"));
		Assert.True(WaitFor(() => Player.currentLevel.gold == 0, 10));
		Assert.Equal(gold + levelGold, Player.currentPlayer.gold);
		Assert.Equal(0, Player.currentLevel.inventory.booster);
		Assert.Equal(5, Player.currentPlayer.inventory.booster);
		Assert.Equal("Booster: 5", Host.TextOf("Inventory4"));

		Dictionary<string, string> shown = WatchResults(20);
		int timeBonus = (int)((12 - shownTime) * 50);
		Assert.Equal("Time : " + Game.SecondsToDisplayTime(shownTime) + "\nGOLD AWARDED !\nbonus gold: 1000\ntime bonus: " + timeBonus
			+ "\n Perfect Lap Bonus: 500\nTotal: 0", shown["TimeText"]);
		Assert.Equal("New Record !", shown["BonusTimeText"]);
		Assert.Equal("Gold: " + (gold + levelGold + 1000 + timeBonus + 500), shown["Inventory0"]);

		Host.Wait(2);
		Assert.NotNull(GameObject.Find("LevelSelect0(Clone)"));
		Assert.Equal(gold + levelGold + 1000 + timeBonus + 500, Player.currentPlayer.gold);
		Assert.Equal(shownTime, Settings.ReadFloat("minesLevelTime1Player1"));
		Assert.Equal("Player", Settings.ReadString("minesLevelName1Player1"));

		// The next start reads it all back from the saved file.
		Start("MainMenu");
		Host.Wait(0.1f);
		Assert.Equal(gold + levelGold + 1000 + timeBonus + 500, Player.currentPlayer.gold);
		Assert.Equal(5, Player.currentPlayer.inventory.booster);
		Assert.Equal(shownTime, Player.minesPlayerLevelTimes[1].levelTime);
	}

	/// <summary>The level's gold at the finish.</summary>
	int collected;

	/// <summary>
	/// Drives to the finish and gives the round the time asked for (the results read it next frame),
	/// then taps Skip on the results; they end in the main menu within 13 s (20 without Skip).
	/// </summary>
	Dictionary<string, string> FinishIn(float time)
	{
		DriveToFinish();
		collected = Player.currentLevel.gold;
		GameMain.mainTimer = time;
		Host.Wait(0.8f);
		Assert.Equal("Time : " + Game.SecondsToDisplayTime(time), Host.TextOf("TimeText"));
		Tap("Skip");
		return WatchResults(12.3f);
	}

	// Medal by time, fastest first, each threshold included, from the normal table (level 1: 12, 18,
	// 30 s) or the pro table (2 s less); the time bonus is paid per second under the medal's time
	// (50, 25, 10), truncated; the perfect round bonus is 500 or 1000 on pro; no medal, no bonus.
	[Theory]
	[InlineData(12f, 0, "GOLD", 1000, 0)]
	[InlineData(12.01f, 0, "SILVER", 500, 149)]
	[InlineData(30f, 0, "BRONZE", 250, 0)]
	[InlineData(30.01f, 0, null, 0, 0)]
	[InlineData(10f, 1, "GOLD", 1000, 0)]
	[InlineData(11f, 1, "SILVER", 500, 125)]
	[InlineData(28.5f, 1, null, 0, 0)]
	public void MedalAndTimeBonusFollowTheAwardTable(float time, int physicsLevel, string medal, int bonus, int timeBonus)
	{
		StartRound();
		Options.physicsLevel = physicsLevel;
		int gold = Player.currentPlayer.gold;
		Dictionary<string, string> shown = FinishIn(time);
		int perfect = medal == null ? 0 : 500 * (physicsLevel + 1);
		string result = medal == null ? "Time : " + Game.SecondsToDisplayTime(time)
			: "Time : " + Game.SecondsToDisplayTime(time) + "\n" + medal + " AWARDED !\nbonus gold: " + bonus + "\ntime bonus: " + timeBonus
			+ "\n Perfect Lap Bonus: " + perfect + "\nTotal: 0";
		Assert.Equal(result, shown["TimeText"]);
		Assert.Equal(gold + collected + bonus + timeBonus + perfect, Player.currentPlayer.gold);
	}

	// A round with a death (Retry) earns its medal and time bonus, but neither shows nor pays the
	// perfect round bonus.
	[Fact]
	public void ARoundWithADeathIsNotPaidThePerfectRoundBonus()
	{
		StartRound();
		Tap("CallQuickMenu");
		Host.Wait(1);
		Tap("Retry");
		Assert.False(GameMain.perfectRound);
		Host.Wait(2.5f);
		int gold = Player.currentPlayer.gold;
		Dictionary<string, string> shown = FinishIn(11.5f);
		Assert.Equal("Time: " + Game.SecondsToDisplayTime(11.5f) + "\nGOLD AWARDED !\nbonus gold: 1000\ntime bonus: 25 \nTotal: 0", shown["TimeText"]);
		Assert.Equal(gold + collected + 1025, Player.currentPlayer.gold);
	}

	// The level's gold goes over in chunks of 1000, then 100, then 10 while more than the chunk is
	// left, then the rest (with the last chunk, so the counts seen skip it); the player's count rises
	// by each chunk before the level's falls.
	[Theory]
	[InlineData(2345, "2345 1345 345 245 145 45 35 25 15 0")]
	[InlineData(1000, "1000 900 800 700 600 500 400 300 200 100 90 80 70 60 50 40 30 20 0")]
	[InlineData(10, "10 0")]
	public void LevelGoldIsPaidInChunks(int amount, string counts)
	{
		StartRound();
		DriveToFinish();
		int gold = Player.currentPlayer.gold;
		Player.currentLevel.gold = amount;
		List<int> seen = new List<int> { amount };
		Assert.True(WaitFor(() =>
		{
			int left = Player.currentLevel.gold;
			if (left != seen[seen.Count - 1])
				seen.Add(left);
			Assert.True(Player.currentPlayer.gold - gold >= amount - left);
			return left == 0;
		}, 12));
		Assert.Equal(counts, string.Join(" ", seen));
		Assert.Equal(gold + amount, Player.currentPlayer.gold);
	}

	// A time equal to the best is a new record when it earns a medal, and not without one; the
	// record's holder and time are kept and saved either way.
	[Theory]
	[InlineData(12f, 12f, "New Record !")]
	[InlineData(12f, 11.99f, "fastest so far: 00:11.99by Old")]
	[InlineData(40f, 40f, "Fastest Time: 00:40.00by Old")]
	[InlineData(39.99f, 40f, "New Record !")]
	public void TheRecordTieRule(float time, float best, string line)
	{
		StartRound();
		Player.minesPlayerLevelTimes[1].levelTime = best;
		Player.minesPlayerLevelTimes[1].levelName = "Old";
		Assert.Equal(line, FinishIn(time)["BonusTimeText"]);
		bool record = line == "New Record !";
		Assert.Equal(record ? time : best, Settings.ReadFloat("minesLevelTime1Player1"));
		Assert.Equal(record ? "Player" : "Old", Settings.ReadString("minesLevelName1Player1"));
	}

	// Clearing the player's highest level makes the next one unlockable (bought in the level
	// select); clearing a theme's last level opens the next theme, unless it is open already; all
	// saved, and the menu opens at the level select, or the theme select after a new theme.
	[Theory]
	[InlineData("M1", "locked", 0, 0, "LevelSelect0(Clone)")]
	[InlineData("M2", "unlockable", 0, 0, "LevelSelect0(Clone)")]
	[InlineData("M5", "locked", 0, 1, "ThemeSelect(Clone)")]
	[InlineData("M5", "locked", 1, 1, "LevelSelect0(Clone)")]
	public void ClearingALevelUnlocksWhatComesNext(string scene, string levelState, int startTheme, int theme, string select)
	{
		StartRound(scene);
		Player.currentPlayer.theme = startTheme;
		bool congratulated = false;
		DriveToFinish();
		Host.Wait(0.8f);
		Tap("Skip");
		Assert.True(WaitFor(() =>
		{
			congratulated |= Host.TextOf("TimeText") == "Contratulations!\nYou have unlocked Industrial Area";
			return Application.loadedLevelName == "MainMenu";
		}, 18));
		Assert.Equal(theme > startTheme, congratulated);
		Host.Wait(2);
		Assert.NotNull(GameObject.Find(select));

		Start("MainMenu");
		Host.Wait(0.1f);
		Assert.Equal(levelState, Player.currentPlayer.levelstate);
		Assert.Equal(theme, Player.currentPlayer.theme);
		Assert.Equal(theme > startTheme ? 0 : 2, Player.currentPlayer.level);
	}
}
