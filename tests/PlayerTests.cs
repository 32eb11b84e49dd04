/*
 * Tests the menu pages and the play session through typed Player commands and the GUI text dump.
 * They cover the update check and its retry, page switching, stage and hot lists, garage locks,
 * the intro and countdown, driving and camera controls, parking and awards, lives, and the result
 * buttons. Session.Play and Session.Park do most of the menu and driving work.
 */
using System.IO;
using Server;
using UnityEngine;
using Xunit;

// The menu and play jobs, through the Player's scenes and typed commands.
public class PlayerTests
{
	static Transform Car() { return RP3D.GetDorvotroCar().transform; }

	// Backs off the obstacle and drives into it again.
	static void HitAgain(Session s)
	{
		// The first "release Gear" switches to reverse, matching the gearR sprite in the controls
		// test. The car then backs up, stops, switches gear again and drives forward into the
		// obstacle for 2 seconds.
		s.Run("release Acc", "release Gear", "press Acc", "wait 1", "release Acc", "press Brake", "wait 0.5", "release Brake", "release Gear", "press Acc", "wait 2");
	}

	[Fact]
	public void OtherVersionShowsThePopupAndAFailedDownloadIsRetried()
	{
		// The config's version is raised to 1.0.2 while the game stays at 1.0.1, so the update
		// popup appears. After Close, the main page still shows 1.0.1.
		using (Session s = new Session(www: Session.Www(c => c.Replace("version=1.0.1", "version=1.0.2"))))
		{
			Assert.Contains("MainGUI/Update/Popup", s.Show());
			s.Run("send Update ClickedOK");
			Assert.Contains("[OpenURL] http://www.vendor.example/notice", s.Log);
			s.Run("send Update ClickedClose", "wait 0.5");
			Assert.Contains("MainGUI/Main/Version \"Ver. 1.0.1\"", s.Show());
		}
		using (Session s = new Session(start: false))
		{
			// With start false, the host is built by hand so that the server can be stopped after
			// the first frame and the downloads fail.
			s.host = new Host();
			Engine.Frame(Host.Step);
			s.server.Stop();
			s.host.Frames(0.2f);
			Assert.Contains("MainGUI/Log \"Failed updates.. Please check network.\"", s.Show());
			// A new server on the same port lets the game's retry reach the main page within 2
			// seconds.
			WebServer again = new WebServer(s.server.Port);
			again.Start();
			s.host.Frames(2f);
			again.Stop();
			Assert.Contains("MainGUI/Main/Version", s.Show());
		}
	}

	[Fact]
	public void MenuButtonsSwitchPages()
	{
		using (Session s = new Session())
		{
			// Each pair is a command and the page state expected after it. Facebook stays on Main
			// and only opens a URL.
			string[][] steps = {
				new[] { "send Main ClickedStart", "Theme" }, new[] { "send Theme ClickedBack", "Main" },
				new[] { "send Main ClickedGarage", "Garage" }, new[] { "send Garage ClickedBack", "Main" },
				new[] { "send Main ClickedRank", "Rank" }, new[] { "send Rank ClickedBack", "Main" },
				new[] { "send Main ClickedStart", "Theme" }, new[] { "send Theme ClickedHot", "Hot" },
				new[] { "send Hot ClickedBack", "Theme" }, new[] { "send Theme ClickedEasy", "Stage" },
				new[] { "send Stage ClickedGarage", "Garage" }, new[] { "send Garage ClickedBack", "Stage" },
				new[] { "send Stage ClickedBack", "Theme" }, new[] { "send Theme ClickedBack", "Main" },
				new[] { "send Main ClickedFacebook", "Main" }, new[] { "send Main ClickedRegister", "CreateID" } };
			foreach (string[] step in steps)
			{
				s.Run(step[0]);
				Assert.Equal(step[1], MainGUI.instance.state.ToString());
			}
			Assert.Contains("[OpenURL] http://www.facebook.com/examplegamepage", s.Log);
		}
	}

