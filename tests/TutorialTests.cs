// The tutorials. Each step the cart reaches slows time to a stand, shows its message, pointer
// and lever, demos a power-up or switches track; the run has no air control; a crash or escape
// gives the player's back; it and the finish go back to the main menu.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	// Runs frames until the main menu is loaded (at most the given seconds).
	static void UntilMainMenu(float seconds, System.Action eachFrame = null)
	{
		for (float t = 0; t < seconds && Application.loadedLevelName != "MainMenu"; t += Host.FrameTime)
		{
			Engine.Frame(Host.FrameTime);
			if (eachFrame != null && Application.loadedLevelName != "MainMenu")
				eachFrame();
		}
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialPlaysItsStepsAndEndsInTheMainMenu()
	{
		Start();
		Host.Tap("Tutorial");
		Host.Wait(2);
		Assert.Equal("", Host.Tap("TutorialButton1"));
		Assert.Equal("Tutorial1", Application.loadedLevelName);
		List<string> messages = new List<string>();
		float slowest = 1, leverAtStep1 = 0, airControl = -1, cartX = 0;
		bool paused = false, pointer = false, grown = false, demo = false, boosted = false;
		UntilMainMenu(30, () =>
		{
			string message = Host.TextOf("TutorialMessage");
			if (message != "" && !messages.Contains(message))
				messages.Add(message);
			slowest = Mathf.Min(slowest, Time.timeScale);
			paused |= GameMain.gamePaused && messages.Count > 0;
			grown |= Host.Find("TutorialMessage").transform.localScale.x == 1;
			pointer |= Host.Find("TutorialPointer").renderer.enabled && Host.Find("TutorialPointer").transform.localPosition.z == -0.6f;
			if (messages.Count == 1)
				leverAtStep1 = Host.Find("Pointer").transform.localPosition.y;
			if (airControl < 0 && Time.time > 1)
				airControl = Player.currentPlayer.playerSystemSettings.airControl;
			cartX = Host.Find("MineCart").transform.position.x;
			demo |= GameObject.Find("CentreMenu(Clone)") != null;
			boosted |= ((GameMain)GameObject.Find("SYSTEM").GetComponent(typeof(GameMain))).booster && Player.currentPlayer.inventory.booster == 2;
		});
		Assert.Equal(new[] { "Set the gear lever to go faster", "Hop over to the left track", "The booster speeds you up" }, messages);
		Assert.True(slowest < 0.2f && paused && grown && pointer, "time slowed to a stand, message and pointer shown");
		Assert.Equal(0.4919f, leverAtStep1);
		Assert.Equal(0, airControl);
		Assert.True(cartX < -1, "the cart hopped to the left track");
		Assert.True(demo && boosted, "the booster demo");

		// The main menu opens at the tutorials.
		Host.Wait(1.5f);
		Assert.Equal("", Host.Tap("TutorialButton2"));
		Assert.Equal("Tutorial2", Application.loadedLevelName);
	}

	// The player's own air control (4 here) is kept aside for the run and given back by a crash,
	// escape or the finish, before the main menu comes back with time running normally.
	[Theory]
	[InlineData("escape", "End of this tutorial.")]
	[InlineData("crash", "OoPs!!, Sorry about that")]
	[InlineData("finish", null)]
	public void CrashEscapeAndFinishGiveBackTheAirControl(string how, string message)
	{
		Start();
		Host.Wait(0.1f);
		Player.currentPlayer.playerSystemSettings.airControl = 4;
		Player.WritePlayerStats();
		Start("Tutorial2");
		Host.Wait(5);
		Assert.Equal(0, Player.currentPlayer.playerSystemSettings.airControl);
		if (how == "escape")
			Host.Key("escape");
		else
		{
			// The finish is reached while a step slows time; the rock is hit ahead of the cart.
			bool finish = how == "finish";
			for (int i = 0; i < 600 && finish && Time.timeScale == 1; i++)
				Engine.Frame(Host.FrameTime);
			GameObject rock = new GameObject("Rock");
			rock.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
			rock.collider.isTrigger = finish;
			if (finish)
				rock.tag = "Finish";
			rock.transform.position = Host.Find("MineCart").transform.position + new Vector3(0, 0, finish ? 0 : 2);
			for (int i = 0; i < 50 && !GameMain.playerDead; i++)
				Engine.Frame(Host.FrameTime);
			Host.Wait(0.1f);
		}
		if (message != null)
		{
			Assert.Equal(message, Host.TextOf("TutorialMessage"));
			Assert.Equal(4, Player.currentPlayer.playerSystemSettings.airControl);
		}
		UntilMainMenu(3);
		Host.Wait(0.1f);
		Assert.Equal(4, Player.currentPlayer.playerSystemSettings.airControl);
		Assert.True(Time.timeScale == 1 && Time.fixedDeltaTime == 0.02f);
	}
}
