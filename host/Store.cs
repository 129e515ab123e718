using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Make;

namespace Host
{
	/// <summary>Scene 1, the store and social side: the TV ad and its rewards, VIP_Icon and the VIP offer and shop, the
	/// donation trophies with their thank-you windows and badge, restore, the review popups, the camera icon and the
	/// share window, the title's share icons.</summary>
	partial class Scene1
	{
		partial void BuildStore()
		{
			Transform cam = cameraObj.transform;
			Purchaser purchaser = GameObject.Find("IAPManager").GetComponent<Purchaser>();
			purchaser.purchaseErrorText = "購入に失敗しました。";
			purchaser.connectErrorText = "通信エラーが発生しました。\n通信環境の良い所で再度お試しください。";

			// a sprite button with a VipButton (YES / NO), as the offer and thank-you windows have
			VipButton Answer(string name, Transform parent, float x, float y, VipButton.BUTTONE_TYPE type, GameObject menu = null, bool endingPop = false)
			{
				return Add<VipButton>(Spr(name, parent, x, y, name, 180, 80, true, 110), b =>
				{
					b.type = type;
					b.vipMenu = menu;
					b.isEndingPop = endingPop;
				});
			}
			// a uGUI window under 2DCanvas (VipButton.vipMenu): a panel with a VipButton, price texts, buttons and restore on it
			GameObject Menu(string name, bool vipShop, bool endingPop, string[] buttons, string[] methods, Vector2[] at, System.Action<Transform> more = null)
			{
				return Prefab(name, w =>
				{
					Img(w, name.ToLower());
					GameObject panel = Ui(name + "Panel", w.transform, 0, 0, 560, 700);
					VipButton shop = Add<VipButton>(panel, b => { b.isVipShop = vipShop; b.isEndingPop = endingPop; });
					Text[] prices = new Text[3];
					for (int i = 0; i < buttons.Length; i++)
					{
						GameObject b = Ui(buttons[i], panel.transform, at[i].x, at[i].y, 160, 90);
						Img(b, buttons[i]);
						Click(b, shop, methods[i]);
						if (i < 3 && methods[i] != "MenuCloseTap") prices[i] = Txt(Ui(buttons[i] + "_price", panel.transform, at[i].x, at[i].y - 70, 160, 40), "");
					}
					shop.goldText = prices[0];
					shop.silverText = prices[1];
					shop.bronzeText = prices[2];
					Add<VipRevivalButton>(Spr(name + "_restore", panel.transform, 0, -150, "restore_button", 200, 70, true, 110),
						r => r.pressColor = new Color(0.7f, 0.7f, 0.7f, 1));
					more?.Invoke(panel.transform);
				});
			}

			// ---- the VIP shop (VIP, no ads, restore) and the VIP offer that opens it
			GameObject vipShop = Menu("VipShopWindow", true, false,
				new[] { "vip_buy_button", "ad_delete_button", "vip_close_button" }, new[] { "TapVip", "TapAdDelete", "MenuCloseTap" },
				new[] { new Vector2(-130, 120), new Vector2(130, 120), new Vector2(0, -280) }, panel =>
				{
					foreach (bool vip in new[] { true, false })
					{
						GameObject gray = Ui(vip ? "vip_buy_gray" : "ad_delete_gray", panel, vip ? -130 : 130, 120, 160, 90);
						Add<VipButtonGray>(gray, g => { g.image = Img(gray, "button_gray"); g.isVip = vip; });
					}
				});
			GameObject vipOffer = SprPrefab("VipOfferWindow", "vip_offer_window", 520, 420, 100, w =>
			{
				Answer("vip_offer_yes", w.transform, -110, -130, VipButton.BUTTONE_TYPE.YES, vipShop);
				Answer("vip_offer_no", w.transform, 110, -130, VipButton.BUTTONE_TYPE.NO);
			});
			Add<VIP_Icon>(Spr("VIP_Icon", cam, 390, 349.5f, "vip_icon", 100, 100, true, 50), v => v.vipObj = vipOffer);
			Add<VipIcon>(Spr("vip_badge", cam, -290, 520, "vip_badge", 50, 50, false, 50), v => v.spriteRender = v.GetComponent<SpriteRenderer>());

			// ---- the donation trophies: thank-you windows by tier, the windows that sell them, the badge
			string[] tiers = { "gold", "silver", "copper" };
			// after the ending (vipObj2) an ending-pop VipButton, which a trophy owner's Start turns into "review buttons on"
			// and the removal of its parent, gives the review popup under the window back
			GameObject Thanks(string name, string tier, bool endingPop)
			{
				return SprPrefab(name, "trophy_thanks_" + tier, 520, 600, 100, w =>
				{
					Answer("trophy_thanks_close", w.transform, 0, -220, VipButton.BUTTONE_TYPE.NO);
					if (endingPop) Add<VipButton>(Obj("review_buttons_on", Obj("review_buttons_on", w.transform).transform), b => b.isEndingPop = true);
				});
			}
			GameObject[] thanks = new GameObject[3], thanks2 = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				thanks[i] = Thanks("TrophyThanksWindow_" + tiers[i], tiers[i], false);
				thanks2[i] = Thanks("TrophyThanksWindow1_" + tiers[i], tiers[i], true);
			}
			string[] trophyButtons = { "trophy_gold_button", "trophy_silver_button", "trophy_copper_button", "trophy_close_button" };
			string[] trophyMethods = { "TapGoldTrophy", "TapSilverTrophy", "TapCopperTrophy", "MenuCloseTap" };
			Vector2[] trophyAt = { new Vector2(-170, 60), new Vector2(0, 60), new Vector2(170, 60), new Vector2(0, -280) };
			GameObject trophyWindow = Menu("VipTrophyWindow", false, false, trophyButtons, trophyMethods, trophyAt);
			GameObject trophyWindow1 = Menu("VipTrophyWindow1", false, true, trophyButtons, trophyMethods, trophyAt);
			GameObject trophyOffer = SprPrefab("TrophyOfferWindow", "trophy_offer_window", 520, 420, 100, w =>
			{
				Answer("trophy_offer_yes", w.transform, -110, -130, VipButton.BUTTONE_TYPE.YES, trophyWindow);
				Answer("trophy_offer_no", w.transform, 110, -130, VipButton.BUTTONE_TYPE.NO);
			});
			GameObject badge = Spr("coin_yell_kannsyajou01", cam, 150, 467.5f, "coin_yell_kannsyajou01", 60, 60, true, 50);
			Add<VipTrophyButton>(badge, t =>
			{
				t.spriteRender = badge.GetComponent<SpriteRenderer>();
				t.sprite = new[] { Art("coin_yell_kannsyajou01"), Art("coin_yell_kannsyajou02"), Art("coin_yell_kannsyajou03") };
				t.gameManagerScript = gameManager;
				t.iconManagerScript = iconManager;
				t.vipObj = thanks;
				t.vipObj2 = thanks2;
			});

