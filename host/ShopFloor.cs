using System;
using UnityEngine;
using static Host.Make;

namespace Host
{
	/// <summary>The shop floor: the two rooms, the customers, coins, sweets, trash, the SIIRE window, the fever banner.</summary>
	partial class Scene1
	{
		/// <summary>Coins as the game instantiates them: a money coin, a gacha coin, and the bursts of each (TV presents); the
		/// flash of what arrives (coins, goods, memories).</summary>
		GameObject coin, gatyaCoin, moneyCoinBurst, gatyaCoinBurst, effect;

		partial void BuildShopFloor()
		{
			Rooms();
			Coins();
			Customers();
			Sweets();
			Litter();
			ShiireWindow();
			Add<Fever_Anim>(Spr("fever", cameraObj.transform, 0, 250, "fever0", 500, 150, false, 300), f => f.feverAnim = Arts("fever", 15, 500, 150));
		}

		/// <summary>The left room (camera at x = 0) and the right room (x = 640), with the points where customers land (mid-room,
		/// a hop from the doors) and wander.</summary>
		void Rooms()
		{
			Spr("room_left", null, 0, 0, "room_left", Camera.Width, Camera.Height, false, -100);
			Spr("room_right", null, 640, 0, "room_right", Camera.Width, Camera.Height, false, -100);
			Transform points = charaData.transform;
			charaData.leftMovePointObj = new GameObject[15];
			for (int i = 0; i < 15; i++) charaData.leftMovePointObj[i] = Obj("left_move_point" + i, points, -240 + 120 * (i % 5), -170 + 110 * (i / 5));
			charaData.leftCreatePointObj = new[] { Obj("left_create_point0", points, -80, -20), Obj("left_create_point1", points, 0, -60), Obj("left_create_point2", points, 80, -20) };
			charaData.rightMovePointObj = new GameObject[10];
			for (int i = 0; i < 10; i++) charaData.rightMovePointObj[i] = Obj("right_move_point" + i, points, 400 + 120 * (i % 5), -150 + 150 * (i / 5));
			charaData.rightCreatePointObj = new[] { Obj("right_create_point0", points, 580, -20), Obj("right_create_point1", points, 700, -20) };
		}

		/// <summary>Money and gacha coins: they hop, fly to the counter, then add their value with a flash.</summary>
		void Coins()
		{
			effect = Prefab("Effect", e =>
			{
				e.AddComponent<SpriteRenderer>().sortingOrder = 500;
				e.AddComponent<Effect>();
			});
			coin = SprPrefab("coin", "coin", 40, 40, 0, c => Add<Coin>(c, k => k.effectObj = effect));
			gatyaCoin = SprPrefab("gatya_coin", "gatya_coin", 40, 40, 0, c => Add<Coin>(c, k => { k.effectObj = effect; k.oneCoinMoney = 1; k.isGatyaCoin = true; }));
			moneyCoinBurst = Prefab("MoneyCoinGenerate", g => Add<MoneyCoinGenerate>(g, m => m.createObj = coin));
			gatyaCoinBurst = Prefab("GatyaCoinGenerate", g => Add<GatyaCoinGenerate>(g, m => m.createObj = gatyaCoin));
		}

		/// <summary>The 27 customers: the lottery's table (id = index) and a prefab of each class.</summary>
		void Customers()
		{
			const CharaCreateManager.RARE_TYPE N = CharaCreateManager.RARE_TYPE.NORMAL, R = CharaCreateManager.RARE_TYPE.RARE, H = CharaCreateManager.RARE_TYPE.HYPER_RARE;
			const GameManager.DAYS All = GameManager.DAYS.ALL;
			CharaCreateManager.RARE_TYPE[] rare = { N, N, H, R, N, R, N, N, H, N, R, N, N, N, R, N, N, R, N, R, N, N, R, N, H, N, H };
			// normals any day, rares on one weekday each, hypers any day
			GameManager.DAYS[] day =
			{
				All, All, All, GameManager.DAYS.MON, All, GameManager.DAYS.TUES, All, All, All, All, GameManager.DAYS.WEDNES, All, All, All,
				GameManager.DAYS.THURS, All, All, GameManager.DAYS.FRI, All, GameManager.DAYS.SATUR, All, All, GameManager.DAYS.SUN, All, All, All, All,
			};
			// the stock type each comes for (100: any)
			int[] stock = { 100, 100, 5, 100, 100, 100, 100, 1, 6, 2, 100, 100, 100, 100, 100, 3, 100, 100, 100, 100, 100, 4, 100, 100, 7, 100, 8 };
			int[] kareMove = { 0, 1, 5, 2, 3, 4, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4, 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4 };

			charaCreate.CharaInfoList = new CharaCreateManager.CharaInfo[27];
			charaCreate.createGakiObj = new GameObject[27];
			charaCreate.kareGakiSprite = Arts("kare", 27);
			for (int id = 0; id < 27; id++)
			{
				charaCreate.CharaInfoList[id] = new CharaCreateManager.CharaInfo
				{
					id = id,
					rareType = rare[id],
					weight = 10,
					fav_day = day[id],
					fav_ShiireType = stock[id],
					createCoinNum = rare[id] == N ? 3 : rare[id] == R ? 5 : 10,
				};
				int kare = kareMove[id];
				Type type = customers[id];
				charaCreate.createGakiObj[id] = Prefab(type.Name, g =>
				{
					g.tag = "Gaki";
					g.AddComponent<SpriteRenderer>();
					g.AddComponent<BoxCollider2D>().size = new Vector2(100, 130);
					Add<GakiCommon>(g, c => c.kareMoveType = kare);
					g.AddComponent<SetCharaScale>();
					g.AddComponent<SetCollider>();
					Component chara = g.AddComponent(type);
					type.GetField("coinObj").SetValue(chara, coin);
				});
			}
		}

