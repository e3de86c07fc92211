using System;
using UnityEngine;

/// <summary>
/// Option tables and the helpers of the options screen.
/// </summary>
public partial class gameSystem
{
	public partial class GameLib
	{
		// メッセージ表示の速さ（1文字のフレーム数）
		public int txt_spd = 2;
	}

	//---- オプション番号
	// 0 BGM音量、1 SE音量、2 難易度、3 メッセージ速度、4 カーソル表示、5 ボイス、6 初期設定に戻す
	// 行の並び：0..3 切り替え、4 初期化、5 と 6 が音量（opt_narabi_tbl[5], [6] は 0, 1）
	static sbyte[] opt_dat_idx_nor = { 2, 3, 4, 5, 6, 0, 1 };
	// クリア後だけ出す項目はないので同じ並び
	static sbyte[] opt_dat_idx_clr = { 2, 3, 4, 5, 6, 0, 1 };
	sbyte[] optNarabiTbl = new sbyte[7];
	bool[] statOptNarabi = new bool[7];
	byte cntOptNarabiTbl;

	// オプション番号ごとの sys_save 番号（-1 は値なし）と選択肢の数
	static sbyte[] sys_sav_tbl = { 2, KEY_DIR_12, KEY_DIR_14, KEY_DIR_11, KEY_DIR_17, KEY_DIR_13, -1 };
	static sbyte[] opt_idx_cnt = { 0, 0, 2, 3, 2, 2, 1 };

	static string[] opt_idx_str = { "ＢＧＭ音量", "ＳＥ音量", "難易度", "メッセージ速度", "カーソル表示", "ボイス", "初期設定に戻す" };
	static string[] e_opt_idx_str = { "BGM Volume", "SE Volume", "Difficulty", "Text Speed", "Cursor", "Voice", "Restore Defaults" };
	static string[][] opt_dat_str = {
		null, null,
		new[] { "ふつう", "やさしい" },
		new[] { "ふつう", "はやい", "おそい" },
		new[] { "なし", "あり" },
		new[] { "あり", "なし" },
		new[] { "実行" },
	};
	static string[][] e_opt_dat_str = {
		null, null,
		new[] { "Normal", "Easy" },
		new[] { "Normal", "Fast", "Slow" },
		new[] { "Off", "On" },
		new[] { "On", "Off" },
		new[] { "Run" },
	};
	// 説明文（1項目3行）
	static string[] opt_setumei_tbl = {
		"ＢＧＭの音量を変更します。", "左右キーかバーのタッチで", "調整できます。",
		"効果音の音量を変更します。", "左右キーかバーのタッチで", "調整できます。",
		"戦闘の難易度を変更します。", "戦闘中とタイトルでは", "変更できません。",
		"メッセージの表示速度を", "変更します。", " ",
		"選択中の項目の", "カーソル表示を切り替えます。", " ",
		"キャラクターのボイスを", "再生するかどうかを", "切り替えます。",
		"音量とボイスの設定を", "初期状態に戻します。", " ",
	};
	static string[] e_opt_setumei_tbl = {
		"Changes the music volume.", "Use left/right or touch the bar", "to adjust it.",
		"Changes the sound effect volume.", "Use left/right or touch the bar", "to adjust it.",
		"Changes the battle difficulty.", "It cannot be changed in battle", "or from the title screen.",
		"Changes how fast messages", "are shown.", " ",
		"Shows or hides the highlight", "of the selected item.", " ",
		"Turns the characters' voices", "on or off.", " ",
		"Restores the volume and voice", "settings to their defaults.", " ",
	};
	static string ver_str = "Ver 1.0.0";

	// 確認メッセージと答え（7 ロード、8 初期化、9 その他）。答え 0 が「はい」
	static readonly string[][] menu_sel_str_tbl = {
		null, null, null, null, null, null, null,
		new[] { "ロードしますか？" },
		new[] { "設定を初期状態に戻しますか？" },
		new[] { "設定を変更しますか？" },
	};
	static readonly string[][] e_menu_sel_str_tbl = {
		null, null, null, null, null, null, null,
		new[] { "Load?" },
		new[] { "Restore the default settings?" },
		new[] { "Change the setting?" },
	};
	static readonly string[][] menu_sel_ans_str_tbl = {
		null, null, null, null, null, null, null,
		new[] { "はい", "いいえ" }, new[] { "はい", "いいえ" }, new[] { "はい", "いいえ" },
	};
	static readonly string[][] e_menu_sel_ans_str_tbl = {
		null, null, null, null, null, null, null,
		new[] { "Yes", "No" }, new[] { "Yes", "No" }, new[] { "Yes", "No" },
	};

