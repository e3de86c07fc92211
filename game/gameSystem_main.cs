using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Start-up, the frame loop, the menu stack, dialogs, the main menu, the selection helpers, sound
/// requests and the save file.
/// </summary>
public partial class gameSystem
{
	// キー番号（タッチキーの番号でもある）
	const int KEY_DIR_1 = 15, KEY_DIR_2 = 16, KEY_DIR_3 = 17, KEY_DIR_4 = 18, KEY_DIR_5 = 19, KEY_DIR_6 = 20,
		KEY_DIR_7 = 21, KEY_DIR_8 = 22, KEY_DIR_11 = 25, KEY_DIR_12 = 26,
		KEY_DIR_13 = 27, KEY_DIR_14 = 28, KEY_DIR_15 = 29, KEY_DIR_16 = 30, KEY_DIR_17 = 31, KEY_DIR_18 = 32,
		KEY_DIR_19 = 33, KEY_DIR_22 = 36, KEY_DIR_24 = 38, KEY_DIR_26 = 40, KEY_DIR_28 = 42, KEY_DIR_29 = 43,
		KEY_DIR_30 = 44, KEY_DIR_31 = 45;
	const int KEY_DIR_SC_UP = 12, KEY_DIR_SC_DN = 13, KEY_DIR_MENU = 46, KEY_DIR_ASTER = 47, KEY_DIR_SHARP = 48,
		KEY_DIR_ANA_ALL = 50, KEY_DIR_ANA_ALL2 = 51, KEY_DIR_ANA_ALL3 = 52, KEY_DIR_ANA_ALL4 = 53,
		KEY_SENSOR_INIT = 54, KEY_DIR_ALL = 55, KEY_DIR_MAX = 56, USER_KEY_BUTTON_MAX = 64, SYS_KEY_BUTTON_ON = 256;
	// 効果音（カーソル移動、決定）
	const int SE_CURSOR = 23, SE_DECIDE = 24;
	// 使用不可の状態ビット、キー画像の拡大率
	const int SYS_KEY_BUTTON_MOVE_END = 0x0F, KEY_ALL_WORK_IDX = 120;
	const long _KEY_DIR_6 = 1L << KEY_DIR_6, _KEY_DIR_SC_UP = 1L << KEY_DIR_SC_UP, _KEY_DIR_SC_DN = 1L << KEY_DIR_SC_DN,
		_KEY_DIR_ANA_ALL2 = 1L << KEY_DIR_ANA_ALL2, _KEY_DIR_ANA_ALL3 = 1L << KEY_DIR_ANA_ALL3,
		_KEY_DIR_ANA_ALL4 = 1L << KEY_DIR_ANA_ALL4;
	// 決定・ソフトキー1、方向キー（上1 下8 右64 左128）
	const long _KEY_DIR_SELECT = 1L << 4, _KEY_DIR_SOFT1 = 1L << 5, DEF_KEY_MOVE = 0xC9;
	const int screen_width = 960, screen_height = 640, screen_ofx = 0, screen_ofy = 0;

	public delegate void Delegate(GameLib app);

	class MENU
	{
		public Delegate ctrl, draw, ret;
	}

	readonly List<MENU> menu_stack = new List<MENU>();
	string dialog_msg = string.Empty;
	readonly int[] snd_vol = { 100, 100 };

	/// <summary>Sound requests of the current frame, for the host.</summary>
	public readonly List<string> snd_out = new List<string>();

	static string newChar(string s)
	{
		return s;
	}

