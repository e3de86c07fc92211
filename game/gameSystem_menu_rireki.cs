/*
 * Draws a paged list of quest-history entries, five per page, each with a name, a progress count,
 * a segmented gauge and the next prize, and sets up the skill and tactics menus. menu_rireki_draw
 * reads each entry's count through rireki_hen_dat_get and turns it into a tier with
 * quest_clear_dankai_get. It compares that tier with a per-entry value in app.scr_hensu at offset
 * 4243 plus the entry index, and trophy_jyouken_clear_chk makes the same comparison to report
 * whether any entry has a tier beyond its stored value. While a page is being dragged, the draw
 * pass renders two pages side by side under a re-initialised 2D origin and then restores it.
 * menu_skill_init and _updateSkillList both reset selection state, rebuild the skill list and
 * finish through _updateSkillSelCtrl.
 */
using UnityEngine;

public partial class gameSystem {
	private void menu_rireki_draw(GameLib app) {
		int i, j, col, t;
		int rireki_cnt = 1;
		int rireki_num;
		int rireki_lst_max;
		int rireki_add_x=1;
		int rireki_dat;
		int D_120=1;
		int rireki_len;
		int memori_max;
		int clear_flg;
		int y_add, y_draw_max;

		// rireki_num is the total entry count, used below to shorten the last page.
		if(japan) {
			rireki_num = rireki_str_tbl.Length;
		} else {
			rireki_num = e_rireki_str_tbl.Length;
		}

		if(app.menu_flick_jump_idx >= 0) {
			page_window_draw(app, 480, KEY_DIR_29,  KEY_DIR_14, 36,  4, app.menu_flick_jump_idx, 0, 960, false);			//ヘッダ＆フッタ
		} else {
			page_window_draw(app, 480, KEY_DIR_29,  KEY_DIR_14, 36,  4, app.selGrp, app.menu_pos_add_x, 960, false);			//ヘッダ＆フッタ
		}
		window_draw(app, 0,  82,   960,  466, KEY_DIR_2, 0, 100);														//本体背景
		__setColor(app, 0xffffff);
		if(japan) {
			drawString_sub(app, "ゲージがアイテムアイコンまで到達すると報酬がもらえます！", 480, 566, 9);
		} else {
			drawString_sub(app, "Prizes can be received when the gauges reach an icon!", 480, 566, 9);
		}
		// The initial values of rireki_add_x and y_draw_max are overwritten here, so any shift
		// comes only from the camera offsets applied below.
		rireki_lst_max= rireki_add_x= 0;
		y_add= y_draw_max= 0;
		drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);							//ドラッグエリアここから
		// A non-zero menu_pos_add_x means a drag is in progress: pending draws are flushed, the 2D
		// origin moves to the screen offset, clipping is disabled, and two columns are drawn, the
		// current page plus its neighbour.
		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init((float)layer_zoom[cam_layer], (float)(rireki_add_x+screen_ofx),(float)(y_draw_max-screen_ofy),960,640,480,320);
			clip_enable_flg = false;																//カメラ切り替え
			rireki_add_x -= screen_ofx;
			y_draw_max -= screen_ofy;
			rireki_cnt = 2;
		}
		j = app.selGrp;
		for(col=0; col<rireki_cnt; col++) {
			// Column x is rireki_add_x + menu_pos_add_x + 960*col*D_120; with a drag of +200,
			// column 1 gets D_120 = -1, page selGrp-1 and x = 200-960 = -760, while a negative
			// drag draws page selGrp+1 at x+960.
			rireki_lst_max = rireki_add_x + app.menu_pos_add_x;
			if(col != 0 && app.menu_pos_add_x > 0) {
				D_120 = -1;
			}
			if(app.menu_flick_jump_idx >= 0 && col > 0) {
				j = app.menu_flick_jump_idx;
			} else {
				j += col*D_120;
			}
			rireki_lst_max += 960*(col*D_120);
			y_add = y_draw_max;
			// Page j covers entries 5j to 5j+4; with 12 entries, page 2 starts at 10 and its
			// length is cut to 2.
			rireki_dat = 5*j;
			rireki_len = 5;
			if(rireki_dat+rireki_len > rireki_num) {
				rireki_len = rireki_num - rireki_dat;
			}

			__setColor(app, 0xffffff);
			for(i=0; i<rireki_len; i++) {
				long rireki_clear_cnt;
				int history_count;
				string msg;
				rireki_clear_cnt = rireki_hen_dat_get(app, rireki_dat+i);
				history_count = quest_clear_dankai_get(app, rireki_dat+i, rireki_clear_cnt);

				// Only when no drag is active does the selected row (selOpt) get the three-prize
				// line and the highlight bar.
				if(app.menu_pos_add_x == 0) {
					if(i == app.selOpt) {
						string[] trophy_num = new string[3] {
							"①","②","③"
						};
						msg = string.Empty;
						for(t=0;t<3;t++) {
							if(japan) {
								// Prize ids sit three per entry at entry*3+t; a tier whose index
								// is below the stored value is labelled as done, the others get
								// their circled number.
								if(app.scr_hensu[4243 + rireki_dat + i] <= t) {
									msg += string.Format("{0}：{1}" , 
								                     trophy_num[t], item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+t] ]);
								} else {
									msg += string.Format("済：{0}", item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+t] ]);
								}
							} else {
								if(app.scr_hensu[4243 + rireki_dat + i] <= t) {
									msg += string.Format("{0}: {1}" , 
								                     trophy_num[t], e_item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+t] ]);
								} else {
									msg += string.Format("Complete: {0}", e_item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+t] ]);
								}
							}
							if(t != 2) {
								msg += "　　";
							}
						}
						
						setFont(0, 18);
						drawString_sub(app, msg, 480, 596, 9);
						setFont(0, 24);

						// The bar colour scales the low byte from 255 and the next two bytes from
						// 128 by the percentage t, with 0x7f in the top byte; t=50 gives 127, 64
						// and 64.
						t = icade_col_par_get(0);
						fillRectRGB(4, (102+app.selOpt*86), 952, 83, 255*t/100 & 0xff | (128*t/100 & 0xff) <<  8 | (128*t/100 & 0xff) <<  16 | 0x7f000000, 0, 1);
					}
				}
				if(japan) {
					_drawString(rireki_str_tbl[rireki_dat+i], rireki_lst_max + 163 -72, y_add + 134 + i*86);	//履歴名
				} else {
					_drawString(e_rireki_str_tbl[rireki_dat+i], rireki_lst_max + 163 -72, y_add + 134 + i*86);	//履歴名
				}
				// A tier below 3 means a next prize exists, taken from entry*3 + tier.
				if(history_count < 3) {
					setFont(0, 18);
					if(japan) {
						msg = string.Format("●次回報酬：{0}", item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+history_count] ]);
					} else {
						msg = string.Format("●Next Prize: {0}", e_item_nam_tbl[ trophy_housyuu_tbl[(rireki_dat+i)*3+history_count] ]);
					}
					_drawString(msg, rireki_lst_max + 188 -72, y_add + 162 + i*86);
					setFont(0, 24);
				}
				// Each gauge row, offset by 3, has two leading values and then pairs whose first
				// value is a threshold; a row of length 8 holds thresholds at indices 2, 4 and 6,
				// so memori_max is 3.
				memori_max = (gauge_memori_tbl[3+rireki_dat+i].Length - 2) / 2;
				// The count is shown against the next threshold; past the last one, entries marked
				// 1105 use app.genCnt, entries with a non-zero fourth value use that value, and
				// the rest show the bare count.
				if(history_count < memori_max) {
					if(japan) {
						msg = string.Format("{0}／{1}",rireki_clear_cnt,gauge_memori_tbl[3+rireki_dat+i][2+history_count*2]);
					} else {
						msg = string.Format("{0}/{1}",rireki_clear_cnt,gauge_memori_tbl[3+rireki_dat+i][2+history_count*2]);
					}
					drawString_sub(app, msg, rireki_lst_max + 627, y_add + 157 + i * 86, 9);	//最大値
				} else if(rireki_hen_tbl[rireki_dat+i][0]==1105) {
					if(japan) {
						msg = string.Format("{0}／{1}",rireki_clear_cnt,app.genCnt);
					} else {
						msg = string.Format("{0}/{1}",rireki_clear_cnt,app.genCnt);
					}
					drawString_sub(app, msg, rireki_lst_max + 627, y_add + 157 + i * 86, 9);	//最大値
				} else if(rireki_hen_tbl[rireki_dat+i][3]!=0) {
					if(japan) {
						msg = string.Format("{0}／{1}",rireki_clear_cnt,rireki_hen_tbl[rireki_dat+i][3]);
					} else {
						msg = string.Format("{0}/{1}",rireki_clear_cnt,rireki_hen_tbl[rireki_dat+i][3]);
					}
					drawString_sub(app, msg, rireki_lst_max + 627, y_add + 157 + i * 86, 9);	//最大値
				}
				else {
					msg = string.Format("{0}",rireki_clear_cnt);
					drawString_sub(app, msg, rireki_lst_max + 627, y_add + 157 + i * 86, 9);	//最大値
				}

				clear_flg = 0;
				// A stored value of 3 or more marks the entry cleared, so no marker or click area
				// is registered for it.
				if (app.scr_hensu[4243+ rireki_dat + i] >= 3) {
					clear_flg = 1;
				} else {
					int type;
					type = 100;
					// The marker is drawn at 50 instead of 100 when the stored value already
					// reaches the current tier.
					if(app.scr_hensu[4243+ rireki_dat + i] >= history_count) {
						type /= 2;
					}
					draw_ptn_sub2(app, 315, 
					              rireki_lst_max + 776, y_add + KEY_ALL_WORK_IDX + i * 86,
					              100, 100,
					              0, 100, type,
					              0, 0, 0, 0, 0, 0);//右
					sys_key_req(KEY_DIR_2 +i, rireki_lst_max + 4, y_add + 140-KEY_DIR_24+i*86, 952, 83, 1, 2);						//クリック指定
				}
				memori_gauge_draw(app, rireki_lst_max + 485, y_add + 140 + i * 86, 284, rireki_clear_cnt, 3+rireki_dat+i, clear_flg);
			}															//本文
		}
		// Undoes the drag setup so later drawing uses the root origin and clipping again.
		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init((float)layer_zoom[cam_layer]);			//ROOTに戻す
			clip_enable_flg = true;																	//カメラ切り替え
		}

		draw_2d_req_draw_sub(app, 3);			//2Dリクエストの描画　ドラッグこの後付近
		// The side arrows sway by sysTim/4 % 4, 0 to 3 pixels, each outward, and are only drawn
		// and registered while req_efe_idx is zero.
		if(req_efe_idx == 0) {
			draw_ptn_sub2(app, 265,
		              10 - app.sysTim/4 % 4, 288,
		              100, 100,
		              0, 70, 100,
		              0, 0, 0, 0, 0, 0);//左
			sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);					//ドラッグ指定
			draw_ptn_sub2(app, 266,
		              900 + app.sysTim/4 % 4, 288,
		              100, 100,
		              0, 70, 100,
		              0, 0, 0, 0, 0, 0);//右
			sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);			//ドラッグ指定
		}
	}

	private void menu_rireki_ret(GameLib app) {
		if(req_efe_idx == 0) {
			// genCnt is cleared on exit because the draw pass uses it as the target for entries
			// marked 1105.
			app.sub_cock_draw_cancel_flg = 0;
			app.genCnt = 0;
			kill_menu();
		}
	}
	
	//クエスト履歴
	//回数をもとに何段クリアしているか確認する
	private int quest_clear_dankai_get(GameLib app, int quest_idx, long quest_dat) {
		int buhinkosuu;
		int tokensuu;
		// Returns the first tier k whose threshold the count has not reached and that the stored
		// value has not passed; with thresholds 10, 30, 50, a count of 35 and a stored value of 0
		// this gives 2, while a stored value of 3 gives 3, the threshold count.
		buhinkosuu = (gauge_memori_tbl[3+quest_idx].Length-2) / 2;
		for(tokensuu = 0;tokensuu < buhinkosuu;tokensuu++) {
			if(quest_dat < gauge_memori_tbl[3+quest_idx][2+tokensuu*2] && app.scr_hensu[4243+ quest_idx] <= tokensuu) {
				break;
			}
		}
		return tokensuu;
	}
	
	//トロフィー取得可能な実績数を確認
	private int trophy_jyouken_clear_chk(GameLib app) {
		int i, tokensuu;
		byte TmpID = 0;
		
		// Runs only when the value at KEY_DIR_6 is at least 100; KEY_DIR_6 is also the number of
		// entries scanned, and the result is 1 at the first entry whose tier exceeds its stored
		// value, otherwise 0.
		if(app.scr_hensu[KEY_DIR_6] >= 100) {
			for(i = 0;i < KEY_DIR_6;i++)
			{
				long rireki_dat = rireki_hen_dat_get(app, i);
				tokensuu = quest_clear_dankai_get(app, i, rireki_dat);
				
				if(app.scr_hensu[4243 + i] < tokensuu) {
					TmpID = 1;
					break;
				}
			}
		}
		return TmpID;
	}
	
	private void menu_senjyutu_init(GameLib app) {
		app.selSys = app.selMnu;
		app.sftKeyChg2 = 0;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.sftKeyChg2 = 0;
		// Picks the first player whose value at offset 269 is 0 or 4; if none matches, show_chr
		// keeps its previous value.
		for(int i=0;i<player_num_get(app);i++) {
			if(app.scr_hensu[269+i] == 0 || app.scr_hensu[269+i] == 4) {
				app.show_chr = (sbyte)i;
				break;
			}
		}
		use_skill_list_set(app, 4, app.scr_hensu[269+ app.show_chr], 3);
	}

	private void menu_skill_init(GameLib app) {
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 1;
		app.show_chr = 0;
		
		int i;
		int status_id = app.scr_hensu[1050 + app.show_chr];

		app.selPos = 0;
		app.selGrp = 0;
		app.selSys = 0;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.selSubMnu = 0;
		app.sftKeyChg2 = 0;
		// In normal mode the skill list is filtered by the bit of the first entry in use_zoku_tbl;
		// in the other mode have_item_list gets 24 ids from KEY_DIR_SHARP, negated where the
		// matching value at offset 4119 is zero.
		if(!app.gattai_list_flg) {
			use_zoku_set(app, status_id, 2);
			use_skill_list_set(app, 1<<app.use_zoku_tbl[0], status_id, 0);
		} else {
			app.item_csr_mode = 3;
			app.have_item_list_max = 0;
			for(i=KEY_DIR_SHARP;i<KEY_DIR_SHARP+24;i++) {
				if(app.scr_hensu[4119+(i-KEY_DIR_SHARP)] == 0) {
					app.have_item_list[app.have_item_list_max++] = (short)(i*-1);
				}
				else {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
		
		menu_flick_init(app);
		page_window_touch_init(app);

		app.selSys = 0;
		// selSys becomes 1 only when the list has entries; outside tap mode and the other mode it
		// is then forced to 2 after the menu is registered.
		if(app.have_item_list_max > 0) {
			app.selSys = 1;
		}
		
		_updateSkillSelCtrl(app);
		add_menu(menu_skill_ctrl, menu_skill_draw, menu_skill_ret);
		
		if(!isTapMenu() && !app.gattai_list_flg) {
			app.selSys = 2;
		}
	}
	
	private int _updateSkillSelCtrl (GameLib app) {
		int status_id = app.scr_hensu[1050 + app.show_chr];
		
		// Menu 5 adds one option to the group count when otomon_jewel_soubi_chk is non-zero; the
		// return value is app.selMax as read after sel_ctrl_init.
		if(app.selMnu == 5) {
			int nOption = 0;
			if(otomon_jewel_soubi_chk(app, status_id) != 0) {
				nOption++;
			}
			sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + nOption);
		}
		else {
			sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
		}
		return app.selMax;
	}
	
	/// <summary>
	/// Rows are indexed by history entry plus 3 and read as described in menu_rireki_draw.
	/// </summary>
	private int[][] gauge_memori_tbl;
	public float[] layer_zoom;
	private int[][] rireki_hen_tbl;
	private int[] trophy_housyuu_tbl;
	private  static string[] item_nam_tbl;
	private  static string[] e_item_nam_tbl;

	private string[] rireki_str_tbl;
	private string[] e_rireki_str_tbl;

	/// <summary>
	/// Unlike menu_skill_init, this always rebuilds the normal filtered list and leaves selSys and
	/// the menu stack untouched.
	/// </summary>
	private int _updateSkillList (GameLib app) {
		int status_id = app.scr_hensu[1050 + app.show_chr];
		app.selPos = 0;
		app.selGrp = 0;
		
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.selSubMnu = 0;
		app.sftKeyChg2 = 0;
		use_zoku_set(app, status_id, 2);
		use_skill_list_set(app, 1 << app.use_zoku_tbl[0], status_id, 0);
		
		menu_flick_init(app);
		page_window_touch_init(app);
		
		return _updateSkillSelCtrl(app);
	}
}
