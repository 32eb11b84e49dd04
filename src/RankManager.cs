using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankManager {

	private static RankManager instance = null;
	private static List<RankData> rankDatas;
	private static List<StageRankData> stageRankDatas;
	public delegate void delegateRankData(List<RankData> datas);
	public delegate void delegateStageRankData(List<StageRankData> datas);
	public delegate void delegateResultCreateID(string text);
	public delegate void delegateResultLapTime(bool success);
	public delegate void delegateResultUseHeart(int heart);

	private delegateStageRankData funcRecieveGetStageRank;
	private delegateRankData funcRankData;
	
	/// <summary>
	/// Every endpoint URL is this base followed by a page name and a query string. SendURL is the
	/// only method that does not use it.
	/// </summary>
	static string functionURL = "http://rankserver.example/ori/";
	
	/// <summary>
	/// Only GetRankWithNick and GetMyRank update this value, from the TotalUser field of the first
	/// JSON entry.
	/// </summary>
	int totalUser = 0;
	
	/// <summary>
	/// The constructor reassigns the static lists, so any new RankManager replaces the lists that
	/// earlier callbacks hold.
	/// </summary>
	public RankManager () {
		rankDatas = new List<RankData>();
		stageRankDatas = new List<StageRankData>();
	}

	public static RankManager Instance {
		get {
			if (instance == null) {
				instance = new RankManager ();
			}

			return instance;
		}
	}

	public void Add (RankData data) {
		rankDatas.Add (data);
	}

	public List<RankData> GetRankData () {
		return rankDatas;
	}

	public IEnumerator CreateAccount (string nick, string pw, delegateResultCreateID function) {
		Debug.Log ("CreateAccount : " + nick);
		// The nick and password are escaped, so characters such as & or spaces can't break the
		// query string.
		string url = functionURL + "CreateAccount.aspx?nick=" + WWW.EscapeURL (nick) + "&pw=" + WWW.EscapeURL (pw);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			// The callback receives the response body unparsed and null only on a transport error.
			// It is invoked without a null check, so the caller must pass one.
			function (www.text);
			Debug.Log ("yield CreateID : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator CreatePassword (string nick, string pw, delegateResultCreateID function) {
		Debug.Log ("CreatePassword : " + nick);
		string url = functionURL + "CreatePassward.aspx?nick=" + WWW.EscapeURL (nick) + "&pw=" + WWW.EscapeURL (pw);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield CreatePassword : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator GetGuest (delegateResultCreateID function) {
		Debug.Log ("GetGuest");
		string url = functionURL + "GetGuest.aspx";
		WWW www = new WWW (url);

		Debug.Log ("url = " + url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield GetGuest : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator Login (string nick, string pw, delegateResultCreateID function) {
		Debug.Log ("Login : " + nick);
		string url = functionURL + "Login.aspx?nick=" + WWW.EscapeURL (nick) + "&pw=" + WWW.EscapeURL (pw);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield Login : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator GetTotalDataWithNick (string nick, delegateResultCreateID function) {
		Debug.Log ("GetTotalDataWithNick : " + nick);
		string url = functionURL + "GetTotalDataWithNick.aspx?nick=" + WWW.EscapeURL (nick);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield GetTotalDataWithNick : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator LapTimeWithNick (string nick, int theme, int stage, int medals, int lapTime, delegateResultCreateID function) {
		Debug.Log ("LapTimeWithNick : " + nick);
		// Numbers are appended with default int formatting. The response goes to function as raw
		// text, the same as in the methods above.
		string url = functionURL + "LapTimeWithNick.aspx?nick=" + WWW.EscapeURL (nick) + "&theme=" + theme + "&stage=" + stage + "&medals=" + medals + "&lapTime=" + lapTime;
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield GetTotalDataWithNick : " + www.text);
		} else {
			function (null);
			Debug.Log ("Error : " + www.error);
		}
	}

	public IEnumerator CreateID (string id, string nick, delegateResultCreateID function) {
		Debug.Log ("CreateID : " + id);
		// Unlike nick, id is appended without escaping.
		string url = functionURL + "CreateID.aspx?id=" + id + "&nick=" + WWW.EscapeURL (nick);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			function (www.text);
			Debug.Log ("yield CreateID : " + www.text);
		} else {
			function (null);
			Debug.Log ("Internet connect error");
		}
	}

	public IEnumerator LapTime (int theme, int stage, int medals, int lapTime, delegateResultLapTime funcResultLapTime) {
		// The nick comes from the PlayerPrefs key "Nick" instead of a parameter.
		string url = functionURL + "LapTimeWithNick.aspx?nick=" + WWW.EscapeURL (PlayerPrefs.GetString ("Nick")) + "&theme=" + theme + "&stage=" + stage + "&medals=" + medals + "&lapTime=" + lapTime;
		Debug.Log ("LapTime:url = " + url);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			// Success is reported only when the body is exactly "0". Any other body, or a network
			// error, gives false.
			if (www.text == "0") {
				Debug.Log ("LapTime: Success");
				funcResultLapTime (true);
			} else {
				funcResultLapTime (false);
			}
		} else {
			funcResultLapTime (false);
		}
	}
	
	public IEnumerator GetRankWithNick (string nick, delegateRankData funcRankData) {
		Debug.Log ("GetRankWithNick : " + nick);
		
		string url = functionURL + "GetRankWithNick.aspx?nick=" + WWW.EscapeURL (nick);

		Debug.Log ("url = " + url);
		WWW www = new WWW (url);
		
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("GetMyRank = " + www.text);
			// The server's error reply is detected by an exact string comparison, so any
			// difference in spacing would be parsed as rank data instead.
			if (www.text.CompareTo ("{ \"rank\": 0, \"nick\": \"error\" }") == 0) {
				Debug.LogError ("GetMyRank");
				funcRankData (null);
			} else {
				rankDatas.Clear ();

				NGJson js = new NGJson (www.text);

				// The loop stops at GetCount() - 1, so the last JSON entry is not turned into a
				// RankData. int.Parse throws if a field is not numeric.
				for (int i=0;i<js.GetCount()-1;i++) {
					RankData data = new RankData (int.Parse (js.GetData (i, "rank")), 
					                               js.GetData (i, "nick"), 
					                               int.Parse (js.GetData (i, "TMC")), 
					                               int.Parse (js.GetData (i, "TLT")));
					rankDatas.Add (data);
				}
				
				totalUser = int.Parse(js.GetData(0, "TotalUser"));

				funcRankData (rankDatas);
			}
		} else {
			funcRankData (null);
		}
	}

	public IEnumerator GetMyRank (string id, delegateRankData funcRankData) {
		// An empty id falls back to the device's unique identifier.
		if (id.Length <= 0) {
			id = SystemInfo.deviceUniqueIdentifier;
		}

		string url = functionURL + "GetRank2.aspx?id=" + id;
		WWW www = new WWW (url);
		
		yield return www;

		// The list is cleared before the error check. On failure the callback gets null, and the
		// shared list stays empty.
		rankDatas.Clear ();

		if (www.error == null) {
			Debug.Log ("GetMyRank = " + www.text);
			if (www.text.CompareTo ("{ \"rank\": 0, \"nick\": \"error\" }") == 0) {
				Debug.LogError ("GetMyRank");
				funcRankData (null);
			} else {
				rankDatas.Clear ();

				NGJson js = new NGJson (www.text);

				for (int i=0;i<js.GetCount()-1;i++) {
					RankData data = new RankData (int.Parse (js.GetData (i, "rank")), 
					                               js.GetData (i, "nick"), 
					                               int.Parse (js.GetData (i, "TMC")), 
					                               int.Parse (js.GetData (i, "TLT")));
					rankDatas.Add (data);
				}

				totalUser = int.Parse(js.GetData(0, "TotalUser"));

				funcRankData (rankDatas);
			}
		} else {
			funcRankData (null);
		}
	}

	public int GetTotalUser () {
		return totalUser;
	}

	public IEnumerator GetTopRank (int page, delegateRankData funcRankData) {
		string url = functionURL + "GetTopRank.aspx?page=" + page;
		WWW www = new WWW (url);
		
		yield return www;

		// Unlike GetMyRank, every entry is read here, and the server's error reply still ends in a
		// callback with an empty list, not null.
		rankDatas.Clear ();
		
		if (www.error == null) {
			if (www.text.CompareTo ("{ \"rank\": 0, \"nick\": \"error\" }") == 0) {
				Debug.LogError ("GetTopRank : error");
			} else {
				NGJson js = new NGJson (www.text);
				for (int i=0;i<js.GetCount();i++) {
					RankData data = new RankData (int.Parse (js.GetData (i, "rank")), 
					                               js.GetData (i, "nick"), 
					                               int.Parse (js.GetData (i, "TMC")), 
					                               int.Parse (js.GetData (i, "TLT")));
					rankDatas.Add (data);
				}
			}
			
			funcRankData (rankDatas);
		} else {
			Debug.Log ("www.error " + www.error);
			funcRankData (null);
		}
	}

	public IEnumerator GetStageRank (int theme, delegateStageRankData function) {
		string url = functionURL + "GetStageRank.aspx?theme=" + theme;
		WWW www = new WWW (url);

		yield return www;

		stageRankDatas.Clear ();

		if (www.error == null) {
			if (www.text.CompareTo ("{ \"rank\": 0, \"nick\": \"error\" }") == 0) {
				Debug.LogError ("GetStageRank : Error");
			} else {
				NGJson js = new NGJson (www.text);

				
				// Gaps are filled with placeholders that have an empty nick and a lap time of 0.
				// Server stages 1 and 3 give stage 1, a placeholder for 2, then stage 3. Entries
				// are expected in ascending stage order. A repeated or lower stage is appended
				// without placeholders.
				int stage = 1;
				for (int i=0;i<js.GetCount();i++) {
					StageRankData data = new StageRankData (int.Parse (js.GetData (i, "stage")), 
					                                         js.GetData (i, "nick"), 
					                                         int.Parse (js.GetData (i, "lapTime")));

					if (data.stage == stage) {
						stageRankDatas.Add (data);
					} else {
						for (int j=stage;j<data.stage;j++) {
							StageRankData temp = new StageRankData (j, string.Empty, 0);
							stageRankDatas.Add (temp);
						}
						stageRankDatas.Add (data);
					}

					stage = data.stage + 1;
				}

				// The list is padded through stage 30. When the last server stage is 30 or higher,
				// nothing is added.
				for (int i=stage;i<=30;i++) {
					StageRankData temp = new StageRankData (i, string.Empty, 0);
					stageRankDatas.Add (temp);
				}
			}

			function (stageRankDatas);
		} else {
			Debug.Log ("GetStageRank : www.error = " + www.error);
			function (null);
		}
	}


	/// <summary>
	/// The URL is used as given, without the base prefix. The callback gets the body parsed as an
	/// int, which throws if the body is not an integer, or -1 on a network error. A null callback
	/// is allowed.
	/// </summary>
	public IEnumerator SendURL (string url, delegateResultUseHeart function) {
		WWW www = new WWW (url);

		yield return www;

		if (www.error == null) {
			if (function != null)
				function (int.Parse (www.text));
		} else {
			Debug.Log ("SendURL : url = " + url + "\nwww.error = " + www.error);

			if (function != null)
				function (-1);
		}
	}

	/// <summary>
	/// Copies server records into PlayerPrefs. The server's theme number is 1-based and is turned
	/// into a theme-name index by subtracting 1. As in the rank readers, the last entry is skipped.
	/// </summary>
	public void ResultGetTotalData (string text) {
		NGJson js = new NGJson (text);

		for (int i=0;i<js.GetCount()-1;i++) {
			int stage = int.Parse (js.GetData (i, "stage"));
			int lapTime = int.Parse (js.GetData (i, "lapTime"));
			int medal = int.Parse (js.GetData (i, "medals"));
			string theme = Game.instance.GetThemeName (int.Parse (js.GetData (i, "theme")) - 1);

			// Theme 1 and stage 3 write the key GetThemeName(0) + "Lap Time 3" for the lap time,
			// and GetThemeName(0) + "Award 3" for the medals.
			PlayerPrefs.SetInt (string.Format (theme + "Lap Time " + stage), lapTime);

			PlayerPrefs.SetInt (theme + "Award " + stage, medal);
		}
	}
}
