using System;
using UnityEngine;
using static Host.Make;

namespace Host
{
	/// <summary>Scene 1's collecting side: the collection book (ZUKAN) with its detail and letter windows, the gacha
	/// (GATYA), the shop expansion (SHOP) with the interior in the room, memories, goods, letters and the options.</summary>
	partial class Scene1
	{
		GameObject newMarkPrefab, endingPrefab;

		partial void BuildCollection()
		{
			newMarkPrefab = SprPrefab("new_mark", "new_mark", 60, 40, 130);
			endingPrefab = SprPrefab("ending", "ending", Camera.Width, Camera.Height, 300, e => e.AddComponent<EndingSprite>(), true);
			CollectionData();
			ZukanWindow();
			GatyaWindow();
			ShopWindow();
			Memories();
			OptionWindow();
		}

		/// <summary>The tables: goods a customer's taps unlock, memories and the letters their taps unlock, the prizes' weekdays.</summary>
		void CollectionData()
		{
			goods.goodsInfo = new GoodsCreateManager.GoodsInfo[45];
			for (int i = 0; i < 45; i++)
			{
				// customer i's first goods at 5 taps, the second (customers 0-17) at 20
				goods.goodsInfo[i] = new GoodsCreateManager.GoodsInfo { goodsId = 27 + i, customerId1 = i % 27, sumTapNum = i < 27 ? 5 : 20 };
			}
			goods.goodsObj = SprPrefab("goods", "goods", 100, 100, 60, g => Add<Goods>(g, c => c.effectObj = effect));

			omoide.omoideInfo = new OmoideCreateManager.OmoideInfo[9];
			for (int i = 0; i < 9; i++)
			{
				// memory 72 once one goods is owned; each next one after 3 taps on the one before and one goods more
				omoide.omoideInfo[i] = new OmoideCreateManager.OmoideInfo
				{
					omoideId = 72 + i, countOmoideId1 = i == 0 ? -1 : 71 + i, sumTapNum = i == 0 ? 0 : 3, goodsLimitGetNum = i + 1, weight = 10,
				};
			}
			omoide.letterInfo = new OmoideCreateManager.LetterInfo[18];
			for (int i = 0; i < 18; i++)
			{
				// two letters a memory: after its first tap and its third; the last (98) is the ending
				omoide.letterInfo[i] = new OmoideCreateManager.LetterInfo { limitOmoideId1 = 72 + i / 2, sumTapNum = i % 2 == 0 ? 1 : 3, getLetterId = 81 + i };
			}

			for (int id = 99; id < 144; id++)
			{
				// the weekday boxes of Scene1.Managers; 140 is in every box
				zukanDetail.gatyaGetDay[id - 99] = id == 140 ? GameManager.DAYS.ALL
					: (GameManager.DAYS)Array.FindIndex(new[] { 105, 111, 117, 123, 130, 137, 144 }, end => id < end);
			}
			zukanDetail.gatyaDaySprite = Arts("gacha_day", 8, 160, 60);
			zukanDetail.gatyaInfoSprite = Arts("gacha_series", 8, 160, 60);
		}