		/// <summary>The sweets on the shelves of both rooms: stocking shows them, selling hides them a tenth at a time.</summary>
		void Sweets()
		{
			dagashi.dagashiSetObj = new GameObject[10];
			for (int i = 0; i < 10; i++)
			{
				float x = i < 5 ? -240 + 120 * i : 400 + 120 * (i - 5);
				dagashi.dagashiSetObj[i] = Spr("dagashi" + i, dagashi.transform, x, 220, "dagashi" + i, 100, 80, false, -50);
				dagashi.dagashiSetObj[i].AddComponent<DagashiObj>();
			}
		}

		/// <summary>Litter that the trash timer drops on the floor and a flick sends away.</summary>
		void Litter()
		{
			gomi.createGomiObj = Prefab("Trash", t =>
			{
				t.tag = "Trash";
				t.AddComponent<SpriteRenderer>();
				t.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
				t.AddComponent<Trash>();
				t.AddComponent<SetCollider>();
				t.AddComponent<SetCharaScale>();
			});
			gomi.createGatyaCoinObj = gatyaCoin;
			gomi.gomiSprite = Arts("gomi", 4, 60, 60);
			float[] point = { -220, 20, -60, 80, 100, 20, 230, 80, 480, -140, 800, -90 };
			gomi.gomiPointObj = new GameObject[point.Length / 2];
			for (int i = 0; i < gomi.gomiPointObj.Length; i++) gomi.gomiPointObj[i] = Obj("gomi_point" + i, gomi.transform, point[2 * i], point[2 * i + 1]);
		}

		/// <summary>The SIIRE window: a row of the 9 stock types that scrolls (arrows held, scroll bar), and its caption.</summary>
		void ShiireWindow()
		{
			iconManager.createUiObj[(int)IconManager.ICON_TYPE.SIIRE] = Prefab("ShiireWindow", w =>
			{
				w.AddComponent<ShiireIconMove>();
				Spr("shiire_window", w.transform, 0, 50, "shiire_window", 600, 700, false, 200);
				GameObject row = Obj("ScrollGrp", w.transform, 0, 100);
				for (int t = 0; t < 9; t++)
				{
					int type = t;
					string light = t % 2 == 0 ? "light01" : "light02";
					GameObject set = Obj("shiire_set" + t, row.transform, -200 + 200 * t, 0);
					Add<LightObj>(Spr(light + "_on", set.transform, 0, 140, light + "_on", 60, 60, false, 211), l => l.myNumber = type).gameObject.tag = "LightObj";
					GameObject dim = Spr("color_down" + t, set.transform, 0, 0, "color_down", 160, 220, false, 212);
					dim.GetComponent<SpriteRenderer>().enabled = false;
					Add<ShiireSetIcon>(Spr("shiire_icon" + t, set.transform, 0, 0, "shiire_icon" + t, 160, 220, true, 210), s =>
					{
						s.shiireType = type;
						s.colorDownObj = dim;
						s.lightSprite = new[] { Art(light + "_on", 60, 60), Art(light + "_off", 60, 60) };
					});
				}
				GameObject back = Spr("cmn_arrow01", w.transform, -285, 100, "cmn_arrow01", 50, 100, true, 220);
				GameObject next = Spr("cmn_arrow02", w.transform, 285, 100, "cmn_arrow02", 50, 100, true, 220);
				back.AddComponent<Arrow>();
				next.AddComponent<Arrow>();
				Add<Scroll>(row, s => { s.scrollRange = 1200; s.arrowData = new[] { back, next }; });
				Spr("cmn_scrollbar01", w.transform, 0, -250, "cmn_scrollbar01", 440, 40, true, 215).AddComponent<ScrollBarCollider>();
				Add<ScrollBar>(Spr("cmn_scrollbar02", w.transform, -200, -250, "cmn_scrollbar02", 40, 40, false, 216), b => b.moveRange = 400);
			});
			iconManager.shiireTextObj = Prefab("ShiireText", t => Txt(Ui("shiire_text", t.transform, 0, 360, 500, 60), "仕入れる駄菓子を選んでね"));
		}
	}
}