	void Start()
	{
		Glb.Wk.game_system = this;
		gameLibWork = new GameLib();
		shared_data = new SHARED_DATA();
		icade_button_selected = new bool[KEY_DIR_SC_UP];
		icade_button_type = new short[KEY_DIR_SC_UP];
		skill_tbl_init();
		rireki_tbl_init();
		GameLib app = gameLibWork;
		app.sys_save[2] = 40;
		app.sys_save[KEY_DIR_12] = 60;
		app.sys_save[KEY_DIR_17] = 1;
		app.sys_save[102] = 4;
		app.sys_save[103] = 5;
		data_idx_load(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
		snd_vol_chg_idx(0, app.sys_save[2]);
		snd_vol_chg_idx(1, app.sys_save[KEY_DIR_12]);
		icade_joy_data_work_set();
		icade_init();
		initAmplitude();
		menu_main_init(app);
	}

	/// <summary>
	/// One frame: timers, key events, joy bits, then the open dialog or the top menu's control
	/// (its return on back), then the top menu's drawing and the flush of the draw requests.
	/// </summary>
	void Update()
	{
		GameLib app = gameLibWork;
		draw_out.Clear();
		snd_out.Clear();
		app.sysTim++;
		app.curTim = app.sysTim % 3;
		app.curTim2 = app.sysTim / 2 % 4;
		deltaAmplitude();
		if (app.vib_time_cnt > 0)
			app.vib_time_cnt--;
		if (app.menu_act_time > 0)
			app.menu_act_time--;
		icade_key_event_chk();
		bool back = joy_set(app);
		MENU top = menu_stack[menu_stack.Count - 1];
		if (app.dialogFlg != 0)
		{
			app.diaTim++;
			if ((app.joyTrg & (_KEY_DIR_SELECT | (1L << KEY_DIR_1))) != 0 || back)
			{
				snd_req_sub(app, SE_DECIDE, 1);
				app.dialogFlg = 0;
				app.sftKeyChg = 3;
			}
		}
		else if (back)
			top.ret(app);
		else
		{
			int flg = app.mnuFlg;
			top.ctrl(app);
			// メニューが始めた技の対象選択（mnuFlg 0x2000）はそのメニューの上で動く
			if ((app.mnuFlg & ~flg & 0x2000) != 0)
				menu_item_use_init(app);
		}
		sys_key_clear();
		if (menu_stack.Count > 0)
			menu_stack[menu_stack.Count - 1].draw(app);
		if (app.dialogFlg != 0)
		{
			fillRectRGB(0, 0, 960, 640, 127 << 24, 0, 1);
			window_draw(app, 130, 240, 700, 160, KEY_DIR_2, 0, 100);
			__setColor(app, 0xffffff);
			drawStrings(dialog_msg, 480, 300, 9);
			sys_key_req(KEY_DIR_1, 130, 240, 700, 160, 1, 2);
		}
		req_flush(0);
	}

	// 技データ、クエスト履歴の表
	partial void skill_tbl_init();
	partial void rireki_tbl_init();

	/// <summary>Pushes a screen; its ctrl and draw run each frame until kill_menu.</summary>
	void add_menu(Delegate ctrl, Delegate draw, Delegate ret)
	{
		menu_stack.Add(new MENU { ctrl = ctrl, draw = draw, ret = ret });
	}

	void kill_menu()
	{
		menu_stack.RemoveAt(menu_stack.Count - 1);
	}

	/// <summary>Shows msg until it is confirmed; the screens' ctrl is skipped meanwhile.</summary>
	void dialog(GameLib app, string msg)
	{
		dialog_msg = msg;
		app.diaTim = 0;
		if (app.dialogFlg == 0)
			app.dialogFlg = 1;
	}

	//---- メインメニュー
	static readonly string[] main_menu_str_tbl = { "隊列", "作戦", "クエスト履歴", "オプション", "ロード", "スキル", "合体魔法" };
	static readonly string[] e_main_menu_str_tbl = { "Formation", "Tactics", "Quest History", "Options", "Load", "Skills", "Combined Magic" };
	int main_menu_csr;

	void menu_main_init(GameLib app)
	{
		app.selMnu = 0;
		main_menu_csr = 0;
		sel_ctrl_init(app, 0, 0, main_menu_str_tbl.Length);
		add_menu(menu_main_ctrl, menu_main_draw, menu_main_ret);
	}

	void menu_main_ctrl(GameLib app)
	{
		// The screens' returns restore the full game's menus; back on top, the main menu applies
		// its own entry again.
		if (app.selVec != 0 || app.selMax != main_menu_str_tbl.Length)
		{
			app.selMnu = (sbyte)main_menu_csr;
			sel_ctrl_init(app, 0, main_menu_csr, main_menu_str_tbl.Length);
		}
		bool chosen = sel_ctrl_choose(app, 0x7FL << 14);
		app.selMnu = (sbyte)(main_menu_csr = app.selNum);
		if (!chosen)
			return;
		snd_req_sub(app, SE_DECIDE, 1);
		switch (main_menu_csr)
		{
			case 0: menu_narabi_init(app); break;
			case 1: menu_senjyutu_init(app); break;
			case 2: menu_rireki_init(app); break;
			case 3: menu_option_init(app); break;
			case 4: menu_load_init(app); break;
			case 5: menu_skill_init(app); break;
			case 6:
				app.gattai_list_flg = true;
				app.selMnu = (sbyte)(10 + main_menu_csr);
				menu_skill_init(app);
				break;
		}
	}

	void menu_main_draw(GameLib app)
	{
		int i;
		window_draw(app, 6, 8, 948, 74, KEY_DIR_2, 0, 100);
		for (i = 0; i < main_menu_str_tbl.Length; i++)
		{
			int y = 96 + i * 76;
			int col = 100;
			if (i == main_menu_csr)
			{
				col = icade_col_par_get(0);
				fillRectRGB(240, y, 480, 70, 255 * col / 100 & 0xff | (128 * col / 100 & 0xff) << 8 | (128 * col / 100 & 0xff) << 16 | 0x7f000000, 0, 1);
			}
			window_draw(app, 240, y, 480, 70, i == main_menu_csr ? 0x4000 : 1, 1, col);
			__setColor(app, i == main_menu_csr ? 0xffff00 : 0xffffff);
			// The quest history entry is marked while a reward is waiting.
			string mark = i == 2 && trophy_jyouken_clear_chk(app) != 0 ? "！" : string.Empty;
			drawString_sub(app, (japan ? main_menu_str_tbl[i] : e_main_menu_str_tbl[i]) + mark, 480, y + 22, 9);
			sys_key_req(14 + i, 240, y, 480, 70, 1, 2);
		}
	}

	void menu_main_ret(GameLib app)
	{
	}

	/// <summary>Compacts the formation slots scr_hensu[1050..1055]: members first, empty (-1) after.</summary>
	void narabi_chk(GameLib app)
	{
		int i, n = 0;
		for (i = 0; i < 6; i++)
			if (app.scr_hensu[1050 + i] >= 0)
				app.scr_hensu[1050 + n++] = app.scr_hensu[1050 + i];
		for (i = n; i < 6; i++)
			app.scr_hensu[1050 + i] = -1;
	}

	//---- 選択カーソル
	void sel_ctrl_sub_init(GameLib app, int vec, int cur, int max, int xlen, int loop)
	{
		app.selVec = vec;
		app.selNum = cur;
		app.selMax = max;
		app.selXlen = xlen;
		app.selLoopMode = loop;
	}

	void sel_ctrl_init(GameLib app, int vec, int cur, int max)
	{
		sel_ctrl_sub_init(app, vec, cur, max, max, 1);
	}

	/// <summary>
	/// Moves selNum by the repeating keys: vec 0 is a column, 1 a row, 2 a grid selXlen wide.
	/// It wraps when selLoopMode is set, else stops at the ends, and returns selNum.
	/// </summary>
	int sel_ctrl(GameLib app)
	{
		int step = 0;
		int num = app.selNum;
		bool vert = (app.joyCnt & 9) != 0 && app.selVec != 1;
		if (app.selVec != 0 && (app.joyCnt & 0xC0) != 0)
			step = (app.joyCnt & 64) != 0 ? 1 : -1;
		else if (vert)
		{
			step = app.selVec == 2 ? app.selXlen : 1;
			if ((app.joyCnt & 1) != 0)
				step = -step;
		}
		if (step == 0 || app.selMax <= 0)
			return app.selNum;
		num += step;
		if (num < 0 || num >= app.selMax)
		{
			if (app.selLoopMode == 0)
				return app.selNum;
			num = vert && app.selVec == 2 ? (num + app.selMax) % app.selMax : (num < 0 ? app.selMax - 1 : 0);
		}
		app.selNum = num;
		snd_req_sub(app, SE_CURSOR, 1);
		return app.selNum;
	}

	/// <summary>
	/// sel_ctrl, or a tap on one of the touch keys in mask (entry n is key 14+n) moves selNum there;
	/// true when select or that tap chose the entry.
	/// </summary>
	bool sel_ctrl_choose(GameLib app, long mask)
	{
		bool tap = (app.joyTrg & mask) != 0;
		if (tap)
			app.selNum = get_sc_key_idx(app.joyTrg & mask);
		sel_ctrl(app);
		return tap || (app.joyTrg & _KEY_DIR_SELECT) != 0;
	}

	//---- サウンド
	/// <summary>Queues a sound effect at the SE volume.</summary>
	void snd_req_sub(GameLib app, int no, int type)
	{
		snd_out.Add("se " + no + " vol " + snd_vol[1]);
	}

	void bgm_req(GameLib app, int no)
	{
		if (no < 0 || no == shared_data.bgm_no)
			return;
		shared_data.bgm_no = no;
		snd_out.Add("bgm " + no + " vol " + snd_vol[0]);
	}

	/// <summary>Sets the volume of channel idx: 0 BGM, 1 SE.</summary>
	void snd_vol_chg_idx(int idx, int vol)
	{
		snd_vol[idx] = vol;
		snd_out.Add((idx == 0 ? "bgm" : "se") + " volume " + vol);
	}

	//---- セーブ
	static string data_file_path(int file)
	{
		return Path.Combine(Application.persistentDataPath, "data" + file + ".dat");
	}

	/// <summary>Writes size bytes of data from offset into save file number file.</summary>
	void data_idx_save(GameLib app, sbyte[] data, int file, int offset, int size)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		byte[] buf = new byte[size];
		Buffer.BlockCopy(data, offset, buf, 0, size);
		File.WriteAllBytes(data_file_path(file), buf);
	}

	/// <summary>Reads save file number file back into data; false when there is none.</summary>
	bool data_idx_load(GameLib app, sbyte[] data, int file, int offset, int size)
	{
		string path = data_file_path(file);
		if (!File.Exists(path))
			return false;
		byte[] buf = File.ReadAllBytes(path);
		Buffer.BlockCopy(buf, 0, data, offset, Math.Min(size, buf.Length));
		return true;
	}
}