		/// <summary>The collection book: 144 entries 9 a page over 16 pages, the category jumps, the page bar, the
		/// detail windows, NEW marks, notices, the letter icon and the completion certificate.</summary>
		void ZukanWindow()
		{
			GameObject letterWindow = DetailWindow("letter_window", null, w => { });
			GameObject[] details =
			{
				DetailWindow("zukan_detail_gaki", "zukan_detail_window", w =>
				{
					w.GetComponent<ZukanDetailWindow>().gakiSubObjData = Spr("zukan_kare", w.transform, 170, 200, "zukan_kare", 120, 120, false, 210);
					Add<SetFavDay>(Spr("zukan_fav_day", w.transform, -120, -250, "zukan_fav_day", 160, 60, false, 210));
					Add<SetFavShiire>(Spr("zukan_fav_shiire", w.transform, 120, -250, "zukan_fav_shiire", 160, 60, false, 210));
				}),
				DetailWindow("zukan_detail_goods", "zukan_detail_window", w => Spr("zukan_icon01", w.transform, -170, 200, "zukan_icon01", 120, 120, false, 210)),
				DetailWindow("zukan_detail_omoide", "zukan_detail_window", w => { }),
				letterWindow,
				DetailWindow("zukan_detail_gatya", "zukan_detail_window", GatyaCard),
			};

			zukanDetail.ZukanTextObj = Prefab("ZukanTextGrp", g =>
			{
				SetText.TextType[] types = { SetText.TextType.NAME_TEXT, SetText.TextType.EXPLANATION_TEXT, SetText.TextType.TAP_NUM };
				string[] names = { "zukan_name_text", "zukan_explanation_text", "TapNumText" };
				float[][] place = { new float[] { 0, 40, 500, 60 }, new float[] { 0, -80, 500, 160 }, new float[] { 200, 200, 120, 120 } };
				for (int i = 0; i < 3; i++)
				{
					SetText.TextType type = types[i];
					Add<SetText>(Ui(names[i], g.transform, place[i][0], place[i][1], place[i][2], place[i][3]), t => t.textType = type).gameObject.AddComponent<UnityEngine.UI.Text>();
				}
			});
			zukanDetail.noticeObj = SprPrefab("notice_zukan", "notice_zukan", 400, 80, 400, n => n.transform.localPosition = new Vector3(0, 330, 0));
			zukanDetail.letterNoticeObj = SprPrefab("notice_letter", "notice_letter", 400, 80, 400, n => n.transform.localPosition = new Vector3(0, 240, 0));
			zukanDetail.newMarkObj = newMarkPrefab;
			zukanDetail.letterIconObj = SprPrefab("letter_icon", "letter_icon", 90, 90, 40, i =>
			{
				// by the mailbox in the left room
				i.tag = "LetterIcon";
				i.transform.localPosition = new Vector3(-230, 200, 0);
				Add<LetterIcon>(i, l => l.LetterDetailWindow = letterWindow);
			}, true);
			zukanDetail.allCompleteObj = SprPrefab("all_complete", "all_complete", Camera.Width, Camera.Height, 300, a => a.AddComponent<AllCompSprite>(), true);

			iconManager.createUiObj[(int)IconManager.ICON_TYPE.ZUKAN] = Prefab("ZukanWindow", w =>
			{
				Spr("zukan_window_bg", w.transform, 0, 0, "zukan_window_bg", Camera.Width, Camera.Height, false, 100);
				GameObject pages = Obj("PageManager", w.transform);
				pages.AddComponent<PageManager>();
				for (int id = 0; id < 144; id++)
				{
					int page = id / 9, slot = id % 9, myId = id;
					GameObject entry = Spr("zukan_obj" + id, pages.transform, 640 * page - 180 + 180 * (slot % 3), 220 - 180 * (slot / 3), "zukan" + id, 150, 150, true, 110);
					entry.tag = "ZukanObject";
					Add<ZukanObject>(entry, z => { z.myId = myId; z.newMark = newMarkPrefab; z.createObj = details[(int)zukanDetail.zukanData[myId].type]; });
				}
				string[] jumps = { "gaki", "goods", "omoide", "letter", "gatya" };
				for (int i = 0; i < 5; i++)
				{
					ZukanDetailManager.OBJ_TYPE type = (ZukanDetailManager.OBJ_TYPE)i;
					GameObject jump = Spr("zukan_jump_" + jumps[i], w.transform, -256 + 128 * i, 380, "zukan_jump_" + jumps[i], 120, 80, true, 110);
					jump.tag = "JumpIcon";
					Add<ZukanJumpIcon>(jump, j => { j.iconType = type; j.touchChangeSprite = new[] { Art(jump.name), Art(jump.name + "_on") }; });
					if (type == ZukanDetailManager.OBJ_TYPE.GATYA) continue;
					GameObject mark = Spr("zukan_category_new_" + jumps[i], jump.transform, 45, 30, "new_mark", 60, 40, false, 120);
					mark.tag = "CategoryNewMark";
					Add<CategoryNewMark>(mark, c => c.categoryType = type);
				}
				PageBar(w, 16, -280);
				GameObject complete = Spr("zukan_complete_button", w.transform, 0, 460, "zukan_complete_button", 160, 60, true, 110);
				complete.AddComponent<SetCompleteButton>();
			});
		}