	// メッセージ速度ごとの1文字のフレーム数（ふつう、はやい、おそい）
	static readonly int[] txt_spd_tbl = { 2, 1, 4 };

	/// <summary>
	/// Leaves the options: a back inside the reset prompt only closes it. Otherwise the settings
	/// are applied and saved, and the parent's selection is set up again.
	/// </summary>
	void menu_option_ret(GameLib app)
	{
		if (app.selSubMnu != 0)
		{
			app.selSubMnu = 0;
			return;
		}
		txt_spd_chg(app);
		app.scr_flg[140] = app.sys_save[KEY_DIR_11];
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
		sel_ctrl_sub_init(app, 2, app.selSys, 8, 4, 1);
		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;
		kill_menu();
	}

	/// <summary>Up/down move selOpt among the max rows of the current page, wrapping at its ends.</summary>
	void opt_csr_ctrl(GameLib app, int rows, int max)
	{
		int pos = app.selOpt - app.selOptSta;
		if (max > rows)
			max = rows;
		if (max <= 0)
			return;
		if ((app.joyCnt & 1) != 0)
			pos = pos > 0 ? pos - 1 : max - 1;
		else if ((app.joyCnt & 8) != 0)
			pos = pos < max - 1 ? pos + 1 : 0;
		if (app.selOptSta + pos == app.selOpt)
			return;
		app.selOpt = app.selOptSta + pos;
		snd_req_sub(app, SE_CURSOR, 1);
	}

	/// <summary>A volume bar w wide at x, y: the frame, the part up to val of max, and the value.</summary>
	void vol_gage_draw(GameLib app, int val, int max, int x, int y, int w)
	{
		fillRectRGB(x, y, w, 42, 127 << 24 | 0x404040, 0, 1);
		fillRectRGB(x, y, val * w / max, 42, 255 << 24 | 0xff8080, 0, 1);
		drawString_sub(app, val.ToString(), x + w + 16, y + 8, 8);
	}

	/// <summary>Applies the text speed setting sys_save[KEY_DIR_11].</summary>
	void txt_spd_chg(GameLib app)
	{
		app.txt_spd = txt_spd_tbl[app.sys_save[KEY_DIR_11]];
	}

	/// <summary>Vibrates for t frames; 99 stops the vibration.</summary>
	void vib_time_set(GameLib app, int t)
	{
		app.vib_time_cnt = t == 99 ? 0 : t;
	}

	/// <summary>Queues a voice for the host at the SE volume, unless voices are off (sys_save[KEY_DIR_13]).</summary>
	void voice_req_trans(string name, int type)
	{
		if (gameLibWork.sys_save[KEY_DIR_13] != 0)
			return;
		snd_out.Add("voice " + name + " vol " + snd_vol[1]);
	}

	/// <summary>Moves the on-screen key display; 9999 leaves that axis as it is.</summary>
	void key_pos_chg(int x, int y)
	{
		if (x != 9999)
			shared_data.key_disp_ofs[0].ofsX = x;
		if (y != 9999)
			shared_data.key_disp_ofs[0].ofsY = y;
	}

	/// <summary>Keeps the key display offset in sys_save[200..203] (two bytes each) and saves.</summary>
	void key_pos_save(GameLib app, int x, int y)
	{
		app.sys_save[200] = (sbyte)(x & 0xff);
		app.sys_save[201] = (sbyte)(x >> 8);
		app.sys_save[202] = (sbyte)(y & 0xff);
		app.sys_save[203] = (sbyte)(y >> 8);
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
	}

	/// <summary>The key layout changed: the cursor over the on-screen keys starts again.</summary>
	void ply_next_pos_init(GameLib app)
	{
		icade_key_csr_init();
		dim_key_reset();
	}
}
