/*
 * Tests the rank server calls and the account, guest, rank-page and score-sync menu flows against
 * a running game. Each test opens a Session, drives the menus with typed commands and reads the
 * GUI back as text through Show. RankManager coroutines go through Run, which starts them on the
 * game's object for one frame; each callback writes the static answer field, and Run returns it.
 * Lap and Total store and read a nick's lap results, Labels pulls label texts out of the GUI dump,
 * and Type fills in the ID and password forms. The shared answer field depends on Session.cs
 * turning off parallel test runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	/// <summary>
	/// Holds the last callback value, or the "none" sentinel that Run sets before each call.
	/// </summary>
	static object answer;

	// Runs a RankManager call on the game's object for a frame; its callback sets answer.
	static object Run(IEnumerator routine)
	{
		// The sentinel tells "the callback never fired within the frame" apart from a callback
		// that passed null, as GetMyRank("nobody") does further down.
		answer = "none";
		Game.instance.StartCoroutine(routine);
		// A single 0.02-second frame has to be enough for the request and its callback; if it is
		// not, Run returns "none" and the assert that follows fails.
		Engine.Frame(0.02f);
		return answer;
	}

	static string Md5(string text)
	{
		// The lowercase hex MD5 of the UTF-8 bytes is the form the tests expect in PlayerPrefs
		// "PW" and pass to Login as the password.
		return System.Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// Theme 2 results land in the plain keys and theme 1 results in the "Easy" keys: the guest
	/// test stores theme 2 stage 1 and reads "Lap Time 1", and stores theme 1 stage 2 and reads
	/// "EasyLap Time 2".
	/// </summary>
	static void Lap(string nick, int theme, int stage, int medals, int lapTime)
	{
		Assert.Equal("0", Run(RankManager.Instance.LapTimeWithNick(nick, theme, stage, medals, lapTime, t => answer = t)));
	}

	static string Total(string nick)
	{
		// Returns the server's raw JSON array of the nick's stored laps, which ends in an empty
		// object "{}".
		return (string)Run(RankManager.Instance.GetTotalDataWithNick(nick, t => answer = t));
	}

	static string Labels(Session s, string path)
	{
		// Cuts each matching line from its first double quote and trims quotes and '\r'. An empty
		// label therefore joins as an empty word, which gives the double space in " 4  0
		// 00:00:00.00". Any line that matches the path must hold a quote, or Substring(-1) throws.
		return string.Join(" ", s.Show().Split('\n').Where(l => l.StartsWith(path)).Select(l => l.Substring(l.IndexOf('"')).Trim('"', '\r')));
	}

	static void Type(Session s, string page, string id, string pw, string conform)
	{
		// Clicks each field before typing into it; ClickPassward is the message name as the page
		// spells it.
		s.Run("send " + page + " ClickedID", "type " + id, "send " + page + " ClickPassward", "type " + pw);
		// Only the CreateID page has a confirmation field, so login calls pass null.
		if (conform != null) s.Run("send CreateID ClickedConform", "type " + conform);
		// The 0.1-second wait lets the server answer before the test reads state.
		s.Run("send " + page + " ClickedLogin", "wait 0.1");
	}

	[Fact]
	public void RegisterNeedsMatchingPasswordsSavesTheAccountAndRefusesATakenNick()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedRegister");
			Type(s, "CreateID", "ann", "pw1", "pw2");
			// With mismatched passwords the mismatch notice shows and no nick is saved.
			Assert.Contains("MainGUI/CreateID/PasswordMismatch", s.Show());
			Assert.Equal("", PlayerPrefs.GetString("Nick"));
			Type(s, "CreateID", "ann", "pw1", "pw1");
			Assert.Equal(MainGUI.GUIState.Main, MainGUI.instance.state);
			Assert.Equal("ann", PlayerPrefs.GetString("Nick"));
			Assert.Equal(Md5("pw1"), PlayerPrefs.GetString("PW"));
			// Login answers "0" for a known nick and password, and "1" for the unknown "Tom"
			// below.
			Assert.Equal("0", Run(RankManager.Instance.Login("ann", Md5("pw1"), t => answer = t)));
			s.Run("send Main ClickedRegister");
			// Registering a taken nick shows Fail and leaves the first account's saved password in
			// place.
			Type(s, "CreateID", "ann", "pw3", "pw3");
			Assert.Contains("MainGUI/CreateID/Fail", s.Show());
			Assert.Equal(Md5("pw1"), PlayerPrefs.GetString("PW"));
			// The page is still CreateID after the failure. Because "Tom" cannot log in, the
			// server must have received the nick whole rather than cut at '&'.
			Type(s, "CreateID", "Tom&Jerry", "pw", "pw");
			Assert.Equal("0", Run(RankManager.Instance.Login("Tom&Jerry", Md5("pw"), t => answer = t)));
			Assert.Equal("1", Run(RankManager.Instance.Login("Tom", Md5("pw"), t => answer = t)));
		}
	}

	[Fact]
	public void GuestGetsANickFromTheServerAndLogInPullsTheScoresOfAKnownAccount()
	{
		using (Session s = new Session())
		{
			// The account exists before the guest flow starts; its answer is not checked.
			Run(RankManager.Instance.CreateAccount("ann", Md5("pw"), t => answer = t));
			Lap("ann", 2, 1, 3, 1234);
			Lap("ann", 1, 2, 2, 2345);
			MainGUI.instance.ChangeState(MainGUI.GUIState.LogIn);
			s.Run("send LogIn ClickedGuest", "wait 0.1");
			// The server hands out the nick "Guest1", and the game marks the player as a guest
			// with "Guest" set to 1.
			Assert.Equal("Guest1", PlayerPrefs.GetString("Nick"));
			Assert.Equal(1, PlayerPrefs.GetInt("Guest"));
			Assert.Equal(MainGUI.GUIState.Main, MainGUI.instance.state);
			// CheckLogIn sends a guest back to the LogIn page.
			s.Run("send \"Main Camera\" CheckLogIn");
			Assert.Equal(MainGUI.GUIState.LogIn, MainGUI.instance.state);
			Type(s, "LogIn", "ann", "bad", null);
			Assert.Contains("MainGUI/LogIn/Fail", s.Show());
			Assert.Equal("Guest1", PlayerPrefs.GetString("Nick"));
			Type(s, "LogIn", "ann", "pw", null);
			Assert.Equal("ann", PlayerPrefs.GetString("Nick"));
			Assert.Equal(Md5("pw"), PlayerPrefs.GetString("PW"));
			// The login pulls ann's stored laps into the keys that match each theme and stage.
			Assert.Equal(1234, PlayerPrefs.GetInt("Lap Time 1"));
			Assert.Equal(3, PlayerPrefs.GetInt("Award 1"));
			Assert.Equal(2345, PlayerPrefs.GetInt("EasyLap Time 2"));
			Assert.Equal(2, PlayerPrefs.GetInt("EasyAward 2"));
			Assert.Equal(MainGUI.GUIState.Main, MainGUI.instance.state);
		}
	}

	[Fact]
	public void RankPageShowsNineRowsAndMyRow()
	{
		using (Session s = new Session())
		{
			// Totals add across themes and sort by medals, then by the lower time. Ann has 3+2=5
			// medals and 370000 hundredths of a second, shown as 01:01:40.00. Cat (3, 500) beats
			// bob (3, 900). Rows 4 to 9 have no player.
			Lap("ann", 2, 1, 3, 180000);
			Lap("ann", 2, 3, 2, 190000);
			Lap("bob", 2, 1, 3, 900);
			Lap("cat", 1, 1, 3, 500);
			PlayerPrefs.SetString("Nick", "bob");
			s.Run("send Main ClickedRank", "wait 0.1");
			Assert.Equal("1 ann 5 01:01:40.00 2 cat 3 00:00:05.00 3 bob 3 00:00:09.00"
				+ string.Concat(Enumerable.Range(4, 6).Select(i => " " + i + "  0 00:00:00.00")), Labels(s, "MainGUI/Rank/Bars/RankBar/"));
			// MyRank shows the row of the nick saved in PlayerPrefs, here bob at rank 3.
			Assert.Equal("3 bob 3 00:00:09.00", Labels(s, "MainGUI/Rank/MyRank/"));
		}
	}

	[Fact]
	public void RankManagerCallsAnswerThroughTheServer()
	{
		using (Session s = new Session())
		{
			Lap("ann", 2, 1, 3, 1000);
			Lap("ann", 2, 3, 2, 2000);
			Lap("bob", 2, 1, 3, 900);
			List<RankData> top = (List<RankData>)Run(RankManager.Instance.GetTopRank(1, d => answer = d));
			// Ann's total is 3+2=5 medals and 1000+2000=3000 time.
			Assert.Equal("1 ann 5 3000, 2 bob 3 900", string.Join(", ", top.Select(r => r.rank + " " + r.id + " " + r.medals + " " + r.totalLapTime)));
			List<StageRankData> stages = (List<StageRankData>)Run(RankManager.Instance.GetStageRank(2, d => answer = d));
			// The stage list always has 30 entries, one per stage. Stages without a record have an
			// empty id and a time of 0. On stage 1, bob's 900 beats ann's 1000.
			Assert.Equal(Enumerable.Range(1, 30), stages.Select(d => d.stage));
			Assert.Equal("bob 900,  0, ann 2000,  0", string.Join(", ", stages.Take(4).Select(d => d.id + " " + d.lapTime)));
			// CreateID binds the device id "dev1" to bob. Index 9 of GetMyRank's list holds the
			// caller's own row, after the nine top rows.
			Assert.Equal("0", Run(RankManager.Instance.CreateID("dev1", "bob", t => answer = t)));
			List<RankData> mine = (List<RankData>)Run(RankManager.Instance.GetMyRank("dev1", d => answer = d));
			Assert.Equal("2 bob", mine[9].rank + " " + mine[9].id);
			// GetTotalUser is read directly, not through Run.
			Assert.Equal(2, RankManager.Instance.GetTotalUser());
			Run(RankManager.Instance.CreateID(SystemInfo.deviceUniqueIdentifier, "ann", t => answer = t));
			// An empty device id resolves to this machine's SystemInfo.deviceUniqueIdentifier,
			// which was just bound to ann.
			Assert.Equal("ann", ((List<RankData>)Run(RankManager.Instance.GetMyRank("", d => answer = d)))[9].id);
			Assert.Null(Run(RankManager.Instance.GetMyRank("nobody", d => answer = d)));
			Run(RankManager.Instance.CreateAccount("ann", "a", t => answer = t));
			// CreatePassword replaces ann's password "a" with "b", so Login with "b" succeeds.
			Assert.Equal("0", Run(RankManager.Instance.CreatePassword("ann", "b", t => answer = t)));
			Assert.Equal("0", Run(RankManager.Instance.Login("ann", "b", t => answer = t)));
			// SendURL answers 0 for a page the server has and -1 for one it lacks.
			Assert.Equal(0, Run(RankManager.Instance.SendURL("http://rankserver.example/ori/Login.aspx?nick=ann&pw=b", n => answer = n)));
			Assert.Equal(-1, Run(RankManager.Instance.SendURL("http://rankserver.example/ori/None.aspx", n => answer = n)));
		}
	}

	[Fact]
	public void FirstCheckLogInWithoutNickSendsTheSavedScoresOnce()
	{
		using (Session s = new Session())
		{
			// Stage 3 has a lap time but no award and is not sent. Easy stage 5 and normal stages
			// 1 and 2 go up under an empty nick.
			PlayerPrefs.SetInt("Award 1", 3);
			PlayerPrefs.SetInt("Lap Time 1", 1500);
			PlayerPrefs.SetInt("Award 2", 1);
			PlayerPrefs.SetInt("Lap Time 2", 4000);
			PlayerPrefs.SetInt("Lap Time 3", 700);
			PlayerPrefs.SetInt("EasyAward 5", 2);
			PlayerPrefs.SetInt("EasyLap Time 5", 2500);
			s.Run("send \"Main Camera\" CheckLogIn", "wait 0.2");
			Assert.Equal("[{\"nick\":\"\",\"theme\":1,\"stage\":5,\"medals\":2,\"lapTime\":2500},"
				+ "{\"nick\":\"\",\"theme\":2,\"stage\":1,\"medals\":3,\"lapTime\":1500},"
				+ "{\"nick\":\"\",\"theme\":2,\"stage\":2,\"medals\":1,\"lapTime\":4000},{}]", Total(""));
			// SyncData set to 1 marks the upload as done, so the second CheckLogIn does not send
			// the stage 4 award added afterwards.
			Assert.Equal(1, PlayerPrefs.GetInt("SyncData"));
			PlayerPrefs.SetInt("Award 4", 1);
			s.Run("send \"Main Camera\" CheckLogIn", "wait 0.2");
			Assert.DoesNotContain("\"stage\":4", Total(""));
		}
	}

	[Fact]
	public void ClearingAStageSendsItsAwardAndLapTime()
	{
		using (Session s = new Session())
		{
			PlayerPrefs.SetString("Nick", "ann");
			s.Play();
			// Two parks clear both steps of stage 1.
			for (int i = 0; i < 2; i++)
				s.Run(Session.Park);
			int lap = PlayerPrefs.GetInt("Lap Time 1");
			Assert.True(lap > 0);
			// The lap and award the server received equal the ones saved locally.
			Assert.Contains("\"nick\":\"ann\",\"theme\":2,\"stage\":1,\"medals\":" + PlayerPrefs.GetInt("Award 1") + ",\"lapTime\":" + lap + "}", Total("ann"));
		}
	}
}