		/// <summary>A detail window prefab: the card, its picture and the close button (the ending button for letter 98).</summary>
		GameObject DetailWindow(string name, string card, Action<GameObject> build)
		{
			return SprPrefab(name, card ?? "letter", 600, 900, 200, w =>
			{
				Add<ZukanDetailWindow>(w, d =>
				{
					if (card != null) d.mainObjData = Spr("zukan_main", w.transform, 0, 200, "zukan_main", 200, 200, false, 210);
					d.star02Sprite = Art("cmn_star02", 40, 40);
					d.daySprite = Arts("zukan_day", 8, 160, 60);
					d.shiireSprite = Arts("zukan_shiire", 10, 160, 60);
					d.letterSprite = new Sprite[18];
					for (int i = 0; i < 18; i++) d.letterSprite[i] = Art("letter" + (81 + i), Camera.Width, 1600);
					d.endingButton = Art("ending_button", 300, 250);
				});
				Add<Icon>(Spr("cmn_button01", w.transform, 0, -380, "cmn_button01", 200, 80, true, 220), i =>
				{
					i.iconType = Icon.ICON_TYPE.ZUKAN_DETAIL_BACK;
					i.endingSprite = endingPrefab;
				});
				build(w);
			});
		}

		/// <summary>What a gacha prize's card shows besides its picture: stars, the weekday, the series.</summary>
		static void GatyaCard(GameObject w)
		{
			for (int i = 1; i <= 3; i++)
			{
				int index = i;
				GameObject star = Spr("zukan_star" + i, w.transform, -120 + 60 * i, 80, "cmn_star01", 40, 40, false, 210);
				star.tag = "RareStar";
				Add<Star>(star, s => s.myIndex = index);
			}
			Spr("zukan_info01", w.transform, -120, -250, "gacha_day0", 160, 60, false, 210);
			Spr("zukan_window_info04_1", w.transform, 120, -250, "gacha_series0", 160, 60, false, 210);
		}

		/// <summary>The page bar of a paged window: the track (tapped) and the knob.</summary>
		static void PageBar(GameObject window, int pages, float y)
		{
			GameObject track = Spr("cmn_scrollbar01", window.transform, 0, y, "cmn_scrollbar01", 540, 40, true, 110);
			track.AddComponent<ScrollBarCollider>();
			GameObject knob = Spr("cmn_scrollbar02", window.transform, -250, y, "cmn_scrollbar02", 40, 40, false, 111);
			Add<ScrollBar>(knob, s => { s.isPageUi = true; s.moveRange = 500; s.pageMax = pages; });
		}

