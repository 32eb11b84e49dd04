/*
 * Drives the game through a Session with scripted commands, then checks the log and the shown
 * screen for ad behaviour. It covers the paid remove-ads purchase and the restore, banners on ad
 * pages and at a stage's start, interstitials after a clear or a fail by FullBannerRatio, the
 * Escape exit dialog and the random exit banner. Several tests rewrite the text that Session.Www
 * serves to set hideAdmobStage or FullBannerRatio. GoogleIAB.paid switches purchases to succeed
 * and is reset afterwards.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Remove ads, banners and interstitials, the exit dialog.
public class AdsTests
{
	/// <summary>
	/// Tests append a digit and ".png", so the fifth character from the end of a full URL is that
	/// digit: for Item + "0.png" it is '0'.
	/// </summary>
	const string Item = "http://www.vendor.example/RP3D/Update/HOT_item_00";
	/// <summary>
	/// In these tests, parking twice and waiting 0.6 s brings a played stage to its success screen.
	/// </summary>
	static void Clear(Session s)
	{
		s.Run(Session.Park);
		s.Run(Session.Park);
		s.Run("wait 0.6");
	}

	static int Count(string text, string pattern) { return Regex.Matches(text, pattern).Count; }

	/// <summary>
	/// Counts a first show ("created and shown") and later shows alike.
	/// </summary>
	static int Banners(string log) { return Count(log, @"\[Ads\] banner (created and )?shown"); }

	[Fact]
	public void RemoveAdIsRefusedUnpaidAndOncePaidHidesButtonsAndBanners()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedRemoveAd");
			Assert.Contains("[Billing] init: billing supported", s.Log);
			Assert.Contains("[Billing] queryInventory: ", s.Log);
			Assert.Matches(@"\[Billing\] purchase refused: \S+\.removeads", s.Log);
			Assert.Equal(0, PlayerPrefs.GetInt("RemoveAd"));
			Assert.Contains("MainGUI/Main/RemoveAd sprite:btn_removeads", s.Show());
			Assert.Contains("MainGUI/Main/Restore sprite:btn_restore", s.Show());

			s.Run("send Main ClickedRestore");
			// Restore consumes seven products, the removeads one among them.
			Assert.Equal(7, Count(s.Log, @"\[Billing\] consumeProduct: "));
			Assert.Matches(@"consumeProduct: \S+\.removeads", s.Log);

			GoogleIAB.paid = true;
			// The finally resets paid even if the step throws, so later tests stay unpaid.
			try { s.Run("send Main ClickedRemoveAd", "wait 0.1"); }
			finally { GoogleIAB.paid = false; }
			Assert.Equal(1, PlayerPrefs.GetInt("RemoveAd"));
			Assert.DoesNotContain("MainGUI/Main/RemoveAd", s.Show());
			Assert.DoesNotContain("MainGUI/Main/Restore", s.Show());
			Assert.Contains("[Ads] banner hidden", s.Log);

			s.Run("send Main ClickedStart");
			Assert.Equal(MainGUI.GUIState.Theme, MainGUI.instance.state);
			Assert.Equal(0, Banners(s.Log));
		}
	}

	[Fact]
	public void BannerShowsOnAdPagesAndAtAStagesStartAndHidesAtGo()
	{
		using (Session s = new Session())
		{
			s.Run("send Main ClickedGarage");
			Assert.Equal(1, Banners(s.Log));
			s.Run("send Garage ClickedBack");
			Assert.Equal(1, Count(s.Log, @"\[Ads\] banner hidden"));
			s.Run("send Main ClickedStart", "send Theme ClickedNormal");
			Assert.Equal(2, Banners(s.Log));
			s.Run("click 1", "wait 0.2");
			// The Theme page and the stage click each show a banner, three in all, while only
			// leaving the garage has hidden one so far.
			Assert.Equal(3, Banners(s.Log));
			Assert.Equal(1, Count(s.Log, @"\[Ads\] banner hidden"));
			// Skipping and then waiting 3.1 s outlasts the countdown to Go, which hides the banner
			// a second time.
			s.Run("send GameGUI ClickSkip", "wait 3.1");
			Assert.Equal(2, Count(s.Log, @"\[Ads\] banner hidden"));
		}
	}

	[Fact]
	public void StagesBelowHideAdmobStageShowNoAds()
	{
		// hideAdmobStage=5 puts this stage under the threshold, and ratio 100 means an
		// interstitial would otherwise follow, so seeing neither ad shows the stage gate.
		using (Session s = new Session(www: Session.Www(c => c.Replace("hideAdmobStage=0", "hideAdmobStage=5").Replace("FullBannerRatio=50", "FullBannerRatio=100"))))
		{
			s.Play();
			Clear(s);
			Assert.Contains("GameGUI/Play/Success", s.Show());
			Assert.Equal(0, Banners(s.Log));
			Assert.DoesNotContain("interstitial", s.Log);
		}
	}

	[Fact]
	public void InterstitialFollowsAClearOrAFailAtFullBannerRatioPercent()
	{
		using (Session s = new Session(www: Session.Www(c => c.Replace("FullBannerRatio=50", "FullBannerRatio=100"))))
		{
			s.Play();
			Clear(s);
			Assert.Equal(1, Count(s.Log, @"\[Ads\] interstitial displayed"));
			s.Run("send Success ClickedRestart", "wait 3.1");
			for (int i = 0; i < 3; i++)
			{
				RP3D.GetDorvotroCar().SendMessage("Crash", 1f);
				s.Run("wait 0.6");
			}
			Assert.Contains("GameGUI/Play/Fail", s.Show());
			Assert.Equal(2, Count(s.Log, @"\[Ads\] interstitial displayed"));
		}
		using (Session s = new Session(www: Session.Www(c => c.Replace("FullBannerRatio=50", "FullBannerRatio=0"))))
		{
			s.Play();
			Clear(s);
			Assert.Contains("GameGUI/Play/Success", s.Show());
			Assert.DoesNotContain("interstitial", s.Log);
		}
	}

	[Fact]
	public void EscapePausesWithTheExitDialogCancelResumesAndExitQuits()
	{
		using (Session s = new Session())
		{
			s.Run("key Escape");
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("MainGUI/ExitDialog/Question", s.Show());
			Assert.Contains("[CrossPlugin] prepared", s.Log);
			Assert.DoesNotContain("[CrossPlugin] shown", s.Log);
			s.Run("send MainGUI ClickedCancel");
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain("ExitDialog", s.Show());

			s.Run("send Main ClickedStart", "send Theme ClickedNormal", "click 1", "wait 0.2", "send GameGUI ClickSkip", "wait 0.5", "key Escape");
			string before = s.Show();
			Assert.Contains("GameGUI/ExitDialog/Question", before);
			// Time is stopped while the dialog is open, so two seconds change nothing on screen.
			s.Run("wait 2");
			Assert.Equal(before, s.Show());
			s.Run("send GameGUI ClickedCancel", "wait 1");
			Assert.Contains("GameGUI/Ready/CountDown \"2\"", s.Show());
			s.Run("send GameGUI Exit");
			Assert.True(Engine.quitRequested);
		}
	}

	[Fact]
	public void ExitBannerShowsARandomDownloadedAdAndOpensItsLink()
	{
		using (Session s = new Session())
		{
			ExitAdManager m = GameObject.Find("MainGUI").GetComponent<ExitAdManager>();
			s.Run("key Escape");
			m.ad.Show(Item + "9.png", "x");
			s.Run("wait 0.5");
			Assert.DoesNotContain("Banner", s.Show());

			m.AddURL(Item + "0.png", "link0");
			m.AddURL(Item + "1.png", "link1");
			string seen = "";
			// Each link must match the digit of the URL drawn with it, and 30 draws make missing
			// either URL almost impossible.
			for (int i = 0; i < 30; i++)
			{
				string url = m.RandomURLIndex();
				Assert.Equal("link" + url[url.Length - 5], m.GetLink());
				seen += url[url.Length - 5];
			}
			Assert.Contains("0", seen);
			Assert.Contains("1", seen);
			m.ad.Show(Item + "0.png", "link0");
			s.Run("wait 0.5");
			Assert.Contains("MainGUI/ExitDialog/Banner texture:HOT_item_000 32x16", s.Show());
			s.Run("send MainGUI ClickedBanner", "send Banner Clicked");
			// The dialog's banner button and the banner itself each open a link, two in all.
			Assert.Equal(2, Count(s.Log, @"\[OpenURL\] link"));
		}
	}
}
