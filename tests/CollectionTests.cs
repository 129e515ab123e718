/*
 * Drives the game through Play to check the collecting side: goods, memories, letters, the
 * collection book, the gacha, the shop expansion and the options. Each test starts from a save
 * written by Save, walks to the main floor with ToMain, then types taps, swipes, waits and looks
 * and matches the printed scene lines, which read as name, position, sprite and flags such as
 * hidden, black, alpha or collider. TapCustomer and Owned reach into the running scene through
 * GameObject.Find, so they work only while a game is running. The reload test quits, reads the
 * prefs file and starts again on the same file.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

using static Tests.Play;

namespace Tests
{
	/// <summary>The collecting side: goods, memories, letters, the collection book, the gacha, the shop expansion and
	/// the options (J12, J13, J15-J17, J19, J21, J4 for them), then the rules beneath.</summary>
	public class CollectionTests
	{
		/// <summary>A save past the help, with these lines ("key value", all ints) besides.</summary>
		static string[] Save(params string[] lines)
		{
			// Every line becomes an int entry "i TAB key TAB value" after the Help line. Each
			// space is replaced by a tab, so a key or value must not contain a space; string or
			// float entries are appended by the callers, as the VIP tests do.
			return new[] { Help }.Concat(lines.Select(l => "i\t" + l.Replace(' ', '\t'))).ToArray();
		}

		/// <summary>What a customer's tap does to the collection (Hanatare.cs:271-272): one more tap, then the goods check.</summary>
		static void TapCustomer(int id)
		{
			// The tap count comes first, so the goods check already sees the new count.
			GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().AddTapNum(id);
			GameObject.Find("GoodsCreateManager").GetComponent<GoodsCreateManager>().CreateJudge(new Vector3(0, -200, 0));
		}

		/// <summary>
		/// Reads the book's owned flag for an id from the running scene, so it holds only while a
		/// game is running.
		/// </summary>
		static bool Owned(int id) { return GameObject.Find("ZukanManager").GetComponent<ZukanManager>().IsGet(id); }

		/// <summary>
		/// Four saved taps plus this tap make five. That reaches the threshold for goods 27, while
		/// goods 28 stays black in the book. The detail then shows 5 over 5.
		/// </summary>
		[Fact]
		public void J12_TappingACustomerEnoughPopsOutItsGoodsIntoTheBook()
		{
			// Hanatare (id 0) on the floor, tapped 4 times before: the fifth tap brings its goods (27)
			using Play play = Play.From(Save("leftGakiCount 1", "rightGakiCount 0", "myId0 0", "isLeft0 1", "gakiTapNum0 4"));
			play.ToMain();
			string shown = play.Do("tap Hanatare(Clone)", "look");
			Assert.Contains("goods(Clone)", shown);
			Assert.Contains("sprite=zukan27", shown);
			Assert.Contains("notice_zukan(Clone)", shown);
			Assert.Contains("sound NOTICE", shown);
			// the book stands where the goods fly (Goods.cs) and its NEW badge sits on its corner (ZukanDetailManager.cs)
			Assert.Matches(@"main_icon03 \(228, -361\) .*\r?\n *new_mark\(Clone\) \(279, -313\)", play.Do("look main_icon03"));
			string book = play.Do("tap main_icon03", "tap zukan_jump_goods", "wait 2", "look");
			Assert.Contains("zukan_obj27 (-180, 220) sprite=zukan27 collider=on", book);
			Assert.Contains("zukan_obj28 (0, 220) sprite=zukan28 black", book);
			Assert.Contains("TapNumText (200, 200) text=\"5\\n―\\n5\"", play.Do("tap zukan_obj27", "look ZukanTextGrp"));
		}

		/// <summary>
		/// At x180min a real second is three game hours, so memories pile up on the floor to 10
		/// before the first look. Owning goods 27 is what lets memory 72 come.
		/// </summary>
		[Fact]
		public void J13_MemoriesGatherOnTheFloorAndATapCollectsOneAndItsLetter()
		{
			using Play play = Play.From(Save("isGet0 0", "isGet27 1"), "--speed", "x180min");
			play.ToMain();
			string floor = play.Do("look");
			Assert.Equal(10, Count(floor, "omoide(Clone)"));
			Assert.DoesNotContain("letter_icon", floor);
			// One tap on a memory collects the memory (72) and its letter (81) together. That is
			// why both notices and the letter icon appear, and why the book gains a NEW badge.
			string tapped = play.Do("tap omoide_point3", "look");
			Assert.Contains("sound OMIODE_TAP", tapped);
			Assert.Contains("notice_zukan(Clone)", tapped);
			Assert.Contains("notice_letter(Clone)", tapped);
			Assert.Contains("letter_icon(Clone)", tapped);
			Assert.True(Owned(72) && Owned(81));
			Assert.Contains("new_mark(Clone)", play.Do("look main_icon03"));
		}

		/// <summary>
		/// Letters 81 and 98 are owned and still marked new, so the icon opens 81 first. Its close
		/// button sits off the screen until the letter is swiped 600 up.
		/// </summary>
		[Fact]
		public void J15_TheLetterIconOpensTheFirstUnreadLetterWhichScrollsAndTheLastPlaysTheEnding()
		{
			using Play play = Play.From(Save("isGet0 0", "isGet81 1", "isGet98 1", "isCreateNewMark0 0", "isCreateNewMark81 1", "isCreateNewMark98 1"));
			play.ToMain();
			string letter = play.Do("tap letter_icon(Clone)", "look");
			Assert.Contains("DetailWindowData (0, -232) sprite=letter81", letter);
			Assert.Contains("cmn_button01 is off the screen", play.Do("tap cmn_button01"));
			string read = play.Do("swipe DetailWindowData 0 600", "tap cmn_button01", "look");
			Assert.Contains("sound BUTTON_CANSEL", read);
			// Once 81 is read it is no longer offered, but the icon stays for 98. Reading 98 to
			// its end plays the ending music and turns the close button into the ending button.
			Assert.DoesNotContain("letter81", read);
			Assert.Contains("letter_icon(Clone)", read);
			string ending = play.Do("tap letter_icon(Clone)", "swipe DetailWindowData 0 600", "look DetailWindowData");
			Assert.Contains("music ENDING", ending);
			Assert.Contains("cmn_button01 (0, -178) sprite=ending_button collider=on", ending);
			string end = play.Do("tap cmn_button01", "look");
			Assert.Contains("EndingObj (0, 0) sprite=ending collider=on", end);
			Assert.DoesNotContain("letter_icon", end);
			Assert.DoesNotContain("new_mark", end);
		}

		/// <summary>
		/// Only 0 and 99 are owned, and only 0 is still new. The category badge shows and hides
		/// with the new mark of its entries, and closing the detail clears both.
		/// </summary>
		[Fact]
		public void J16_TheBookShowsOwnedEntriesInColourTheirDetailsAndNewMarks()
		{
			using Play play = Play.From(Save("isGet0 1", "isGet99 1", "isCreateNewMark0 1"));
			play.ToMain();
			string first = play.Do("tap main_icon03", "look");
			Assert.Contains("zukan_obj0 (-180, 220) sprite=zukan0 collider=on", first);
			Assert.Contains("zukan_obj1 (0, 220) sprite=zukan1 black", first);
			Assert.Contains("zukan_category_new_gaki (-211, 410) sprite=new_mark\n", first.Replace("\r", ""));
			Assert.Matches("zukan_obj0 [^\n]*\n *new_mark\\(Clone\\)", first.Replace("\r", ""));
			string detail = play.Do("tap zukan_obj0", "look");
			Assert.Contains("text=\"はなたれ\"", detail);
			Assert.Contains("zukan_explanation_text (0, -80) text=\"お客さん 1 の説明（仮）\"", detail);
			string closed = play.Do("tap cmn_button01", "look");
			Assert.DoesNotContain("new_mark(Clone)", closed);
			Assert.Contains("zukan_category_new_gaki (-211, 410) sprite=new_mark hidden", closed);
			// Each block of asserts walks to another part of the book. A page swipe brings entry 9
			// to the top left, a tap on the scrollbar jumps on to 72, and dragging the bar to 188
			// reaches 126. The gacha jump shows prize 99 with its stars and day, while unowned 100
			// reads ????.
			Assert.Contains("sound PAGE_ZUKAN", play.Do("swipe zukan_obj4 -400 0"));
			Assert.Contains("zukan_obj9 (-180, 220)", play.Do("wait 2", "look"));
			Assert.Contains("zukan_obj72 (-180, 220)", play.Do("tap cmn_scrollbar01", "wait 2", "look"));
			string dragged = play.Do("swipe cmn_scrollbar01 200 0", "wait 2", "look");
			Assert.Contains("cmn_scrollbar02 (188, -280)", dragged);
			Assert.Contains("zukan_obj126 (-180, 220)", dragged);
			string prize = play.Do("tap zukan_jump_gatya", "wait 2", "tap zukan_obj99", "look");
			Assert.Contains("text=\"ガチャ景品 1\"", prize);
			Assert.Contains("zukan_star1 (-60, 80) sprite=cmn_star01", prize);
			Assert.Contains("zukan_star2 (0, 80) sprite=cmn_star02", prize);
			Assert.Contains("zukan_info01 (-120, -250) sprite=gacha_day0", prize);
			Assert.Contains("   ????", play.Do("tap cmn_button01", "tap zukan_obj100", "look ZukanTextGrp"));
		}

		/// <summary>
		/// A draw costs five coins, so 7 leaves 2. A second draw with 2 coins is refused with the
		/// cancel sound and the coins stay at 2.
		/// </summary>
		[Fact]
		public void J17_FiveCoinsDrawAPrizeWithConfettiWhenNewAndFewerDrawNothing()
		{
			using Play play = Play.From(Save("nowDay 0", "gatyaCoin 7"));
			play.ToMain();
			string window = play.Do("tap main_icon04", "look");
			// Before the draw the day's box reads 0 of 7 with the complete stamp invisible; after
			// one new prize it reads 1.
			Assert.Contains("gacha_info_frac1 (-220, -290) sprite=gacha_num0", window);
			Assert.Contains("gacha_info_deno6 (-140, -290) sprite=gacha_max7", window);
			Assert.Contains("gacha_info08 (150, -290) sprite=gacha_complete alpha=0.00", window);
			string drawn = play.Do("tap gacha_button01", "look");
			Assert.Contains("sound GATYA_TAP", drawn);
			Assert.Contains("NowGatyaMoney (0, 300) text=\"2\"", drawn);
			string card = play.Do("wait 3", "look");
			Assert.Contains("sound GATYA_NEW", card);
			Assert.Contains("DetailWindowData (0, 0) sprite=gacha_detail_window", card);
			Assert.Equal(100, Count(card, "confetti(Clone)"));
			Assert.Contains("gacha_info_frac1 (-220, -290) sprite=gacha_num1", play.Do("tap cmn_button01", "look"));
			string refused = play.Do("tap gacha_button01", "look");
			Assert.Contains("sound BUTTON_CANSEL", refused);
			Assert.DoesNotContain("GATYA_TAP", refused);
			Assert.Contains("NowGatyaMoney (0, 300) text=\"2\"", refused);
		}

		/// <summary>
		/// Buying shop 0 takes 4500 down to 3500, a price of 1000. With 3500 left, shop 1 stays
		/// dimmed, its purchase is refused and interior2 stays invisible.
		/// </summary>
		[Fact]
		public void J19_BuyingAShopTakesItsPriceStampsItAndFurnishesTheRoom()
		{
			using Play play = Play.From(Save("nowDay 0", "nowMoney 4500"));
			play.ToMain();
			Assert.Contains("interior1 (-240, 300) sprite=interior1 alpha=0.00", play.Do("look"));
			string bought = play.Do("tap main_icon02", "tap shop_button0", "look");
			Assert.Contains("sound BUY", bought);
			Assert.Contains("NowMoney (0, 300) text=\"3500\"", bought);
			Assert.Contains("shop_sold_out(Clone) (0, 100) sprite=shop_sold_out", bought);
			Assert.Contains("interior1 (-240, 300) sprite=interior1\n", bought.Replace("\r", ""));
			string next = play.Do("swipe shop_page0 -400 0", "wait 2", "look");
			Assert.Contains("shop_dim1 (0, -120) sprite=shop_dim\n", next.Replace("\r", ""));
			Assert.DoesNotContain("shop_condition1", next);
			string dear = play.Do("tap shop_button1", "look");
			Assert.Contains("sound BUTTON_CANSEL", dear);
			Assert.Contains("NowMoney (0, 300) text=\"3500\"", dear);
			Assert.DoesNotContain("shop_sold_out", dear);
			Assert.Contains("interior2 (-180, 300) sprite=interior2 alpha=0.00", dear);
			// the stock that shop 0 unlocks is lit in the stock menu
			string stock = play.Do("tap main_icon02", "tap main_icon01", "look MenuWindow");
			Assert.Contains("color_down1 (0, 100) sprite=color_down hidden", stock);
			Assert.Contains("color_down2 (200, 100) sprite=color_down\n", stock.Replace("\r", ""));
			// the coins of a tapped customer land while the window is open: the shop is no longer dimmed
			using Play poor = Play.From(Save("nowDay 0", "nowMoney 800", "leftGakiCount 1", "rightGakiCount 0", "myId0 0", "isLeft0 1", "isKare0 0"));
			poor.ToMain();
			Assert.Contains("shop_dim0 (0, -120) sprite=shop_dim\n", poor.Do("tap Hanatare(Clone)", "tap main_icon02", "look").Replace("\r", ""));
			Assert.Contains("shop_dim0 (0, -120) sprite=shop_dim hidden", poor.Do("wait 4.5", "look"));
		}

		/// <summary>
		/// Buttons 01 to 03 toggle music, sound and push. Sound is turned off before push, so
		/// push's tap makes no OK sound.
		/// </summary>
		[Fact]
		public void J21_OptionsToggleMusicSoundAndPushAndOpenTheHelp()
		{
			using Play play = Play.From(Save());
			play.ToMain();
			Assert.Contains("option_button01 (0, 220) sprite=option_on collider=on", play.Do("tap top_ui_option01", "look"));
			string off = play.Do("tap option_button01", "look");
			Assert.Contains("music stops", off);
			Assert.Contains("option_button01 (0, 220) sprite=option_off", off);
			Assert.Contains("music: none", off);
			Assert.Contains("music: MAIN", play.Do("tap option_button01", "look"));
			string silent = play.Do("tap option_button02", "tap option_button03", "look");
			Assert.DoesNotContain("sound BUTTON_OK", silent);
			Assert.Contains("option_button02 (0, 100) sprite=option_off", silent);
			Assert.Contains("option_button03 (0, -20) sprite=option_off", silent);
			// While the help pages show, the music button's collider is off; after the four pages
			// and the closing wait it is on again.
			string help = play.Do("tap option_button04", "wait 0.5", "look");
			Assert.Contains("help_page0", help);
			Assert.Contains("option_button01 (0, 220) sprite=option_on collider=off", help);
			for (int page = 0; page < 4; page++) play.Do("tap help_page" + page, "wait 0.5");
			string back = play.Do("wait 2", "look");
			Assert.DoesNotContain("help_page", back);
			Assert.Contains("option_button01 (0, 220) sprite=option_on collider=on", back);
			Assert.DoesNotContain("option_window", play.Do("tap Back_Button01", "look"));
		}

		/// <summary>
		/// Each change is made once and then checked after the reload. A memory is tapped, a five
		/// coin draw empties the coins, shop 0 is bought with exactly 1000, and music and push are
		/// switched off.
		/// </summary>
		[Fact]
		public void J4_TheCollectionMemoriesGachaShopsAndOptionsComeBackAfterAReload()
		{
			string[] memories = { "omoideCount 3", "isCreatePoint0 1", "isCreatePointId0 72", "isCreatePoint1 1", "isCreatePointId1 72", "isCreatePoint2 1", "isCreatePointId2 72" };
			using Play play = Play.From(Save(memories.Concat(new[] { "isGet0 0", "isGet27 1", "nowDay 0", "gatyaCoin 5", "nowMoney 1000" }).ToArray()));
			play.ToMain();
			play.Do("tap omoide_point0", "tap main_icon04", "tap gacha_button01", "wait 3", "tap cmn_button01");
			play.Do("tap main_icon02", "tap shop_button0", "tap main_icon02", "tap top_ui_option01", "tap option_button01", "tap option_button03");
			play.Do("tap Back_Button01", "quit");
			// The Monday box started at 7 prizes, so 6 after one draw shows the box itself is
			// saved.
			Assert.Contains("i\tBoxGacha_MonCount\t6", File.ReadAllText(play.Prefs));
			play.Start();
			string title = play.Do("wait 2.5", "look");
			// Music was switched off, so the title plays no MAIN. Three memories minus the tapped
			// one leave 2.
			Assert.DoesNotContain("music MAIN", title);
			Assert.Equal(2, Count(title, "omoide(Clone)"));
			Assert.Contains("letter_icon(Clone)", title);
			Assert.Contains("interior1 (-240, 300) sprite=interior1\n", title.Replace("\r", ""));
			play.Do("tap TitleManager", "wait 0.5");
			Assert.Contains("new_mark(Clone)", play.Do("look main_icon03"));
			string book = play.Do("tap main_icon03", "tap zukan_jump_omoide", "wait 2", "look");
			Assert.Matches("zukan_obj72 [^\n]*sprite=zukan72 collider=on\n *new_mark\\(Clone\\)", book.Replace("\r", ""));
			Assert.Contains("gacha_info_frac1 (-220, -290) sprite=gacha_num1", play.Do("tap main_icon04", "look"));
			Assert.Contains("shop_sold_out(Clone)", play.Do("tap main_icon02", "look"));
			string options = play.Do("tap main_icon02", "tap top_ui_option01", "look");
			Assert.Contains("option_button01 (0, 220) sprite=option_off", options);
			Assert.Contains("option_button02 (0, 100) sprite=option_on", options);
			Assert.Contains("option_button03 (0, -20) sprite=option_off", options);
			// the memory tapped before the reload counts: two more taps bring the letter of its third tap (82)
			play.Do("tap Back_Button01", "tap omoide_point1", "tap omoide_point2");
			Assert.True(Owned(82));
		}

		// ---- the rules beneath

		[Fact]
		public void GoodsComeOneATapFirstInTheTableOnceTheirCustomersTapsReachTheThreshold()
		{
			using Play play = Play.From(Save("leftGakiCount 0", "rightGakiCount 0", "gakiTapNum0 3", "gakiTapNum1 20"));
			play.ToMain();
			TapCustomer(0);
			Assert.True(Owned(28));
			Assert.False(Owned(27) || Owned(55));
			TapCustomer(0);
			Assert.True(Owned(27));
			Assert.False(Owned(55));
			TapCustomer(0);
			Assert.True(Owned(55));
			Assert.False(Owned(54));
			Assert.Equal(3, Count(play.Do("look"), "goods(Clone)"));
		}

		[Fact]
		public void MemoriesNeedGoodsAndTapsOnTheMemoryBeforeAndNoneComesWhenNoneIsDue()
		{
			using Play none = Play.From(Save("isGet0 0"), "--speed", "x180min");
			none.ToMain();
			Assert.DoesNotContain("omoide", none.Do("look"));
			none.Dispose();
			using Play play = Play.From(Save("isGet0 0", "isGet27 1", "isGet28 1"), "--speed", "x180min");
			play.ToMain();
			RandomEntry entry = GameObject.Find("RandomEntry").GetComponent<RandomEntry>();
			// Owning goods 27 and 28 enters only memory 72 in the lottery. Two taps on it are not
			// yet enough, and the third adds 73.
			Assert.Equal(new[] { 72 }, entry.entryList.Select(e => e.id));
			play.Do("tap omoide_point0", "tap omoide_point1", "wait 1");
			Assert.Equal(new[] { 72 }, entry.entryList.Select(e => e.id));
			play.Do("tap omoide_point2", "wait 1");
			Assert.Equal(new[] { 72, 73 }, entry.entryList.Select(e => e.id));
		}

		[Fact]
		public void LettersComeAtTheirMemorysTapCounts()
		{
			string[] memory = { "omoideCount 2", "isCreatePoint0 1", "isCreatePointId0 72", "isCreatePoint1 1", "isCreatePointId1 73" };
			using Play play = Play.From(Save(memory.Concat(new[] { "isGet0 0", "isGet72 1", "isGet81 1", "OmoideTapNum0 1" }).ToArray()));
			play.ToMain();
			play.Do("tap omoide_point0");
			Assert.False(Owned(82));
			Assert.DoesNotContain("notice_letter", play.Do("look"));
			play.Do("tap omoide_point1");
			Assert.True(Owned(83));
			Assert.False(Owned(82));
			Assert.Contains("notice_letter(Clone)", play.Do("look"));
		}

		[Fact]
		public void EveryTwentyFourthMemoryTapGivesAVipTwoGachaCoins()
		{
			string[] memories = { "omoideCount 2", "isCreatePoint0 1", "isCreatePointId0 72", "isCreatePoint1 1", "isCreatePointId1 72" };
			using Play play = Play.From(Save(memories.Concat(new[] { "gatyaCoinCreateCount 22", "nowDay 0", "gatyaCoin 0" }).ToArray()).Append("s\tisVIP\tTrue").ToArray());
			play.ToMain();
			Assert.DoesNotContain("gatya_coin", play.Do("tap omoide_point0", "look"));
			Assert.Equal(2, Count(play.Do("tap omoide_point1", "look"), "gatya_coin(Clone)"));
			Assert.Contains("NowGatyaMoney (-73, 489) text=\"2\"", play.Do("wait 4", "look"));
		}

		[Fact]
		public void TheDaysLastPrizeCompletesItsSeriesAndTheEmptyBoxTakesNoCoins()
		{
			string[] monday = Enumerable.Range(99, 6).Select(id => "isGet" + id + " 1").ToArray();
			using Play play = Play.From(Save(monday.Concat(new[] { "isGet0 0", "nowDay 0", "gatyaCoin 10", "BoxGacha_MonCount 1", "BoxGacha_Mon0 140" }).ToArray()));
			play.ToMain();
			string card = play.Do("tap main_icon04", "tap gacha_button01", "wait 3", "look DetailWindowData");
			Assert.Contains("zukan_main (0, 200) sprite=zukan140", card);
			Assert.Contains("zukan_info01 (-120, -250) sprite=gacha_day7", card);
			string complete = play.Do("tap cmn_button01", "look").Replace("\r", "");
			Assert.Contains("gacha_info_frac1 (-220, -290) sprite=gacha_num7", complete);
			Assert.Contains("gacha_info08 (150, -290) sprite=gacha_complete\n", complete);
			// With the box empty a tap does nothing at all: no sound, no card, and the 10 - 5 = 5
			// coins are kept.
			string empty = play.Do("tap gacha_button01", "look");
			Assert.DoesNotContain("sound", empty);
			Assert.DoesNotContain("DetailWindowData", empty);
			Assert.Contains("NowGatyaMoney (0, 300) text=\"5\"", empty);
		}

		[Fact]
		public void AShopOpensOnlyWhenItsLimitOfShopsIsBought()
		{
			using Play play = Play.From(Save("nowMoney 50000", "nowDay 0", "shopTbl0 2", "shopTbl1 1", "shopTbl2 0"));
			play.ToMain();
			string locked = play.Do("tap main_icon02", "wait 1.2", "swipe shop_page1 -400 0", "wait 1.2", "look");
			Assert.Contains("sprite=shop_condition2", locked);
			string refused = play.Do("tap shop_button2", "look");
			Assert.Contains("sound BUTTON_CANSEL", refused);
			Assert.Contains("text=\"50000\"", refused);
			play.Do("swipe shop_page2 400 0", "wait 1.2", "tap shop_button1", "swipe shop_page1 -400 0", "wait 1.2");
			string open = play.Do("look");
			Assert.DoesNotContain("shop_condition2", open);
			Assert.Contains("sound BUY", play.Do("tap shop_button2"));
			Assert.Contains("interior3 (-120, 300) sprite=interior3\n", play.Do("look").Replace("\r", ""));
		}

		[Fact]
		public void AVipsMusicButtonCyclesMainVipOff()
		{
			using Play play = Play.From(Save().Append("s\tisVIP\tTrue").Append("s\tisVipBGM\tFalse").ToArray());
			play.ToMain();
			Assert.Contains("option_button01 (0, 220) sprite=option_bgm_main", play.Do("tap top_ui_option01", "look"));
			string vip = play.Do("tap option_button01", "look");
			Assert.Contains("music VIP", vip);
			Assert.Contains("option_button01 (0, 220) sprite=option_bgm_vip", vip);
			string off = play.Do("tap option_button01", "look");
			Assert.Contains("music: none", off);
			Assert.Contains("option_button01 (0, 220) sprite=option_off", off);
			string main = play.Do("tap option_button01", "look");
			Assert.Contains("music: MAIN", main);
			Assert.Contains("option_button01 (0, 220) sprite=option_bgm_main", main);
		}

		[Fact]
		public void OwningAll144ShowsTheCertificateOnceAndTheButtonShowsItAgain()
		{
			using Play play = Play.From(Save(Enumerable.Range(0, 144).Select(i => "isGet" + i + " 1").ToArray()));
			play.ToMain();
			string first = play.Do("tap main_icon03", "look");
			Assert.Contains("AllCompSprite (0, 0) sprite=all_complete collider=on", first);
			Assert.Contains("zukan_complete_button (0, 460) sprite=zukan_complete_button collider=on", first);
			Assert.DoesNotContain("AllCompSprite", play.Do("tap AllCompSprite", "look"));
			Assert.DoesNotContain("AllCompSprite", play.Do("tap main_icon03", "tap main_icon03", "look"));
			Assert.Contains("AllCompSprite", play.Do("tap zukan_complete_button", "look"));
		}
	}
}