	[Fact]
	public void StagePageListsEachModesStagesWithSavedResultsAndLoadsOne()
	{
		using (Session s = new Session())
		{
			string[] modes = { "ClickedEasy", "ClickedNormal", "ClickedChallenge", "ClickedMaster", "ClickedMasterS" };
			// Stage counts by mode index; the assert on count+1 proves no extra button exists.
			int[] counts = { 30, 10, 10, 30, 30 };
			s.Run("send Main ClickedStart");
			for (int i = 0; i < modes.Length; i++)
			{
				s.Run("send Theme " + modes[i]);
				string show = s.Show();
				Assert.Contains("MainGUI/Stage/Mode sprite:original-stage-" + i, show);
				Assert.Contains("MainGUI/Stage/Buttons/" + counts[i] + "/Number", show);
				Assert.DoesNotContain("MainGUI/Stage/Buttons/" + (counts[i] + 1) + "/", show);
				s.Run("send Stage ClickedBack");
			}
			PlayerPrefs.SetInt("EasyAward 3", 2);
			PlayerPrefs.SetInt("EasyLap Time 3", 1234);
			s.Run("send Theme ClickedEasy");
			// Award 2 shows the trophy02 sprite. The stage page writes 1234 hundredths of a second
			// as "00:12:34".
			Assert.Contains("MainGUI/Stage/Buttons/3/Trophy sprite:original-stage-trophy02", s.Show());
			Assert.Contains("MainGUI/Stage/Buttons/3/Time \"00:12:34\"", s.Show());
			s.Run("click 3", "wait 0.1");
			// Stage 3 in Easy mode loads the scene "stage3".
			Assert.Equal("stage3", Application.loadedLevelName);
		}
	}

