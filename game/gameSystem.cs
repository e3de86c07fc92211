/*
 * Draws a character's skill-selection menu for one of several modes, then provides a skill-icon
 * lookup and party counters over `scr_hensu` slots. `chr_skill_draw` first sets list layout values
 * from `m_mode` (`add`, `count`, `max`). It then draws, in order: group tabs with touch regions, a
 * combined-skill preview and target panel in mode 1, page windows, a header and description text,
 * the skill list through `item_list_draw2`, scroll arrows, and optionally the world map. It mostly
 * reads shared `GameLib` state such as `selSys`, `selGrp`, `itemIdx` and the item lists, but it
 * also writes `main_koudou_data[1,*]` when a combination forms. Name and description text comes
 * from paired Japanese and English static tables, chosen by `japan`.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game system.
/// </summary>
public partial class gameSystem
{
	/// <summary>
	/// Indexed by the character id taken from `scr_hensu[1050+area]` to pick the portrait pattern
	/// drawn beside the combined-skill preview.
	/// </summary>
	int[]	btl_cmd_bup_tbl;
	/// <summary>
	/// Per-skill rows of shorts indexed by skill number; this code reads columns 1, 2, 3, 9 and
	/// `KEY_DIR_SC_UP`, where column 2 gates the target panel and column 3 chooses its highlighted
	/// cells.
	/// </summary>
	short[][]	skill_data_tbl;
	/// <summary>
	/// Renders one frame of the skill menu and registers its touch keys, so it must run each frame
	/// while the menu is shown; `m_mode` picks layout and focus rules, with 0, 1, 4, 14, 17,
	/// `KEY_DIR_1`, `KEY_DIR_2` and `KEY_DIR_3` handled explicitly.
	/// </summary>
	void chr_skill_draw(GameLib app, int m_mode)
	{
		int		i;
		int		j;
		int		k=0,l=0;
		int		m=0,n=0;
		int		o;
		int		p;
		int		r;
		int		s=0;
		int		t=0;
		int[]	iw=new[] {0,0,0};
		int		max=0;
		int		add=1;
		int		count=8;
		int		all=0;
		int[]	ptn=new int[]   { 75, 76, 77 };
		// Indexed by `chr_id`, so it covers ids 0 to 6; id 6 never reaches these lookups in the
		// tab loops because those branches test `chr_id != 6` first.
		int[]	face=new int[]  { KEY_SENSOR_INIT, KEY_DIR_ALL, KEY_DIR_MAX, 57, 58, 58, 354 };
		bool	sel=false;
		int		chr_id;

		// Mode 1 maps `show_chr` through `btl_chr_area` to a battle slot before reading the id;
		// other modes use `show_chr` directly. For example, show_chr 2 with btl_chr_area[2]=4
		// reads scr_hensu[1054].
		if( m_mode == 1 )
			chr_id=app.scr_hensu[1050+app.btl_chr_area[app.show_chr]];
		else
			chr_id=app.scr_hensu[1050+app.show_chr];
		// Unless a branch below changes them, add=1, count=8 and max=0; `count` is items per page
		// and `max` of 0 later forces list state k=2.
		if( m_mode == 0 || m_mode == 1 || m_mode == KEY_DIR_3 )
		{
			max=1;
			if( m_mode == 0 )
			{
				add=2;
				// With menu bit 0x2000 set, max stays 0, so the list is drawn in its inactive
				// state.
				if( (app.mnuFlg & 0x2000) != 0 )
					max=0;
			}
			else if( m_mode == 1 )
			{
				all=1;
				// Item show mode 6 puts every entry on one page (count equals the list length),
				// and add 11 later picks the single-column layout.
				if( app.item_show_mode == 6 )
				{
					add=11;
					count=app.have_item_list_max;
				}
				else if( app.selGrp < app.use_zoku_max )
				{
					add=2;
				}
			}
			else if( m_mode == KEY_DIR_3 )
				add=KEY_DIR_7;
		}
		else if( m_mode == 4 || m_mode == KEY_DIR_2 )
		{
			count=8;
			add=3;
			// With `selSys` 2 this mode uses six entries per page and the single-column layout.
			if( app.selSys == 2 )
			{
				add=11;
				count=6;
			}
			max=1;
			if( (app.mnuFlg & 0x2000) != 0 )
				max=0;
		}
		else if( m_mode == 14 )
		{
			add=10;
			count=6;
			max=1;
		}
		else if( m_mode == KEY_DIR_1 )
		{
			add=KEY_DIR_5;
			count=8;
			max=1;
		}
		// Tab count in mode 1 is the group count plus the face tab, plus one for a front slot
		// (area below 3) with flag 89 set, plus one when the jewel check passes. For example,
		// use_zoku_max 2 with both extras gives 5 tabs.
		if( m_mode == 1 )
		{
			i=app.use_zoku_max+1;
			if( app.btl_chr_area[app.show_chr] < 3 &&
				app.scr_flg[89] != 0 )
				i++;
			if( otomon_jewel_soubi_chk( app , chr_id ) != 0 )
				i++;
			for( j=0; j<i; j++ )
			{
				m=100;
				n=100;
				// Tabs are 95 px apart, and the start x shifts left by `KEY_DIR_ASTER` per extra
				// tab so the row stays anchored around x 448.
				o=448-(i-1)*KEY_DIR_ASTER; 
				p=559;
				sel=false;
				// `m` is passed as the tab's colour parameter. The selected tab pulses via
				// `icade_col_par_get` only when save flag `KEY_DIR_17` is set and focus is on the
				// tabs (`selSys` 0); while focus is elsewhere, the other tabs get
				// `KEY_DIR_ANA_ALL`.
				if( j == app.selGrp )
				{
					if( app.sys_save[KEY_DIR_17] != 0 &&
						app.selSys == 0 )
					{
						m=icade_col_par_get(0);
						sel=true;
					}
				}
				else
				{
					if( app.selSys != 0 )
						m=KEY_DIR_ANA_ALL;
				}
				// Tab slots map as follows: indices below `use_zoku_max` show their group pattern,
				// `use_zoku_max` shows the character face, and the next one or two show pattern 68
				// or 354; character 6 gets pattern 354 on every tab.
				if( chr_id != 6 )
				{
					if( app.use_zoku_max == j )
					{
						int		wk=m;
						
						// When `scr_hensu[317]` is 150, the face and group tabs are drawn with
						// half the colour value.
						if( app.scr_hensu[317] == 150 )
							wk=m/2;
						drawSelectPtnScale( app , face[chr_id] , o+j*95 , p , n , wk , sel );
						// Touch key 14+j covers the drawn pattern scaled by n percent, so at n=100
						// the hit box equals the pattern size.
						sys_key_req( 14+j , o+j*95 , p , get_ptn_width(app,face[chr_id])*n/100 , get_ptn_height(app,face[chr_id])*n/100 , 1 , 2 );
					}
					else if( app.use_zoku_max+1 == j )
					{
						if( app.btl_chr_area[app.show_chr] < 3 &&
							app.scr_flg[89] != 0 )
						{
							drawSelectPtnScale( app , 68 , o+j*95 , p , n , m , sel );
							if( app.scr_hensu[317] == 150 &&
								j != app.selGrp )
							{
								// While `scr_hensu[317]` is 150, an unselected pattern-68 tab gets
								// pattern 143 drawn beside it, shifting right by two pixels per
								// `curTim2` step.
								draw_ptn_sub2( app , 143 , o+j*95+68+10+app.curTim2*2 , p+17 , 100 , 100 , 0 , 100 , icade_col_par_get(0) , 0,0,0,0,0,0);
							}
						}
						else
						{
							drawSelectPtnScale( app , 354 , o+j*95 , p , n , m , sel );
						}
						sys_key_req( 14+j , o+j*95 , p , get_ptn_width(app,68)*n/100 , get_ptn_height(app,68)*n/100 , 1 , 2 );
					}
					else if( app.use_zoku_max+2 == j )
					{
						drawSelectPtnScale( app , 354 , o+j*95 , p , n , m , sel );
						sys_key_req( 14+j , o+j*95 , p , get_ptn_width(app,354)*n/100 , get_ptn_height(app,354)*n/100 , 1 , 2 );
					}
					else
					{
						int		wk=m;
						
						if( app.scr_hensu[317] == 150 )
							wk=m/2;
						drawSelectPtnScale( app , ptn[app.use_zoku_tbl[j]] , o+j*95 , p , n , wk , sel );
						sys_key_req( 14+j , o+j*95 , p , get_ptn_width(app,ptn[app.use_zoku_tbl[j]])*n/100 , get_ptn_height(app,ptn[app.use_zoku_tbl[j]])*n/100 , 1 , 2 );
					}
				}
				else
				{
					drawSelectPtnScale( app , 354 , o+j*95 , p , n , m , sel );
					sys_key_req( 14+j , o+j*95 , p , get_ptn_width(app,ptn[app.use_zoku_tbl[j]])*n/100 , get_ptn_height(app,ptn[app.use_zoku_tbl[j]])*n/100 , 1 , 2 );
				}
			}
			// During combination input, the first action's skill and the highlighted skill go to
			// `gattai_magic_chk`; a result differing from the first skill means a combination
			// exists and its name is previewed, otherwise the semi-auto message is shown.
			if( app.koudou_nyuuryoku_idx != 0 )
			{
				int				tw;
				string			st;

				t=gattai_magic_chk( app , app.main_koudou_data[0,3] , app.have_item_list[app.itemIdx] );
				
				if( t != app.main_koudou_data[0,3] )
				{
					// Combination results in [`KEY_DIR_SHARP`, 72) whose `scr_hensu` flag at 4119
					// plus offset is 0 show a placeholder instead of the name.
					if( t >= KEY_DIR_SHARP && t < 72 && app.scr_hensu[4119+(t-KEY_DIR_SHARP)] == 0 )
					{
						if( japan )
							st="？？？？？？？？？";
						else
							st="???";
					}
					else
					{
						if( japan )
							st=skill_name_tbl[t];
						else
							st=e_skill_name_tbl[t];
					}
					if( japan )
						tw=str_getWidth( skill_name_tbl[t] ) + 184;
					else
						tw=str_getWidth( e_skill_name_tbl[t] ) + 184;
				}
				else
				{
					st=app.kp_semi_auto_msg;
					tw=str_getWidth(app.kp_semi_auto_msg) + 184;
				}
				// Panel width is converted to a percentage of the 184 px base and clamped to 180.
				// For example, text 92 px wide gives 276, then 150 percent, so the panel starts at
				// x 960-276-11=673.
				tw=tw*100/184;
				if( tw >= 180 )
					tw=180;
				draw_ptn_sub( app , 10 , 960-184*tw/100-11 , 176 , tw , 165 , 0 );
				draw_ptn( app , btl_cmd_bup_tbl[app.scr_hensu[1050+app.btl_chr_area[app.main_koudou_data[0,0]]]] , 863 , 176 );
				// Yellow marks a found combination and white the semi-auto message; the font is
				// set to 20 for the label and back to 24 afterwards.
				if( t != app.main_koudou_data[0,3] )
					__setColor( app , 0xffff00 );
				else
					__setColor( app , 0xffffff );
				setFont( 0 , 20 );
				_drawString(st,870-str_getWidth(st)-11,176+12);
				setFont( 0 , 24 );
				draw_ptn( app , 398 ,  879 , 210 );
				draw_ptn_center2( app , 173 , 914 , 215 );
			}
			// Draws a four-cell target panel for the highlighted skill unless its column 2 is 10
			// or 11.
			if( app.have_item_list_max != 0 )
			{
				short		tisu;

				tisu = skill_data_tbl[app.have_item_list[app.itemIdx]][2];
				if( tisu != 10 && tisu != 11 )
				{
					int[]	com_idx=new[] {0,1,3,4};
					int[]	in_area=new int[4];
					int[]	mask=new int[4];
					short	skill_tg;

					skill_tg=skill_data_tbl[app.have_item_list[app.itemIdx]][3];
					{
						// Area codes 0, 1, 3 and 4 map to cells 0 to 3 by decrementing values of 3
						// and above, matching `com_idx`. Target class up to 3 lights one cell, 7
						// to 9 lights that cell and (c+2)%4, 10 to 11 lights that cell and
						// (5-c)%4, 12 and up lights all cells, and 4 to 6 lights none. For
						// example, c=1 with class 8 lights cells 1 and 3.
						sbyte		wk_c=app.com_set_area_check;
						if( wk_c >= 3 )
							wk_c--;
						if( skill_tg <= 3 )
							mask[wk_c]=1;
						else if( skill_tg >= 7 && skill_tg <= 9 )
						{
							mask[wk_c]=1;
							mask[(wk_c+2)%4]=1;
						}
						else if( skill_tg >= 10 && skill_tg <= 11 )
						{
							mask[wk_c]=1;
							mask[(5-wk_c)%4]=1;
						}
						else if( skill_tg >= 12 )
							for( i=0; i<4; i++ )
								mask[i]=1;
					}
					// A cell counts as occupied when any living character from index `btl_ply_max`
					// up to `btl_chr_max` stands in area `com_idx[i]+6`.
					for( i=0; i<4; i++ )
					{
						for( j=app.btl_ply_max; j<app.btl_chr_max; j++ )
						{
							if( app.btl_chr_area[j] == com_idx[i]+6 &&
								app.btl_chr_hp[j] > 0 )
							{
								in_area[i]=1;
								break;
							}
						}
					}
					window_draw( app , KEY_DIR_4 , 186 , 65 , KEY_DIR_29 , 1 , 0 , 100 );
					int		col=308;
					
					// Cells form a 2x2 grid, with columns from i/2 and rows from i%2 spaced
					// `KEY_DIR_4` apart; pattern 309 marks occupied cells and 308 empty ones.
					for( i=0; i<4; i++ )
					{
						col=308;
						if( in_area[i] == 1 )
							col=309;
						draw_ptn( app , col , KEY_DIR_ANA_ALL3-KEY_DIR_4*(i/2) , 190+KEY_DIR_4*(i%2) );
					}
					// The target marker (pattern 310) is drawn 8 px above a cell only when it is
					// both occupied and in the mask.
					for( i=0; i<4; i++ )
					{
						if( in_area[i] == 1 && mask[i] == 1 )
							draw_ptn( app , 310 , KEY_DIR_ANA_ALL3-KEY_DIR_4*(i/2) , 182+KEY_DIR_4*(i%2) );
					}
				}
			}
			draw_ptn( app , KEY_DIR_30 ,  10 , 550 );
		}
		else if( m_mode == KEY_DIR_2 )
		{
			// This mode shows a single framed icon (pattern 354) instead of group tabs.
			m=100;
			n=100;
			o=446;
			p=KEY_DIR_6;
			window_draw( app , o-6 , p-6 , 80 , 80 , SYS_KEY_BUTTON_ON , 11 , 100 );
			draw_ptn_sub2( app , 354 , o , p , n , n , 0 , 100 , m , 0,0,0,0,0,0);
			draw_ptn( app , KEY_DIR_30 ,  10 , 550 );
		}
		else if( m_mode != 4 || app.selSys < 2 )
		{
			if( m_mode != 14 )
			{
			if( m_mode != 17 )
			{
				// The tab count is the group count, with one extra tab in mode 4, or in mode 0
				// when the jewel check passes.
				int		wnum = app.use_zoku_max;

				if( m_mode == 4 )
					wnum = app.use_zoku_max+1;
				else if( m_mode == 0 &&
					otomon_jewel_soubi_chk( app , chr_id ) != 0 )
					wnum = app.use_zoku_max+1;
				if( chr_id != 6 )
				{
					for( j=0; j<wnum; j++ )
					{
						m=100;
						n=100;
						o=446-(wnum-1)*KEY_DIR_SHARP;
						p=KEY_DIR_6;
						sel=false;
						// A tab is highlighted only when it is the selected group and tabs have
						// focus: `selSys` 0 outside mode 4, or `selPos` 2 in mode 4. While a
						// dialog is open, the pulse follows `diaTim` instead.
						if( j == app.selGrp &&
							app.sys_save[KEY_DIR_17] != 0 &&
							((m_mode != 4 && app.selSys == 0) ||
							(m_mode == 4 && app.selPos == 2)) )
						{
							if( app.dialogFlg == 0 )
								m=icade_col_par_get(0);
							else
							{
								m=icade_col_par_get_sub(1,app.diaTim,0);
							}
							sel=true;
						}
						if( app.use_zoku_max == j )
						{
							if( m_mode == 0 )
								drawSelectPtnScale( app , 354 , o+j*96 , p , n , m , sel );
							else
								drawSelectPtnScale( app , face[chr_id] , o+j*96 , p , n , m , sel );
							// Touch keys are registered only when no menu bit in 0x08102080 is
							// set, no dialog is open and the menu is not sliding horizontally.
							if( (app.mnuFlg&0x08102080) == 0 && app.dialogFlg == 0 &&
								app.menu_pos_spd_x == 0 )
								sys_key_req( 14+j , o+j*96 , p , get_ptn_width(app,face[chr_id])*n/100 , get_ptn_height(app,face[chr_id])*n/100 , 1 , 2 );
						}
						else
						{
							drawSelectPtnScale( app , ptn[app.use_zoku_tbl[j]] , o+j*96 , p , n , m , sel );
							if( (app.mnuFlg&0x08102080) == 0 && app.dialogFlg == 0  &&
								app.menu_pos_spd_x == 0 )
								sys_key_req( 14+j , o+j*96 , p , get_ptn_width(app,ptn[app.use_zoku_tbl[j]])*n/100 , get_ptn_height(app,ptn[app.use_zoku_tbl[j]])*n/100 , 1 , 2 );
						}
					}
				}
				else
				{
					draw_ptn_sub2( app , 354 , 446 , KEY_DIR_6 , 100 , 100 , 0 , 100 , 100 , 0,0,0,0,0,0);
				}
				draw_ptn( app , KEY_DIR_30 ,  10 , 550 );
			}
			}
		}
		// Page count uses ceiling division (max+count-1)/count, for example 17 items at 8 per page
		// gives 3 pages. A pending flick jump index sets the current page with no slide offset;
		// otherwise the page comes from `itemIdxSta` shifted by `menu_pos_add_x`.
		if( m_mode == KEY_DIR_2 )
		{
			if( app.menu_flick_jump_idx >= 0 )
			{
				page_window_draw( app , 480 , 184 , KEY_DIR_14 , KEY_DIR_22 ,
					(app.have_item_list_max2+count-1)/count , app.menu_flick_jump_idx/count , 0 , 960 , false );
			}
			else
			{
				page_window_draw( app , 480 , 184 , KEY_DIR_14 , KEY_DIR_22 ,
					(app.have_item_list_max2+count-1)/count , app.itemIdxSta/count , app.menu_pos_add_x , 960 , false );
			}
		}
		else if( m_mode != 4 || app.selSys < 2 )
		{
			if( m_mode != 14 )
			{
				// Mode 1 with `selBtl` 99 draws no page window.
				if( m_mode != 1 || app.selBtl != 99 )
				{
					if( app.menu_flick_jump_idx >= 0 )
					{
						page_window_draw( app , 480 , 184 , KEY_DIR_14 , KEY_DIR_22 ,
							(app.have_item_list_max+count-1)/count , app.menu_flick_jump_idx/count , 0 , 960 , false );
					}
					else
					{
						page_window_draw( app , 480 , 184 , KEY_DIR_14 , KEY_DIR_22 ,
							(app.have_item_list_max+count-1)/count , app.itemIdxSta/count , app.menu_pos_add_x , 960 , false );
					}
				}
			}
		}
		{
			// Draws the header window that holds the two-line description drawn below at x 480.
			window_draw( app , 6 , 102 , 948 , 74 , KEY_DIR_2 , 0 , 100 );
		}
		{
			// Sets drag area 0 to the full screen, offset by the negative screen origin.
			drag_area_set( 0 , -screen_ofx , -screen_ofy , screen_width , screen_height , 0 , 0 , 0 , 0 ,
				0 , 0 , 0 , 0 );
		}
		// Description tables hold two lines per skill at indices skill*2 and skill*2+1, and each
		// line passes through `skl_setumei_chk` with the character id. This mode reads
		// `have_item_list2`.
		if( m_mode == KEY_DIR_2 )
		{
			__setColor( app , 0xffffff );
			setShadowColor( app , 0 );
			if( app.have_item_list2[app.itemIdx] >= 0 )
			{
				for( i=0; i<2; i++ )
				{
					if( japan )
						drawString_sub( app , skl_setumei_chk( app , chr_id , skill_setumei_tbl[app.have_item_list2[app.itemIdx]*2+i] , app.have_item_list2[app.itemIdx]) ,  480 , 111+i*KEY_DIR_18 , 9 );
					else
						drawString_sub( app , skl_setumei_chk( app , chr_id , e_skill_setumei_tbl[app.have_item_list2[app.itemIdx]*2+i] , app.have_item_list2[app.itemIdx]) ,  480 , 111+i*KEY_DIR_18 , 9 );
				}
			}
		}
		else if( app.have_item_list_max > 0 &&
			app.menu_pos_spd_x == 0 )
		{
			// The description is shown only when the list has focus: `selSys` 1 outside mode 4, or
			// `selPos` 1 in mode 4. In mode 4, the single-column layout also needs a nonzero
			// entry, because && binds tighter than || here.
			if( (m_mode != 4 && app.selSys == 1) ||
				(m_mode == 4 && app.selPos == 1 && (add != 11 && add != 10 || app.have_item_list[app.itemIdx] != 0)  ))
			{
				__setColor( app , 0xffffff );
				setShadowColor( app , 0 );
				if( app.have_item_list[app.itemIdx] >= 0 )
				{
					t=app.have_item_list[app.itemIdx];
					// During combination input, the arguments go in reverse order from the preview
					// above. A result in the combination range also stores the current character
					// and highlighted skill as the second action, so this drawing step changes
					// battle input state.
					if( app.koudou_nyuuryoku_idx != 0 )
					{
						t=gattai_magic_chk( app , app.have_item_list[app.itemIdx] , app.main_koudou_data[0,3] );
						if( t >= KEY_DIR_SHARP && t < 72 )
						{
							app.main_koudou_data[1,0]=app.show_chr;
							app.main_koudou_data[1,3]=app.have_item_list[app.itemIdx];
						}
					}
					if( t >= KEY_DIR_SHARP && t < 72 && app.scr_hensu[4119+(t-KEY_DIR_SHARP)] == 0 )
					{
						if( japan )
							drawString_sub( app , "？？？？？？？？？？？？" ,  480 , 111 , 9 );
						else
							drawString_sub( app , "???" ,  480 , 111 , 9 );
					}
					else
					{
						for( i=0; i<2; i++ )
						{
							if( japan )
								drawString_sub( app , skl_setumei_chk( app , chr_id , skill_setumei_tbl[t*2+i] , t) ,  480 , 111+i*KEY_DIR_18 , 9 );
							else
								drawString_sub( app , skl_setumei_chk( app , chr_id , e_skill_setumei_tbl[t*2+i] , t) ,  480 , 111+i*KEY_DIR_18 , 9 );
						}
					}
				}
				else if( m_mode == KEY_DIR_3 )
				{
					if( japan )
						drawString_sub( app , gattai_magic_name( skill_name_tbl , (app.have_item_list[app.itemIdx]+KEY_DIR_SHARP)*-2 ) ,  480 , 127 , 9 );
					else
						drawString_sub( app , gattai_magic_name( e_skill_name_tbl , (app.have_item_list[app.itemIdx]+KEY_DIR_SHARP)*-2 ) ,  480 , 127 , 9 );
				}
			}
		}
		// List state for `item_list_draw2` is 2 when the list is disabled (`max` 0), 1 when focus
		// is on the tabs, and 0 when the list has focus.
		k=0;
		if( max == 0 )
			k=2;
		else
		{
			if( m_mode == 4 || m_mode == 14 )
			{
				if( (m_mode == 4 && app.selPos != 1) ||
					(m_mode == 14 && app.selOptSta != 0) )
					k=1;
			}
			else if( app.selSys != 1 )
				k=1;
		}
		// The standard layout is a two-column grid with 404 px and 80 px spacing. When `add` is 10
		// or 11, a single column is centred vertically at y 349-(n-1)*72; for example, 3 entries
		// start at y 205.
		if( m_mode == KEY_DIR_2 )
		{
			if( japan )
				item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list2 , skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max2 , 2 , app.itemIdx , 0 , add , all , KEY_DIR_6 );
			else
				item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list2 , e_skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max2 , 2 , app.itemIdx , 0 , add , all , KEY_DIR_6 );
		}
		else if( m_mode != 1 || app.selBtl != 99 )
		{
			if( japan )
			{
				if( add != 11 && add != 10 )
					item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list , skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 2 , app.itemIdx , k , add , all , KEY_DIR_6 );
				else
					item_list_draw2( app , 124+56 , 349-(app.have_item_list_max-1)*72 , 2*(292+8) , 40+40 , 0 , 32+80+32 , app.have_item_list , skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 1 , app.itemIdx , k , add , all , KEY_DIR_6 );
			}
			else if( add != 11 && add != 10 )
				item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list , e_skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 2 , app.itemIdx , k , add , all , KEY_DIR_6 );
			else
				item_list_draw2( app , 124+56 , 349-(app.have_item_list_max-1)*72 , 2*(292+8) , 40+40 , 0 , 32+80+32 , app.have_item_list , e_skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 1 , app.itemIdx , k , add , all , KEY_DIR_6 );
		}
		else
		{
			// In mode 1 with `selBtl` 99, only `add` 11 picks the single-column layout.
			if( japan )
			{
				if( add != 11 )
					item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list , skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 2 , app.itemIdx , k , add , all , KEY_DIR_6 );
				else
					item_list_draw2( app , 124+56 , 349-(app.have_item_list_max-1)*72 , 2*(292+8) , 40+40 , 0 , 32+80+32 , app.have_item_list , skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 1 , app.itemIdx , k , add , all , KEY_DIR_6 );
			}
			else
			{
				if( add != 11 )
					item_list_draw2( app , 2+78+6 , 221 , 340+43 , 74 , 404 , 80 , app.have_item_list , e_skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 2 , app.itemIdx , k , add , all , KEY_DIR_6 );
				else
					item_list_draw2( app , 124+56 , 349-(app.have_item_list_max-1)*72 , 2*(292+8) , 40+40 , 0 , 32+80+32 , app.have_item_list , e_skill_name_tbl , app.itemIdxSta , count , app.have_item_list_max , 1 , app.itemIdx , k , add , all , KEY_DIR_6 );
			}
		}
		// Scroll arrows appear only when the list is longer than one page and, per mode, the list
		// has focus. Each arrow bobs by `sysTim`/4%4, a 0 to 3 px offset, and registers touch keys
		// `KEY_DIR_SC_UP` and `KEY_DIR_SC_DN`.
		if( ( m_mode != KEY_DIR_2 && app.have_item_list_max > count ) || 
			( m_mode == KEY_DIR_2 && app.have_item_list_max2 > count ) )
		{
			if( m_mode == 14 && (app.selAsk != 0 || app.selEqu != 0) ||
					(m_mode == 0 && app.selSys == 1) ||
					(m_mode == 4 && app.selPos == 1) ||
					(m_mode == 1 && app.selSys == 1) ||
					m_mode == KEY_DIR_1 || m_mode == KEY_DIR_2 || m_mode == KEY_DIR_3 )
			{

				draw_ptn_sub2( app , 265 , 10-app.sysTim/4%4 , 330-42 , 100 , 100 , 0 , 70 , 100 , 0,0,0,0,0,0);
				sys_key_req( KEY_DIR_SC_UP , 10 , 330-40 , KEY_DIR_ANA_ALL , 60 , 1 , 2 );

				draw_ptn_sub2( app , 266 , 900+app.sysTim/4%4 , 330-42 , 100 , 100 , 0 , 70 , 100 , 0,0,0,0,0,0);
				sys_key_req( KEY_DIR_SC_DN , 950-55 , 330-40 , KEY_DIR_ANA_ALL , 60 , 1 , 2 );
			}
		}
		// Menu bit 20 draws the world map over the menu, followed by effects when their flag is
		// set.
		if( (app.mnuFlg&(1<<20)) != 0 )
		{
			world_map_show(app);
			{
				if( app.efe_draw_flg != 0 )
				{
					efe_draw(app);
				}
			}
		}
	}
	/// <summary>
	/// Japanese skill names indexed by skill number; it must stay index-aligned with
	/// `e_skill_name_tbl`, since `japan` swaps between them using the same index.
	/// </summary>
	readonly static string[] skill_name_tbl={
	"（空欄）",
		"物理なし",
		"物理あり",
		"魔法なし",
		"魔法あり",

		"コンボ攻撃なし",
		"コンボ攻撃自",
		"コンボ攻撃敵",
		"コンボ攻撃自＆敵",

		"アンプ吸収なし",
		"アンプ吸収あり",
		"アンプ吸収自爆",

		" ",

	"デーモンの牙",
	"リモコン爆弾",
	"ファイナルギフト",
	"ギャザー",
	"チャージ合成",

	"ヒート疾風剣",
	"フローズン疾風剣",
	"エレキ疾風剣",
	"エレイン疾風剣",
	"テラー疾風剣",
	"バハムート疾風",
	"タスハ疾風",

		" 反撃消費SP小    ",
		" 反撃消費SP大    ",
		" 反撃威力上＆命中小",
		" 反撃威力上＆命中大",

		"反射残わラ",
		"反射残わラ",
		"スペルガード",
		"スペルガード",
		"スペルガード",

		"アクセル発動",
		"アクセル発動",
		"ストップ発動",
		"ストップ発動",
		"アクセル発動",
		"アクセル発動",
		"ストップ発動",
		"ストップ発動",

		"太陽ガード",
		"地獄ガード",
		"戦神ガード",
		"無限ガード",
		"禅のシールド",
		"おうぎシールド",
		"応援蘇生",
		"応援戦闘",
		"応援尻尾",
		"応援尻尾",
		"なんかやった",
		"ロストチェンジ",
		"チェンジガード",
		"チェンジエクチ",
		"ＭＰ回復＆発動",
		"ガッかラ＆発動",
		"パワーソード",
		"Ｃ壊滅魔法",
		"同族殺し属性",
		"消費ＳＰ半減",
		"濃縮ＡＰ",
		"焦らし",
		"焦らし",
		"爆鳥印",
		"爆タス印",
		"バク転扇印",
		"ブレードキャヴァリーアタック",
		"雷撃",
		"痛恨スキル",
		"チャージアクセル",
		// 技146まで
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " "
	};
	/// <summary>
	/// English names parallel to `skill_name_tbl`, read at the same indices when `japan` is false.
	/// </summary>
	readonly static string[] e_skill_name_tbl={
	"（空欄）",
		"physically impossible",
		"physically possible",
		"magically impossible",
		"magically possible",

		"Combo attack not available",
		"Combo attack · M",
		"Combo attack · Enemy",
		"Combo attack · M & Enemy",

		"Absorbing Ampoule not available",
		"Ampoules absorbed available",
		"Explosive Absorption Ampoule",

		" ",

	"Master Demon fang",
	"Remote Control Bomb",
	"Final Gift",
	"Gather",
	"Charge Synthesis",

	"Hiro gale sword",
	"Shimonita Gust Sword",
	"Electric gale sword",
	"Elaine gale sword",
	"Terror Gust Sword",
	"Behamato gale",
	"Tasha hayate",

		" Counterattack SP small ",
		" Counterattack SP large ",
		" Increased firing power & hit small ",
		" Increased attack power & hit ",

		"Reflection Survival Punch",
		"Reflection Survival Punch",
		"Spellguard",
		"Spellguard",
		"Spellguard",

		"Access Activation",
		"Access Activation",
		"Stop activation",
		"Stop activation",
		"Access Activation",
		"Access Activation",
		"Stop activation",
		"Stop activation",

		"Solar Guard",
		"Hell Guard",
		"War God Guard",
		"Infinite Guard",
		"Zen shield",
		"Battle Shield",
		"Support Resuscitation",
		"Support battle",
		"Support tail",
		"Support tail",
		"I did something",
		"Lost Change",
		"Change Guard",
		"Changeexection",
		"MP recovery & execution",
		"Gass Ra & Execution",
		"Power Sword",
		"C destruction magic",
		"Same clan killing attribute",
		"Half consumption SP",
		"Concentrate AP",
		"Hunting",
		"Hunting",
		"Bomb bird mark",
		"Bomb Tassha Mark",
		"Bakuten mark",
		"Blade Cavalry Attack",
		"Thunderbolt",
		"Painful skill",
		"Charge Accel",
		// up to skill 146
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ",
		" ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " ", " "
	};
	/// <summary>
	/// Japanese descriptions read at skill*2 and skill*2+1 for two display lines; it must keep the
	/// same layout as `e_skill_setumei_tbl`, which shares those indices.
	/// </summary>
	readonly static string[] skill_setumei_tbl={
		newChar("説明文なし"),
		newChar("物理なし"),
		newChar("物理なし"),
		newChar("魔法なし"),
		newChar("魔法なし"),

		newChar("コンボ攻撃なし"),
		newChar("コンボ攻撃なし"),
		newChar("コンボ攻撃なし"),
		newChar("コンボ攻撃なし"),

		newChar("アンプ吸収なし"),
		newChar("アンプ吸収なし"),
		newChar("アンプ吸収なし"),

		newChar(" "),

	newChar("メイン専用スキル"),
	newChar("戦闘終了時に発動"),
	newChar("攻撃後使用で\n威力増"),
	newChar("攻撃前使用で\n威力増"),
	newChar("使用後自動で\nチャージ"),

	newChar("火炎属性が付与\n威力中"),
	newChar("冷気属性が付与\n威力中"),
	newChar("雷撃属性が付与\n威力中"),
	newChar("雷撃属性が付与\n威力中"),
	newChar("雷撃属性が付与\n威力中"),
	newChar("雷撃属性が付与\n威力中"),
	newChar("威力中?"),

		newChar("反撃消費SP小"),
		newChar("反撃消費SP100"),
		newChar("反撃威力&殺気小"),
		newChar("反撃威力&殺気大"),

		newChar("反射残わラ\n発動確率50％"),
		newChar("反射残わラ\n発動確率50％"),
		newChar("スペルガード1\n発動確率100％"),
		newChar("スペルガード1\n発動確率100％"),
		newChar("スペルガード1"),

		newChar("アクセル１\n発動確率50％"),
		newChar("アクセル5\n発動確率50％"),
		newChar("ストップ1\n発動率50％"),
		newChar("ストップ5\n発動率50％"),
		newChar("アクセル1\n発動確率50％"),
		newChar("アクセル5\n発動確率50％"),
		newChar("ストップ1\n発動確率50％"),
		newChar("ストップ5\n発動確率50％"),

		newChar("太陽ガード"),
		newChar("地獄ガード"),
		newChar("戦神ガード"),
		newChar("戦神ガード"),
		newChar("禅のシールド\n発動確率50％"),
		newChar("おうぎシールド\n攻撃でSP7％回復"),
		newChar("連続行動で\n支援効果増"),
		newChar("連続行動で\n支援効果増"),
		newChar("連続行動で\n支援効果増"),
		newChar("連続行動で\n威力上昇"),
		newChar("毎ターン詐欺"),
		newChar("HP吸収ポイントに\n依存"),
		newChar("チェンジ攻撃で\nSP回復"),
		newChar("チェンジ攻撃で\nエクステンションが向上"),
		newChar("殺気・亜空\nサポートなら発動"),
		newChar("春戦士の\nサポートなら発動"),
		newChar("同族殺し攻撃\n力上昇"),
		newChar("ＣＷ壊滅魔\n法２倍"),
		newChar("同族殺し効果\n２倍"),
		newChar("直属スキル\n消費ＳＰ半分"),
		newChar("特定魔法被\nエクステンション上昇"),
		newChar("使用毎に次\n第に効果上昇"),
		newChar("使用毎に次\n第に効果上昇"),
		newChar("ヒール効果のみ"),
		newChar("殺気回復\n効果のみ"),
		newChar("アンチバリア効果のみ"),
		newChar("ブレカバ攻撃自分の能力ステ系回復&カクヒン変化"),
		newChar("雷撃攻撃自分の能力ステ系回復&カクヒン変化"),
		newChar("ダメージ10"),
		// 二行ずつ、技146まで
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" ")
	};
	/// <summary>
	/// English descriptions parallel to `skill_setumei_tbl`, read at the same two-per-skill
	/// indices.
	/// </summary>
	readonly static string[] e_skill_setumei_tbl={
		newChar("No explanation"),
		newChar("Physical None"),
		newChar("physically None"),
		newChar("magic-free"),
		newChar("magic-free"),

		newChar("No combo attack"),
		newChar("No combo attack"),
		newChar("No combo attack"),
		newChar("No combo attack"),

		newChar("Absorption No Ampoule"),
		newChar("Absorption No Ampoule"),
		newChar("Absorption No Ampoule"),

		newChar(" "),

	newChar("Main exclusive skill"),
	newChar("Activate at battle end"),
	newChar("Power increase\nafter attack"),
	newChar("Power increase \nbefore\nattack"),
	newChar("Charge automatically after use"),

	newChar("Fire attribute is assigned \n moderate power"),
	newChar("Cold attribute is assigned\n  moderate power"),
	newChar("Lightning attribute \n is assigned\n power is moderate"),
	newChar("Lightning attribute \n is assigned\n power is moderate"),
	newChar("Lightning attribute \n is assigned\n power is moderate"),
	newChar("Lightning attribute \n is assigned\n power is moderate"),
	newChar("Power?"),

		newChar("Counterattack Consumption SP Small"),
		newChar("Counterattack SP consumption 100"),
		newChar("Counterattack power & bloodthirsty small"),
		newChar("Big killing power & bloodthirsty"),

		newChar("Reflection survival punch \n Probability of occurrence 50%"),
		newChar("Reflection survival punch \n Probability of occurrence 50%"),
		newChar("Spell Guard 1 \n Probability of firing 100% "),
		newChar("Spell Guard 1 \n Probability of firing 100% "),
		newChar("Spell Guard 1"),

		newChar("Access 1 \n Probability of firing 50%"),
		newChar("Access 5 \n Probability of firing 50%"),
		newChar("Stop 1 \n Probability of firing 50%"),
		newChar("Stop 5 \n Probability of firing 50%"),
		newChar("Access 1 \n Probability of firing 50%"),
		newChar("Access 5 \n Probability of firing 50%"),
		newChar("Stop 1 \n \n Probability of firing 50%"),
		newChar("Stop 5 \n \n Probability of firing 50%"),

		newChar("Solar Guard"),
		newChar("Hell Guard"),
		newChar("War God Guard"),
		newChar("War God Guard"),
		newChar("Zen shield \n Probability reaches 50%"),
		newChar("Fan shield/SP recovers 7% when attacked"),
		newChar("Consecutive actions increase support effects"),
		newChar("Consecutive actions increase support effects"),
		newChar("Consecutive actions increase support effects"),
		newChar("Consecutive actions increase power"),
		newChar("Scam every turn"),
		newChar("Depends on HP absorption points"),
		newChar("Change attack \nrecovers SP"),
		newChar("Change attack \nimproves the extension"),
		newChar("Fires with \nsupport"),
		newChar("Fires on gass Ra\ncould result from using one of the cures to\ntrigger the effect"),
		newChar("Same Clan killing attack \npower up"),
		newChar("C destruction spell x2"),
		newChar("Same same clan\n killing effectx2"),
		newChar("Direct skill\n Consumption SP half"),
		newChar("Specific magic \n affected extension raised"),
		newChar("Use skill first progresses and effects raised"),
		newChar("Use skill first progresses and effects raised"),
		newChar("Effects recoveries only"),
		newChar("Return bloodthirsty\nEffect only"),
		newChar("Anti-barrier\n effect only"),
		newChar("Self-Power Reservation Attack Blade"),
		newChar("Self-Power Reservation Attack Thunder"),
		newChar("damage 10"),
		// two lines each, up to skill 146
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "),
		newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" "), newChar(" ")

	};
	/// <summary>
	/// Flat table of 24 short pairs stored as consecutive entries 2k and 2k+1.
	/// </summary>
	short[] gattai_magic_ptn_tbl={
					0,1,
					1,2,
					2,5,
					4,8,
					8,3,
					12,14,
					14,9999,
					18,19,
					20,42,
					21,31,
					13,36,
					14,44,
					15,46,
					22,34,
					23,38,
					24,43,
					25,47,
					26,32,
					27,40,
					28,45,
					29,35,
					30,41,
					16,37,
					17,39
	};
	/// <summary>
	/// A static field, so a single language choice applies to every instance and selects between
	/// the Japanese and English name and description tables.
	/// </summary>
	public static bool japan=true;
	/// <summary>
	/// Returns the icon pattern for a skill number by finding the first row whose half-open range
	/// [low, high) contains it, or -1 when none does (for example, negative numbers or 407 and
	/// above). Skill 100 falls in row {57,96,104} and returns 57. Skills 147 to 406 are refined by
	/// their `skill_data_tbl` row: column 2 of 2 or 4 gives `KEY_DIR_ANA_ALL2` unless column 9 is
	/// 118 or column `KEY_DIR_SC_UP` is -9. Otherwise, column 2 of 9 or 11 with column 1 of 0, or
	/// column 9 of 119, gives `KEY_DIR_ANA_ALL2`, and everything else gives `KEY_DIR_ANA_ALL3`.
	/// </summary>
	int get_skill_icon( int skill_no )
	{
		int		i;
		int		ptn=-1;
		int[,] face={
						{75,0,KEY_DIR_2},
						{76,KEY_DIR_2,KEY_DIR_18},
						{77,KEY_DIR_18,KEY_DIR_SHARP},
						{78,KEY_DIR_SHARP,72},

						{KEY_SENSOR_INIT,72,80},
						{KEY_DIR_ALL,80,88},
						{KEY_DIR_MAX,88,96},

						{57,96,104},
						{58,104,112},
						{66,112,114},
						{68,114,147},

						{354,147,407}
		};

		for( i=0; i<face.GetLength(0); i++ )
		{
			if( skill_no >= face[i,1] && skill_no < face[i,2] )
			{
				ptn=face[i,0];
				break;
			}
		}
		if( ptn == 354 )
		{
			ptn=KEY_DIR_ANA_ALL3;
			if( skill_data_tbl[skill_no][2] == 2 || skill_data_tbl[skill_no][2] == 4 )
			{
				ptn=KEY_DIR_ANA_ALL2;
				if( skill_data_tbl[skill_no][9] == 118 ||
					skill_data_tbl[skill_no][KEY_DIR_SC_UP] == -9 ||
					skill_data_tbl[skill_no][2] == 1 )
					ptn=KEY_DIR_ANA_ALL3;
			}
			else
			{
				if( (skill_data_tbl[skill_no][2] == 9 || skill_data_tbl[skill_no][2] == 11) &&
					skill_data_tbl[skill_no][1] == 0 )
					ptn=KEY_DIR_ANA_ALL2;
				else if( skill_data_tbl[skill_no][9] == 119 )
					ptn=KEY_DIR_ANA_ALL2;
			}
		}
		return ptn;
	}
	/// <summary>
	/// Counts how many of the six slots `scr_hensu[269..274]` hold a non-negative value.
	/// </summary>
	int player_num_get( GameLib app )
	{
		int	i;
		int	num=0;
		
		for( i=0; i<6; i++ )
		{
			if( app.scr_hensu[269+i] >= 0 )
				num++;
		}

		return num;
	}
	/// <summary>
	/// Counts non-negative entries among the six slots `scr_hensu[1050..1055]`, the same slots
	/// `chr_skill_draw` reads character ids from.
	/// </summary>
	int tairetu_num_get( GameLib app )
	{
		int	i;
		int	num=0;
		
		for( i=0; i<6; i++ )
		{
			if( app.scr_hensu[1050+i] >= 0 )
				num++;
		}

		return num;
	}
	/// <summary>
	/// Counts the first three of those slots that are not exactly -1, so any other negative value
	/// still counts here, unlike in `tairetu_num_get`.
	/// </summary>
	int leader_num_get(GameLib app)
	{
		int		i, num;

		num = 0;
		for (i = 0; i < 3; i++ )
		{
			if (app.scr_hensu[1050 + i] != -1)
				num++;
		}

		return num;
	}
}
