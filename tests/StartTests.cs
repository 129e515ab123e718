/*
 * Drives the game's start-up through scripted Play sessions. Each test builds a session, either
 * fresh or from save lines such as Help and flags, sends it commands like wait, tap, key and look
 * through Do, and checks the text that comes back or the prefs file. A quit followed by Start
 * restarts on the same prefs, which is how first-start and reload behaviour are checked.
 */
using System.IO;
using Xunit;

using static Tests.Play;

namespace Tests
{
	/// <summary>The start: splash, title, help, save and load, back key, ads (J1-J4, J29, J30).</summary>
	public class StartTests
	{
		[Fact]
		public void SplashPlaysTheJingleThenShowsTheTitle()
		{
			using Play play = new Play();
			string shown = play.Do("look");
			// The jingle must come before everything else, so the text already printed is joined
			// ahead of Do's result before checking the start.
			Assert.StartsWith("sound PRIRIMEX", play.Printed() + shown);
			Assert.Contains("title_logo", shown);
			Assert.Contains("pririmex_logo", shown);
		}

		[Fact]
		public void TitleFadesTheLogoPlaysMusicAndATapStartsTheGame()
		{
			using Play play = Play.From(new[] { Help });
			// After 2.5 seconds the fade is over: the splash logo is gone while the title logo
			// stays.
			string faded = play.Do("wait 2.5", "look");
			Assert.Contains("music MAIN", faded);
			Assert.DoesNotContain("pririmex_logo", faded);
			Assert.Contains("title_logo", faded);
			string started = play.Do("tap TitleManager", "look");
			Assert.Contains("sound BUTTON_OK", started);
			Assert.DoesNotContain("title_logo", started);
			Assert.Contains("sound BUTTON_OK", play.Do("tap main_icon01"));
		}

		[Fact]
		public void TapTapButtonOpensItsAddressOnlyWithTheChannelFlag()
		{
			using Play plain = Play.From(new[] { Help });
			// Without the channel flag the same tap must not open the address; the flagged session
			// below must open it and stay on the title.
			Assert.DoesNotContain("open https://www.taptap.com/app/134478", plain.Do("wait 2.5", "tap TapTapButton"));
			using Play channel = Play.From(new[] { Help }, "--taptap");
			string shown = channel.Do("wait 2.5", "tap TapTapButton", "look");
			Assert.Contains("open https://www.taptap.com/app/134478", shown);
			Assert.Contains("title_logo", shown);
		}

		[Fact]
		public void HelpShowsOnTheFirstStartOnlyAndThenTheHud()
		{
			using Play play = new Play();
			// Unlike sessions built from Help, a fresh one shows help page 0 on its first start,
			// with the money counter hidden beneath it.
			string help = play.Do("wait 2.5", "tap TitleManager", "wait 0.5", "look");
			Assert.Contains("help_page0", help);
			Assert.Contains("text=\"100000\" hidden", help);
			play.ToMain();
			string hud = play.Do("look");
			Assert.DoesNotContain("help_page", hud);
			// Removing \r lets the \n right after the quoted value prove the counter line carries
			// no hidden mark.
			Assert.Contains("NowMoney (-74, 536) text=\"100000\"\n", hud.Replace("\r", ""));
			play.Do("quit");
			play.Start();
			// The restart reads the prefs written by the first run, so the help must not come
			// back.
			Assert.DoesNotContain("help_page", play.Do("wait 2.5", "tap TitleManager", "wait 0.5", "look"));
		}

		[Fact]
		public void ProgressIsSavedEveryThreeSecondsAndComesBack()
		{
			using Play play = Play.From(new[] { Help, "i\tnowDay\t3", "i\tnowMoney\t1234", "i\tgatyaCoin\t7", "i\tshopTbl0\t2" });
			play.ToMain();
			string shown = play.Do("look");
			Assert.Contains("text=\"1234\"", shown);
			Assert.Contains("text=\"7\"", shown);
			Assert.Contains("sprite=days3", shown);
			// Deleting the file and then waiting 3.5 seconds proves the prefs are written again by
			// the timed save, not left over from the setup.
			File.Delete(play.Prefs);
			play.Do("wait 3.5");
			string saved = File.ReadAllText(play.Prefs);
			Assert.Contains("i\tnowMoney\t1234", saved);
			Assert.Contains("i\tshopTbl0\t2", saved);
			play.Do("quit");
			play.Start();
			play.ToMain();
			Assert.Contains("text=\"1234\"", play.Do("look"));
		}

		[Fact]
		public void BackKeyAsksBeforeQuittingAndDoesNothingOnTheTitle()
		{
			using Play play = Play.From(new[] { Help });
			// On the title the escape key must not open the quit question.
			Assert.DoesNotContain("back_key_yes", play.Do("key escape", "look"));
			play.ToMain();
			Assert.Contains("back_key_yes", play.Do("key escape", "look"));
			Assert.DoesNotContain("back_key_yes", play.Do("tap back_key_no", "look"));
			play.Do("key escape", "tap back_key_yes");
			// The yes button must end the game itself.
			Assert.True(play.Game.Quitted);
		}

		[Fact]
		public void BackKeyRunsTheChannelSdkExitWhenItHasOne()
		{
			using Play play = Play.From(new[] { Help }, "--sdk-exit");
			play.ToMain();
			string shown = play.Do("key escape");
			// One escape press, with no yes tap, is enough here: the channel's exit runs and the
			// game quits.
			Assert.Contains("TalkingDataGA: SDK exit", shown);
			Assert.True(play.Game.Quitted);
		}

		[Fact]
		public void AdsHideTheBannerWhenRemovedAndShowAnInterstitialOnEachPress()
		{
			using Play paid = Play.From(new[] { "s\tisAdDelete\tTrue" });
			// A save with ad removal hides the banner within a tenth of a second; a fresh save
			// must not.
			Assert.Contains("AdMob: HideBanner", paid.Do("wait 0.1"));
			using Play play = new Play();
			Assert.DoesNotContain("AdMob: HideBanner", play.Do("wait 0.1"));
			// On a save without ad removal, a tap on the title must bring an interstitial.
			Assert.Contains("AdCrops: ShowInterstitial", play.Do("tap TitleManager"));
		}
	}
}
