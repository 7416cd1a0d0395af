// The main menu scene ("MainMenu"): the menus MainSettings moves the camera between (main menu at
// z 0, Settings1 -1, Settings2 -2, theme and level select -4 (loading screen one up), shop -6,
// profiles 2 (profile settings one down), tutorials 4, credits 6), their buttons and sliders, and
// the prefabs the menus instantiate.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] ThemeNames = { "MINES", "INDUSTRIAL", "TEMPLE", "BONUS" };

	static void MainMenu()
	{
		GameObject sys = MakeSystem(false);
		AdsStart ads = sys.AddComponent<AdsStart>();
		ads.adsEnabled = true;
		ads.heyZap = true;
		GameObject select = Obj("LevelSelectCamera", null, CamX, 0, -4);
		select.transform.localRotation = Quaternion.Euler(0, 90, 0);
		select.AddComponent<Camera>().enabled = false;
		// The music plays in the menu too; MainSettings finds the radio on the cart.
		CartRadio(Obj("MineCart", null, 0, -10, 0));
		SettingsPanel(false);

		GameObject main = Obj("MainMenuPanel", null, 0, 0, 0);
		string[] buttons = { "PlayGame", "MineShop", "Settings1", "Profiles", "Credits", "Tutorial", "ExitGame", "Buy Game" };
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], main, 0, 0.3f - 0.2f * (i / 2), i % 2 == 0 ? 0.25f : -0.25f, 0.15f, 0.4f);
		Ratio(Shape("Gui_MainMenuMiner", null, 0.3f, -0.35f, 0.7f));

		GameObject profiles = Obj("ProfilesMenu", null, 0, 0, 2);
		for (int n = 1; n <= 4; n++)
		{
			GameObject b = Button("ProfileButton" + n, profiles, 0, 0.44f - 0.14f * n, 0, 0.12f, 0.5f);
			Shape("ActiveProfile" + n, b, -0.01f, 0, 0.3f).renderer.enabled = n == 1;
			Text("Player" + n, b, -0.01f, 0, 0, "PLAYER " + n);
		}
		Button("MainMenu", profiles, 0, -0.35f, 0, 0.08f, 0.3f);
		GameObject profile = Obj("ProfilesSettingsMenu", profiles, 0, -1, 0);
		ProfilesInventory pi = Obj("ProfilesInventory", profile, -0.01f, 0, 0.2f).AddComponent<ProfilesInventory>();
		pi.invText = Texts("InvText", pi.gameObject, 13, 0, 0.35f, 0, 0.05f);
		Button("DeleteProfile", profile, 0, -0.3f, -0.15f, 0.1f, 0.2f);
		Button("SetProfileName", profile, 0, -0.3f, -0.4f, 0.1f, 0.2f);
		Button("Profiles", profile, 0, 0.3f, -0.4f, 0.1f, 0.2f);

		GameObject tutorials = Obj("TutorialMenu", null, 0, 0, 4);
		for (int n = 1; n <= 3; n++)
			Button("TutorialButton" + n, tutorials, 0, 0.45f - 0.2f * n, 0, 0.15f, 0.4f);
		Button("MainMenu", tutorials, 0, -0.35f, 0, 0.08f, 0.3f);

		GameObject credits = Obj("Credits", null, 0, 0, 6);
		GameObject scroller = Obj("CreditsScroller", credits, 0.1f, 0, 0);
		CreditsScroller cs = scroller.AddComponent<CreditsScroller>();
		cs.end = 1.2f;
		cs.enabled = false;
		Text("CreditsText", scroller, 0, 0, 0, "A mine cart game\nScripts run by a stand-in engine");
		Button("MainMenu", credits, -0.1f, -0.35f, -0.4f, 0.08f, 0.3f);

		Shop();
	}

	// The settings panel: MainSettings, the two settings menus with their sliders and the
	// backgrounds. In a level it is a prefab whose menus stand nearer the camera than the GUI.
	static GameObject SettingsPanel(bool level)
	{
		GameObject panel = new GameObject("SettingsPannel");
		panel.AddComponent<AudioSource>().clip = Clip("SliderSample", 0.3f);
		MainSettings ms = panel.AddComponent<MainSettings>();
		ms.screenRatioItem = new ScreenRatioItem[level ? 9 : 3];
		Ratio(Shape("MainMenuBackground", panel, 1, 0, 0));
		Ratio(Shape("MainMenuBackgroundGradient", panel, 0.9f, 0, 0));
		float x = level ? -0.6f : 0;
		GameObject s1 = Obj("Settings1Menu", panel, x, 0, -1);
		Slider("SoundFx", s1, 0.35f, 0, 10, 1, 0);
		Slider("MusicVolume", s1, 0.24f, 1, 10, 1, 0);
		Slider("CameraDistance", s1, 0.13f, 2, 9, 900, 100);
		Slider("PreferredCamera", s1, 0.02f, 3, 2, 2, 0);
		Slider("Quality", s1, -0.09f, 4, 5, 5, 0);
		Slider("AirControl", s1, -0.2f, 5, 10, 10, 0);
		Button("Settings2", s1, 0, -0.33f, -0.15f, 0.08f, 0.25f);
		Button("MainMenu", s1, 0, -0.33f, 0.15f, 0.08f, 0.25f);
		GameObject s2 = Obj("Settings2Menu", panel, x, 0, -2);
		Slider("ButtonSize", s2, 0.35f, 6, 10, 1, 0.5f);
		Slider("LeverSize", s2, 0.24f, 7, 10, 1, 0.5f);
		Slider("ScreenRatio", s2, 0.13f, 8, 5, 5, 0);
		Slider("Difficulty", s2, 0.02f, 9, 1, 1, 0);
		Slider("Detail", s2, -0.09f, 10, 2, 2, 0);
		Button("Settings1", s2, 0, -0.33f, -0.15f, 0.08f, 0.25f);
		Button("MainMenu", s2, 0, -0.33f, 0.15f, 0.08f, 0.25f);
		if (!level)
		{
			Transform unlocker = UnlockerPrefab();
			GameObject loading = Shape("LoadingScreen", null, 0, 0, 0);
			Text("LoadingText", loading, -0.01f, 0, 0, "Loading...");
			Transform loadingScreen = Prefab(loading);
			ms.themeSelect = ThemeSelectPrefab(unlocker);
			ms.levelSelect = new Transform[4];
			for (int t = 0; t < 4; t++)
				ms.levelSelect[t] = LevelSelectPrefab(t, unlocker, loadingScreen);
			GameObject confirm = new GameObject("ConfirmDelete");
			Text("ConfirmText", confirm, 0, 0.1f, 0, "Delete this profile?");
			Button("DeleteProfileOK", confirm, 0, -0.1f, 0.15f, 0.1f, 0.2f);
			Button("DeleteProfileCancel", confirm, 0, -0.1f, -0.15f, 0.1f, 0.2f);
			ms.confirm = Prefab(confirm);
		}
		return panel;
	}

	// A slider: its value runs round(touch * steps) / steps * prod + ad. The touch area is turned
	// so that 0 is on the left, where the pointer shows 0.
	static Gui_interface_slider Slider(string name, GameObject menu, float y, int option, float steps, float prod, float ad)
	{
		GameObject go = Obj(name, menu, 0, y, 0);
		Gui_interface_slider s = go.AddComponent<Gui_interface_slider>();
		s.optionType = option;
		s.steps = steps;
		s.exportProd = prod;
		s.exportAd = ad;
		s.fronttext = name + " ";
		Box("Gui_sliderTouchArea", go, 0, 0, 0, 0.06f, s.sliderlength).transform.localRotation = Quaternion.Euler(0, 180, 0);
		s.myPointer = Shape("SliderPointer", go, -0.01f, 0, 0);
		s.myValuetext = Text("Value", go, -0.01f, 0.04f, 0);
		return s;
	}

	// The unlock dialog of the theme and level selects.
	static Transform UnlockerPrefab()
	{
		GameObject u = new GameObject("Unlocker");
		Text("UnlockText", u, 0, 0.15f, 0);
		Button("unlocklevel", u, 0, -0.1f, 0.15f, 0.1f, 0.2f);
		Button("cancelunlock", u, 0, -0.1f, -0.15f, 0.1f, 0.2f);
		GameObject ok = Button("unlockOKbutton", u, 0, -0.25f, 0, 0.1f, 0.2f);
		ok.collider.enabled = false;
		ok.renderer.enabled = false;
		return Prefab(u);
	}

	// The theme select: ThemeSelect on a child (it removes its parent when a theme is picked), the
	// theme items T1-T4, the backgrounds and the arrows.
	static Transform ThemeSelectPrefab(Transform unlocker)
	{
		GameObject root = new GameObject("ThemeSelect");
		ThemeSelect ts = Obj("Themes", root, 0, 0, 0).AddComponent<ThemeSelect>();
		ts.spacing = 2;
		ts.unlocker = unlocker;
		ts.unlockerPos = new Vector3(-0.3f, 0, -4);
		ts.themeItems = new Transform[4];
		ts.showBackground = new Transform[4];
		for (int t = 0; t < 4; t++)
		{
			GameObject item = Box("T" + (t + 1), null, 0, 0, 0, 0.5f, 1.2f);
			ThemeItem ti = item.AddComponent<ThemeItem>();
			ti.myTheme = t;
			ti.themeText = Text("ThemeText", item, -0.02f, 0.15f, 0, ThemeNames[t]);
			ti.stateText = Text("StateText", item, -0.02f, -0.1f, 0);
			ti.stateDisplay = Materials("Locked", "Unlockable", "Unlocked");
			ts.themeItems[t] = Prefab(item);
			ts.showBackground[t] = Shape("Background" + t, root, 1.2f, 0, 0).transform;
		}
		ts.fader = Shape("ThemeFader", root, 0.9f, 0, 0).AddComponent<FadeInOut>();
		Button("NextThemeButton", root, 0, -0.4f, -0.5f, 0.1f, 0.25f);
		Button("LastThemeButton", root, 0, -0.4f, 0.5f, 0.1f, 0.25f);
		return Prefab(root);
	}

	// A theme's level select: LevelSelectItem on a child (the root, tagged LevelSelect, is what the
	// menu removes), the level items "1"-"5", the background and the arrows.
	static Transform LevelSelectPrefab(int theme, Transform unlocker, Transform loading)
	{
		GameObject root = new GameObject("LevelSelect" + theme);
		root.tag = "LevelSelect";
		LevelSelectItem ls = Obj("Levels", root, 0, 0, 0).AddComponent<LevelSelectItem>();
		ls.spacing = 0.3f;
		ls.unlocker = unlocker;
		ls.unlockerPos = new Vector3(-0.3f, 0, -4);
		ls.loadingscreen = loading;
		ls.background = Shape("LevelBackground", root, 1.2f, 0, 0).transform;
		ls.levelItems = new Transform[5];
		for (int l = 1; l <= 5; l++)
		{
			GameObject item = Button(l.ToString(), null, 0, 0, 0, 0.3f, 0.25f);
			LevelItem li = item.AddComponent<LevelItem>();
			li.myLevel = l;
			li.myTheme = theme;
			li.levelText = Text("LevelText", item, -0.02f, 0.1f, 0);
			li.stateText = Text("StateText", item, -0.02f, -0.05f, 0);
			li.stateDisplay = Materials("Locked", "Unlockable", "Unlocked");
			li.awards = new Transform[3];
			for (int a = 0; a < 3; a++)
			{
				li.awards[a] = Shape("Award" + a, item, -0.02f, -0.12f, 0.08f * (a - 1)).transform;
				li.awards[a].renderer.enabled = false;
			}
			ls.levelItems[l - 1] = Prefab(item);
		}
		Button("NextLevelButton", root, 0, -0.4f, -0.5f, 0.1f, 0.25f);
		Button("LastLevelButton", root, 0, -0.4f, 0.5f, 0.1f, 0.25f);
		return Prefab(root);
	}

	// The mine shop: MineShop2 with its products on a shelf in front of the desk, the info texts,
	// the buttons and the buy/sell dialog.
	static void Shop()
	{
		GameObject shop = Obj("MineShop2", null, 0, 0, -6);
		MineShop2 ms = shop.AddComponent<MineShop2>();
		ms.itemsCabinet = Obj("ItemsCabinet", shop, 0.3f, 0.1f, 0).transform;
		ms.itemSpacing = 0.3f;
		string[] titles = { "PICKAXE", "DYNAMITE", "GOLD MAGNET", "BOOSTER", "SAFETY HAT", "RADIO", "TIME STRETCHER", "LEVEL HINT" };
		int[] prices = { 25, 40, 100, 150, 200, 100, 150, 50 };
		ms.products = new productobject[titles.Length];
		for (int i = 0; i < titles.Length; i++)
			ms.products[i] = new productobject {
				productItem = Prefab(Shape(titles[i].Replace(" ", ""), null, 0, 0, 0)), productPrice = prices[i],
				productTitle = titles[i], productDescription = "A fine " + titles[i].ToLower() + " for the mines." };
		ms.transportarray = new Transform[titles.Length];
		Box("Desk", shop, 0.4f, 0.1f, 0, 0.35f, 1.6f);
		ms.infoText = new[] {
			Text("ProductTitle", shop, -0.01f, 0.38f, 0.3f), Text("ProductText", shop, -0.01f, 0.32f, 0.3f),
			Text("ProductPrice", shop, -0.01f, -0.15f, 0.3f), Text("ShopGold", shop, -0.01f, 0.38f, -0.1f) };
		Button("Button_buyItem", shop, 0, -0.3f, 0.3f, 0.1f, 0.25f);
		Button("Button_sellItem", shop, 0, -0.3f, 0, 0.1f, 0.25f);
		Button("ShowInventory", shop, 0, -0.3f, -0.3f, 0.1f, 0.25f);
		Button("ExitShop", shop, 0, 0.38f, -0.45f, 0.08f, 0.2f);
		Ratio(Obj("ScreenRatioLeft", null, 0, 0, -5.2f));
		Ratio(Obj("ScreenRatioRight", null, 0, 0, -6.8f));

		GameObject confirm = new GameObject("ConfirmBuySell");
		Text("ConfirmText", confirm, -0.01f, 0.2f, 0);
		Shape("Background2", confirm, 0.05f, 0, 0);
		Button("ConfirmBuy", confirm, 0, -0.25f, 0.2f, 0.1f, 0.25f);
		Button("CancelBuy", confirm, 0, -0.25f, -0.2f, 0.1f, 0.25f);
		// The amount: 1 to 10; option 11 loads no player setting.
		Slider("AmountSlider", confirm, 0, 11, 9, 9, 1);
		ms.confirmBuySell = Prefab(confirm);
		ms.showInventory = InventoryPrefab();
	}

	// The radio on the cart: a few songs.
	static void CartRadio(GameObject cart)
	{
		GameObject radio = Obj("CartRadio", cart, 0, 0, 0);
		radio.AddComponent<Radio>().songs = new[] { Clip("Rail Blues", 150), Clip("Deep Shaft", 180), Clip("Gold Rush", 120) };
	}
}
