using System;
using UnityEngine;

/// <summary>
/// The quest history screen's set-up, control and tables.
/// </summary>
public partial class gameSystem
{
	// 報酬でもらったアイテムの個数（scr_hensu[4300+アイテム番号]）
	const int RIREKI_ITEM_IDX = 4300;
	// 合体魔法の数：rireki_hen_tbl で 1105 の行の上限
	const int GATTAI_MAGIC_NUM = 24;

	//---- クエスト履歴
	void menu_rireki_init(GameLib app)
	{
		app.selGrp = 0;
		app.selOpt = 0;
		app.sub_cock_draw_cancel_flg = 1;
		app.genCnt = GATTAI_MAGIC_NUM;
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(menu_rireki_ctrl, menu_rireki_draw, menu_rireki_ret);
	}

	/// <summary>
	/// Up and down choose a record on the page; left, right, the arrows, the page dots or a drag
	/// change the page (wrapping at the ends); select or a tap on a record claims its next reached
	/// reward tier.
	/// </summary>
	void menu_rireki_ctrl(GameLib app)
	{
		int page_max, rows, res, rec, got;
		short sta;

		// Pages of five, rounded up: 20 records give (20 + 4) / 5 = 4 pages.
		page_max = (rireki_str_tbl.Length + 4) / 5;
		// Rows on this page; only the last page can have fewer than five.
		rows = Math.Min(5, rireki_str_tbl.Length - app.selGrp * 5);
		// スライド中はページ送りだけ。矢印は履歴の行に重なるので先に見る
		if (app.menu_pos_spd_x == 0 && menu_page_turn(app, app.selGrp, page_max, KEY_DIR_29, 36) == 0) {
			rec = -1;
			// Five tap bits from KEY_DIR_2, one per row of the page.
			if ((app.joyTrg & (0x1FL << KEY_DIR_2)) != 0) {
				// 履歴をタップ：選んで受け取る
				app.selOpt = get_sc_key_idx(app.joyTrg & (0x1FL << KEY_DIR_2)) - 2;
				rec = app.selGrp * 5 + app.selOpt;
			} else if ((app.joyCnt & 9) != 0) {
				sel_ctrl_init(app, 0, app.selOpt, rows);
				app.selOpt = sel_ctrl(app);
			} else if ((app.joyTrg & _KEY_DIR_SELECT) != 0) {
				rec = app.selGrp * 5 + app.selOpt;
			}
			// 到達した次の段の報酬を受け取る（到達していなければ何もしない）
			if (rec >= 0) {
				// Tiers already claimed, 0 to 3; the reward is entry rec * 3 + got of
				// trophy_housyuu_tbl, so record 2, tier 1 gives index 7, item 1.
				got = app.scr_hensu[4243 + rec];
				// got < 3 keeps the index within the record's three rewards; one press claims one
				// tier at most.
				if (got < 3 && got < quest_clear_dankai_get(app, rec, rireki_hen_dat_get(app, rec))) {
					res = trophy_housyuu_tbl[rec * 3 + got];
					// The tier count rises as the item is given, so the same tier is not given
					// twice.
					app.scr_hensu[4243 + rec]++;
					app.scr_hensu[RIREKI_ITEM_IDX + res]++;
					snd_req_sub(app, SE_DECIDE, 1);
					if (japan) {
						dialog(app, item_nam_tbl[res] + "を手に入れた！");
					} else {
						dialog(app, "Received " + e_item_nam_tbl[res] + "!");
					}
				}
			}
		}
		// スライドが終わったら新しいページへ
		sta = app.selGrp;
		if (menu_page_slide(app, ref sta)) {
			app.selGrp = (sbyte)sta;
			rows = Math.Min(5, rireki_str_tbl.Length - app.selGrp * 5);
			// The new page may have fewer rows, so the cursor is pulled onto its last row.
			if (app.selOpt >= rows) {
				app.selOpt = rows - 1;
			}
		}
	}

	/// <summary>The record's counter: the scr_hensu value named by column 0 of rireki_hen_tbl.</summary>
	long rireki_hen_dat_get(GameLib app, int idx)
	{
		// Column 0 is the scr_hensu index; the other columns are not read here.
		return app.scr_hensu[rireki_hen_tbl[idx][0]];
	}

