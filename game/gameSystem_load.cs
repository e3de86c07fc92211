using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The load screen's set-up and control, and the save slots it reads.
/// A slot is the file data{slot+1}.dat beside the settings file data0.dat: scr_hensu and then
/// scr_flg, every value a 4-byte little-endian int (5000 + 256 values, 21024 bytes).
/// </summary>
public partial class gameSystem
{
	const int SAVE_SLOT_MAX = 3;

	// スロットごとの見出し（null は空き）。ロード画面を開いた時に読む
	readonly string[][] save_item_str = new string[SAVE_SLOT_MAX][];

	/// <summary>Opens the load screen on the slot last chosen, keeping the caller's selection for menu_load_ret.</summary>
	void menu_load_init(GameLib app)
	{
		int i;

		app.bk_selNum = app.selNum;
		app.bk_selVec = app.selVec;
		app.bk_selMax = app.selMax;
		app.bk_selXlen = app.selXlen;
		app.bk_selLoopMode = app.selLoopMode;

		for (i = 0; i < SAVE_SLOT_MAX; i++)
		{
			save_item_str[i] = save_item_get(app, i);
		}

		// 1ページに1スロット
		app.selEqu = SAVE_SLOT_MAX;
		app.menu_csr = app.menu_sel >= 0 && app.menu_sel < SAVE_SLOT_MAX ? app.menu_sel : 0;
		app.sys_menu_pha = KEY_DIR_7;
		app.selAsk = 1;
		app.sub_cock_draw_cancel_flg = 1;
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(menu_load_ctrl, menu_load_draw, menu_load_ret);
	}

	/// <summary>
	/// Phase KEY_DIR_7 picks a slot (left/right, the arrows, the page dots or a drag, one slot per
	/// page) and select asks to load it; phase KEY_DIR_8 is the yes/no prompt (selAsk 0 is yes).
	/// </summary>
	void menu_load_ctrl(GameLib app)
	{
		int ret;
		short csr;

		if (app.sys_menu_pha == KEY_DIR_7)
		{
			// スライド中は選ばない
			if (app.menu_pos_spd_x == 0 && menu_page_turn(app, app.menu_csr, app.selEqu, 83, KEY_DIR_22) == 0)
			{
				if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
				{
					snd_req_sub(app, SE_DECIDE, 1);
					if (save_item_str[app.menu_csr] != null)
					{
						app.menu_sel = app.menu_csr;
						app.selAsk = 1;
						app.sys_menu_pha = KEY_DIR_8;
					}
					else
						load_err_dialog(app);
				}
			}

			csr = (short)app.menu_csr;
			menu_page_slide(app, ref csr);
			app.menu_csr = csr;
		}
		else if (app.sys_menu_pha == KEY_DIR_8)
		{
			ret = 0;
			if ((app.joyTrg & 0xC000) != 0)
			{
				// 答えのタップはそのまま決定
				app.selAsk = get_sc_key_idx(app.joyTrg & 0xC000);
				ret = 1;
			}
			else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
				ret = 1;
			else if ((app.joyCnt & 0xC0) != 0)
			{
				snd_req_sub(app, SE_CURSOR, 1);
				app.selAsk = (app.selAsk + 1) & 1;
			}

			if (ret != 0)
			{
				snd_req_sub(app, SE_DECIDE, 1);
				app.sys_menu_pha = KEY_DIR_7;
				if (app.selAsk == 0)
				{
					if (save_data_load(app, app.menu_sel, app.scr_hensu, app.scr_flg))
						menu_load_ret(app);
					else
						load_err_dialog(app);
				}
			}
		}
	}

	void load_err_dialog(GameLib app)
	{
		if (japan == true)
			dialog(app, "データがありません。");
		else
			dialog(app, "No data.");
	}

	/// <summary>Reads slot's file into hensu and flg; false when the slot is empty.</summary>
	bool save_data_load(GameLib app, int slot, int[] hensu, int[] flg)
	{
		sbyte[] buf = new sbyte[(hensu.Length + flg.Length) * 4];
		if (!data_idx_load(app, buf, slot + 1, 0, buf.Length))
			return false;
		Buffer.BlockCopy(buf, 0, hensu, 0, hensu.Length * 4);
		Buffer.BlockCopy(buf, hensu.Length * 4, flg, 0, flg.Length * 4);
		return true;
	}

	/// <summary>The summary lines of a slot (saved time, party size), or null when it is empty.</summary>
	string[] save_item_get(GameLib app, int slot)
	{
		int[] hensu = new int[app.scr_hensu.Length];
		int[] flg = new int[app.scr_flg.Length];
		int i, num = 0;

		if (!save_data_load(app, slot, hensu, flg))
			return null;
		for (i = 0; i < 6; i++)
		{
			if (hensu[1050 + i] >= 0)
				num++;
		}
		string time = File.GetLastWriteTime(data_file_path(slot + 1)).ToString("yyyy/MM/dd HH:mm");
		if (japan == true)
			return new[] { "セーブ日時：" + time, "パーティ：" + get_str_large_num(app, num, 1) + "人" };
		return new[] { "Saved: " + time, "Party: " + num };
	}

	/// <summary>Draws slot idx centred on x below y: its number and summary, or that it is empty.</summary>
	void save_item_draw(GameLib app, int idx, int x, int y, int csr)
	{
		int i;

		if (idx < 0 || idx >= SAVE_SLOT_MAX)
			return;
		__setColor(app, 0xffff00);
		if (japan == true)
			drawString_sub(app, "データ．" + get_str_large_num(app, idx + 1, 1), x, y + 100, 9);
		else
			drawString_sub(app, "File " + get_str_large_num(app, idx + 1, 1), x, y + 100, 9);
		__setColor(app, 0xffffff);
		if (save_item_str[idx] == null)
		{
			drawString_sub(app, japan == true ? "データがありません" : "No Data", x, y + 200, 9);
			return;
		}
		for (i = 0; i < save_item_str[idx].Length; i++)
		{
			drawString_sub(app, save_item_str[idx][i], x, y + 180 + i * 50, 9);
		}
	}

	/// <summary>num with at least keta digits, full-width in Japanese (2 → "２"), plain in English.</summary>
	string get_str_large_num(GameLib app, int num, int keta)
	{
		string s = num.ToString().PadLeft(keta, '0');
		char[] c = s.ToCharArray();
		if (japan != true)
			return s;
		for (int i = 0; i < c.Length; i++)
		{
			if ('0' <= c[i] && c[i] <= '9')
				c[i] = (char)('０' + (c[i] - '0'));
		}
		return new string(c);
	}
}
