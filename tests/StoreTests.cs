/*
 * Checks the paid and social features through Play sessions built from save lines and flags: TV
 * rewards, the VIP and no-ads shop, trophy offers and their thanks, restore, the review popup,
 * screenshot sharing, and language-dependent texts and networks. Ended and LastLetter are prepared
 * saves that put a player past or just before the ending, With appends extra prefs lines to them,
 * Ending replays reaching the ending, and Pay lets a given number of coming purchases succeed.
 * Some tests skip the taps and send CreateRandomCoin straight to the TV object, then check counts
 * by range because the draws are random.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

using static Tests.Play;

namespace Tests
{
	/// <summary>The store and social side: TV ads, VIP and no ads, trophies, restore, review, sharing, languages
	/// (J22, J24-J28, J31, and the J4 keys of the store).</summary>
	public class StoreTests
	{
		// the ending letter (98) read: the zukan's save with its NEW mark tapped
		static readonly string[] Ended = { Help, "i\tisCreateNewMark0\t0", "i\tisTapNewMark98\t1" };

		/// <summary>
		/// Returns a new array with the base save's lines first and the extra ones after, so the
		/// shared static arrays are never changed.
		/// </summary>
		static string[] With(string[] save, params string[] more) { return save.Concat(more).ToArray(); }

		/// <summary>
		/// Compares whole names over Engine.Objects, so clones must be asked for with their (Clone)
		/// suffix.
		/// </summary>
		static int Count(string name) { return Engine.Objects.Count(g => g.name == name); }

		// the ending letter (98) owned and not yet read
		static readonly string[] LastLetter = { Help, "i\tisGet0\t0", "i\tisGet98\t1", "i\tisCreateNewMark0\t0", "i\tisCreateNewMark98\t1" };

		/// <summary>The ending as the player reaches it: the last letter opened from the letter icon, read, its ending closed.</summary>
		static void Ending(Play play)
		{
			play.ToMain();
			// From the main floor: open the letter icon, swipe the detail window to reach its
			// button, tap it, tap the ending, then let a tenth of a second pass so the windows
			// that follow can appear.
			play.Do("tap letter_icon(Clone)", "swipe DetailWindowData 0 600", "tap cmn_button01", "tap EndingObj", "wait 0.1");
		}

		static void Pay(int purchases, System.Action play)
		{
			// The finally block resets the count to 0, so a failing assertion inside cannot leave
			// paid purchases to the next test; at 0 the tests expect every purchase to report not
			// paid.
			StandardPurchasingModule.PayNextPurchases = purchases;
			try { play(); }
			finally { StandardPurchasingModule.PayNextPurchases = 0; }
		}

		[Fact]
		public void TvShowsWhenReadyAndItsAdGivesAFeverTheFirstTime()
		{
			using Play play = Play.From(new[] { Help }, "--speed", "x180min");
			play.ToMain();
			// A ready TV shows a character sprite and takes taps through its collider.
			Assert.Contains("TvTapPoint (-248, 354) sprite=tv_chara0 collider=on", play.Do("look TvTapPoint"));
			string window = play.Do("tap TvTapPoint", "look AdPopWindow");
			Assert.Contains("sound TV_TAP", window);
			Assert.Contains("AdPopWindow (0, 0) sprite=tv_ad_bg0", window);
			string watched = play.Do("tap tv_watch_button", "look");
			Assert.Contains("RewardedVideo: video watched", watched);
			Assert.Contains("music: FEVER", watched);
			Assert.DoesNotContain("AdPopWindow", watched);
			// The first TV reward is a fever, and the prefs store it as fever 1; later tests start
			// from that line to skip the first-time fever.
			Assert.Contains("i\tfever\t1", File.ReadAllText(play.Prefs));
			// Closing the window instead of watching gives no video and leaves no window behind.
			string closed = play.Do("wait 0.1", "tap TvTapPoint", "tap tv_close_button", "look");
			Assert.DoesNotContain("video watched", closed);
			Assert.DoesNotContain("AdPopWindow", closed);
		}

		[Fact]
		public void VipIconOpensTheShopThatUnlocksVipAndNoAdsOnlyWhenPaid()
		{
			using Play play = Play.From(new[] { Help });
			play.ToMain();
			// Waits up to 35 one-second steps for the VIP icon to reach its shown place before
			// tapping it.
			for (int s = 0; s < 35 && !play.Do("look VIP_Icon").Contains("VIP_Icon (248, 350)"); s++) play.Do("wait 1");
			Assert.Contains("sprite=vip_offer_window", play.Do("tap VIP_Icon", "look AdPopWindow"));
			string shop = play.Do("tap vip_offer_yes", "look VipShopWindow(Clone)");
			Assert.Contains("vip_buy_button_price (-130, 50) text=\"¥360 購入\"", shop);
			Assert.Contains("ad_delete_button_price (130, 50) text=\"¥360 購入\"", shop);
			// Without Pay both purchases fail: no banner is hidden, the gray covers and the badge
			// stay hidden, and the main music keeps playing.
			string unpaid = play.Do("tap vip_buy_button", "tap ad_delete_button", "look");
			Assert.Contains("jp.co.pririmex.subaru2cn.vip ¥360: not paid", unpaid);
			Assert.Contains("jp.co.pririmex.subaru2cn.noad ¥360: not paid", unpaid);
			Assert.DoesNotContain("HideBanner", unpaid);
			Assert.Contains("vip_buy_gray (-130, 120) image=button_gray hidden", unpaid);
			Assert.Contains("vip_badge (-290, 520) sprite=vip_badge hidden", unpaid);
			Assert.Contains("music: MAIN", unpaid);
			string paid = null;
			// Two paid purchases cover the two taps, in that order.
			Pay(2, () => paid = play.Do("tap vip_buy_button", "tap ad_delete_button", "look"));
			Assert.Contains("music VIP", paid);
			Assert.Contains("AdMob: HideBanner", paid);
			// With \r removed, the \n right after button_gray shows the gray cover is no longer
			// hidden.
			Assert.Contains("vip_buy_gray (-130, 120) image=button_gray\n", paid.Replace("\r", ""));
			Assert.Contains("ad_delete_gray (130, 120) image=button_gray\n", paid.Replace("\r", ""));
			Assert.Contains("vip_badge (-290, 520) sprite=vip_badge\n", paid.Replace("\r", ""));
			// 3.5 seconds covers one timed save, after which VIP, no ads, VIP music and a span
			// rate of 0.5 must be in the prefs.
			play.Do("wait 3.5");
			string saved = File.ReadAllText(play.Prefs);
			Assert.Contains("s\tisVIP\tTrue", saved);
			Assert.Contains("s\tisAdDelete\tTrue", saved);
			Assert.Contains("s\tisVipBGM\tTrue", saved);
			Assert.Contains("f\tExecManagerSpanBaseRate\t0.5", saved);
		}

		[Fact]
		public void KakinIconOfTheFourthStartAfterTheEndingSellsTrophiesOnlyWhenPaid()
		{
			using Play play = Play.From(With(Ended, "i\tvipCount\t3"));
			play.ToMain();
			Assert.Contains("TvTapPoint (-248, 354) sprite=tv_kakin_icon", play.Do("wait 16.5", "look TvTapPoint"));
			Assert.Contains("i\tvipCount\t0", File.ReadAllText(play.Prefs));
			// the icon is the TV: when its ad is ready it opens the ad; after that the offer
			if (play.Do("tap TvTapPoint", "look AdPopWindow").Contains("tv_watch_button")) play.Do("tap tv_close_button", "wait 2", "tap TvTapPoint");
			Assert.Contains("sprite=trophy_offer_window", play.Do("look AdPopWindow"));
			Assert.Contains("trophy_gold_button_price", play.Do("tap trophy_offer_yes", "look VipTrophyWindow(Clone)"));
			// A failed gold purchase leaves the trophy window open and the thanks coin hidden.
			string unpaid = play.Do("tap trophy_gold_button", "wait 0.1", "look");
			
			Assert.Contains("donation.gold ¥360: not paid", unpaid);
			Assert.Contains("VipTrophyWindow(Clone)", unpaid);
			Assert.Contains("coin_yell_kannsyajou01 (150, 468) sprite=coin_yell_kannsyajou01 hidden", unpaid);
			string paid = null;
			// A single paid silver purchase closes the window, shows the silver thanks and stores
			// trophyState 2.
			Pay(1, () => paid = play.Do("tap trophy_silver_button", "wait 0.1", "look"));
			Assert.DoesNotContain("VipTrophyWindow(Clone)", paid);
			Assert.Contains("AdPopWindow (0, 0) sprite=trophy_thanks_silver", paid);
			Assert.Contains("coin_yell_kannsyajou01 (150, 468) sprite=coin_yell_kannsyajou02 collider=on", paid);
			Assert.Contains("i\ttrophyState\t2", File.ReadAllText(play.Prefs));
			Assert.DoesNotContain("AdPopWindow", play.Do("tap trophy_thanks_close", "look"));
			// The thanks coin now shows its second sprite on the floor and opens the same silver
			// thanks again when tapped.
			Assert.Contains("sprite=trophy_thanks_silver", play.Do("tap coin_yell_kannsyajou01", "look AdPopWindow"));
		}

		[Fact]
		public void RestoreAnswersOnAndroidAndShowsTheConnectErrorOffline()
		{
			using Play play = Play.From(LastLetter);
			Ending(play);
			play.Do("tap zuka_review_vip_yes");
			// Two restore taps must together give exactly four BUTTON_OK sounds; Split yields one
			// more part than there are matches, hence the minus one.
			string restored = play.Do("tap VipTrophyWindow1_restore", "tap VipTrophyWindow1_restore", "look VipTrophyWindow1(Clone)");
			Assert.Equal(4, restored.Split("sound BUTTON_OK").Length - 1);
			Assert.DoesNotContain("NativeDialogs", restored);
			Assert.Contains("trophy_gold_button", restored);
			using Play offline = Play.From(LastLetter, "--offline");
			Ending(offline);
			string error = offline.Do("tap zuka_review_vip_yes", "tap VipTrophyWindow1_restore", "look");
			Assert.Contains("NativeDialogs: 通信エラーが発生しました。", error);
			Assert.DoesNotContain("VipTrophyWindow1(Clone)", error);
			Assert.Contains("Review_button_yes (-120, -110) sprite=Review_button_yes collider=on", error);
		}

		[Fact]
		public void ReviewPopupAfterTheEndingComesOnceUnderTheTrophyOfferAndOpensTheStore()
		{
			using Play play = Play.From(LastLetter);
			Ending(play);
			// Right after the ending the review popup holds the trophy offer, and its yes button
			// has its collider off while the offer is there.
			string popup = play.Do("look ReviewPopWindow");
			Assert.Contains("ZukaReviewVip", popup);
			Assert.Contains("Review_button_yes (-120, -110) sprite=Review_button_yes collider=off", popup);
			play.Do("tap zuka_review_vip_yes");
			string thanks = null;
			// A copper purchase closes the trophy window and shows its thanks; closing the thanks
			// turns the review button's collider on.
			Pay(1, () => thanks = play.Do("tap trophy_copper_button", "wait 0.1", "look"));
			Assert.Contains("AdPopWindow (0, 0) sprite=trophy_thanks_copper", thanks);
			Assert.DoesNotContain("VipTrophyWindow1(Clone)", thanks);
			string review = play.Do("tap trophy_thanks_close", "look");
			Assert.DoesNotContain("AdPopWindow", review);
			Assert.Contains("Review_button_yes (-120, -110) sprite=Review_button_yes collider=on", review);
			// Yes posts the store address through the share helper and switches to the normal
			// review window; no then removes the popup.
			string store = play.Do("tap Review_button_yes", "look ReviewPopWindow");
			Assert.Contains("postSNS: ExecURL", store);
			Assert.Contains("open https://play.google.com/store/apps/details?id=jp.co.pririmex.subaru2cn", store);
			Assert.Contains("NormalReviewWindowObj", store);
			Assert.Contains("no object ReviewPopWindow", play.Do("tap Review_button_no", "look ReviewPopWindow"));

			// once: a player who has had it gets no popup at the ending
			using Play again = Play.From(With(LastLetter, "i\tCreateReviewObj\t1"));
			Ending(again);
			Assert.Contains("no object ReviewPopWindow", again.Do("look ReviewPopWindow"));
			// and the letter closes with its ending, back to the floor
			string floor = again.Do("look DetailWindowData", "look top_ui_option01");
			Assert.Contains("no object DetailWindowData", floor);
			Assert.Contains("top_ui_option01 (250, 468) sprite=option_icon collider=on", floor);

			// a player with a trophy gets the review without the offer
			using Play donor = Play.From(With(LastLetter, "i\ttrophyState\t1"));
			Ending(donor);
			review = donor.Do("wait 0.1", "look ReviewPopWindow");
			Assert.DoesNotContain("ZukaReviewVip", review);
			Assert.Contains("Review_button_no (120, -110) sprite=Review_button_no collider=on", review);
		}

		[Fact]
		public void CameraIconAndTitleIconsShareAScreenshot()
		{
			using Play play = Play.From(new[] { Help });
			string title = play.Do("wait 0.1", "look TitleManager");
			// Without a language flag the app icon starts fully transparent.
			Assert.Contains("title_appli (50, -345) image=title_appli alpha=0.00 button", title);
			string line = play.Do("tap title_line", "wait 0.2");
			Assert.Contains("postSNS: TakeScreenShot", line);
			Assert.Contains("postSNS: LINE (screenshot)", line);
			// A title share takes a screenshot and posts it without opening any address.
			Assert.DoesNotContain("open ", line);
			play.ToMain();
			string window = play.Do("tap camera_icon", "wait 0.2", "look SnsWindow");
			Assert.Contains("postSNS: TakeScreenShot", window);
			Assert.Contains("sns_line (0, -20) sprite=sns_line collider=on", window);
			string shared = play.Do("tap sns_facebook", "wait 0.2", "look SnsWindow");
			Assert.Contains("postSNS: Facebook (screenshot)", shared);
			// A share from the window closes it, and so does the close button.
			Assert.Contains("no object SnsWindow", shared);
			Assert.Contains("no object SnsWindow", play.Do("tap camera_icon", "wait 0.2", "tap sns_close", "look SnsWindow"));
		}

		[Fact]
		public void ChineseTurnsTheTitleIconsToWechatAndWeiboAndTheAppAddressToItsOwn()
		{
			using Play play = Play.From(new[] { Help, "i\tisGet0\t0", "i\tisGet81\t1", "i\tisGet82\t1" }, "--language", "CHN");
			string title = play.Do("wait 0.1", "look TitleManager");
			Assert.DoesNotContain("title_line", title);
			Assert.Contains("title_facebook (-50, -345) image=title_wechat button", title);
			Assert.Contains("title_twitter (-150, -345) image=title_weibo button", title);
			Assert.Contains("title_appli (50, -345) image=title_appli button", title);
			Assert.Contains("postSNS: Wechat (screenshot)", play.Do("tap title_facebook", "wait 0.2"));
			Assert.Contains("open https://example.com/appli/android/chn", play.Do("tap title_appli"));
		}

		[Fact]
		public void LanguageGivesTheBookItsTextsAndTheirFont()
		{
			// Each tuple is a language, character 1's name and its explanation; the save owns only
			// character 1, so zukan_obj1 can be opened, and both texts must use that language's
			// font.
			foreach ((string language, string name, string explanation) in new[] { ("JPN", "ゴリ", "お客さん 2 の説明（仮）"), ("CHN", "大猩猩", "顾客 2 的说明（暂定）") })
			{
				using Play play = Play.From(new[] { Help, "i\tisGet0\t0", "i\tisGet1\t1" }, "--language", language);
				play.ToMain();
				string text = play.Do("tap main_icon03", "wait 1", "tap zukan_obj1", "look ZukanTextGrp");
				Assert.Contains("zukan_name_text (0, 40) text=\"" + name + "\" font=font_" + language, text);
				Assert.Contains("text=\"" + explanation + "\" font=font_" + language, text);
			}
		}

		[Fact]
		public void VipNoAdsVipMusicTrophyAndOfferCountSurviveAReload()
		{
			using Play play = Play.From(new[] { Help, "s\tisVIP\tTrue", "s\tisAdDelete\tTrue", "s\tisVipBGM\tTrue", "i\ttrophyState\t3", "i\tvipCount\t2" });
			// The two runs check the same state after the first load and after a quit and restart.
			for (int run = 0; run < 2; run++)
			{
				string shown = play.Printed() + play.Do("wait 2.5", "look");
				Assert.Contains("AdMob: HideBanner", shown);
				Assert.Contains("music: VIP", shown);
				Assert.Contains("vip_badge (-290, 520) sprite=vip_badge\n", shown.Replace("\r", ""));
				Assert.Contains("sprite=coin_yell_kannsyajou03 collider=on", shown);
				play.Do("quit");
				// Quit writes the prefs, so all five values must come back unchanged.
				string saved = File.ReadAllText(play.Prefs);
				Assert.Contains("s\tisVIP\tTrue", saved);
				Assert.Contains("s\tisAdDelete\tTrue", saved);
				Assert.Contains("s\tisVipBGM\tTrue", saved);
				Assert.Contains("i\ttrophyState\t3", saved);
				Assert.Contains("i\tvipCount\t2", saved);
				play.Start();
			}
		}

		[Fact]
		public void TvRewardIsAFeverFirstThenByTheWeightsOfItsCharacter()
		{
			using Play play = Play.From(new[] { Help });
			play.Do("wait 0.1");
			// Seed 22 makes the draws repeatable; on a save without fever the first draw must be a
			// fever and give no coins.
			UnityEngine.Random.InitState(22);
			GameObject tv = GameObject.Find("TvTapPoint");
			tv.SendMessage("CreateRandomCoin", false);
			Assert.Contains("music FEVER", play.Printed());
			Assert.Equal(0, Count("MoneyCoinGenerate(Clone)") + Count("GatyaCoinGenerate(Clone)"));
			// Character 0's weights 60, 30 and 10 over these 400 draws expect about 240 money
			// coins, 120 gacha coins and 40 fevers; the ranges allow for spread.
			for (int i = 0; i < 400; i++) tv.SendMessage("CreateRandomCoin", false);
			// character 0 (the only one on TV with nobody collected): money 60, gacha coins 30, fever 10
			int fevers = play.Printed().Split("music FEVER").Length - 1;
			Assert.InRange(Count("MoneyCoinGenerate(Clone)"), 200, 280);
			Assert.InRange(Count("GatyaCoinGenerate(Clone)"), 90, 150);
			Assert.InRange(fevers, 20, 60);

			// who is on TV: character 0 by 1, the collected ones 4, 9, 15, 22 by 4, 3, 2, 1
			string[] collected = { "i\tisGet0\t0", "i\tisGet4\t1", "i\tisGet9\t1", "i\tisGet15\t1", "i\tisGet22\t1" };
			using Play fans = Play.From(With(new[] { Help, "i\tfever\t1" }, collected));
			fans.Do("wait 0.1");
			tv = GameObject.Find("TvTapPoint");
			// Sized 23 so that index 22 fits; the index is the number after tv_chara in the sprite
			// name.
			int[] shown = new int[23];
			for (int i = 0; i < 550; i++)
			{
				tv.SendMessage("CreateRandomCoin", false);
				shown[int.Parse(tv.GetComponent<SpriteRenderer>().sprite.name.Substring("tv_chara".Length))]++;
			}
			// Weights 1, 4, 3, 2 and 1 total 11, so 550 draws expect 50, 200, 150, 100 and 50,
			// each checked with a range around that mean.
			Assert.InRange(shown[0], 25, 75);
			Assert.InRange(shown[4], 160, 240);
			Assert.InRange(shown[9], 115, 185);
			Assert.InRange(shown[15], 70, 130);
			Assert.InRange(shown[22], 25, 75);
		}

		[Fact]
		public void VipDoublesTheGachaCoinBurst()
		{
			foreach (bool vip in new[] { false, true })
			{
				using Play play = Play.From(new[] { Help, "i\tfever\t1", "s\tisVIP\t" + vip });
				play.Do("wait 0.1");
				GameObject tv = GameObject.Find("TvTapPoint");
				// Draws until a gacha burst appears, up to 100 tries, then waits a tenth of a
				// second for its coins to spawn.
				for (int i = 0; i < 100 && Count("GatyaCoinGenerate(Clone)") == 0; i++) tv.SendMessage("CreateRandomCoin", false);
				play.Do("wait 0.1");
				int coins = Count("gatya_coin(Clone)");
				// VIP must give 40 to 78 coins, about twice the 20 to 39 without it.
				if (vip) Assert.InRange(coins, 40, 78);
				else Assert.InRange(coins, 20, 39);
				// After 5 seconds the counter must show 50000 plus every coin of the burst.
				if (vip) Assert.Contains("NowGatyaMoney (-73, 489) text=\"" + (50000 + coins) + "\"", play.Do("wait 5", "look 2DCanvas"));
			}
		}

		[Fact]
		public void OfferCountsTheStartsAfterTheEndingOfAPlayerWithoutATrophy()
		{
			// Three saves: ended without a trophy, ended with trophy 1, and not ended; only the
			// first counts the start, taking vipCount from 2 to 3.
			string[][] saves = { With(Ended, "i\tvipCount\t2"), With(Ended, "i\tvipCount\t2", "i\ttrophyState\t1"), new[] { Help, "i\tvipCount\t2" } };
			int[] counts = { 3, 2, 2 };
			for (int i = 0; i < 3; i++)
			{
				using Play play = Play.From(saves[i]);
				play.Do("wait 0.1");
				Assert.Contains("i\tvipCount\t" + counts[i], File.ReadAllText(play.Prefs));
				if (i > 0) continue;
				// Two more restarts bring starts 4 and 5, and the prefs must hold vipCount 4 after
				// each of them.
				for (int start = 4; start <= 5; start++)
				{
					play.Do("quit");
					play.Start();
					play.Do("wait 0.1");
					Assert.Contains("i\tvipCount\t4", File.ReadAllText(play.Prefs));
				}
			}
		}

		[Fact]
		public void ShareWindowAndTitleIconsSwapNetworksByLanguage()
		{
			using Play korean = Play.From(new[] { Help }, "--language", "KOR");
			// In Korean the title_line icon takes the kakao image and shares there.
			Assert.Contains("title_line (-250, -345) image=title_kakao button", korean.Do("wait 0.1", "look TitleManager"));
			Assert.Contains("postSNS: Kakao (screenshot)", korean.Do("tap title_line", "wait 0.2"));
			korean.ToMain();
			string window = korean.Do("tap camera_icon", "wait 0.2", "look SnsWindow");
			Assert.Contains("sns_line (0, -20) sprite=sns_kakao", window);
			Assert.Contains("sns_facebook (-150, -20) sprite=sns_facebook", window);
			Assert.Contains("postSNS: Kakao (screenshot)", korean.Do("tap sns_line", "wait 0.2"));
			korean.Do("quit");

			using Play chinese = Play.From(new[] { Help }, "--language", "CHN");
			chinese.ToMain();
			window = chinese.Do("tap camera_icon", "wait 0.2", "look SnsWindow");
			// In Chinese the share window has no sns_line, and the facebook and twitter buttons
			// take the Chinese networks.
			Assert.DoesNotContain("sns_line", window);
			Assert.Contains("sns_facebook (-150, -20) sprite=sns_wechat", window);
			Assert.Contains("sns_twitter (150, -20) sprite=sns_weibo", window);
			Assert.Contains("postSNS: Weibo (screenshot)", chinese.Do("tap sns_twitter", "wait 0.2"));
		}
	}
}