			// ---- the review popups: the review window (NormalReviewWindowObj, which NOT_SHOW closes); after the ending (reviewObj2)
			// without NOT_SHOW, under the donation offer until it is answered
			GameObject Review(string name, bool withOffer)
			{
				return Prefab(name, w =>
				{
					GameObject review = Spr("NormalReviewWindowObj", w.transform, 0, 0, "review_window", 520, 560, false, 100);
					ReviewButton.BUTTONE_TYPE[] types = { ReviewButton.BUTTONE_TYPE.YES, ReviewButton.BUTTONE_TYPE.NO, ReviewButton.BUTTONE_TYPE.NOT_SHOW };
					string[] names = { "Review_button_yes", "Review_button_no", "Review_button_not_show" };
					float[] x = { -120, 120, 0 }, y = { -110, -110, -220 };
					for (int i = 0; i < (withOffer ? 2 : 3); i++)
					{
						ReviewButton.BUTTONE_TYPE type = types[i];
						GameObject b = Spr(names[i], review.transform, x[i], y[i], names[i], 200, 80, true, 110);
						b.GetComponent<BoxCollider2D>().enabled = !withOffer;
						Add<ReviewButton>(b, r => { r.type = type; r.destroyObj = w; });
					}
					if (!withOffer) return;
					GameObject offer = Spr("ZukaReviewVip", w.transform, 0, 0, "zuka_review_vip", 480, 400, false, 120);
					Answer("zuka_review_vip_yes", offer.transform, -110, -120, VipButton.BUTTONE_TYPE.YES, trophyWindow1, true).GetComponent<SpriteRenderer>().sortingOrder = 130;
					Answer("zuka_review_vip_no", offer.transform, 110, -120, VipButton.BUTTONE_TYPE.NO, null, true).GetComponent<SpriteRenderer>().sortingOrder = 130;
				});
			}
			iconManager.reviewObj = Review("ReviewWindow", false);
			iconManager.reviewObj2 = Review("ReviewWindow2", true);