		/// <summary>The gacha: today's series, the machine with its balls, the handle, the n/max counter, the stamp.</summary>
		void GatyaWindow()
		{
			GameObject ball = SprPrefab("gacha_ball_drop", "gacha_ball0", 50, 50, 115, b => b.AddComponent<Ball>());
			GameObject card = SprPrefab("gacha_detail", "gacha_detail_window", 600, 900, 200, w =>
			{
				Add<GatyaDrawDetailWindow>(w, d =>
				{
					d.mainObjData = Spr("zukan_main", w.transform, 0, 200, "zukan_main", 200, 200, false, 210);
					d.star02Sprite = Art("cmn_star02", 40, 40);
				});
				GatyaCard(w);
				Add<Icon>(Spr("cmn_button01", w.transform, 0, -380, "cmn_button01", 200, 80, true, 220), i => i.iconType = Icon.ICON_TYPE.ZUKAN_DETAIL_BACK);
			});
			GameObject confetti = SprPrefab("confetti", "confetti0", 20, 20, 250, c => Add<Confetti>(c, f => f.colorSprite = Arts("confetti", 3, 20, 20)));

			iconManager.createUiObj[(int)IconManager.ICON_TYPE.GATYA] = Prefab("GatyaWindow", w =>
			{
				Spr("gacha_window_bg", w.transform, 0, 0, "gacha_window_bg", Camera.Width, Camera.Height, false, 100);
				Add<GatyaDayTitle>(Spr("gacha_day_title", w.transform, 0, 400, "gacha_day_title0", 400, 80, false, 110), t => t.dayTitleSprite = Arts("gacha_day_title", 7, 400, 80));
				// the machine stands right of x = 25 (GatyaBall); its capsule drops out at (131, -160) (GatyaAnim)
				GameObject balls = Obj("GatyaGrp", w.transform, 130, 150);
				for (int i = 0; i < 6; i++) Spr("gacha_ball" + i, balls.transform, -90 + 36 * i, (i % 2) * 40, "gacha_ball0", 50, 50, false, 111).AddComponent<GatyaBall>();
				Add<GatyaAnim>(Spr("gacha_anm01", w.transform, 130, 100, "gacha_anm0", 300, 400, false, 112), a =>
				{
					a.gatyaAnimSprite = Arts("gacha_anm", 9, 300, 400);
					a.ballObj = ball;
					a.ballSprite = Arts("gacha_ball", 3, 50, 50);
				});
				GameObject handle = Spr("gacha_button01", w.transform, 130, -60, "gacha_button01", 120, 120, true, 113);
				Add<GatyaButton>(handle, b => { b.getGatyaDetailWindowObj = card; b.confettiObj = confetti; });
				handle.AddComponent<GatyaButtonMove>();
				foreach (bool max in new[] { false, true })
				{
					GameObject number = Spr(max ? "gacha_info_deno6" : "gacha_info_frac1", w.transform, max ? -140 : -220, -290, "gacha_num0", 60, 60, false, 110);
					Add<GatyaNumText>(number, n =>
					{
						n.spriteRenderer = number.GetComponent<SpriteRenderer>();
						n.numSprite = Arts("gacha_num", 9, 60, 60);
						n.maxSprite = new[] { Art("gacha_max7", 60, 60), Art("gacha_max8", 60, 60) };
						n.isMaxNum = max;
					});
				}
				Spr("gacha_info08", w.transform, 150, -290, "gacha_complete", 160, 80, false, 110).AddComponent<SetComplete>();
			});
		}