	[Fact]
	public void HotPageShowsTheConfiguredItemsAndOpensTheirUrls()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedStart", "send Theme ClickedHot");
			string show = s.Show();
			Assert.Contains("MainGUI/Hot/Background texture:", show);
			// The background texture is 64 by 32, two items are listed, and clicking the first
			// opens its URL.
			Assert.Contains(" 64x32", show);
			Assert.Equal(2, GameObject.Find("MainGUI/Hot/Grid").GetComponentsInChildren<HotItem>().Length);
			s.Run("click MainGUI/Hot/Grid/Item");
			Assert.Contains("[OpenURL] http://www.vendor.example/hot/item0", s.Log);
		}
	}

	[Fact]
	public void GarageLocksCarsByTrophiesAndTheChosenCarSpawns()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedGarage", "click Car2");
			// With no trophies, clicking Car2 keeps it locked and SelectedCar stays 0.
			Assert.Contains("MainGUI/Garage/Car2/Lock", s.Show());
			Assert.Equal(0, PlayerPrefs.GetInt("SelectedCar"));
			for (int stage = 1; stage <= 3; stage++) PlayerPrefs.SetInt("Award " + stage, 2);
			s.Run("send Garage ClickedBack", "send Main ClickedGarage", "click Car2");
			string show = s.Show();
			// Award 2 on stages 1 to 3 gives 6 trophies. That unlocks Car2 but not Car3, and Car2
			// is saved and then spawned.
			Assert.Contains("MainGUI/Garage/TrophyCount \"6\"", show);
			Assert.DoesNotContain("MainGUI/Garage/Car2/Lock", show);
			Assert.Contains("MainGUI/Garage/Car3/Lock", show);
			Assert.Contains("MainGUI/Garage/Car2/Select", show);
			Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));
			s.Run("send Garage ClickedBack");
			s.Play();
			Assert.NotNull(GameObject.Find("DorvotroCar2"));
		}
	}

	[Fact]
	public void IntroCameraPlaysThenTheCountdownLeadsToGo()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedStart", "send Theme ClickedChallenge", "click 2", "wait 0.2");
			Camera main = GameObject.Find("Main Camera").camera;
			// The intro camera runs first, with the main camera off, for about 3 seconds.
			Assert.True(GameObject.Find("Intro Camera").camera.enabled);
			Assert.False(main.enabled);
			s.Run("wait 3");
			Assert.True(main.enabled);
			Assert.Contains("GameGUI/Ready/CountDown \"3\"", s.Show());
			s.Run("wait 1");
			Assert.Contains("GameGUI/Ready/CountDown \"2\"", s.Show());
			Assert.False(Game.instance.IsState(Game.GameState.CLEAR));
			s.Run("wait 2");
			Assert.Contains("GameGUI/Play/Life3", s.Show());
			Assert.Equal(GameGUI.GameState.Play, GameGUI.instance.state);
			Assert.True(GameGUI.instance.GetGameTime() > 0);
			int time = GameGUI.instance.GetGameTime();
			// Sixty frames of 1/60 second add about 100 to the game time, so it counts in
			// hundredths of a second.
			for (int i = 0; i < 60; i++) Engine.Frame(1 / 60f);
			Assert.InRange(GameGUI.instance.GetGameTime() - time, 99, 101);
		}
	}

	[Fact]
	public void ControlsDriveTheCarAndMoveTheCamera()
	{
		using (Session s = new Session())
		{
			s.Play("ClickedEasy");
			// The camera starts about 12 units from the car and is about 19.2 after ToggleZoom.
			Assert.InRange(Vector3.Distance(Camera.main.transform.position, Car().position), 11.9f, 12.1f);
			s.Run("press Acc", "wait 1");
			Assert.True(Car().position.z > 3);
			s.Run("release Acc", "press Brake", "wait 0.6", "release Brake");
			// A 0.6-second brake brings the car to a full stop.
			Assert.Equal(0f, RP3D.GetDorvotroCar().GetSpeed());
			float z = Car().position.z;
			s.Run("release Gear", "press Acc", "wait 0.5", "release Acc");
			Assert.Contains("GameGUI/Play/Gear sprite:gearR", s.Show());
			Assert.True(Car().position.z < z);

			SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
			s.Run("drag DragCamera 50 0");
			// Dragging rotates the camera, and ResetCamera eases it back to near 0 within 3
			// seconds.
			Assert.True(follow.rotationY > 0);
			s.Run("send Play ResetCamera", "wait 3");
			Assert.True(Mathf.Abs(follow.rotationY) < 0.1f);
			s.Run("send Play ToggleZoom", "wait 3");
			Assert.Contains("GameGUI/Play/Zoom sprite:zoomin", s.Show());
			Assert.InRange(Vector3.Distance(Camera.main.transform.position, Car().position), 19.1f, 19.3f);

			s.Run("send Play Pause");
			string time = GameObject.Find("GameGUI/Play/Time").GetComponent<UILabel>().text;
			s.Run("wait 1");
			// Pause sets timeScale to 0 and freezes the time label; Resume lets it change again.
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("GameGUI/Play/PauseMenu", s.Show());
			Assert.Contains("GameGUI/Play/Time \"" + time + "\"", s.Show());
			s.Run("send Play Resume", "wait 1");
			Assert.DoesNotContain("GameGUI/Play/Time \"" + time + "\"", s.Show());
		}
	}

	[Fact]
	public void ParkingStepByStepClearsWithAnAwardByTimeAndKeepsTheBest()
	{
		using (Session s = new Session())
		{
			s.Play();
			Assert.Contains("GameGUI/Play/Step \"Step 0/2\"", s.Show());
			s.Run(Session.Park);
			Assert.Contains("GameGUI/Play/Step \"Step 1/2\"", s.Show());
			Transform zone = GameObject.Find("ParkingZone2").transform;
			// Turning zone 2 by 180 degrees makes the second park show Revert instead of Success.
			zone.eulerAngles = new Vector3(0, 180, 0);
			s.Run(Session.Park);
			Assert.Contains("GameGUI/Play/Revert", s.Show());
			Assert.DoesNotContain("GameGUI/Play/Success", s.Show());
			zone.eulerAngles = Vector3.zero;
			// Once the zone is restored, a 0.5-second wait completes the clear.
			s.Run("wait 0.5");
			string show = s.Show();
			int time = GameGUI.instance.GetGameTime();
			Assert.Contains("GameGUI/Play/Success/Title sprite:titleResult3", show);
			Assert.Contains("GameGUI/Play/Success/Trophy texture:original-next-shield-trophy3", show);
			Assert.Contains("GameGUI/Play/Success/Time \"" + MainGUI.TimeToString(time) + "\"", show);
			Assert.Equal(3, PlayerPrefs.GetInt("Award 1"));
			Assert.Equal(time, PlayerPrefs.GetInt("Lap Time 1"));

			// After the countdown an extra 11-second wait makes the second clear slower. It earns
			// award 2, and the saved award 3 and best time stay.
			s.Run("send Success ClickedRestart", "wait 3.1", "wait 11");
			s.Run(Session.Park);
			s.Run(Session.Park);
			Assert.Contains("GameGUI/Play/Success/Title sprite:titleResult2", s.Show());
			Assert.Equal(3, PlayerPrefs.GetInt("Award 1"));
			Assert.Equal(time, PlayerPrefs.GetInt("Lap Time 1"));
		}
	}

	[Fact]
	public void EachHitCostsALifeAndTheLastShowsTheFailPage()
	{
		using (Session s = new Session())
		{
			s.Play();
			// Six seconds of acceleration hit the obstacle and cost one life.
			s.Run("press Acc", "wait 6");
			Assert.DoesNotContain("GameGUI/Play/Life3", s.Show());
			Assert.Contains("GameGUI/Play/Life2", s.Show());
			// The two Crash messages together cost one life.
			RP3D.GetDorvotroCar().SendMessage("Crash", 1f);
			RP3D.GetDorvotroCar().SendMessage("Crash", 1f);
			Assert.Contains("GameGUI/Play/Life1", s.Show());
			Assert.DoesNotContain("GameGUI/Play/Life2", s.Show());
			HitAgain(s);
			string show = s.Show();
			Assert.DoesNotContain("GameGUI/Play/Life1", show);
			Assert.Contains("GameGUI/Play/Fail", show);
			// The log holds two vibrations in total.
			Assert.Equal(2, s.Log.Split("[Vibrate]").Length - 1);

			s.Run("release Acc", "send Play Restart", "wait 3.1");
			Assert.DoesNotContain("GameGUI/Play/Fail", s.Show());
			// Moving the ground to the car's box collider fails the stage within 0.1 second.
			GameObject.Find("Ground").transform.position = Car().GetComponentInChildren<BoxCollisionController>().transform.position;
			s.Run("wait 0.1");
			Assert.Contains("GameGUI/Play/Fail", s.Show());
		}
	}

	[Fact]
	public void AfterTheResultRetryNextAndMenuGoWherePlayPageAndSuccessPageSay()
	{
		using (Session s = new Session())
		{
			// Stage 10 is the last Normal stage. Restart returns to Ready at step 0 with the car
			// at z 0, and Next from that stage loads the menu scene "stage0".
			s.Play("ClickedNormal", 10);
			s.Run(Session.Park);
			s.Run(Session.Park);
			s.Run("send Success ClickedRestart", "wait 0.1");
			Assert.Equal(GameGUI.GameState.Ready, GameGUI.instance.state);
			Assert.Equal(0, Game.instance.GetCurrStep());
			Assert.Equal(0f, Car().position.z);
			s.Run("wait 3.1");
			s.Run(Session.Park);
			s.Run(Session.Park);
			s.Run("send Success ClickedNext", "wait 1");
			Assert.Equal("stage0", Application.loadedLevelName);

			s.Play("ClickedNormal", 1);
			s.Run(Session.Park);
			s.Run(Session.Park);
			s.Run("send Success ClickedNext", "wait 0.1");
			// Next from Normal stage 1 loads NormalStage2.
			Assert.Equal("NormalStage2", Application.loadedLevelName);
			s.Run("wait 0.2", "send GameGUI ClickSkip", "wait 3.1", "send Play Menu", "wait 0.1");
			Assert.Equal("stage0", Application.loadedLevelName);
			s.Run("wait 0.5");
			// Menu from play loads stage0 and reopens the Stage page after 0.5 second.
			Assert.Equal(MainGUI.GUIState.Stage, MainGUI.instance.state);
		}
	}
}
