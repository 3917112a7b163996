// Level 1, the menu's own panels: the galaxy map, options, the shop's open/close and tab buttons,
// the currency exchange, the rating prompts, the easter egg, the sign-in and achievements buttons
// and the video popup. Built plainly; art is blank.
using Holoville.HOTween;
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuMain(GameObject ui)
	{
		foreach (string id in new[] { "MoveMainMenu", "MoveMapMenu", "MoveShopMenu", "RateMe", "NoFunds" })
			HOTween.Define(id);
		MainGalaxyMap(ui);
		MainOptions(ui);
		MainShopPanel(ui);
		MainExchange(ui);
		MainRating(ui);
		MainEasterEgg(ui);
		MainSignIn(ui);
		MainVideo(ui);
	}

	// A button (a tappable object) with the script it carries.
	static T MainButton<T>(string name, GameObject parent) where T : Component, new()
	{
		return Button(name, parent).AddComponent<T>();
	}

	// J5, J6: the map button, the map with its four galaxies, its close button and the menu's
	// background and enemy.
	static void MainGalaxyMap(GameObject ui)
	{
		MapButton mapButton = MainButton<MapButton>("MapButton", ui);
		mapButton.map_button = mapButton.gameObject;
		GameObject map = Make("MapMenu", ui);
		CheckBox check = MainButton<CheckBox>("CheckBox", map);
		check.check_button = check.gameObject;
		check.checkUp = check.gameObject.AddComponent<UISprite>();
		check.checkUp.spriteName = "confirm_btn";

		MenuEnemyUI enemy = Make("MenuEnemy", ui).AddComponent<MenuEnemyUI>();
		enemy.menuEnemy = enemy.gameObject.AddComponent<UISprite>();
		enemy.milky = Make("MilkyEnemy", enemy.gameObject);
		// The scene shows the Milky Way's enemy; the others wait hidden for their galaxy.
		enemy.mushroom = Hidden(Make("MushroomEnemy", enemy.gameObject));
		enemy.omega = Hidden(Make("OmegaEnemy", enemy.gameObject));
		enemy.frosty = Hidden(Make("FrostyEnemy", enemy.gameObject));

		GalaxyManager manager = Make("GalaxyManager", map).AddComponent<GalaxyManager>();
		manager.newBackground = Make("MenuBackground", ui).AddComponent<SpriteRenderer>();
		Sprite[] bg = { Picture("bg_milky"), Picture("bg_mushroom"), Picture("bg_prime"), Picture("bg_frozen") };
		manager.bgCollection = new[] { bg[0], bg[1], bg[2], bg[3], bg[0] };
		manager.selected = new string[4];
		manager.unSelected = new string[4];
		manager.galaxyButtons = new UISprite[4];
		manager.selectedGalaxy = new UILabel[4];
		manager.colorSelection = Color.white;
		manager.colorUnselected = new Color(0.5f, 0.5f, 0.5f);
		manager.menuEnemyUI = enemy;
		for (int i = 0; i < 4; i++)
		{
			GalaxySelection galaxy = MainButton<GalaxySelection>("Galaxy" + i, map);
			galaxy.galaxyManager = manager;
			galaxy.id = i;
			galaxy.coll = galaxy.GetComponent<BoxCollider>();
			galaxy.SpriteCover = Hidden(Make("Galaxy" + i + "Cover", galaxy.gameObject));
			galaxy.Lable = Make("Galaxy" + i + "Label", galaxy.gameObject).AddComponent<UILabel>();
			manager.selectedGalaxy[i] = galaxy.Lable;
			manager.galaxyButtons[i] = galaxy.gameObject.AddComponent<UISprite>();
			manager.selected[i] = "galaxy" + i + "_on";
			manager.unSelected[i] = "galaxy" + i + "_off";
		}
	}

	// J7: the sticky-joystick toggle and the credits and rules panels.
	static void MainOptions(GameObject ui)
	{
		OptionPanel options = Make("Options", ui).AddComponent<OptionPanel>();
		options.Joystick_option = Button("StickyJoystick", options.gameObject);
		options.Joystick_option.AddComponent<UISprite>();
		options.Credit_option = Button("CreditsButton", options.gameObject);
		options.Rules_option = Button("RulesButton", options.gameObject);
		options.CreditPanel = Hidden(Make("CreditPanel", ui));
		options.RulesPanel = Hidden(Make("RulesPanel", ui));
	}

	// J8: the shop's open and back buttons, and the power-up tab beside the weapon and suit tabs.
	static void MainShopPanel(GameObject ui)
	{
		ShopButton shopButton = MainButton<ShopButton>("ShopButton", ui);
		shopButton.Shop_button = shopButton.gameObject;
		GameObject shop = Make("ShopMenu", ui);
		ShopBackBtn back = MainButton<ShopBackBtn>("ShopBack", shop);
		back.shop_backButton = back.gameObject;
		back.shopBack = back.gameObject.AddComponent<UISprite>();
		back.shopBack.spriteName = "Back_btn";

		PowerUpButton tab = MainButton<PowerUpButton>("PowerUpTab", shop);
		tab.powerupButton = tab.gameObject.AddComponent<UISprite>();
		tab.weaponButton = Button("WeaponTab", shop).AddComponent<UISprite>();
		tab.suitButton = Button("SuitTab", shop).AddComponent<UISprite>();
		tab.thisSwipe = Hidden(Make("PowerUpSwipe", shop));
		tab.otherSwipe = Make("WeaponSwipe", shop);
		tab.otherSwipe_02 = Hidden(Make("SuitSwipe", shop));
		// Its items are the shop's grids (MenuShop).
	}

	// J11: the coins/crystals exchange.
	static void MainExchange(GameObject ui)
	{
		ChangeCurrency change = Make("ChangeCurrency", ui).AddComponent<ChangeCurrency>();
		change.coinToDiamond = Button("CoinsToCrystal", change.gameObject);
		change.diamondToCoin = Button("CrystalToCoins", change.gameObject);
	}

	// J12: the typed rating question with its answers, and the rate-the-game panel.
	static void MainRating(GameObject ui)
	{
		RateMe rate = Make("RateMe", ui).AddComponent<RateMe>();
		rate.text = Make("RateText", rate.gameObject).AddComponent<UILabel>();
		rate.rateYes = MainButton<RateYesButton>("RateYes", rate.gameObject);
		rate.rateNo = MainButton<RateNoButton>("RateNo", rate.gameObject);
		rate.rateYes.rateMe = rate.rateNo.rateMe = rate;

		RateGame game = Make("RateGame", ui).AddComponent<RateGame>();
		game.Yes_button = Button("RateGameYes", game.gameObject);
		game.No_button = Button("RateGameNo", game.gameObject);
	}

	// J13: the easter egg and Luke's talk panel.
	static void MainEasterEgg(GameObject ui)
	{
		MenuLukeEgg luke = MainButton<MenuLukeEgg>("LukePanel", ui);
		luke.LukePanel = Hidden(luke.gameObject);
		luke.talking = Make("LukeTalkText", luke.gameObject).AddComponent<UILabel>();
		MainButton<EasterEgg>("EasterEgg", ui).LukeTalk = luke.gameObject;
	}

	// J15: the sign-in buttons; the achievements button is built with the play buttons.
	static void MainSignIn(GameObject ui)
	{
		GoogleLoginScript google = MainButton<GoogleLoginScript>("GoogleLogin", ui);
		google.GP_button = google.gameObject;
		MainButton<FBLogOut>("FBLogOut", ui);
		// As in the boot scene, a root object: the first one kept across loads stays the only one.
		Make("GameCenterManager").AddComponent<GameCenterManager>();
		Make("IOSads", ui).AddComponent<IOSads>();
	}

	// J16: the video button and its no-video popup.
	static void MainVideo(GameObject ui)
	{
		FakeMessage video = MainButton<FakeMessage>("VideoButton", ui);
		video.video_button = video.gameObject;
		NoAvailableVideo popup = Hidden(Make("NoVideo", ui)).AddComponent<NoAvailableVideo>();
		popup.OK_Button = Button("NoVideoOK", popup.gameObject);
		video.NoVideo = popup.gameObject;
	}
}
