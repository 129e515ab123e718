/*
 * Drives the game through Play to check the shop floor: menus, stocking, selling, customers,
 * coins, withering, trash, day changes, rooms, fever and notifications, then the rules beneath
 * them. Saves come from Saved, often with Timer and Customers lines. A timer's start time is set
 * relative to DateTime.Now, so the game works out the ticks that fell while it was closed. Kids,
 * X, Sweets and Gauge parse the printed look lines. TurnTo switches rooms before a tap, because
 * objects in the other room count as off the screen. With --speed xNmin a real second is N game
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

using static Tests.Play;

namespace Tests
{
	/// <summary>The shop floor: menus, stocking, selling, customers, coins, withering, trash, days, rooms, fever, notifications
	/// (J4-J11, J14, J18, J20, J23), then the rules beneath them.</summary>
	public class ShopFloorTests
	{
		/// <summary>A save past the help, with what a test adds.</summary>
		static string[] Saved(params string[] lines) { return new[] { Help, "i\tnowDay\t0", "i\tnowMoney\t100000" }.Concat(lines).ToArray(); }

		/// <summary>A saved timer (ExecManager) of a stock type, started some real seconds ago.</summary>
		static string[] Timer(string name, int id, double startedAgo, float nextSec, double endedAgo = -1)
		{
			// A timer still running has IsRun 1 and EndTime "0". One that ended endedAgo seconds
			// back has IsRun 0 and that end time. NextSec is the seconds until the next tick.
			return new[]
			{
				"i\t" + name + "ExecId\t" + id, "i\t" + name + "IsRun\t" + (endedAgo < 0 ? 1 : 0),
				"s\t" + name + "StartTime\t" + Ago(startedAgo), "s\t" + name + "EndTime\t" + (endedAgo < 0 ? "0" : Ago(endedAgo)),
				"f\t" + name + "NextSec\t" + nextSec, "f\t" + name + "SpanBaseRate\t1",
			};
		}
		/// <summary>
		/// DateTime ticks are 10,000,000 a second. For example, 1210 s back is 12,100,000,000 ticks
		/// before now.
		/// </summary>
		static string Ago(double seconds) { return (DateTime.Now.Ticks - (long)(seconds * 10000000)).ToString(); }

		/// <summary>Saved customers: (id, in the left room, withered).</summary>
		static string[] Customers(params (int id, bool left, bool kare)[] all)
		{
			// The room counts are derived from the flags, so they always match the per-customer
			// lines below.
			List<string> lines = new List<string>
			{
				"i\tleftGakiCount\t" + all.Count(c => c.left), "i\trightGakiCount\t" + all.Count(c => !c.left),
			};
			for (int i = 0; i < all.Length; i++)
			{
				lines.Add("i\tmyId" + i + "\t" + all[i].id);
				lines.Add("i\tisLeft" + i + "\t" + (all[i].left ? 1 : 0));
				lines.Add("i\tisKare" + i + "\t" + (all[i].kare ? 1 : 0));
			}
			return lines.ToArray();
		}

		sealed class Seen
		{
			public string Name, Sprite;
			public int X;
			public bool Tappable;
		}

		/// <summary>The customers a look shows.</summary>
		static List<Seen> Kids(string look)
		{
			// Any cloned object with a sprite and a collider flag counts, except memories
			// (omoide). Trash has no (Clone) in its name, so it never matches.
			return Regex.Matches(look, @"(\w+)\(Clone\) \((-?\d+), -?\d+\) sprite=(\w+).* collider=(on|off)")
				.Where(m => m.Groups[1].Value != "omoide")
				.Select(m => new Seen { Name = m.Groups[1].Value, X = int.Parse(m.Groups[2].Value), Sprite = m.Groups[3].Value, Tappable = m.Groups[4].Value == "on" })
				.ToList();
		}

		/// <summary>
		/// Takes the first x coordinate in the text, which is the first object the look printed.
		/// </summary>
		static int X(string look) { return int.Parse(Regex.Match(look, @"\((-?\d+), ").Groups[1].Value); }

		/// <summary>How many sweets on the shelves show this (e.g. a fading or gone "alpha=").</summary>
		static int Sweets(string text, string what) { return Regex.Matches(text, @"(?m)^\s*dagashi\d+ .*" + Regex.Escape(what)).Count; }

		/// <summary>Turns to the room of the first object of that name, as a player looks for it.</summary>
		static void TurnTo(Play play, string name)
		{
			// The right room starts at x 320. NowMoney shows which room the camera is in, so the
			// arrow is tapped only when the target is in the other room.
			bool there = X(play.Do("look " + name)) > 320, here = X(play.Do("look NowMoney")) > 320;
			if (there != here) play.Do(here ? "tap top_ui_button02" : "tap top_ui_button01", "wait 0.6");
		}

		/// <summary>
		/// The number before the slash is the value shown on the gauge.
		/// </summary>
		static int Gauge(string look) { return int.Parse(Regex.Match(look, @"slider=(\d+)/").Groups[1].Value); }

		// ---- the jobs

		[Fact]
		public void J6_SiireIconOpensItsWindowMovesTheCountersAndQuietsTheFloor()
		{
			using Play play = Play.From(Saved("i\tnowMoney\t1234", "i\tgatyaCoin\t56", "i\ttrashCreateCount\t1", "i\ttrashIndex0\t2"));
			play.ToMain();
			// The trash lines show whether the floor still takes taps: the collider turns off
			// while a window is open and back on when it closes.
			string floor = play.Do("look", "look Trash");
			// the counters stand where the money and gacha coins fly (Coin.cs)
			Assert.Contains("NowMoney (-74, 536) text=\"1234\"", floor);
			Assert.Contains("NowGatyaMoney (-73, 489) text=\"56\"", floor);
			Assert.Contains("sprite=gomi2 collider=on", floor);
			string open = play.Do("tap main_icon01", "look", "look Trash");
			Assert.Contains("sound BUTTON_OK", open);
			Assert.Contains("shiire_window", open);
			Assert.Contains("shiire_text (0, 360) text=", open);
			Assert.Contains("NowMoney (0, 300) text=\"1234\"", open);
			Assert.Contains("NowGatyaMoney (-73, 489) text=\"56\" alpha=0.00", open);
			Assert.Contains("sprite=gomi2 collider=off", open);
			string closed = play.Do("tap main_icon01", "look", "look Trash");
			Assert.Contains("sound BUTTON_CANSEL", closed);
			Assert.DoesNotContain("shiire_", closed);
			Assert.Contains("NowMoney (-74, 536) text=\"1234\"", closed);
			Assert.Contains("sprite=gomi2 collider=on", closed);
		}

		[Fact]
		public void J7_StockingScrollsTheListRefusesALockedTypeAndBuysAnOpenOne()
		{
			using Play play = Play.From(Saved("i\tnowMoney\t1000"));
			play.ToMain();
			play.Do("tap main_icon01");
			// Stock 1 is locked, so its tap is refused with the window kept open and the money
			// unchanged.
			string locked = play.Do("tap shiire_icon1", "look");
			Assert.Contains("sound BUTTON_CANSEL", locked);
			Assert.Contains("text=\"1000\"", locked);
			Assert.Contains("shiire_window", locked);
			// A zero-length swipe on the right arrow acts as a tap and scrolls the list left.
			Assert.True(X(play.Do("swipe cmn_arrow02 0 0", "look shiire_icon0")) < -250);
			Assert.DoesNotContain("alpha", play.Do("look cmn_arrow01"));
			// Dragging the bar to its end brings the last icon to 200 and fades the right arrow.
			string end = play.Do("swipe cmn_scrollbar01 220 0", "look shiire_icon8", "look cmn_arrow02");
			Assert.Contains("shiire_icon8 (200, 100)", end);
			Assert.Contains("cmn_arrow02 (285, 100) sprite=cmn_arrow02 alpha=0.00", end);
			Assert.Contains("shiire_icon0 (-200, 100)", play.Do("swipe cmn_scrollbar01 -220 0", "look shiire_icon0"));
			// Stock 0 costs 500, so 1000 becomes 500. The window closes and the gauge starts at a
			// full hour, 3600/3600.
			string bought = play.Do("tap shiire_icon0", "look");
			Assert.Contains("sound BUY", bought);
			Assert.Contains("NowMoney (-74, 536) text=\"500\"", bought);
			Assert.DoesNotContain("shiire_window", bought);
			Assert.Matches(@"dagashi0 \(-240, 220\) sprite=dagashi0\r?\n", bought);
			Assert.Contains("slider=3600/3600", bought);
		}

		[Fact]
		public void J8_SellingRunsTheGaugeDownInTheStockColourAndEmptiesTheShelvesATenthAtATime()
		{
			using Play play = Play.From(Saved("i\tnowMoney\t5000", "i\tshopTbl0\t2"), "--speed", "x60min");
			play.ToMain();
			Assert.Contains("sound BUY", play.Do("tap main_icon01", "tap shiire_icon1"));
			// past half of the two hours (x60min: a real second is an hour), a sweet gone each tenth; the gauge shows whole seconds
			string half = play.Do("wait 1.3", "look ShiireGauge", "look DagashiManager");
			int left = Gauge(half);
			Assert.InRange(left, 1, 3599);
			Assert.Contains("image=gauge_fill1", half);
			// Each sweet takes a tenth of 7200 s, which is 720 s. The gone count is therefore the
			// elapsed seconds, 7200 minus what is left, divided by 720. The range allows one
			// second either way for rounding.
			Assert.InRange(Sweets(half, "alpha="), (7199 - left) / 720, (7201 - left) / 720);
			Assert.Contains("dagashi4 (240, 220) sprite=dagashi4 alpha=", half);
			string sold = play.Do("wait 1", "look ShiireGauge", "look DagashiManager");
			Assert.Contains("slider=0/10", sold);
			Assert.Equal(10, Sweets(sold, "alpha="));
		}

		[Fact]
		public void J9_EachTickOfTheSellingTimerBringsACustomerIntoARoom()
		{
			using Play play = Play.From(Saved(), "--speed", "x180min");
			play.ToMain();
			Assert.Empty(Kids(play.Do("look SetColliderGrp")));
			play.Do("tap main_icon01", "tap shiire_icon0");
			List<Seen> kids = Kids(play.Do("wait 1.5", "look SetColliderGrp"));
			Assert.Equal(12, kids.Count);	// an hour of stock 0, one every 5 minutes
			Assert.All(kids, k => Assert.True(k.Tappable && k.X > -320 && k.X < 960 && k.Sprite.StartsWith("zukan")));
		}

		[Fact]
		public void J10_TappingACustomerSendsItOffWithItsCoinsAndCollectsItsKindOnce()
		{
			using Play play = Play.From(Saved("i\tnowMoney\t1000").Concat(Customers((0, true, false), (0, true, false))).ToArray());
			play.ToMain();
			string tapped = play.Do("tap Hanatare(Clone)", "look");
			Assert.Contains("sound GAKI_TAP", tapped);
			Assert.Contains("sound NOTICE", tapped);
			Assert.Contains("notice_zukan", tapped);
			Assert.Contains("new_mark", tapped);
			// Three money sounds for a normal customer raise 1000 to 1300, which is 100 a coin.
			string paid = play.Do("wait 4.5", "look");
			Assert.Equal(3, Count(paid, "sound MONEY"));
			Assert.Contains("NowMoney (-74, 536) text=\"1300\"", paid);
			Assert.DoesNotContain("notice_zukan", paid);
			Assert.Single(Kids(paid));
			// The second customer of the same kind makes no notice, since the kind is collected
			// once, yet both taps are counted.
			string again = play.Do("tap Hanatare(Clone)", "wait 0.5");
			Assert.Contains("sound GAKI_TAP", again);
			Assert.DoesNotContain("sound NOTICE", again);
			play.Do("quit");
			Assert.Contains("i\tgakiTapNum0\t2", File.ReadAllText(play.Prefs));
		}

		[Fact]
		public void J11_CustomersWitherFourteenHoursAfterTheEndPayOneCoinAndStayWithered()
		{
			using Play play = Play.From(Saved(), "--speed", "x180min");
			play.ToMain();
			play.Do("tap main_icon01", "tap shiire_icon0");
			// 3 s is 9 game hours, still fresh. After 3 s more it is 18 hours, past the 14 hours
			// after the hour's end.
			List<Seen> fresh = Kids(play.Do("wait 3", "look SetColliderGrp"));
			Assert.All(fresh, k => Assert.StartsWith("zukan", k.Sprite));
			List<Seen> withered = Kids(play.Do("wait 3", "look SetColliderGrp"));
			Assert.Equal(12, withered.Count);
			Assert.All(withered, k => Assert.StartsWith("kare", k.Sprite));
			TurnTo(play, withered[0].Name + "(Clone)");
			Assert.Contains("sound GAKI_BAD", play.Do("tap " + withered[0].Name + "(Clone)"));
			play.Do("quit");
			play.Start("--speed", "x180min");
			// 100000 minus the 500 of stock 0 is 99500. The withered customer's tap adds 1.
			Assert.Contains("text=\"99501\"", play.Do("wait 0.3", "look NowMoney"));
			List<Seen> reloaded = Kids(play.Do("look SetColliderGrp"));
			// The tapped withered customer is gone after the reload, and the other 11 stay
			// withered.
			Assert.Equal(11, reloaded.Count);
			Assert.All(reloaded, k => Assert.StartsWith("kare", k.Sprite));
		}

		[Fact]
		public void J14_TrashIsFlickedAwayByATapOrASwipe()
		{
			using Play play = Play.From(Saved("i\ttrashCreateCount\t2", "i\ttrashIndex0\t1", "i\ttrashIndex1\t3"));
			play.ToMain();
			string floor = play.Do("look SetColliderGrp");
			Assert.Contains("sprite=gomi1 collider=on", floor);
			Assert.Contains("sprite=gomi3 collider=on", floor);
			TurnTo(play, "Trash");
			// A tap removes one trash and a downward swipe the other. TurnTo is run before each,
			// because the trash left may stand in either room.
			Assert.Contains("sound CLEEN", play.Do("tap Trash"));
			Assert.Equal(1, Count(play.Do("wait 1.5", "look SetColliderGrp"), "Trash"));
			TurnTo(play, "Trash");
			Assert.Contains("sound CLEEN", play.Do("swipe Trash 0 150"));
			Assert.Equal(0, Count(play.Do("wait 1.5", "look SetColliderGrp"), "Trash"));
		}

		[Fact]
		public void J18_TheWeekTimerTurnsTheDayBadgeAlsoForTheDaysTheGameWasClosed()
		{
			// at x180min a day is 8 real seconds: two days passed while closed, the third comes in a moment
			using Play play = Play.From(Saved(Timer("ExecWeekManager", 0, 23.4, 86400)), "--speed", "x180min");
			Assert.Contains("sprite=days2", play.Do("wait 0.2", "look top_ui_info01"));
			Assert.Contains("sprite=days3", play.Do("wait 1", "look top_ui_info01"));
		}

		[Fact]
		public void J20_TheArrowSlidesTheCameraToTheOtherRoomBehindTheBlackOut()
		{
			using Play play = Play.From(Saved());
			play.ToMain();
			// Mid-fade the BlackOut is partly opaque; after 0.6 s the camera stands at 640 and the
			// fade is clear.
			Assert.Contains("sound BUTTON_OK", play.Do("tap top_ui_button01"));
			Assert.Matches(@"BlackOut \(\d+, 0\) sprite=black alpha=0\.[1-9]", play.Do("look BlackOut"));
			string right = play.Do("wait 0.6", "look");
			Assert.Contains("room_right (640, 0)", right);
			Assert.DoesNotContain("room_left", right);
			Assert.Contains("BlackOut (640, 0) sprite=black alpha=0.00", right);
			Assert.Contains("top_ui_button02 (432, 468) sprite=top_ui_button02 collider=on", right);
			Assert.Contains("top_ui_button01 (432, 468) sprite=top_ui_button01 hidden collider=off", right);
			// With the stock window open the arrow counts as off the screen. Tapping main_icon01
			// again closes the window, and then the arrow works.
			Assert.Contains("top_ui_button02 is off the screen", play.Do("tap main_icon01", "tap top_ui_button02"));
			play.Do("tap main_icon01", "tap top_ui_button02");
			string left = play.Do("wait 0.6", "look");
			Assert.Contains("room_left (0, 0)", left);
			Assert.Contains("top_ui_button01 (-208, 468) sprite=top_ui_button01 collider=on", left);
		}

		[Fact]
		public void J23_FeverPlaysItsMusicAndBannerWithACustomerEveryHalfSecondForFifteenSeconds()
		{
			// the TV's ad is ready at once at this speed, and its first reward is a fever (J22)
			using Play play = Play.From(Saved(), "--speed", "x180min");
			play.ToMain();
			string fever = play.Do("tap TvTapPoint", "tap tv_watch_button", "wait 2", "look");
			Assert.Contains("music FEVER", fever);
			// Fever brings a customer every half second for 15 s. About 2 s in there are 3 or 4
			// customers, and at the end there are close to 30.
			Assert.Matches(@"fever \(0, 250\) sprite=fever[12]\r?\n", fever);
			Assert.InRange(Kids(play.Do("look SetColliderGrp")).Count, 3, 4);
			string after = play.Do("wait 13.2", "look");
			Assert.Contains("music MAIN", after);
			Assert.Contains("fever (0, 250) sprite=fever14 alpha=0.00", after);
			Assert.InRange(Kids(play.Do("look SetColliderGrp")).Count, 27, 29);
		}

		[Fact]
		public void J5_PauseSetsTheNotificationForTheTimeLeftUnlessPushIsOffAndResumeCancelsIt()
		{
			using Play play = Play.From(Saved());
			play.ToMain();
			// Without stock the notification is set for 64800 s, 18 hours. With an hour of stock 0
			// just bought it is set for the 3599 s left.
			Assert.Contains("localNotification: type 1 in 64800 s", play.Do("pause"));
			Assert.Contains("localNotification: cancelled", play.Do("resume"));
			play.Do("tap main_icon01", "tap shiire_icon0");
			Assert.Contains("localNotification: type 0 in 3599 s", play.Do("pause"));
			Assert.Contains("localNotification: cancelled", play.Do("resume"));
			// With push switched off, pause sets no notification, but resume still cancels, and
			// the off state is saved as isPush 0.
			string quiet = play.Do("tap top_ui_option01", "tap option_button03", "tap Back_Button01", "pause");
			Assert.DoesNotContain("localNotification: type", quiet);
			Assert.Contains("localNotification: cancelled", play.Do("resume"));
			play.Do("quit");
			Assert.Contains("i\tisPush\t0", File.ReadAllText(play.Prefs));
		}

		[Fact]
		public void J4_TheFloorComesBackAfterAReloadWithTheTicksThatFellWhileClosed()
		{
			// closed 1210 s into an hour of stock 0: four customers and three sweets' worth of it passed meanwhile
			using Play play = Play.From(Saved("i\ttrashCreateCount\t2", "i\ttrashIndex0\t1", "i\ttrashIndex1\t3", "i\tdeleteCount\t1", "f\tdeleteSpan\t360")
				.Concat(Customers((0, true, false), (1, false, true))).Concat(Timer("ExecManager", 0, 1210, 300)).ToArray());
			string floor = play.Do("wait 0.3", "look SetColliderGrp", "look DagashiManager", "look ShiireGauge");
			List<Seen> kids = Kids(floor);
			Assert.Equal(6, kids.Count);
			Assert.Contains(kids, k => k.Name == "Gori" && k.Sprite == "kare1" && k.X > 320);
			Assert.Contains(kids, k => k.Name == "Hanatare" && k.Sprite == "zukan0" && k.X < 320);
			Assert.Contains("sprite=gomi1 collider=on", floor);
			Assert.Contains("sprite=gomi3 collider=on", floor);
			Assert.Equal(3, Sweets(floor, "alpha=0.00"));
			Assert.Contains("dagashi2 (0, 220) sprite=dagashi2 alpha=0.00", floor);
			Assert.InRange(Gauge(floor), 2385, 2390);

			play.Do("quit");
			play.Start();
			string after = play.Do("wait 0.3", "look SetColliderGrp", "look DagashiManager", "look ShiireGauge");
			// Customers are compared as sorted kind, room and sprite only. Their exact positions
			// may differ after a reload.
			Func<string, string[]> kinds = look => Kids(look).Select(k => k.Name + (k.X > 320 ? " right " : " left ") + k.Sprite).OrderBy(s => s).ToArray();
			Assert.Equal(kinds(floor), kinds(after));
			Assert.Equal(2, Count(after, "Trash"));
			Assert.Equal(3, Sweets(after, "alpha=0.00"));
			Assert.InRange(Gauge(after), 2383, 2390);
		}

		// ---- the rules beneath

		[Fact]
		public void TheLotteryEntersARarityOnlyItsCustomersOfTheStockAndDayOrAlreadyCollected()
		{
			// Wednesday, stock 3 running; Razoku (rare, Tuesday) and Samurai (hyper, stock 6) are in the collection
			using Play play = Play.From(Saved("i\tnowDay\t2", "i\tisGet0\t0", "i\tisGet5\t1", "i\tisGet8\t1").Concat(Timer("ExecManager", 3, 10, 300)).ToArray());
			play.Do("wait 0.2");
			CharaCreateManager manager = GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>();
			RandomEntry entry = GameObject.Find("RandomEntry").GetComponent<RandomEntry>();
			MethodInfo enter = typeof(CharaCreateManager).GetMethod("EntryGaki", BindingFlags.Instance | BindingFlags.NonPublic);
			Func<CharaCreateManager.RARE_TYPE, int[]> entered = rarity =>
			{
				entry.Init();
				enter.Invoke(manager, new object[] { rarity });
				return entry.entryList.Select(e => e.id).ToArray();
			};
			// normals of any stock or of stock 3 (Taisho, 15), not those of stocks 1, 2, 4 (Riman, Debuchin, Matti)
			Assert.Equal(new[] { 0, 1, 4, 6, 11, 12, 13, 15, 16, 18, 20, 23, 25 }, entered(CharaCreateManager.RARE_TYPE.NORMAL));
			// Wednesday's rare (Bahha, 10) and the collected one
			Assert.Equal(new[] { 5, 10 }, entered(CharaCreateManager.RARE_TYPE.RARE));
			// no hyper comes for stock 3 but the collected one
			Assert.Equal(new[] { 8 }, entered(CharaCreateManager.RARE_TYPE.HYPER_RARE));
		}

		[Fact]
		public void TheFloorHoldsAtMost24CustomersLeftAnd14RightAnd10Trash()
		{
			// 6 hours of stock 8 passed while closed: 72 ticks
			using Play play = Play.From(Saved(Timer("ExecManager", 8, 2.5, 300)), "--speed", "x180min");
			List<Seen> kids = Kids(play.Do("wait 3", "look SetColliderGrp"));
			Assert.Equal(24, kids.Count(k => k.X < 320));
			Assert.Equal(14, kids.Count(k => k.X > 320));
			Assert.Equal(10, Count(play.Do("look SetColliderGrp"), "Trash"));
		}

		[Fact]
		public void ASellingPeriodThatEndedWhileClosedGivesOnlyItsTicksAndEndsWhenItShould()
		{
			// stock 0 began 15 h ago: its hour ended 14 h ago
			using Play play = Play.From(Saved(Timer("ExecManager", 0, 3600 + 50400 + 60, 300)));
			string floor = play.Do("wait 0.3", "look SetColliderGrp", "look ShiireGauge");
			List<Seen> kids = Kids(floor);
			Assert.Equal(12, kids.Count);
			Assert.All(kids, k => Assert.StartsWith("kare", k.Sprite));
			Assert.Contains("slider=0/10", floor);
		}

		[Fact]
		public void WitheringComesAtFourteenHoursAndLeavesEachCustomerWhereItStands()
		{
			// the selling ended 4 real s ago: 12 game hours at x180min, 14 h at 4.67 s
			using Play play = Play.From(Saved(Customers((1, false, false), (0, true, false))).Concat(Timer("ExecManager", 0, 4.4, 3900, 4)).ToArray(), "--speed", "x180min");
			List<Seen> before = Kids(play.Do("wait 0.1", "look SetColliderGrp"));
			Assert.All(before, k => Assert.StartsWith("zukan", k.Sprite));
			List<Seen> after = Kids(play.Do("wait 1.2", "look SetColliderGrp"));
			Assert.All(after, k => Assert.StartsWith("kare", k.Sprite));
			// Gori stands in the right room, beyond 340, and stays there after withering and a
			// further second.
			Assert.True(after.Single(k => k.Name == "Gori").X > 340);
			Assert.True(Kids(play.Do("wait 1", "look Gori(Clone)")).Single().X > 340);
		}

		[Fact]
		public void EveryHundredthFlickGivesAGachaCoinCountedApartFromTheMemories()
		{
			using Play play = Play.From(Saved("i\tgatyaCoin\t3", "i\ttrashCreateCount\t1", "i\ttrashIndex0\t0",
				"i\ttrashGatyaCoinCreateCount\t99", "i\tgatyaCoinCreateCount\t5"));
			play.ToMain();
			TurnTo(play, "Trash");
			string flick = play.Do("tap Trash", "look");
			Assert.Contains("sound CLEEN", flick);
			Assert.Contains("gatya_coin(Clone)", flick);
			play.Do("quit");
			string saved = File.ReadAllText(play.Prefs);
			Assert.Contains("i\tgatyaCoin\t4", saved);
			Assert.Contains("i\ttrashGatyaCoinCreateCount\t0", saved);
		}

		[Fact]
		public void StockThatCostsMoreThanTheMoneyIsDimAndRefusedAndTheExactSumBuys()
		{
			using Play play = Play.From(Saved("i\tnowMoney\t500", "i\tshopTbl0\t2"));
			play.ToMain();
			string menu = play.Do("tap main_icon01", "look MenuWindow");
			Assert.Contains("color_down0 (-200, 100) sprite=color_down hidden", menu);
			Assert.Matches(@"color_down1 \(0, 100\) sprite=color_down\r?\n", menu);
			string refused = play.Do("tap shiire_icon1", "look");
			Assert.Contains("sound BUTTON_CANSEL", refused);
			Assert.Contains("text=\"500\"", refused);
			Assert.Contains("slider=0/10", refused);
			string bought = play.Do("tap shiire_icon0", "look");
			Assert.Contains("sound BUY", bought);
			Assert.Contains("text=\"0\"", bought);
			Assert.Contains("slider=3600/3600", bought);
		}

		[Fact]
		public void EveryOneOfThe27CustomersWalksItsRoomAndLeavesWithItsCoinsWhenTapped()
		{
			// Rika answers a tap even on the title (her guard is in her walk), so she waits in the right room, away from "tap to start"
			(int, bool, bool)[] all = Enumerable.Range(0, 27).Select(id => (id, id < 15 && id != 6, false)).ToArray();
			using Play play = Play.From(Saved("i\tnowMoney\t0").Concat(Customers(all)).ToArray());
			play.ToMain();
			Assert.Equal(27, Kids(play.Do("look SetColliderGrp")).Select(k => k.Name).Distinct().Count());
			string taps = "";
			foreach (bool right in new[] { false, true })
			{
				if (right) play.Do("tap top_ui_button01", "wait 0.6");
				Seen next;
				// The first tappable customer in the current room is tapped until none is left,
				// with at most 30 tries a room.
				for (int i = 0; i < 30 && (next = Kids(play.Do("look")).FirstOrDefault(k => k.Tappable && k.X > 320 == right)) != null; i++)
					taps += play.Do("tap " + next.Name + "(Clone)");
			}
			Assert.Equal(27, Count(taps, "sound GAKI_TAP"));
			play.Do("wait 0.2", "quit");
			string saved = File.ReadAllText(play.Prefs);
			// 16 normals of 3 coins, 7 rares of 5, 4 hypers of 10
			Assert.Contains("i\tnowMoney\t12300", saved);
			for (int id = 0; id < 27; id++) Assert.Contains("i\tgakiTapNum" + id + "\t1\n", saved);
		}
	}
}