	/// <summary>
	/// A gauge w wide from x, centred on y: the bar filled by cnt against the goals of
	/// gauge_memori_tbl[tbl] (each goal's mark at its percent of w), lit in full when clear.
	/// </summary>
	void memori_gauge_draw(GameLib app, int x, int y, int w, long cnt, int tbl, int clear)
	{
		int[] memori = gauge_memori_tbl[tbl];
		int k, len;
		// last and last_pos are the previous goal and its mark, starting at the row's start value
		// and 0 %.
		long last = memori[0];
		int last_pos = 0;

		len = w;
		// The bar interpolates between the goals around cnt; past the last goal, or in a row with
		// no goals, it stays w long.
		for (k = 2; k < memori.Length; k += 2) {
			if (cnt < memori[k]) {
				// Integer maths: row {0, c, 10, 33, 50, 66, 100, 100}, w 200, cnt 30 gives 33 + 33
				// * 20 / 40 = 49 %, so 200 * 49 / 100 = 98.
				len = (int)(w * (last_pos + (memori[k + 1] - last_pos) * (cnt - last) / (memori[k] - last)) / 100);
				break;
			}
			last = memori[k];
			last_pos = memori[k + 1];
		}
		fillRectRGB(x, y - 6, w, 12, 0x7f000000 | 0x202020, 0, 1);								//ゲージ背景
		fillRectRGB(x, y - 6, len, 12, 0x7f000000 | (clear != 0 ? 0xffd700 : memori[1]), 0, 1);	//ゲージ
		// Each mark stands at its goal's percent of w, shifted left by a quarter of the pattern
		// width.
		for (k = 2; k < memori.Length; k += 2) {
			// 目盛り：届いたものは明るく
			draw_ptn_sub2(app, 316,
			              x + w * memori[k + 1] / 100 - PTN_WIDTH / 4, y - PTN_HEIGHT / 4,
			              50, 50,
			              0, 100, cnt >= memori[k] ? 100 : 50,
			              0, 0, 0, 0, 0, 0);
		}
	}

