// The scenes and prefabs that the game loads, built in code as a Unity scene would hold them: the
// project's components with their public fields wired. Art is left out (sprites are names only).
using NG;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Only stage0 builds the menu; the 80 stage scenes, stage1–30, NormalStage1–10,
		// Challengestage1–10 and newStage1–30, all share BuildStage, and the three car prefab
		// names all build the same car.
		Engine.RegisterScene("stage0", BuildMenu);
		string[] prefixes = { "stage", "NormalStage", "Challengestage", "newStage" };
		int[] counts = { 30, 10, 10, 30 };
		for (int p = 0; p < prefixes.Length; p++)
			for (int i = 1; i <= counts[p]; i++)
				Engine.RegisterScene(prefixes[p] + i, BuildStage);
		Engine.RegisterPrefab("Prefabs/GameGUI", BuildGameGUI);
		for (int i = 1; i <= 3; i++)
			Engine.RegisterPrefab("Prefabs/DorvotroCar" + i, BuildCar);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before SetActive; an object with no parent stays a root object.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Obj(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName, bool active = true)
	{
		UISprite sprite = Obj(name, parent, active).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static T Page<T>(string name, GameObject parent, bool active = false) where T : Component
	{
		// Unlike the other helpers, a page is built inactive unless asked; Garage, Rank and Play
		// are the pages built active.
		return Obj(name, parent, active).AddComponent<T>();
	}

	static RankBar Bar(string name, GameObject parent)
	{
		// A RankBar whose four label fields point at empty child labels named Rank, ID, Trophy and
		// LapTime.
		RankBar bar = Obj(name, parent).AddComponent<RankBar>();
		bar.lbRank = Label("Rank", bar.gameObject);
		bar.lbID = Label("ID", bar.gameObject);
		bar.lbTrophy = Label("Trophy", bar.gameObject);
		bar.lbLapTime = Label("LapTime", bar.gameObject);
		return bar;
	}

	static ExitAdManager ExitDialog(GameObject owner)
	{
		// The ExitAdManager goes on the owner itself and its dialog on a child: a question label
		// and a banner object holding both a UITexture and the ExitAd; BuildMenu keeps the dialog
		// object, BuildGameGUI ignores the result.
		ExitAdManager manager = owner.AddComponent<ExitAdManager>();
		manager.target = Obj("ExitDialog", owner);
		Label("Question", manager.target, "Exit the game?");
		GameObject banner = Obj("Banner", manager.target);
		banner.AddComponent<UITexture>();
		manager.ad = banner.AddComponent<ExitAd>();
		return manager;
	}

	// A scene holds empty arrays where nothing is set.
	static Game AddGame(GameObject cam)
	{
		Game game = cam.AddComponent<Game>();
		game.stageObject = new GameObject[0];
		game.animatingObject = new GameObject[0];
		game.animatingObjectDelay = new float[0];
		game.delayList = new float[0];
		return game;
	}

	static void BuildMenu()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Game game = AddGame(cam);
		// Game's own log label starts inactive, while MainGUI's Log label below is active.
		game.lbLog = Label("Log", cam, "", false);
		cam.AddComponent<Config>();
		cam.AddComponent<Updater>();
		cam.AddComponent<FileManager>();
		cam.AddComponent<NGAdmob>();
		cam.AddComponent<Demo>();

		GameObject root = Obj("MainGUI");
		MainGUI gui = root.AddComponent<MainGUI>();
		// exitAd gets the dialog object, not its manager.
		gui.exitAd = ExitDialog(root).target;
		gui.log = Label("Log", root);
		gui.loadingPage = Sprite("Loading", root, "loading", false).gameObject;

		MainPage main = Page<MainPage>("Main", root);
		main.lbVersion = Label("Version", main.gameObject);
		main.goRemoveAd = Sprite("RemoveAd", main.gameObject, "btn_removeads").gameObject;
		main.goRestore = Sprite("Restore", main.gameObject, "btn_restore").gameObject;

		ThemePage theme = Page<ThemePage>("Theme", root);

		StagePage stage = Page<StagePage>("Stage", root);
		stage.m_uspGameMode = Sprite("Mode", stage.gameObject, string.Empty);
		GameObject buttons = Obj("Buttons", stage.gameObject);
		// A single inactive button template under Buttons, with an empty trophy sprite and empty
		// time and number labels.
		StageBtn button = Obj("Button", buttons, false).AddComponent<StageBtn>();
		button.m_uspTrophy = Sprite("Trophy", button.gameObject, string.Empty);
		button.m_ulbTime = Label("Time", button.gameObject);
		button.sbStageNum = Label("Number", button.gameObject);
		stage.m_pStBtn = button;

		GaragePage garage = Page<GaragePage>("Garage", root, true);
		garage.lbTrophyCount = Label("TrophyCount", garage.gameObject, "0");
		// Cars 1 to 3 get unlock counts -1, 5 and 10; each has an active lock sprite and an
		// inactive select sprite.
		int[] unlock = { -1, 5, 10 };
		garage.carInfo = new GarageCarInfo[3];
		for (int i = 0; i < 3; i++)
		{
			GarageCarInfo info = garage.carInfo[i] = Obj("Car" + (i + 1), garage.gameObject).AddComponent<GarageCarInfo>();
			info.index = i;
			info.countForUnlock = unlock[i];
			info.goLock = Sprite("Lock", info.gameObject, "lock").gameObject;
			info.goSelect = Sprite("Select", info.gameObject, "select", false).gameObject;
		}

		RankPage rank = Page<RankPage>("Rank", root, true);
		// rankBar sits under a Bars holder, myRankBar straight under the page.
		rank.rankBar = Bar("RankBar", Obj("Bars", rank.gameObject));
		rank.myRankBar = Bar("MyRank", rank.gameObject);

		RegisterPage register = Page<RegisterPage>("CreateID", root);
		// The edit labels are in the order ID, Password, Confirm; the login page has only the
		// first two.
		register.lbEdit = new[] { Label("ID", register.gameObject), Label("Password", register.gameObject), Label("Confirm", register.gameObject) };
		register.goMsgFail = Label("Fail", register.gameObject, "That nick is taken.", false).gameObject;
		register.goMsgPW = Label("PasswordMismatch", register.gameObject, "The passwords differ.", false).gameObject;

		LogInPage login = Page<LogInPage>("LogIn", root);
		login.lbEdit = new[] { Label("ID", login.gameObject), Label("Password", login.gameObject) };
		login.goMsgFail = Label("Fail", login.gameObject, "Wrong nick or password.", false).gameObject;

		UpdatePage update = Page<UpdatePage>("Update", root);
		update.goPopup = Label("Popup", update.gameObject, "A new version is out.", false).gameObject;
		update.lbMessage = Label("Message", update.gameObject);

		HotPage hot = Page<HotPage>("Hot", root);
		hot.txBG = Obj("Background", hot.gameObject).AddComponent<UITexture>();
		hot.grid = Obj("Grid", hot.gameObject).AddComponent<UIGrid>();
		hot.txItem = Obj("Item", hot.gameObject).AddComponent<UITexture>();
		hot.txItem.gameObject.AddComponent<HotItem>();

		// Nine pages in this order; the Loading sprite, the Log labels and the exit dialog are not
		// among them.
		gui.pages = new[] { main.gameObject, theme.gameObject, stage.gameObject, garage.gameObject, rank.gameObject,
			register.gameObject, login.gameObject, update.gameObject, hot.gameObject };
	}

	static void BuildStage()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		// The stage camera sits behind and above the origin with its Camera disabled; the intro
		// camera below keeps an enabled one.
		cam.transform.position = new Vector3(0, 10, -15);
		cam.AddComponent<Camera>().enabled = false;
		// Before Game, so that their Start runs first: Game's Start reads the step count and sets
		// the camera distance.
		ParkingTrigger parking = cam.AddComponent<ParkingTrigger>();
		cam.AddComponent<SmoothFollow>();
		Game game = AddGame(cam);
		// goldTime 10 is below silverTime 20; nothing else on Game is set beyond AddGame's empty
		// arrays.
		game.goldTime = 10;
		game.silverTime = 20;
		cam.AddComponent<Config>();
		cam.AddComponent<NGAdmob>();

		GameObject intro = Obj("Intro Camera");
		intro.transform.position = new Vector3(30, 20, 0);
		intro.AddComponent<Camera>();
		// A 3-second intro clip on the intro camera, which Game reaches through its
		// CameraController.
		intro.AddComponent<Animation>().AddClip("intro", 3f);
		game.introCamera = intro.AddComponent<CameraController>();

		// An empty object at the origin with no components.
		Obj("StartPosion");
		// Straight ahead of the start, as the car has no steering.
		parking.parkingZone = new ParkingZoneTrigger[2];
		// Two trigger boxes 4 wide, 2 high and 4.5 deep, centred at z = 20 and z = 40.
		for (int i = 0; i < 2; i++)
		{
			GameObject zone = Obj("ParkingZone" + (i + 1));
			zone.transform.position = new Vector3(0, 0, 20 * (i + 1));
			Box(zone, new Vector3(4, 2, 4.5f)).isTrigger = true;
			parking.parkingZone[i] = zone.AddComponent<ParkingZoneTrigger>();
		}
		GameObject ground = Obj("Ground");
		// Centred 0.5 below the origin with a height of 1, the 200 by 200 ground has its top face
		// at y = 0.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		Box(ground, new Vector3(200, 1, 200));
		ground.AddComponent<GroundCollisionController>();
		GameObject obstacle = Obj("Obstacle");
		// A solid 10-wide wall at z = 60, past both parking zones.
		obstacle.transform.position = new Vector3(0, 0, 60);
		Box(obstacle, new Vector3(10, 2, 2));
	}

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3))
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		// The centre defaults to zero, the object's own origin.
		box.center = center;
		return box;
	}

	static GameObject BuildCar()
	{
		GameObject car = Obj("DorvotroCar");
		car.AddComponent<Car>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<CrashController>();
		// Centred 0.9 up with a height of 1.2, the body box spans y = 0.3 to 1.5 in the car's
		// space.
		Box(car, new Vector3(2, 1.2f, 4), new Vector3(0, 0.9f, 0));
		// On the roof: it touches the ground only when the car turns over.
		GameObject roof = Obj("Box", car);
		// At 1.6 with a depth of 0.2 the roof trigger spans y = 1.5 to 1.7, just over the body
		// box.
		roof.transform.localPosition = new Vector3(0, 1.6f, 0);
		Box(roof, new Vector3(1.6f, 0.2f, 3)).isTrigger = true;
		roof.AddComponent<BoxCollisionController>();
		for (int i = 0; i < 4; i++)
		{
			GameObject wheel = Obj("Wheel" + (i + 1), car);
			// Only the wheels carry the Player tag; the body and roof are untagged.
			wheel.tag = "Player";
			// Even indices go left (x = -0.9), odd right; the first two are at the front (z =
			// 1.4), the last two at the back; centred 0.4 up with a height of 0.8, each wheel's
			// box reaches down to y = 0.
			wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, 0.4f, i < 2 ? 1.4f : -1.4f);
			Box(wheel, new Vector3(0.4f, 0.8f, 0.8f));
		}
		// Every car prefab is named DorvotroCar, whichever number was asked for.
		return car;
	}

	static GameObject BuildGameGUI()
	{
		GameObject root = Obj("GameGUI");
		GameGUI gui = root.AddComponent<GameGUI>();
		// The exit dialog's manager is not stored on GameGUI.
		ExitDialog(root);
		gui.loading = Sprite("Loading", root, "loading", false).gameObject;

		GameObject ready = Obj("Ready", root);
		// The countdown label lives on Ready, the first of the two GUI pages.
		gui.lbCountDown = Label("CountDown", ready);

		PlayPage play = Page<PlayPage>("Play", root, true);
		GameObject p = play.gameObject;
		play.lbStageNum = Label("StageNum", p);
		play.lbTime = Label("Time", p);
		play.lbStep = Label("Step", p);
		play.goReverseParking = Sprite("ReverseParking", p, "reverse_parking").gameObject;
		play.goDrag = Sprite("Drag", p, "drag").gameObject;
		play.goLife = new GameObject[3];
		play.spTrophy = new UISprite[3];
		// Three life sprites and three trophy sprites, each trophy starting grey.
		for (int i = 0; i < 3; i++)
		{
			play.goLife[i] = Sprite("Life" + (i + 1), p, "life").gameObject;
			play.spTrophy[i] = Sprite("Trophy" + (i + 1), p, "trophy_grey_001");
		}
		play.spZoom = Sprite("Zoom", p, "zoomout");
		play.goPause = Sprite("Pause", p, "pause").gameObject;
		// The pause menu, wrong-way label and fail sprite start inactive; FailPage goes on the
		// fail sprite itself.
		play.goMenu = Sprite("PauseMenu", p, "menu", false).gameObject;
		play.goRevert = Label("Revert", p, "Wrong way! Park facing the zone's way.", false).gameObject;
		play.goFail = Sprite("Fail", p, "titleFail", false).gameObject;
		play.goFail.AddComponent<FailPage>();
		// Success is a page nested in Play and, as pages are by default, starts inactive.
		SuccessPage success = Page<SuccessPage>("Success", p);
		success.spTitle = Sprite("Title", success.gameObject, string.Empty);
		success.txTrophy = Obj("Trophy", success.gameObject).AddComponent<UITexture>();
		success.lbTime = Label("Time", success.gameObject);
		success.spBestLapTime = Sprite("BestLapTime", success.gameObject, "best_lap_time");
		play.goSuccess = success.gameObject;

		Obj("Acc", p).AddComponent<Acc>();
		Obj("Brake", p).AddComponent<Brake>();
		Gear gear = gui.gear = Obj("Gear", p).AddComponent<Gear>();
		// The background sprite sits on the Gear object itself, starting at gearD; the D and R
		// labels both start active.
		gear.m_uspBG = gear.gameObject.AddComponent<UISprite>();
		gear.m_uspBG.spriteName = "gearD";
		gear.m_goD = Label("D", gear.gameObject, "D").gameObject;
		gear.m_goR = Label("R", gear.gameObject, "R").gameObject;
		Obj("DragCamera", p).AddComponent<DragCamera>();

		// Only two pages here: Ready, then Play.
		gui.pages = new[] { ready, p };
		return root;
	}
}
