// The saved game: the encrypted settings file keeps each profile's stats, settings and level
// times and the current profile from one start to the next; a missing file is created, one that
// does not decode is not used.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SavedGameTests : GameTest, IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	public SavedGameTests()
	{
		Console.SetOut(output);
	}

	void IDisposable.Dispose()
	{
		Console.SetOut(console);
		Dispose();
	}

	string SettingsFile
	{
		get { return Path.Combine(folder, "settings.cbs"); }
	}

	void StartMenu()
	{
		output.GetStringBuilder().Clear();
		Start();
		Host.Wait(1);
	}

	static void Go(string button)
	{
		Assert.Equal("", Host.Tap(button));
		Host.Wait(1.2f);
	}

	// A setting and the profile chosen are there on the next start; each profile keeps its own.
	[Fact]
	public void SettingsAndProfileComeBackOnTheNextStart()
	{
		StartMenu();
		Go("Settings1");
		Assert.Equal("", Host.Hold("SoundFx/Gui_sliderTouchArea", 0.1f, 0.3f));
		Go("MainMenu");
		Go("Profiles");
		Go("ProfileButton2");
		Host.Wait(1.5f);
		Go("MainMenu");

		StartMenu();
		Assert.Equal("Player2", GameMain.currentProfile);
		Assert.True(Host.Find("ActiveProfile2").renderer.enabled);
		Assert.False(Host.Find("ActiveProfile1").renderer.enabled);
		Assert.Equal(1, Player.currentPlayer.playerSystemSettings.soundfxVolume);
		Go("Profiles");
		Go("ProfileButton1");
		Host.Wait(1);
		Assert.Equal(0.3f, Player.currentPlayer.playerSystemSettings.soundfxVolume);
	}

	// Every field of a profile and its level times go through the encrypted file under that
	// profile's keys and come back as they were; the other profiles keep theirs.
	[Fact]
	public void ProfileKeysAndRecordsRoundTripThroughTheEncryptedFile()
	{
		StartMenu();
		GameMain.currentProfile = "Player3";
		playerStats p = Player.currentPlayer;
		object[] parts = { p, p.inventory, p.playerSystemSettings };
		int n = 0;
		foreach (object part in parts)
			foreach (FieldInfo f in Fields(part))
			{
				n++;
				if (f.FieldType == typeof(int)) f.SetValue(part, 20 + n);
				else if (f.FieldType == typeof(float)) f.SetValue(part, 0.1f + 0.2f * n);
				else if (f.FieldType == typeof(string)) f.SetValue(part, "Value " + n);
				else if (f.FieldType == typeof(bool)) f.SetValue(part, false);
			}
		p.playerSystemSettings.screenRatio = 3;
		levelTimes[][] tables = { Player.minesPlayerLevelTimes, Player.indusPlayerLevelTimes, Player.templePlayerLevelTimes, Player.bonusPlayerLevelTimes };
		for (int t = 0; t < 4; t++)
		{
			p.playerSystemSettings.lastPlayedTheme = t;
			GameMain.thisLevel = t + 1;
			tables[t][t + 1].levelTime = 30.25f + t;
			Player.SaveRecords();
		}
		Player.WritePlayerStats();
		object[] saved = parts.SelectMany(part => Fields(part).Select(f => f.GetValue(part))).ToArray();
		Assert.DoesNotContain("gold", File.ReadAllText(SettingsFile));

		StartMenu();
		Assert.Equal("Player3", GameMain.currentProfile);
		p = Player.currentPlayer;
		parts = new object[] { p, p.inventory, p.playerSystemSettings };
		Assert.Equal(saved, parts.SelectMany(part => Fields(part).Select(f => f.GetValue(part))).ToArray());
		tables = new[] { Player.minesPlayerLevelTimes, Player.indusPlayerLevelTimes, Player.templePlayerLevelTimes, Player.bonusPlayerLevelTimes };
		for (int t = 0; t < 4; t++)
		{
			Assert.Equal(30.25f + t, tables[t][t + 1].levelTime);
			Assert.Equal(999999, tables[t][t + 2].levelTime);
		}

		GameMain.currentProfile = "Player1";
		Player.ReadPlayerStats();
		Assert.Equal(new[] { 500, 10, 0 }, new[] { Player.currentPlayer.gold, Player.currentPlayer.lifes, Player.currentPlayer.playerSystemSettings.screenRatio });
		Assert.Equal("Player", Player.currentPlayer.name);
	}

	// The player's fields that the file keeps (the device stamp aside).
	static FieldInfo[] Fields(object part)
	{
		return part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
			.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string))
			.Where(f => f.Name != "playerCode").ToArray();
	}

	// A missing file is created with the starting player; a file that does not decode is not
	// used: the starting player is written in its place, and that file reads back.
	[Theory]
	[InlineData(false, "Could not find data file")]
	[InlineData(true, "Corrupt file or password")]
	public void AMissingOrUndecodableFileGivesTheStartingPlayer(bool undecodable, string message)
	{
		if (undecodable)
		{
			byte[] bytes = new byte[400];
			new System.Random(7).NextBytes(bytes);
			File.WriteAllBytes(SettingsFile, bytes);
		}
		StartMenu();
		Assert.Contains(message, output.ToString());
		Assert.Equal(500, Player.currentPlayer.gold);
		Assert.Equal(1, Player.currentPlayer.playerSystemSettings.soundfxVolume);
		Assert.True(File.Exists(SettingsFile));

		Player.currentPlayer.gold = 321;
		Player.WritePlayerStats();
		StartMenu();
		Assert.DoesNotContain("Corrupt", output.ToString());
		Assert.DoesNotContain("Could not find", output.ToString());
		Assert.Equal(321, Player.currentPlayer.gold);
	}

	// A file stamped by another device has its level times wiped, once; then the profile is read.
	[Fact]
	public void AnotherDevicesFileHasItsRecordsWipedOnce()
	{
		StartMenu();
		Player.currentPlayer.gold = 321;
		Player.WritePlayerStats();
		Settings.WriteString("playerCode", "another device");
		Settings.Save();
		StartMenu();
		Host.Wait(2);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "Records Deleted"));
		Assert.Equal(321, Player.currentPlayer.gold);
		Assert.Equal(99999, Player.minesPlayerLevelTimes[1].levelTime);
	}
}
