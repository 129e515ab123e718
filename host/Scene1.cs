/*
 * Builds scene 1 in code. Build makes the managers and their tables first, then the camera with
 * its HUD, then the title, and then the shop floor, collection and store parts, which read the
 * fields these steps set. The order matters because later steps use earlier objects: Title parents
 * itself under the canvas Hud made and finds Hud's gauge and money objects by name. Managers wires
 * the exec managers, the weekday prize boxes and the shop and stock tables into GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.Make;

namespace Host
{
	/// <summary>Scene 1, the game: the managers, the camera with the HUD, the title and the help. The shop floor,
	/// the collection and the store add their objects and prefabs in their own files.</summary>
	partial class Scene1
	{
		readonly Options options;
		GameObject cameraObj, canvas, setColliderGrp;
		GameManager gameManager;
		IconManager iconManager;
		CharaCreateManager charaCreate;
		CharaData charaData;
		ZukanManager zukan;
		ZukanDetailManager zukanDetail;
		GoodsCreateManager goods;
		OmoideCreateManager omoide;
		GomiCreateManager gomi;
		DagashiManager dagashi;
		OptionManager option;
		TimeManager timeManager;
		TitleManager title;
		/// <summary>
		/// Five ExecManagers, each with its own table of timed entries; GameManager gets all five
		/// and four of them get an owner object.
		/// </summary>
		ExecManager exec, execWeek, execGomi, execOmoide, execAd;
		/// <summary>
		/// One prize box for each weekday, Monday first.
		/// </summary>
		readonly BoxGacha[] boxes = new BoxGacha[7];

		/// <summary>The customer classes by collection id (jobs.md 4.1); localize.txt keys their names by class.</summary>
		static readonly Type[] customers =
		{
			typeof(Hanatare), typeof(Gori), typeof(Warashi), typeof(Ozyou), typeof(Putaro), typeof(Razoku), typeof(Rika), typeof(Riman), typeof(Samurai),
			typeof(Debuchin), typeof(Bahha), typeof(Kagikko), typeof(Hyoukin), typeof(Otouto), typeof(Okame), typeof(Taisho), typeof(Syougakusei),
			typeof(Kumityo), typeof(Massh), typeof(Doushin), typeof(Deko), typeof(Matti), typeof(MushiSenshi), typeof(Shusai), typeof(Syatyo),
			typeof(Tyugakusei), typeof(Tantei),
		};

		public Scene1(Options options) { this.options = options; }

		/// <summary>
		/// Managers must run first because Hud and the collection read gameManager and the other
		/// manager fields, and Hud must run before Title, which uses its canvas.
		/// </summary>
		public void Build()
		{
			Managers();
			Hud();
			Title();
			BuildShopFloor();
			BuildCollection();
			BuildStore();
		}

		partial void BuildShopFloor();
		partial void BuildCollection();
		partial void BuildStore();

		/// <summary>
		/// One timed entry: a duration and a span in seconds, and an optional cost.
		/// </summary>
		static ExecManager.ExecInfo Entry(int time, float span, int cost = 0)
		{
			return new ExecManager.ExecInfo { time = time, span = span, cost = cost };
		}

		void Managers()
		{
			// Day is 86,400 seconds and Years is 315,360,000, which still fits in an int.
			const int Day = 24 * 60 * 60, Years = 3650 * Day;
			timeManager = Add<TimeManager>(Obj("TimeManager"), t => t.timeSpeeMode = options.Speed);	// its speed is set before the load catches up
			gameManager = Add<GameManager>(Obj("GameManager"));
			exec = Add<ExecManager>(Obj("ExecManager"), e =>
			{
				// one entry a stock type: selling hours, a customer every 5 minutes, the price of the stock
				e.execInfo = new ExecManager.ExecInfo[9];
				// Stock type t = 2, for example, sells for 10,800 seconds, with a customer every
				// 300 and a price of 1,500.
				for (int t = 0; t < 9; t++) e.execInfo[t] = Entry(3600 * (t + 1), 300, 500 * (t + 1));
			});
			// The week, litter and memory managers each have a single entry that lasts ten years
			// and repeats at its span: daily, every 10 minutes and every 30 minutes.
			execWeek = Add<ExecManager>(Obj("ExecWeekManager"), e => e.execInfo = new[] { Entry(Years, Day) });
			execGomi = Add<ExecManager>(Obj("ExecGomiManager"), e => e.execInfo = new[] { Entry(Years, 600) });
			execOmoide = Add<ExecManager>(Obj("ExecOmoideManager"), e => e.execInfo = new[] { Entry(Years, 1800) });
			// The ad manager's two entries last 300 and 150 seconds.
			execAd = Add<ExecManager>(Obj("AdExecManager"), e => e.execInfo = new[] { Entry(300, 300), Entry(150, 150) });

			zukan = Add<ZukanManager>(Obj("ZukanManager"), z =>
			{
				for (int id = 0; id < 144; id++) z.zukanSprite[id] = Art("zukan" + id);
			});
			zukanDetail = Add<ZukanDetailManager>(Obj("ZukanDetailManager"), d =>
			{
				for (int id = 0; id < 144; id++)
				{
					// The id sets the entry's type: 0-26 customers, 27-71 goods, 72-80 memories,
					// 81-98 letters and 99-143 gacha prizes. Only customer names use the class
					// name; id 100 gets 1 + 100 % 3 = 2 stars.
					d.zukanData[id] = new ZukanDetailManager.ZukanData
					{
						type = id < 27 ? ZukanDetailManager.OBJ_TYPE.GAKI : id < 72 ? ZukanDetailManager.OBJ_TYPE.GOODS
							: id < 81 ? ZukanDetailManager.OBJ_TYPE.OMOIDE : id < 99 ? ZukanDetailManager.OBJ_TYPE.LETTER : ZukanDetailManager.OBJ_TYPE.GATYA,
						name = "zukan_name_" + (id < 27 ? customers[id].Name : id.ToString()),
						explanation = "zukan_explanation_" + id,
						starNum = 1 + id % 3,
					};
				}
			});
			charaCreate = Add<CharaCreateManager>(Obj("CharaCreateManager"));
			charaData = Add<CharaData>(Obj("CharaData"));
			Add<RandomEntry>(Obj("RandomEntry"));
			goods = Add<GoodsCreateManager>(Obj("GoodsCreateManager"));
			omoide = Add<OmoideCreateManager>(Obj("OmoideCreateManager"));
			gomi = Add<GomiCreateManager>(Obj("GomiCreateManager"));
			// Starts as an empty array, so code that reads its Length finds zero.
			dagashi = Add<DagashiManager>(Obj("DagashiManager"), d => d.dagashiSetObj = new GameObject[0]);
			option = Add<OptionManager>(Obj("OptionManager"), o => o.onOffSprite = new[] { Art("option_on"), Art("option_off") });
			Add<localizeManager>(Obj("localizeManager"));
			Add<FontChanger>(Obj("FontChanger"), f => f.font = new[] { new Font("font_JPN"), new Font("font_CHN"), new Font("font_KOR") });
			Add<WeekManager>(Obj("WeekManager"));
			Add<Purchaser>(Obj("IAPManager"));

			string[] days = { "Mon", "Tues", "Wednes", "Thurs", "Fri", "Satur", "Sun" };
			int[][] prizes =
			{
				new[] { 99, 100, 101, 102, 103, 104 }, new[] { 105, 106, 107, 108, 109, 110 }, new[] { 111, 112, 113, 114, 115, 116 },
				new[] { 117, 118, 119, 120, 121, 122 }, new[] { 123, 124, 125, 126, 127, 128, 129 },
				new[] { 130, 131, 132, 133, 134, 135, 136 }, new[] { 137, 138, 139, 141, 142, 143 },
			};
			for (int d = 0; d < 7; d++)
			{
				// Each day's box is its prizes plus 140 at the end: Monday gets 99-104 then 140,
				// seven ids, and Friday and Saturday get eight.
				int[] ids = new int[prizes[d].Length + 1];
				prizes[d].CopyTo(ids, 0);
				ids[ids.Length - 1] = 140;	// in every day's box
				boxes[d] = Add<BoxGacha>(Obj("BoxGacha_" + days[d]), b => b.boxId = ids);
			}

			exec.ownerInstance = charaCreate.gameObject;
			// Found by name, so this must come after the WeekManager object is made above.
			execWeek.ownerInstance = GameObject.Find("WeekManager");
			execGomi.ownerInstance = gomi.gameObject;
			execOmoide.ownerInstance = omoide.gameObject;

			gameManager.iphoneAddress = "https://itunes.apple.com/app/id0000000000";
			gameManager.androidAddress = "https://play.google.com/store/apps/details?id=jp.co.pririmex.subaru2cn";
			// Prices grow with the square of the shop number: shop 2 costs 1000 × 3 × 3 = 9,000.
			gameManager.shopTbl = new GameManager.ShopInfo[9];
			for (int i = 0; i < 9; i++)
			{
				// shop 0 is open; shop i opens when i shops are bought
				gameManager.shopTbl[i] = new GameManager.ShopInfo
				{
					needMoney = 1000 * (i + 1) * (i + 1),
					limit = i,
					state = i == 0 ? GameManager.SHOP_STATE.OPEN : GameManager.SHOP_STATE.CLOSE,
				};
			}
			gameManager.shiireTbl = new GameManager.ShiireInfo[9];
			for (int t = 0; t < 9; t++)
			{
				// stock 0 is open; stock t opens when shop t-1 is bought
				gameManager.shiireTbl[t] = new GameManager.ShiireInfo { limitNum = t - 1, isOpen = t == 0 };
			}
			// The five exec managers are passed in the order they were made.
			gameManager.execManager = new[] { exec.gameObject, execWeek.gameObject, execGomi.gameObject, execOmoide.gameObject, execAd.gameObject };
			gameManager.zukanManager = zukan.gameObject;
			gameManager.optionManager = option.gameObject;
			gameManager.zukanDetailManager = zukanDetail.gameObject;
			gameManager.charaCreateManager = charaCreate.gameObject;
			gameManager.gomiCreateManager = gomi.gameObject;
			gameManager.omoideCreateManager = omoide.gameObject;
			gameManager.dagashiManager = dagashi.gameObject;
			gameManager.boxGatya = new GameObject[7];
			for (int d = 0; d < 7; d++) gameManager.boxGatya[d] = boxes[d].gameObject;

			setColliderGrp = Obj("SetColliderGrp");
		}

		/// <summary>The camera and what moves with it: the menu icons, the room arrows, the day badge, the uGUI HUD.</summary>
		void Hud()
		{
			// The MainCamera tag is what Camera.main looks up, which Game uses to turn world
			// points into screen points.
			cameraObj = Obj("Main Camera", null, 0, 0, "MainCamera");
			cameraObj.AddComponent<Camera>();
			cameraObj.AddComponent<CameraMove>();
			Transform cam = cameraObj.transform;

			Icon.ICON_TYPE[] menu = { Icon.ICON_TYPE.SHIIRE, Icon.ICON_TYPE.SHOP, Icon.ICON_TYPE.ZUKAN, Icon.ICON_TYPE.GATYA };
			// the book (main_icon03) stands where goods and memories fly and its NEW badge goes (Goods.cs, Omoide.cs, ZukanDetailManager.cs)
			Vector2[] menuAt = { new Vector2(-240, -500), new Vector2(-80, -500), new Vector2(228, -361), new Vector2(240, -500) };
			// The menu icons are children of the camera, so they stay on screen as it moves
			// between rooms.
			for (int i = 0; i < 4; i++)
			{
				Icon.ICON_TYPE type = menu[i];
				Add<Icon>(Spr("main_icon0" + (i + 1), cam, menuAt[i].x, menuAt[i].y, "main_icon0" + (i + 1), 140, 120, true, 50), c => c.iconType = type);
			}
			GameObject right = Spr("top_ui_button01", cam, -208.5f, 467.5f, "top_ui_button01", 90, 90, true, 50);
			Add<Icon>(right, c => c.iconType = Icon.ICON_TYPE.MOVE_A);
			// Both room arrows sit at the same spot; the left one starts hidden with its collider
			// off, so only one of them can be tapped.
			GameObject left = Spr("top_ui_button02", cam, -208.5f, 467.5f, "top_ui_button02", 90, 90, true, 50);
			Add<Icon>(left, c => c.iconType = Icon.ICON_TYPE.MOVE_B);
			left.GetComponent<SpriteRenderer>().enabled = false;
			left.GetComponent<BoxCollider2D>().enabled = false;
			GameObject day = Spr("top_ui_info01", cam, 90, 533, "days", 160, 70, false, 50);
			Add<Days>(day, d => d.daysSprite = Arts("days", 7, 160, 70));
			GameObject optionIcon = Spr("top_ui_option01", cam, 250, 467.5f, "option_icon", 90, 90, true, 50);
			Add<Icon>(optionIcon, c => c.iconType = Icon.ICON_TYPE.OPTION);
			GameObject black = Spr("BlackOut", cam, 0, 0, "black", 640, 1136, false, 900);
			black.AddComponent<BlackOut>();
			// The blackout starts fully transparent above everything else (order 900).
			black.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

			canvas = Ui("2DCanvas", cam, 0, 0, Camera.Width, Camera.Height);
			// the counters stand where the coins fly (Coin.cs)
			GameObject money = Ui("NowMoney", canvas.transform, -73.5f, 535.5f, 160, 44);
			Txt(money, "0");
			Add<NowMoney>(money);
			GameObject coins = Ui("NowGatyaMoney", canvas.transform, -73, 489, 160, 44);
			Txt(coins, "0");
			Add<NowMoney>(coins, n => n.isGatyaMoney = true);
			GameObject gauge = Ui("ShiireGauge", canvas.transform, 0, 400, 400, 30);
			gauge.AddComponent<Slider>();
			gauge.AddComponent<SliderBar>();
			Image background = Img(Ui("Background", gauge.transform, 0, 0, 400, 30), "gauge_background");
			GameObject fill = Ui("Fill", gauge.transform, 0, 0, 400, 30);
			Image fillImage = Img(fill, "gauge_fill0");
			Add<SetGraphColor>(fill, s => s.colorSprite = Arts("gauge_fill", 9));
			Image clock = Img(Ui("Image", gauge.transform, -220, 0, 40, 40), "gauge_clock");

			iconManager = Add<IconManager>(Obj("IconManager"), m =>
			{
				// Four empty slots indexed by icon type; the collection fills the ZUKAN, GATYA and
				// SHOP window prefabs in later.
				m.createUiObj = new GameObject[4];
				m.hideObj = new[] { day, optionIcon };
				m.graphHideObj = new[] { background.gameObject, fill, clock.gameObject };
				m.moneyTextObj = money;
				m.gatyaCoinTextObj = coins;
				m.moveIconObj = new[] { right, left };
				// Each counter has two base positions: where it stands now and (0, 300).
				m.baseMoneyPosition = new[] { (Vector2)money.transform.localPosition, new Vector2(0, 300) };
				m.baseGatyaCoinPosition = new[] { (Vector2)coins.transform.localPosition, new Vector2(0, 300) };
			});

			gameManager.backKeyObj = Prefab("BackKeyWindow", w =>
			{
				Img(Ui("back_key_window", w.transform, 0, 0, 500, 300), "back_key_window");
				// The back-key window's question shown above its two buttons.
				Txt(Ui("back_key_text", w.transform, 0, 60, 400, 60), "ゲームを終了しますか？");
				foreach (BackKeyButton.BUTTONE_TYPE type in new[] { BackKeyButton.BUTTONE_TYPE.YES, BackKeyButton.BUTTONE_TYPE.NO })
				{
					GameObject b = Ui(type == BackKeyButton.BUTTONE_TYPE.YES ? "back_key_yes" : "back_key_no", w.transform,
						type == BackKeyButton.BUTTONE_TYPE.YES ? -110 : 110, -70, 180, 80);
					Img(b, b.name);
					// The button's onClick calls Touch on the BackKeyButton added to the same
					// object.
					Click(b, Add<BackKeyButton>(b, k => k.type = type), "Touch");
				}
			});
		}

		/// <summary>The title: the logo that fades, tap to start, the TapTap button; the help pages of the first start.</summary>
		void Title()
		{
			// Title sits under Hud's canvas, so Hud must have run.
			GameObject t = Ui("TitleManager", canvas.transform, 0, 0, Camera.Width, Camera.Height);
			Img(Ui("title_bg", t.transform, 0, 0, Camera.Width, Camera.Height), "title_bg");
			Img(Ui("title_logo", t.transform, 0, 200, 500, 300), "title_logo");
			Add<TapStart>(Ui("tap_start", t.transform, 0, -150, 300, 60)).gameObject.AddComponent<Image>().sprite = Art("tap_start");
			GameObject taptap = Ui("TapTapButton", t.transform, 200, -345, 200, 110);
			Img(taptap, "taptap_button");
			GameObject logo = Ui("pririmex_logo", t.transform, 0, 0, Camera.Width, Camera.Height);
			Img(logo, "pririmex_logo");
			title = Add<TitleManager>(t, m =>
			{
				m.titleObj = new[] { logo };
				m.m_TapTapButton = taptap;
				// Looked up by name, so the gauge parts Hud made must exist by now and be the
				// first objects with these names.
				m.alphaUi = new[] { GameObject.Find("Background"), GameObject.Find("Fill"), GameObject.Find("Image") };
				m.alphaText = new[] { GameObject.Find("NowMoney"), GameObject.Find("NowGatyaMoney") };
				m.helpObj = Prefab("HelpWindow", h =>
				{
					h.AddComponent<HelpManager>();
					// Five full-screen help pages 640 apart, from x = 0 to 2,560, each one
					// tappable.
					for (int page = 0; page <= 4; page++)
						Spr("help_page" + page, h.transform, 640 * page, 0, "help_page" + page, Camera.Width, Camera.Height, true, 800);
				});
			});
		}
	}
}