	//---- 表
	// {カウンター（scr_hensu の番号）, 使わない, 使わない, 固定の上限（なければ 0）}
	static readonly int[][] rireki_hen_src = {
		new int[] { 1100, 0, 0, 0 }, new int[] { 1101, 0, 0, 0 }, new int[] { 1102, 0, 0, 80 },
		new int[] { 1103, 0, 0, 0 }, new int[] { 1104, 0, 0, 0 }, new int[] { 1105, 0, 0, 0 },
		new int[] { 1106, 0, 0, 0 }, new int[] { 1107, 0, 0, 0 }, new int[] { 1108, 0, 0, 0 },
		new int[] { 1109, 0, 0, 0 }, new int[] { 1110, 0, 0, 0 }, new int[] { 1111, 0, 0, 0 },
		new int[] { 1112, 0, 0, 0 }, new int[] { 1113, 0, 0, 6 }, new int[] { 1114, 0, 0, 12 },
		new int[] { 1115, 0, 0, 0 }, new int[] { 1116, 0, 0, 0 }, new int[] { 1117, 0, 0, 0 },
		new int[] { 1118, 0, 0, 10 }, new int[] { 1119, 0, 0, 0 },
	};
	/// <summary>
	/// Same order and count as rireki_hen_src, the rows of trophy_housyuu_src and e_rireki_str_src;
	/// gauge rows sit three further on.
	/// </summary>
	static readonly string[] rireki_str_src = {
		"戦闘に勝利した回数", "クエストをクリアした数", "宝箱を開けた数", "モンスターを倒した数", "スキルを使った回数",
		"合体魔法を覚えた数", "合体魔法を使った回数", "戦闘から逃げた回数", "アイテムを使った回数", "手に入れたゴールド",
		"宿屋に泊まった回数", "歩いた歩数", "レベルアップした回数", "仲間になった人数", "ボスを倒した数",
		"全滅した回数", "連携攻撃をした回数", "会心の一撃を出した回数", "訪れた町の数", "セーブした回数",
	};
	static readonly string[] e_rireki_str_src = {
		"Battles Won", "Quests Cleared", "Treasure Chests Opened", "Monsters Defeated", "Skills Used",
		"Combined Magic Learned", "Combined Magic Used", "Battles Fled", "Items Used", "Gold Earned",
		"Nights at an Inn", "Steps Walked", "Level Ups", "Companions Joined", "Bosses Defeated",
		"Parties Wiped Out", "Combo Attacks", "Critical Hits", "Towns Visited", "Times Saved",
	};
	// {ゲージの始まりの値, ゲージの色, 目標1, 目盛り1の位置(%), 目標2, 位置2, 目標3, 位置3}
	// 0..2行目は別のゲージの番号（この画面は3行目から）
	static readonly int[][] gauge_memori_src = {
		new int[] { 0, 0x40c0ff }, new int[] { 0, 0x40c0ff }, new int[] { 0, 0x40c0ff },
		new int[] { 0, 0x40c0ff, 10, 33, 50, 66, 100, 100 },
		new int[] { 0, 0x40c0ff, 5, 33, 20, 66, 50, 100 },
		new int[] { 0, 0x40c0ff, 10, 33, 30, 66, 60, 100 },
		new int[] { 0, 0x40c0ff, 50, 33, 300, 66, 1000, 100 },
		new int[] { 0, 0x40c0ff, 30, 33, 150, 66, 500, 100 },
		new int[] { 0, 0xc080ff, 1, 33, 8, 66, 16, 100 },
		new int[] { 0, 0xc080ff, 5, 33, 30, 66, 100, 100 },
		new int[] { 0, 0x40c0ff, 3, 33, 10, 66, 30, 100 },
		new int[] { 0, 0x40c0ff, 10, 33, 50, 66, 150, 100 },
		new int[] { 0, 0xffc040, 1000, 33, 10000, 66, 50000, 100 },
		new int[] { 0, 0x40c0ff, 3, 33, 10, 66, 30, 100 },
		new int[] { 0, 0x40c0ff, 1000, 33, 10000, 66, 50000, 100 },
		new int[] { 0, 0x40c0ff, 10, 33, 50, 66, 100, 100 },
		new int[] { 0, 0x40ff80, 1, 33, 3, 66, 6, 100 },
		new int[] { 0, 0xff6060, 1, 33, 5, 66, 10, 100 },
		new int[] { 0, 0x40c0ff, 1, 33, 3, 66, 5, 100 },
		new int[] { 0, 0x40c0ff, 10, 33, 50, 66, 200, 100 },
		new int[] { 0, 0x40c0ff, 10, 33, 50, 66, 200, 100 },
		new int[] { 0, 0x40ff80, 2, 33, 5, 66, 8, 100 },
		new int[] { 0, 0x40c0ff, 5, 33, 20, 66, 50, 100 },
	};
	// 履歴ごとに3段の報酬（item_nam_tbl の番号）
	static readonly int[] trophy_housyuu_src = {
		0, 1, 12,   0, 2, 11,   3, 1, 9,    1, 5, 12,   2, 10, 8,
		2, 10, 13,  2, 8, 12,   4, 7, 6,    0, 1, 4,    11, 11, 13,
		0, 1, 9,    3, 7, 12,   5, 6, 13,   1, 9, 13,   4, 12, 13,
		4, 6, 9,    5, 7, 12,   5, 5, 12,   3, 11, 13,  2, 4, 13,
	};
	/// <summary>
	/// Indexed by the numbers in trophy_housyuu_src (0 to 13); e_item_nam_src keeps the same order
	/// for the English dialog.
	/// </summary>
	static readonly string[] item_nam_src = {
		"薬草", "回復薬", "魔力水", "毒消し", "気付け薬", "力の実", "守りの実", "速さの実",
		"知恵の実", "命の実", "魔力の実", "金の延べ棒", "万能薬", "勇者の証",
	};
	static readonly string[] e_item_nam_src = {
		"Herb", "Potion", "Ether", "Antidote", "Revive", "Strength Fruit", "Guard Fruit", "Speed Fruit",
		"Wisdom Fruit", "Life Fruit", "Magic Fruit", "Gold Bar", "Elixir", "Hero's Badge",
	};

	partial void rireki_tbl_init()
	{
		// The tables take these arrays themselves, not copies, so a write through a table changes
		// the source.
		rireki_hen_tbl = rireki_hen_src;
		rireki_str_tbl = rireki_str_src;
		e_rireki_str_tbl = e_rireki_str_src;
		gauge_memori_tbl = gauge_memori_src;
		trophy_housyuu_tbl = trophy_housyuu_src;
		item_nam_tbl = item_nam_src;
		e_item_nam_tbl = e_item_nam_src;
		// カメラのレイヤーごとの拡大率（どれも等倍）
		layer_zoom = new float[32];
		for (int i = 0; i < layer_zoom.Length; i++) {
			layer_zoom[i] = 1f;
		}
	}
}
