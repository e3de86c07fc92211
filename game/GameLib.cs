/*
 * Holds the game's working state as plain public fields with no methods. Other gameSystem parts
 * share it through the GameLib instance they take as app: joy_set writes joy, joyTrg and joyCnt
 * each frame, menu_load_init copies the sel* cursor into the bk_sel* fields, and save_data_load
 * fills scr_hensu and scr_flg from a slot file. Resizing either script array changes the save
 * layout those methods read.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// The game's working state: timers, input bits, menu cursors, the battle slots and the
	/// script variables (scr_hensu, scr_flg) and settings (sys_save) that the screens read.
	/// </summary>
	public partial class GameLib
	{
		// タイマー
		public int sysTim, curTim, curTim2, diaTim, genCnt, vib_time_cnt, menu_act_time;

		// 入力
		public long joy, joyTrg, joyCnt, joy_wait;

		// スクリプト変数とシステムセーブ
		public int[] scr_hensu = new int[5000];
		/// <summary>
		/// Saves hold scr_hensu then scr_flg as 4-byte ints, so (5000 + 256) × 4 = 21024 bytes per
		/// slot; save_data_load sizes its buffer from these lengths.
		/// </summary>
		public int[] scr_flg = new int[256];
		/// <summary>
		/// icade_joy_data_work_set reads sys_save[102] as the select button and sys_save[103] as
		/// the cancel button.
		/// </summary>
		public sbyte[] sys_save = new sbyte[SYS_KEY_BUTTON_ON];
		public int kakin_save_flg;

		// メニュー
		public int gamPha, bk_gamPha, bk_bgm, title_jump, btl_jump, title_menu_end_flg, mnuFlg;
		public byte dialogFlg;
		public sbyte sftKeyChg, sftKeyChg2, sub_cock_draw_cancel_flg;
		public int selNum, selVec, selMax, selXlen, selLoopMode;
		public int bk_selNum, bk_selVec, bk_selMax, bk_selXlen, bk_selLoopMode;
		public sbyte selMnu, selSys, selGrp, selSubMnu, selUse, selOdr;
		/// <summary>
		/// On the load screen, menu_csr is the slot under the cursor and menu_sel the chosen one,
		/// kept if 0 to 2 and otherwise reset to 0.
		/// </summary>
		public int selOpt, selAsk, selEqu, selBtl, menu_csr, menu_sel, sys_menu_pha;
		public short selOptSta, selPos, selCurPos, selPosIdxX, selPosIdxY, selSubPos;
		public byte[] opt_sound_chg_flg = new byte[2];

		// ページ送り
		public short menu_pos_add_x, menu_pos_spd_x, menu_flick_jump_idx = -1, menu_flick_jump_csr = -1;

		// アイテム・スキル一覧
		public short[] have_item_list = new short[256];
		public short[] have_item_list2 = new short[256];
		public short have_item_list_max, have_item_list_max2, item_show_mode, itemIdxSta, itemIdxStaKeep;
		public sbyte itemIdx, itemIdxKeep;
		public byte item_csr_mode;
		public sbyte use_zoku_max;
		public sbyte[] use_zoku_tbl = new sbyte[8];
		public bool gattai_list_flg;
		public sbyte show_chr, character_max;
		public short show_chr_sel, not_flip_cnt;

		// スキル使用
		public byte team_use_mode;
		public short item_use_mode, use_item_wait_cnt;
		public int use_item_num, use_item_chr, efe_draw_flg;

		// 戦闘
		public bool battle_flg, btl_esc_flg, bcombo_ply_flg, tag_set_flg, tap_key_select;
		public sbyte btl_pha, btl_com_dat, btl_ply_max, btl_chr_max, com_set_area_check, koudou_nyuuryoku_idx;
		public sbyte[] btl_chr_area = new sbyte[16];
		public sbyte[] btl_act_que_tbl = new sbyte[16];
		public int[] btl_chr_hp = new int[16];
		public int[] btl_chr_sp_write = new int[16];
		public int[] btl_chr_bp_write = new int[16];
		public byte[] btl_chr_flg = new byte[16];
		public short[] btl_chr_skill = new short[16];
		public short[,] main_koudou_data = new short[2, 4];
		public int[] ret_btl_pha = new int[16];
		public short ret_btl_pha_idx;
		public int skillIdxSta;
		public string kp_semi_auto_msg = string.Empty;
	}
}