		/// <summary>The shop expansion: a page a shop with its buy button, the dimmer, the condition and the sold-out
		/// stamp, swinging lights; in the room the interior each shop brings and the sweets on its shelves.</summary>
		void ShopWindow()
		{
			GameObject soldOut = SprPrefab("shop_sold_out", "shop_sold_out", 300, 150, 115, s => s.AddComponent<SoldOut>());
			iconManager.createUiObj[(int)IconManager.ICON_TYPE.SHOP] = Prefab("ShopWindow", w =>
			{
				Spr("shop_window_bg", w.transform, 0, 0, "shop_window_bg", Camera.Width, Camera.Height, false, 100);
				GameObject pages = Obj("PageManager", w.transform);
				pages.AddComponent<PageManager>().isZukanUi = false;
				for (int i = 0; i < 9; i++)
				{
					int shop = i;
					GameObject page = Spr("shop_page" + i, pages.transform, 640 * i, 100, "shop" + i, 400, 400, false, 105);
					GameObject button = Spr("shop_button" + i, page.transform, 0, -220, "shop_buy_button", 200, 80, true, 110);
					Add<ShopSetIcon>(button, s =>
					{
						s.buttonType = shop;
						s.colorDownObj = Spr("shop_dim" + shop, button.transform, 0, 0, "shop_dim", 200, 80, false, 111);
						s.colorDownObj.GetComponent<SpriteRenderer>().enabled = false;
						s.conditionObj = Spr("shop_condition" + shop, page.transform, 0, 0, "shop_condition" + gameManager.shopTbl[shop].limit, 300, 100, false, 112);
						s.soldOutObj = soldOut;
					});
				}
				for (int i = 0; i < 2; i++)
				{
					int number = i;
					GameObject light = Spr("shop_light" + i, w.transform, -200 + 400 * i, 440, "shop_light", 80, 120, false, 101);
					light.tag = "LightObj";
					Add<LightObj>(light, l => l.myNumber = number);
				}
				PageBar(w, 9, -330);
			});

			GameObject room = Obj("InteriorGrp");
			for (int k = 1; k <= 9; k++)
			{
				// interior k comes with shop k-1; the sweets on it show with the stock
				int number = k;
				GameObject interior = Spr("interior" + k, room.transform, -240 + 60 * (k - 1), 300, "interior" + k, 60, 120, false, 2);
				interior.tag = "InteriorSet";
				Add<InteriorSet>(interior, s => s.myNumber = number);
				int shop = k - 1;
				if (shop >= dagashi.dagashiSetObj.Length) continue;
				GameObject sweets = Spr("extend_dagashi" + shop, null, interior.transform.position.x, 260, "extend_dagashi" + shop, 50, 30, false, 3);
				sweets.transform.SetParent(dagashi.dagashiSetObj[shop].transform);
				Add<EextendDagashiObj>(sweets, e => e.myShopNum = shop);
			}
		}

		/// <summary>Memories: where they appear on the floor, the memory that sparkles, the gacha coin every 24 taps.</summary>
		void Memories()
		{
			GameObject points = Obj("OmoidePointGrp");
			for (int i = 0; i < 10; i++) omoide.omoideCreatePointObj[i] = Obj("omoide_point" + i, points.transform, -220 + 110 * (i % 5), i < 5 ? -120 : -300);
			GameObject kirakira = SprPrefab("kirakira", "kirakira0", 40, 40, 25, k => Add<kirakiraEffect>(k, e => e.effectSprite = Arts("kirakira", 4, 40, 40)));
			omoide.createOmoideObj = SprPrefab("omoide", "omoide", 100, 100, 0, o =>
			{
				o.AddComponent<SetCollider>();
				Add<Omoide>(o, m => { m.effectObj = effect; m.kirakiraEffectObj = kirakira; });
				Add<Effect>(Spr("Effect", o.transform, 0, 0, "omoide_glow", 100, 100), e => e.omoideEffect = true);
			}, true);
			omoide.createGatyaCoinObj = gatyaCoin;
		}

		/// <summary>The options window: BGM, SE and push toggles, the help, and the back button that closes it.</summary>
		void OptionWindow()
		{
			iconManager.vipOptionObj = Prefab("OptionWindow", w =>
			{
				Spr("option_window", w.transform, 0, 0, "option_window", 560, 760, false, 100);
				for (int i = 0; i < 4; i++)
				{
					// BGM, SE, PUSH, HELP
					OptionButton.BUTTON_TYPE type = (OptionButton.BUTTON_TYPE)i;
					string sprite = type == OptionButton.BUTTON_TYPE.HELP ? "option_help" : "option_on";
					Add<OptionButton>(Spr("option_button0" + (i + 1), w.transform, 0, 220 - 120 * i, sprite, 200, 80, true, 110), b =>
					{
						b.type = type;
						b.bgmSprite = new[] { Art("option_bgm_main"), Art("option_bgm_vip") };
						b.helpObj = title.helpObj;
					});
				}
				Add<Icon>(Spr("Back_Button01", w.transform, 0, -300, "back_button", 200, 80, true, 110), i => i.iconType = Icon.ICON_TYPE.OPTION);
			});
		}
	}
}
