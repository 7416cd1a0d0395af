// The mine shop: browsing the shelf, buying with the amount slider, selling for half, the
// refusals, the inventory panel and the way out, played through the main menu as a player does.
using System;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static playerStats Stats => Player.currentPlayer;

	// The main menu, once the new player is stored and read back, then the shop (it takes taps
	// 1.1 s after the camera is there).
	void OpenShop()
	{
		Start();
		Host.Wait(1);
		Assert.Equal("", Host.Tap("MineShop"));
		Host.Wait(2.5f);
	}

	// Swipes the desk so that the product this many places along comes to the front (90 pixels
	// a place, at most three places a swipe so the finger stays on the desk).
	static void Browse(int places)
	{
		for (; places > 0; places -= 3)
			Assert.Equal("", Host.Drag("Desk", -90 * Math.Min(places, 3), 0, 0.5f));
		Host.Wait(0.3f);
	}

	// Opens the buy or sell prompt and sets the amount with a finger held on the slider at x.
	static void Ask(string button, float x)
	{
		Assert.Equal("", Host.Tap(button));
		Host.Wait(0.6f);
		Assert.Equal("", Host.Hold("AmountSlider/Gui_sliderTouchArea", 0.1f, x));
	}

	// Confirms the prompt and waits until the shop is back to browsing.
	static void Confirm(float wait = 2.2f)
	{
		Assert.Equal("", Host.Tap("ConfirmBuy"));
		Host.Wait(wait);
	}

	static int Count(playerStats p, string title)
	{
		switch (title)
		{
			case "PICKAXE": return p.inventory.pickaxe;
			case "DYNAMITE": return p.inventory.dynamite;
			case "GOLD MAGNET": return p.inventory.goldmagnet;
			case "BOOSTER": return p.inventory.booster;
			case "SAFETY HAT": return p.lifes;
			case "RADIO": return p.inventory.radio;
			case "TIME STRETCHER": return p.inventory.timeStretch;
			case "LEVEL HINT": return p.inventory.levelhint;
		}
		throw new ArgumentException(title);
	}

	static Vector3 CamAt => GameObject.Find("Main Camera").transform.localPosition;

	[Fact]
	public void ShopBrowsesBuysSellsShowsInventoryAndExits()
	{
		OpenShop();
		Assert.Equal("PICKAXE", Host.TextOf("ProductTitle"));
		Assert.Equal("Buy: 25 - Sell: 12\nInventory 10", Host.TextOf("ProductPrice"));
		Assert.Equal("Gold : 500", Host.TextOf("ShopGold"));

		Browse(3);
		Assert.Equal("BOOSTER", Host.TextOf("ProductTitle"));
		Assert.Equal("Buy: 150 - Sell: 75\nInventory 3", Host.TextOf("ProductPrice"));

		Ask("Button_buyItem", 0.2f);
		Assert.Equal("Buy 3 BOOSTER\nfor 450 gold?", Host.TextOf("ConfirmText"));
		Confirm(0.6f);
		Assert.Equal("You just bought\n3 BOOSTER\nfor: 450 gold", Host.TextOf("ProductText"));
		Assert.Equal("Gold : 50", Host.TextOf("ShopGold"));
		Assert.Equal((6, 50), (Stats.inventory.booster, Stats.gold));
		Host.Wait(0.6f);

		Ask("Button_sellItem", 0.1f);
		Assert.Equal("Sell 2 BOOSTER\nfor 150 gold?", Host.TextOf("ConfirmText"));
		Confirm();
		Assert.Equal((4, 200), (Stats.inventory.booster, Stats.gold));
		Assert.Equal("Buy: 150 - Sell: 75\nInventory 4", Host.TextOf("ProductPrice"));

		Assert.Equal("", Host.Tap("ShowInventory"));
		Host.Wait(1);
		Assert.Equal("X 200", Host.TextOf("ItemCount1"));
		Assert.Equal("X 4", Host.TextOf("ItemCount4"));
		Assert.Equal(-0.7f, CamAt.y, 3);
		Assert.Equal("", Host.Tap("CallInventory"));
		Host.Wait(1);
		Assert.Null(Host.Find("ShowInventory(Clone)"));
		Assert.Equal(0, CamAt.y, 3);

		Assert.Equal("", Host.Tap("ExitShop"));
		Host.Wait(2.5f);
		Assert.Equal(new Vector3(0, 0, 0), CamAt);
		Assert.False(((MineShop2)Host.Find("MineShop2").GetComponent(typeof(MineShop2))).enabled);
	}

	// Each title buys into and sells from its own count (SAFETY HAT: the lives) at the amount the
	// slider gives (1 to 10 across it); buying takes price x amount, selling pays half of that,
	// rounded down once on the total.
	[Theory]
	[InlineData(0, "PICKAXE", 25, 0f, 1)]
	[InlineData(1, "DYNAMITE", 40, 0.25f, 3)]
	[InlineData(2, "GOLD MAGNET", 100, 0.4f, 5)]
	[InlineData(3, "BOOSTER", 150, 0.6f, 6)]
	[InlineData(4, "SAFETY HAT", 200, 0.7f, 7)]
	[InlineData(5, "RADIO", 100, 0.85f, 9)]
	[InlineData(6, "TIME STRETCHER", 150, 1f, 10)]
	[InlineData(7, "LEVEL HINT", 50, 0.3f, 4)]
	public void BuyAndSellChangeTheTitlesCountAndGold(int place, string title, int price, float slider, int amount)
	{
		OpenShop();
		Stats.gold = 5000;
		Stats.inventory.pickaxe = 3;
		int count = Count(Stats, title);
		Browse(place);
		Assert.Equal(title, Host.TextOf("ProductTitle"));

		Ask("Button_buyItem", slider);
		Assert.Equal("Buy " + amount + " " + title + "\nfor " + price * amount + " gold?", Host.TextOf("ConfirmText"));
		Confirm();
		Assert.Equal(count + amount, Count(Stats, title));
		Assert.Equal(5000 - price * amount, Stats.gold);

		Ask("Button_sellItem", slider);
		Confirm();
		Assert.Equal(count, Count(Stats, title));
		Assert.Equal(5000 - price * amount + price * amount / 2, Stats.gold);
		// The other counts are untouched.
		if (title != "PICKAXE")
			Assert.Equal(3, Stats.inventory.pickaxe);
	}

	// Too little gold or too few owned: the prompt says so, nothing changes, and after a while it
	// asks again; cancelling goes back to browsing with the amount at 1.
	[Fact]
	public void ShortGoldAndUnownedItemsAreRefused()
	{
		OpenShop();
		Browse(4);
		Ask("Button_buyItem", 0.15f);
		Assert.Equal("Buy 2 SAFETY HAT\nfor 400 gold?", Host.TextOf("ConfirmText"));
		Stats.gold = 399;
		Confirm(0.1f);
		Assert.Equal("Sorry!\nYou need more gold!", Host.TextOf("ConfirmText"));
		Assert.Equal((10, 399), (Stats.lifes, Stats.gold));
		Host.Wait(1);
		Assert.Equal("Buy 2 SAFETY HAT\nfor 400 gold?", Host.TextOf("ConfirmText"));
		Assert.Equal("", Host.Tap("CancelBuy"));
		Host.Wait(0.3f);
		Assert.Null(Host.Find("ConfirmBuySell(Clone)"));

		Browse(1);
		Assert.Equal("RADIO", Host.TextOf("ProductTitle"));
		Assert.Equal("", Host.Tap("Button_sellItem"));
		Host.Wait(0.6f);
		Assert.Equal("Sell 1 RADIO\nfor 50 gold?", Host.TextOf("ConfirmText"));
		Confirm(0.1f);
		Assert.Equal("You don't have\nthat amount", Host.TextOf("ConfirmText"));
		Assert.Equal((0, 399), (Stats.inventory.radio, Stats.gold));
		Host.Wait(2);
		Assert.Equal("Sell 1 RADIO\nfor 50 gold?", Host.TextOf("ConfirmText"));
	}
}
