using System;
using UnityEngine;

/// <summary>
/// Option tables and the helpers of the options screen.
/// </summary>
public partial class gameSystem
{
	// placeholder until issue 4
	static sbyte[] sys_sav_tbl = new sbyte[16];
	static sbyte[] opt_dat_idx_nor = { 0, 1, 2, 3, 4, 5, 6 };
	static sbyte[] opt_dat_idx_clr = { 0, 1, 2, 3, 4, 5, 6 };
	sbyte[] optNarabiTbl = new sbyte[16];
	bool[] statOptNarabi = new bool[16];
	byte cntOptNarabiTbl;
	static sbyte[] opt_idx_cnt = new sbyte[16];
	static string[] opt_idx_str = new string[16], e_opt_idx_str = new string[16];
	static string[][] opt_dat_str = new string[16][], e_opt_dat_str = new string[16][];
	static string[] opt_setumei_tbl = new string[48], e_opt_setumei_tbl = new string[48];
	static string ver_str = "Ver 1.0.0";

	// 確認メッセージと答え（7 ロード、8 初期化、9 その他）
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

	void menu_option_ret(GameLib app) { kill_menu(); }
	void opt_csr_ctrl(GameLib app, int rows, int max) { }
	void vol_gage_draw(GameLib app, int val, int max, int x, int y, int w) { }
	void txt_spd_chg(GameLib app) { }
	void vib_time_set(GameLib app, int t) { }
	void voice_req_trans(string name, int type) { }
	void key_pos_chg(int x, int y) { }
	void key_pos_save(GameLib app, int x, int y) { }
	void ply_next_pos_init(GameLib app) { }
}