			// ---- the TV: the ad window (the rewarded video's watch button), the rewards, the characters on it
			GameObject Burst(string name, bool gatya, int min, int max)
			{
				return Prefab(name, g =>
				{
					if (gatya) Add<GatyaCoinGenerate>(g, p => { p.createObj = gatyaCoin; p.createMin = min; p.createMax = max; });
					else Add<MoneyCoinGenerate>(g, p => { p.createObj = coin; p.createMin = min; p.createMax = max; });
				});
			}
			GameObject adTv = SprPrefab("AdTvWindow", "tv_ad_bg0", 560, 640, 100, w =>
			{
				// watch: two listeners, the ad network's video (its reward callback gives the present), then the window closes
				GameObject watch = Ui("tv_watch_button", w.transform, 0, -200, 260, 90);
				Img(watch, "tv_watch_button");
				Click(watch, watch.AddComponent<RewardedVideo>(), "ShowRewardedVideo");
				Click(watch, Add<VipButton>(watch, b => b.type = VipButton.BUTTONE_TYPE.NO), "MenuCloseTap");
				Answer("tv_close_button", w.transform, 220, 270, VipButton.BUTTONE_TYPE.NO);
			});
			int[] charaIds = { 0, 4, 9, 15, 22 }, weights = { 1, 4, 3, 2, 1 };
			int[][] rewardWeights = { new[] { 60, 30, 10 }, new[] { 50, 40, 10 }, new[] { 40, 40, 20 }, new[] { 30, 50, 20 }, new[] { 20, 50, 30 } };
			GameObject tv = Spr("TvTapPoint", cam, -400, 353.5f, "tv_chara0", 100, 100, true, 50);
			Add<TvTapPoint>(tv, t =>
			{
				t.adTvObj = adTv;
				t.presentObj = new[]
				{
					moneyCoinBurst, gatyaCoinBurst,
					Burst("MoneyPresent", false, 3, 6), Burst("GatyaPresent", true, 1, 3), Burst("VipMoneyPresent", false, 6, 12),
				};
				// the TV is tappable before its ad is ready only as the "kakin" icon (after the ending, no trophy yet): the
				// donation offer, whose thank-you (VipTrophyWindow → CreateTrophyButton) keeps the popup that the TV opened
				t.vipObj = trophyOffer;
				t.kakinIconSprite = Art("tv_kakin_icon");
				t.zukanManagerScript = zukan;
				t.zukanDetailManagerScript = zukanDetail;
				t.adTapInfoList = new TvTapPoint.AdTapInfo[5];
				for (int i = 0; i < 5; i++)
				{
					t.adTapInfoList[i] = new TvTapPoint.AdTapInfo
					{
						charaId = charaIds[i], sprite = Art("tv_chara" + charaIds[i]), weight = weights[i],
						randomCreateMoneyWeight = rewardWeights[i][0], randomCreateGatyaWeight = rewardWeights[i][1], randomFeverWeight = rewardWeights[i][2],
					};
				}
				t.adSpriteBg = Arts("tv_ad_bg", 5, 560, 640);
				// the TV's own test speed-up, as TimeManager's
				t.timeSpeed = (float)timeManager.GetTimeSpeed();
			});

			// ---- sharing: the camera icon and its share window; the title's share icons
			GameObject snsWindow = SprPrefab("SnsWindow", "sns_window", 520, 400, 100, w =>
			{
				SnsIcon.BUTTON_TYPE[] types = { SnsIcon.BUTTON_TYPE.FACE_BOOK, SnsIcon.BUTTON_TYPE.LINE, SnsIcon.BUTTON_TYPE.TWITTER };
				string[] names = { "sns_facebook", "sns_line", "sns_twitter" };
				for (int i = 0; i < 3; i++)
				{
					SnsIcon.BUTTON_TYPE type = types[i];
					Add<SnsIcon>(Spr(names[i], w.transform, -150 + 150 * i, -20, names[i], 120, 120, true, 110), s =>
					{
						s.type = type;
						s.wechatSprite = Art("sns_wechat");
						s.weiboSprite = Art("sns_weibo");
						s.kakaoSprite = Art("sns_kakao");
					});
				}
				Spr("sns_close", w.transform, 210, 150, "sns_close", 70, 70, true, 110).AddComponent<CameraCloseButton>();
			});
			GameObject camera = Spr("camera_icon", cam, 50, 457.5f, "camera_icon", 80, 80, true, 50);
			Add<CameraIcon>(camera, c => c.snsWindowObj = snsWindow);
			iconManager.hideObj = iconManager.hideObj.Append(camera).ToArray();

			TitleIcon.ICON_TYPE[] titleTypes = { TitleIcon.ICON_TYPE.LINE, TitleIcon.ICON_TYPE.TWITTER, TitleIcon.ICON_TYPE.FACEBOOK, TitleIcon.ICON_TYPE.Appli };
			string[] titleNames = { "title_line", "title_twitter", "title_facebook", "title_appli" };
			string[] taps = { "TapLine", "TapTwitter", "TapFacebook", "TapAppli" };
			for (int i = 0; i < 4; i++)
			{
				TitleIcon.ICON_TYPE type = titleTypes[i];
				GameObject icon = Ui(titleNames[i], title.transform, -250 + 100 * i, -345, 80, 80);
				Img(icon, titleNames[i]);
				Click(icon, Add<TitleIcon>(icon, t =>
				{
					t.zukanManagerObj = zukan.gameObject;
					t.iconType = type;
					t.wechatSprite = Art("title_wechat");
					t.weiboSprite = Art("title_weibo");
					t.kakaoSprite = Art("title_kakao");
					t.iphoneAddress = "appli_address_iphone";
					t.androidAddress = "appli_address_android";
				}), taps[i]);
			}
		}
	}
}
