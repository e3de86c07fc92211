using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input: the key table, buttons to joy bits with key repeat, and touch keys (areas registered
/// while drawing, hit by a mouse click in the next frame), drags and page flicks.
/// </summary>
public partial class gameSystem
{
	bool icade_active, code_escape_on, code_menu_on;
	short icade_button_type_now;
	int icade_btn_on_cnt, icade_btn_num, icade_btn_num_trg = -1, icade_opt_chg_btn = -1, icade_opt_chg_num;
	long icade_joy_mem, chk_real_ana_key, chk_real_ana_key_old, chk_real_ana_key_trg;
	int check_dim_key_csr_x, check_dim_key_csr_y, button_cancel_b;
	int sys_key_flg, sys_menu_csr_select, sys_menu_csr_add_x, sys_menu_csr_add_y;
	sbyte sys_key_wait;
	float timeAmplitude;

	// ボタン番号→ジョイビット、キャンセルボタン
	readonly long[] icade_joy_tbl = new long[KEY_DIR_SC_UP];
	int icade_cancel_btn;

	// タッチキー
	struct SYS_KEY
	{
		public int id, x, y, w, h;
	}
	readonly List<SYS_KEY> sys_key_list = new List<SYS_KEY>();
	bool tap_on, drag_on, drag_gage, last_input_tap;
	int tap_x, tap_y, drag_sx, drag_sy, touch_x, touch_y, flick_dir;

	static gameSystem()
	{
		// {キーコード, 0押す/1離す, ボタン番号または0x1000|sys_save番号, 0キーダウン/1キーアップ, 入力種別}
		icade_key_code_tbl = new short[][] {
			new short[] { 24, 0, 0, 0, 0 }, new short[] { 24, 1, 0, 1, 0 },
			new short[] { 25, 0, 1, 0, 0 }, new short[] { 25, 1, 1, 1, 0 },
			new short[] { 26, 0, 2, 0, 0 }, new short[] { 26, 1, 2, 1, 0 },
			new short[] { 27, 0, 3, 0, 0 }, new short[] { 27, 1, 3, 1, 0 },
			new short[] { 28, 0, 4, 0, 1 }, new short[] { 28, 1, 4, 1, 1 },
			new short[] { 31, 0, 5, 0, 1 }, new short[] { 31, 1, 5, 1, 1 },
			new short[] { 34, 0, 0x1000 | 102, 0, 2 }, new short[] { 34, 1, 0x1000 | 102, 1, 2 },
			new short[] { 35, 0, 6, 0, 2 }, new short[] { 35, 1, 6, 1, 2 },
			new short[] { 36, 0, 7, 0, 2 }, new short[] { 36, 1, 7, 1, 2 },
			new short[] { 37, 0, 8, 0, 2 }, new short[] { 37, 1, 8, 1, 2 },
			new short[] { 38, 0, 9, 0, 2 }, new short[] { 38, 1, 9, 1, 2 },
			new short[] { 39, 0, 10, 0, 2 }, new short[] { 39, 1, 10, 1, 2 },
			new short[] { 40, 0, 11, 0, 2 }, new short[] { 40, 1, 11, 1, 2 },
			new short[] { -1, 0, 0, 0, 0 },
		};
		// 列12は升目の選択番号
		sys_button_key = new long[11, 13];
		for (int i = 0; i < 11; i++)
			sys_button_key[i, 12] = i;
	}

	/// <summary>
	/// Rebuilds the button to joy bit map: buttons 0..3 are up, right, down and left, the button in
	/// sys_save[102] selects and the one in sys_save[103] cancels.
	/// </summary>
	void icade_joy_data_work_set()
	{
		GameLib app = gameLibWork;
		Array.Clear(icade_joy_tbl, 0, icade_joy_tbl.Length);
		icade_joy_tbl[0] = 1;
		icade_joy_tbl[1] = 64;
		icade_joy_tbl[2] = 8;
		icade_joy_tbl[3] = 128;
		icade_joy_tbl[app.sys_save[102]] = _KEY_DIR_SELECT;
		icade_cancel_btn = app.sys_save[103];
	}

	void dim_key_reset()
	{
		check_dim_key_csr_x = check_dim_key_csr_y = 0;
		icade_btn_num_trg = -1;
		icade_opt_chg_btn = -1;
	}

	/// <summary>Puts the grid cursor on the cell whose selection number is csr.</summary>
	void check_dem_key_csr_pos_set(int csr, int snd)
	{
		for (int x = 0; x < check_key_dim_tbl.Length; x++)
			for (int y = 0; y < check_key_dim_tbl[x].Length; y++)
				if (icade_pos_num_get(x, y) == csr)
				{
					check_dim_key_csr_x = x;
					check_dim_key_csr_y = y;
					return;
				}
	}

	/// <summary>
	/// Sets joy (held), joyTrg (pressed this frame) and joyCnt (pressed or repeating) from the
	/// buttons and the touch keys; returns whether back was pressed.
	/// </summary>
	bool joy_set(GameLib app)
	{
		long held = 0;
		bool cancel = false;
		for (int i = 0; i < KEY_DIR_SC_UP; i++)
			if (icade_button_selected[i])
			{
				held |= icade_joy_tbl[i];
				cancel |= i == icade_cancel_btn;
			}
		long trg = held & ~icade_joy_mem;
		bool back = cancel && !code_escape_on || IsBackKey();
		code_escape_on = cancel;
		icade_joy_mem = held;
		long cnt = trg;
		if (sys_key_flg == 3)
			sys_key_flg = 0;
		else if (sys_key_flg != 0 && --sys_key_wait <= 0)
		{
			// 押しっぱなしのリピート
			sys_key_flg = 2;
			sys_key_wait = (sbyte)(2 * (GSYS.fps / 30));
			cnt |= held;
		}
		icade_btn_num_trg = -1;
		if ((trg & DEF_KEY_MOVE) != 0)
		{
			icade_btn_num_trg = icade_btn_num;
			check_dim_key_csr_x = (check_dim_key_csr_x + sys_menu_csr_add_x + 4) % 4;
			check_dim_key_csr_y = (check_dim_key_csr_y + sys_menu_csr_add_y + 3) % 3;
		}
		if (trg != 0 || back)
			last_input_tap = false;
		chk_real_ana_key_trg = chk_real_ana_key & ~chk_real_ana_key_old;
		chk_real_ana_key_old = chk_real_ana_key;

		// タッチ：離した所が登録エリアの中ならそのキーを押したことになる
		Vector3 m = Input.mousePosition;
		touch_x = (int)m.x;
		touch_y = screen_height - (int)m.y;
		tap_on = false;
		flick_dir = 0;
		if (Input.GetMouseButtonDown(0))
		{
			drag_on = true;
			drag_sx = touch_x;
			drag_sy = touch_y;
			// 音量ゲージから始めたドラッグはページをめくらない
			drag_gage = (sys_key_hit(touch_x, touch_y) & (_KEY_DIR_ANA_ALL2 | _KEY_DIR_ANA_ALL3)) != 0;
		}
		if (Input.GetMouseButton(0))
			held |= sys_key_hit(touch_x, touch_y);
		else if (drag_on && Input.GetMouseButtonUp(0))
		{
			drag_on = false;
			int dx = touch_x - drag_sx, dy = touch_y - drag_sy;
			if (!drag_gage && Math.Abs(dx) >= 100 && Math.Abs(dx) > Math.Abs(dy))
				flick_dir = dx > 0 ? 1 : -1;
			else if (Math.Abs(dx) < 20 && Math.Abs(dy) < 20)
			{
				tap_on = last_input_tap = true;
				tap_x = touch_x;
				tap_y = touch_y;
				trg |= sys_key_hit(tap_x, tap_y);
				cnt |= trg;
			}
		}
		app.joy = held;
		app.joyTrg = trg;
		app.joyCnt = cnt;
		return back;
	}

	long sys_key_hit(int x, int y)
	{
		long bits = 0;
		foreach (SYS_KEY k in sys_key_list)
			if (x >= k.x && x < k.x + k.w && y >= k.y && y < k.y + k.h)
				bits |= 1L << k.id;
		return bits;
	}

	/// <summary>Registers touch key id over a rectangle for the next frame's input.</summary>
	void sys_key_req(int id, int x, int y, int w, int h, int type, int mode)
	{
		sys_key_list.Add(new SYS_KEY { id = id, x = x, y = y, w = w, h = h });
	}

	void sys_key_clear()
	{
		sys_key_list.Clear();
	}

	/// <summary>The number of the lowest touch key in mask, counted from key 14.</summary>
	int get_sc_key_idx(long mask)
	{
		int i = 0;
		while (i < 63 && (mask & (1L << i)) == 0)
			i++;
		return i - 14;
	}

	bool isTapMenu()
	{
		return last_input_tap;
	}

	bool isTapReturn()
	{
		return last_input_tap;
	}

	/// <summary>Touch position along a bar starting at x, w wide, clamped to 0..w.</summary>
	int get_analog_item_bar_cur_pos(GameLib app, int x, int w, int type, int idx)
	{
		return Math.Clamp(touch_x - x, 0, w);
	}

	void drag_area_set(int idx, int x, int y, int w, int h, int a, int b, int c, int d, int e, int f, int g, int k)
	{
	}

	//---- ページ送り
	void menu_flick_init(GameLib app)
	{
		app.menu_pos_add_x = app.menu_pos_spd_x = 0;
		app.menu_flick_jump_idx = app.menu_flick_jump_csr = -1;
	}

	/// <summary>
	/// Starts a slide to page: mode 0 slides toward it, mode 1 (a wrap) keeps going the way the
	/// drag or key went.
	/// </summary>
	void menu_flick_set(GameLib app, int page, int sta, int per_page, int mode)
	{
		int idx = page * per_page;
		app.menu_flick_jump_idx = (short)idx;
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = (short)((idx < sta) == (mode == 0) ? 1 : -1);
	}

	/// <summary>
	/// A finished horizontal drag: 0 none, 2 wrap to the first page, 3 wrap to the last, 1 a
	/// slide to the next or previous page started.
	/// </summary>
	int menu_flick_chk(GameLib app, int sta, int last_sta)
	{
		if (flick_dir == 0 || app.menu_pos_spd_x != 0)
			return 0;
		if (flick_dir < 0)
		{
			if (sta >= last_sta)
				return 2;
			app.menu_pos_spd_x = -1;
		}
		else
		{
			if (sta <= 0)
				return 3;
			app.menu_pos_spd_x = 1;
		}
		snd_req_sub(app, SE_CURSOR, 1);
		app.menu_pos_add_x = 0;
		return 1;
	}

	/// <summary>
	/// Runs a slide: menu_pos_add_x moves by menu_pos_spd_x, which doubles each frame. When a page
	/// width is covered, sta moves one page (spd &gt; 0 is the previous page) and nonzero is
	/// returned.
	/// </summary>
	int menu_flick_ctrl(GameLib app, ref short sta, int per_page)
	{
		if (app.menu_pos_spd_x == 0)
			return 0;
		int add = app.menu_pos_add_x + app.menu_pos_spd_x;
		if (Math.Abs(add) < screen_width)
		{
			app.menu_pos_add_x = (short)add;
			app.menu_pos_spd_x *= 2;
			return 0;
		}
		if (app.menu_flick_jump_idx < 0)
			sta = (short)(sta + (app.menu_pos_spd_x > 0 ? -per_page : per_page));
		app.menu_pos_add_x = app.menu_pos_spd_x = 0;
		return 1;
	}

	/// <summary>
	/// Turns pages one at a time among page_max: a drag, a tap on a page dot (drawn at y, h high),
	/// left/right or the arrows, wrapping at the ends. Returns nonzero when the input turned a page.
	/// </summary>
	int menu_page_turn(GameLib app, int page, int page_max, int y, int h)
	{
		int res = menu_flick_chk(app, page, page_max - 1);
		if (res == 0)
		{
			res = page_window_touch_ctrl(app, 480, y, KEY_DIR_14, h, page_max, page);
			if (res > 0)
			{
				if (res - 1 != page)
				{
					snd_req_sub(app, SE_DECIDE, 1);
					menu_flick_set(app, res - 1, page, 1, 0);
				}
				else
					page_window_touch_init(app);
			}
		}
		else if (res == 2)
			menu_flick_set(app, 0, page, 1, 1);
		else if (res == 3)
			menu_flick_set(app, page_max - 1, page, 1, 1);
		if (res != 0)
			return res;
		bool prev = (app.joyCnt & 0x80) != 0 || (app.joyTrg & _KEY_DIR_SC_UP) != 0;
		if (!prev && (app.joyCnt & 0x40) == 0 && (app.joyTrg & _KEY_DIR_SC_DN) == 0)
			return 0;
		snd_req_sub(app, SE_CURSOR, 1);
		if (prev ? page > 0 : page < page_max - 1)
		{
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = (short)(prev ? 1 : -1);
		}
		else
			menu_flick_set(app, prev ? page_max - 1 : 0, page, 1, 1);
		return 1;
	}

	/// <summary>Runs a page slide started by menu_page_turn; true when it ended, page then being the new one.</summary>
	bool menu_page_slide(GameLib app, ref short page)
	{
		if (menu_flick_ctrl(app, ref page, 1) == 0)
			return false;
		if (app.menu_flick_jump_idx >= 0)
		{
			page = app.menu_flick_jump_idx;
			app.menu_flick_jump_idx = -1;
		}
		return true;
	}

	void page_window_touch_init(GameLib app)
	{
		tap_on = false;
	}

	/// <summary>A tap on page dot n (laid out as page_window_draw draws them) returns n+1, else 0.</summary>
	int page_window_touch_ctrl(GameLib app, int x, int y, int w, int h, int pages, int page)
	{
		if (!tap_on || tap_y < y - h / 2 || tap_y >= y + h / 2)
			return 0;
		for (int i = 0; i < pages; i++)
		{
			int dx = page_dot_x(x, w, pages, i);
			if (tap_x >= dx - w / 2 && tap_x < dx + w / 2)
				return i + 1;
		}
		return 0;
	}

	static int page_dot_x(int x, int w, int pages, int i)
	{
		return x - (pages - 1) * w / 2 + i * w;
	}
}
