/*
 * Runs two menus: the confirmation and return step of the load-file screen, and the paged option
 * menu that edits settings stored in app.sys_save. The option menu keeps its visible row order in
 * optNarabiTbl. makeOptNarabiTbl builds that table from one of two source tables, and getOptMax
 * reads its entry count, so the table must be built before either is used. menu_option_init
 * registers menu_option_ctrl, menu_option_draw and menu_option_ret through add_menu. Control and
 * draw then run each frame and share state through the GameLib fields: selOpt, selOptSta,
 * selSubMnu, selAsk, genCnt, menu_pos_add_x and menu_flick_jump_idx. Both of them work out the row
 * count of the current page the same way.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public partial class gameSystem:MonoBehaviour
{
    /// <summary>
    /// Draws the load screen for one frame: the frame window, the page indicator, one or two file
    /// pages, the two side arrows with their touch keys and, in phase KEY_DIR_8, the load
    /// confirmation dialog over a dimmed screen.
    /// </summary>
    void menu_load_draw(GameLib app)
    {
        // Holds the two dialog lines for sel_window_draw: the question and the warning, or an
        // empty second line.
        string[] strs_tmp = new string[2];
        int i;
        // Stays 1 while the page is still, and becomes 2 while a page slide is under way, so the
        // current page and its neighbour are both drawn.
        int loop_cnt = 1;
        int base_x = 0, base_y = 0;
        int csrtmp;
        int x, y;
        int flip_dir = 1;

        // csrtmp starts at the current page. The loop below shifts it by i * flip_dir to get the
        // neighbour page.
        csrtmp = app.menu_csr;

        window_draw(app, 6, 66, 948, 456, KEY_DIR_2, 0, 100);

        // A pending flick jump makes the indicator show the target page with no offset. Otherwise
        // it follows menu_csr and moves by the current slide offset menu_pos_add_x.
        if (app.menu_flick_jump_idx >= 0)
        {
            page_window_draw(app, 480, 83, KEY_DIR_14, KEY_DIR_22, app.selEqu, app.menu_flick_jump_idx,
                0, 960, false);
        }
        else
        {
            page_window_draw(app, 480, 83, KEY_DIR_14, KEY_DIR_22, app.selEqu, app.menu_csr,
                app.menu_pos_add_x, 960, false);
        }

        // タッチドラッグ範囲
        drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);

        // A nonzero menu_pos_add_x means a slide is in progress. Queued drawing is flushed, the
        // layer transform is reset to the full 960x640 screen, and clipping is turned off so the
        // off-screen neighbour page can be drawn. The base origin also cancels the screen offset.
        if (!(app.menu_pos_add_x == 0))
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], base_x + screen_ofx, base_y - screen_ofy, 960f, 640f, 480f, 320f);

            clip_enable_flg = false;
            base_x -= screen_ofx;
            base_y -= screen_ofy;
            loop_cnt = 2;
        }



        // Example of the slide: menu_csr 3 with menu_pos_add_x 200 draws page 3 at x 680 on pass
        // 0. On pass 1, flip_dir is -1, so page 2 is drawn at 480 + 200 - 960 = -280, one screen
        // to the left.
        for (i = 0; (i < loop_cnt); i++)
        {

            x = base_x + 480 + app.menu_pos_add_x;
            // A positive offset means the view is moving right, so the neighbour is the previous
            // page. flip_dir then stays -1 for the rest of the loop.
            if (((i != 0) && (0 < app.menu_pos_add_x)))
            {
                flip_dir = -1;
            }

            // During a flick jump the second pass draws the jump target rather than the adjacent
            // page.
            if (0 <= app.menu_flick_jump_idx && 0 < i)
            {
                csrtmp = app.menu_flick_jump_idx;
            }
            else
            {
                csrtmp = csrtmp + i * flip_dir;
            }

            // Each neighbour page sits one full screen width (960) from the current one in the
            // slide direction.
            x = x + 960 * i * flip_dir;
            y = base_y + 106 - 40;

            // The same index is passed twice: once as the slot to draw and once as the item passed
            // on.
            save_item_draw(app, csrtmp, x, y, csrtmp);
        }

        // Undoes the slide setup: flushes again, restores the default layer transform and turns
        // clipping back on so later drawing is clipped normally.
        if (!(app.menu_pos_add_x == 0))
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
        // The arrow is nudged by sysTim / 4 % 4, which is 0 to 3 pixels and changes every 4 ticks.
        // The left arrow moves left and the right arrow moves right.
        draw_ptn_sub2(app, (0x109), 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
        // Registers touch areas over both arrows as the scroll keys that the control code reads.
        sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
        draw_ptn_sub2(app, (0x10A), 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0,
            0);
        sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);


        // Phase KEY_DIR_8 is the confirmation step. menu_load_ret turns it back into KEY_DIR_7.
        if (app.sys_menu_pha == KEY_DIR_8)
        {
            if ((japan == true))
            {
                // The file number shown is menu_sel + 1, so slot 0 is shown as 1.
                strs_tmp[0] = string.Format("データ．{0}をロードしますか？", get_str_large_num(app, app.menu_sel + 1, 1));
            }
            else
            {
                strs_tmp[0] = string.Format("Load File {0}?", get_str_large_num(app, app.menu_sel + 1, 1));
            }
            // The warning line that the current play will be lost is shown only when title_jump is
            // 0. With a nonzero title_jump the second line is blank.
            if ((app.title_jump == 0))
            {
                if ((japan == true))
                {
                    strs_tmp[1] = "注意：現在のプレイ状況は失われます！";
                }
                else
                {
                    strs_tmp[1] = "Warning: The current game data will be lost!";
                }
            }
            else
            {
                strs_tmp[1] = string.Empty;
            }
            // Dims the whole 960x640 screen with a fill whose top byte is 127 and colour bytes are
            // 0, behind the dialog.
            fillRectRGB(0, 0, 960, 640, 127 << 24, 0, 1);
            if ((japan == true))
            {


                // (selAsk + 1) & 1 swaps 0 and 1, so the highlighted answer is the opposite index
                // of selAsk.
                sel_window_draw(app, 8, 205, strs_tmp, menu_sel_ans_str_tbl[7], 2,
                                (app.selAsk + 1) & 1, KEY_DIR_5, 1);
            }
            else
            {
                {
                    sel_window_draw(app, 8, 205, strs_tmp, e_menu_sel_ans_str_tbl[7], 2,
                                    (app.selAsk + 1) & 1, KEY_DIR_5, 1);
                }
            }
        }


    }

    /// <summary>
    /// Handles going back from the load screen. In phase KEY_DIR_7 it restores the saved selection
    /// state and closes the menu. In the confirmation phase KEY_DIR_8 it only steps back to
    /// KEY_DIR_7, which closes the dialog and keeps the list open.
    /// </summary>
    void menu_load_ret(GameLib app)
    {

        if (app.sys_menu_pha == KEY_DIR_7)
        {
            // Copies the cursor settings saved in the bk_ fields back, so the menu underneath gets
            // its selection back exactly as it was.
            app.selNum = app.bk_selNum;
            app.selVec = app.bk_selVec;
            app.selMax = app.bk_selMax;
            app.selXlen = app.bk_selXlen;
            app.selLoopMode = app.bk_selLoopMode;

            // The selection controller is reinitialised after the restored fields are in place,
            // and before kill_menu removes this menu.
            sel_ctrl_sub_init(app, 2, app.selSys, 8, 4, 1);
            app.title_jump = 0;
            app.sub_cock_draw_cancel_flg = 0;
            app.selMnu = 7;
            kill_menu();
        }
        else if (app.sys_menu_pha == KEY_DIR_8)
        {
            // Leaving the confirmation dialog keeps the load list active. A second back press then
            // takes the KEY_DIR_7 branch.
            app.sys_menu_pha = KEY_DIR_7;
        }
    }
    /// <summary>
    /// Builds optNarabiTbl, the ordered list of option ids that the rows show, and sets
    /// cntOptNarabiTbl to its length. getOptMax returns that length, so this must run before paging
    /// or cursor setup.
    /// </summary>
    void makeOptNarabiTbl()
    {
        GameLib app = gameLibWork;
        int tmp, opt_num;
        // The source table is opt_dat_idx_nor. It becomes opt_dat_idx_clr when sys_save[KEY_DIR_5]
        // is nonzero, so that flag decides which option set is listed.
        SByte[] tbl = opt_dat_idx_nor;

        if (app.sys_save[KEY_DIR_5] != 0)
        {
            tbl = opt_dat_idx_clr;
        }
        // Marks every source entry as shown in statOptNarabi. The filter loop below only copies
        // marked entries.
        for (tmp = 0; tmp < tbl.Length; tmp++)
        {
            opt_num = tbl[tmp];
            statOptNarabi[tmp] = true;
        }

        // Copies the marked entries in order and counts them. That count is what getOptMax returns
        // and what decides the number of pages.
        cntOptNarabiTbl = 0;
        for (tmp = 0; tmp < tbl.Length; tmp++)
        {

            if (statOptNarabi[tmp])
            {
                optNarabiTbl[cntOptNarabiTbl] = tbl[tmp];
                cntOptNarabiTbl++;

            }


        }

        // Pads slots from the count up to tbl.Length with KEY_DIR_19. The paging code treats that
        // value as an empty row and takes one off the page's row count for each.
        for (tmp = cntOptNarabiTbl; tmp < tbl.Length; tmp++)
        {
            optNarabiTbl[tmp] = KEY_DIR_19;
        }

    }
    /// <summary>
    /// Returns the number of option rows that makeOptNarabiTbl last built.
    /// </summary>
    int getOptMax()
    {
        return cntOptNarabiTbl;
    }

    /// <summary>
    /// Opens the option menu. It builds the row table, sizes the selection controller to that row
    /// count, resets the cursor, page and sub-dialog state, and remembers the current BGM so
    /// menu_option_draw and the exit path can request it again.
    /// </summary>
    void menu_option_init(GameLib app)
    {
        makeOptNarabiTbl();

        // The row count passed here comes from the table just built, which is why makeOptNarabiTbl
        // has to run first.
        sel_ctrl_init(app, 0, 0, getOptMax());
        app.selOptSta = 0;
        app.selOpt = 0;
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.selGrp = 4;
        app.selSubMnu = 0;
        app.genCnt = 0;
        app.selEqu = 0;

        //フェード中のBGM保存
        app.bk_bgm = shared_data.bgm_no;

        // Clears the two slider-changed flags, one each for rows 5 and 6. They drive the feedback
        // sound when a slider drag ends.
        for (int i = 0; (i < 2); i++)
        {
            app.opt_sound_chg_flg[i] = 0;
        }

        // With title_jump 0 the option menu is pushed as a menu with control, draw and return
        // handlers. Otherwise only gamPha is set to KEY_DIR_5.
        if ((app.title_jump == 0))
        {
            add_menu(menu_option_ctrl, menu_option_draw, menu_option_ret);
            app.sub_cock_draw_cancel_flg = 1;
        }
        else
        {
            app.sftKeyChg2 = 0;
            app.gamPha = KEY_DIR_5;
        }

        // Resets the flick and page-indicator touch state so no gesture carries over from the
        // screen that was shown before.
        menu_flick_init(app);
        page_window_touch_init(app);
    }

    /// <summary>
    /// Handles one frame of option menu input: page flicks and indicator taps, cursor moves, slider
    /// edits with speed-up, value cycling, the reset dialogs and, when entered from the title, the
    /// exit sequence. Input is ignored while menu_act_time is nonzero or the title exit is pending.
    /// </summary>
    void menu_option_ctrl(GameLib app)
    {
        int i, j;
        int opt_max;
        int trg_opt;
        int opt_num;
        int cnt_rec = 0;
        int dragStep, dragStepMax, dragStepMin;
        int voiceTravelFlg = (int)0;
        // The three analog touch keys. Entries 0 and 1 belong to the slider rows 5 and 6, and the
        // loops here index it only with i below 2.
        long[] key_tbl = {
            _KEY_DIR_ANA_ALL2,

            _KEY_DIR_ANA_ALL3,

            _KEY_DIR_ANA_ALL4,

        };
        int page_window_touch_result;
        SByte[] opt_narabi_tbl = optNarabiTbl;

        // opt_max is the number of rows on the current page, starting from a full page of 4.
        opt_max = 4;

        dragStepMax = getOptMax();
        dragStepMin = getOptMax();
        // dragStep is the index of the first row of the last page. Example: 10 rows gives 10 / 4 *
        // 4 = 8, so the last page starts at 8 and holds 10 % 4 = 2 rows. With 8 rows the result
        // equals the count, so it is pulled back to 4 and the last page is full.
        dragStep = (int)((dragStepMin / 4) * 4);


        if ((dragStep == dragStepMin))
        {

            dragStep -= 4;
        }
        else if ((app.selOptSta >= dragStep))
        {

            opt_max = ((int)(dragStepMin % 4));
        }

        // Takes one off the row count for each KEY_DIR_19 padding entry on this page. The bound
        // stops the scan at the real row count.
        for (i = ((int)(0)); (((i < 4) && ((app.selOptSta + i) < dragStepMin))); i++)
        {
            if ((opt_narabi_tbl[(int)(app.selOptSta + i)] == KEY_DIR_19))
            {
                --opt_max;
            }
        }

        // A page starting at row 5 is held to 3 rows.
        if ((app.selOptSta == 5))
        {
            opt_max = ((int)(3));
        }


        // While a menu transition is timing out (menu_act_time) or the title exit is pending,
        // everything below is skipped, including page and flick processing.
        if (((app.menu_act_time == 0) && ((app.title_menu_end_flg == 0))))
        {

            // Input is handled when selGrp is nonzero or the menu was entered from the title.
            if (((app.selGrp != 0) || ((app.title_jump != 0))))
            {

                // While the vibration timer runs, input is set aside and only the timer branch at
                // the bottom runs.
                if ((app.vib_time_cnt == 0))
                {


                    // Leaves i below 2 when the selected row is a slider whose analog key is held.
                    // Page touch and flick handling are then skipped, so dragging a slider cannot
                    // also swipe the page.
                    for (i = ((int)(0)); (i < 2); i++)
                    {

                        if ((((app.selOpt == (5 + i))) && (((app.joy & key_tbl[(int)(i)]) != 0))))
                        {
                            break;
                        }
                    }


                    // Stays 0 when no page gesture took the input this frame. The row and key
                    // handling below runs only on 0.
                    page_window_touch_result = 0;
                    if ((i >= 2))
                    {
                        // The two soft touch keys 106 and 107 set joyCnt bits 128 and 64, the same
                        // bits the left and right page handling below tests. This happens only
                        // when the digital pad is not pressed, so the two inputs cannot both set
                        // them.
                        if ((app.joy & DEF_KEY_MOVE) == 0)	// ディジタルパッドが操作されていない場合のみ
                        {
                            if (IsButtonDownSoftKey(true, 106))
                            {
                                app.joyCnt |= 128;
                            }
                            else if (IsButtonDownSoftKey(true, 107))
                            {
                                app.joyCnt |= 64;
                            }
                        }
                        // A flick gesture is checked first. Only when it returns 0 is a tap on the
                        // page indicator read.
                        page_window_touch_result = menu_flick_chk(app, app.selOptSta, dragStep);
                        if (page_window_touch_result == 0)
                        {
                            // The page count is rounded up, (rows + 3) / 4, and the current page
                            // is selOptSta / 4. A positive result is the tapped page plus one.
                            page_window_touch_result =
                                page_window_touch_ctrl(app, (int)(480), (int)127, KEY_DIR_14, KEY_DIR_22, ((dragStepMax + 4 - 1) / 4),
                                    ((int)(app.selOptSta / 4)));
                            if (page_window_touch_result > 0)
                            {
                                // Tapping a different page starts a flick to it. Tapping the
                                // current page only clears the touch state.
                                if (page_window_touch_result - 1 != app.selOptSta / 4)
                                {
                                    snd_req_sub(app, SE_DECIDE, 1);
                                    menu_flick_set(app, page_window_touch_result - 1, app.selOptSta, 4, 0);
                                }
                                else
                                {
                                    page_window_touch_init(app);
                                }
                            }
                        }
                        else if (page_window_touch_result == 2)
                            menu_flick_set(app, 0, app.selOptSta, 4, 1);
                        else if (page_window_touch_result == 3)
                            menu_flick_set(app, ((int)(dragStep / 4)), app.selOptSta, 4, 1);
                    }


                    // No page gesture was used this frame, so row selection, value editing and
                    // dialog answers are handled next.
                    if (page_window_touch_result == 0)
                    {

                        // Triggers are read only when none of the held bits in 0x4C9 are set in
                        // joyCnt, so a held move key blocks new taps and answers.
                        if ((((app.joyCnt & 0x4C9)) == 0))
                        {

                            // With no dialog open, a tap on a slider's analog area moves the
                            // cursor there. voiceTravelFlg is set so the same tap does not also
                            // change the slider value this frame.
                            if ((app.selSubMnu == 0))
                            {


                                // Without a trigger below, trg_opt stays on the current row.
                                trg_opt = app.selOpt;
                                for (i = ((int)(0)); (i < 2); i++)
                                {
                                    if ((((app.joyTrg & key_tbl[(int)(i)]) != 0)))
                                    {

                                        if ((app.selOpt != (5 + i)))
                                        {
                                            voiceTravelFlg = (int)1;
                                            app.selOpt = ((int)((5 + i)));
                                            snd_req_sub(app, SE_CURSOR, 1);
                                        }
                                        break;
                                    }
                                }


                                // Tapping a row in the 0x7F << 16 group maps the key index to a
                                // row on the current page, offset by -2. Tapping the row already
                                // selected sets cnt_rec to 1, which acts as a confirm further
                                // down. Tapping another row only moves the cursor.
                                if ((((i >= 2)) && (((app.joyTrg & (0x7F << 16)) != 0))))
                                {

                                    trg_opt = ((int)(app.selOptSta +
                                                     get_sc_key_idx(
                                                         ((app.joyTrg & (0x7F << 16)))))) - 2;
                                    if ((app.selOpt == trg_opt))
                                    {
                                        cnt_rec = 1;
                                    }
                                    else
                                    {

                                        app.selOpt = ((int)(trg_opt));
                                        snd_req_sub(app, SE_CURSOR, 1);
                                    }
                                }
                            }


                            else if ((app.selSubMnu == 1))
                            {

                                // In the yes/no dialog, a tap on an answer sets selAsk from the
                                // key index and confirms at once.
                                if ((((app.joyTrg & 0xC000) != 0)))
                                {

                                    app.selAsk = ((int)(get_sc_key_idx(
                                        (app.joyTrg & 0xC000))));

                                    cnt_rec = 1;
                                }
                            }


                            else
                            {

                                // Any other sub-dialog closes on a _KEY_DIR_6 trigger, through
                                // cnt_rec.
                                if ((((app.joyTrg & _KEY_DIR_6) != 0)))
                                {

                                    cnt_rec = 1;
                                }
                            }
                        }


                        // The branches below run in priority order: display toggle, vertical
                        // cursor, slider adjust, previous page, next page, then the rest. Only one
                        // of them acts in a frame.
                        if ((app.selSubMnu == 0))
                        {

                            // Flips selEqu between 0 and 1. menu_option_draw uses it to choose the
                            // footer text and the width of its touch area.
                            if ((((app.joyTrg & 0x2000000) != 0)))
                            {


                                snd_req_sub(app, SE_DECIDE, 1);
                                app.selEqu = ((int)(((((((int)(app.selEqu)) + 1)) & 1))));

                            }


                            else if ((((app.joyCnt & 0x9) != 0)))
                            {


                                // Vertical movement goes to opt_csr_ctrl with a page size of 4 and
                                // the row count of this page. genCnt is cleared so the slider
                                // speed-up starts again.
                                opt_csr_ctrl(app, (int)4, (int)opt_max);
                                app.genCnt = ((int)(0));

                            }


                            else if (((5 <= app.selOpt) && (app.selOpt <= 6)) && ((app.joyCnt & 0xC0) != 0))
                            {



                                // On slider rows, a held bit in 0xC0 changes that option's volume.
                                // genCnt counts the frames it has been held, and the step grows up
                                // to KEY_DIR_6 per frame.
                                opt_num = ((int)(opt_narabi_tbl[(int)(app.selOpt)]));

                                app.genCnt++;
                                if ((app.genCnt >= KEY_DIR_6))
                                {


                                    app.genCnt = KEY_DIR_6;

                                }

                                // This direction takes genCnt away and clamps at 0, and a press
                                // while the value is 0 wraps to 100. The other branch adds genCnt,
                                // clamps at 100, and wraps 100 to 0. Example of adding from 97:
                                // the steps are 1, 2, 3, giving 98, 100, then 103 clamped to 100.
                                if ((((app.joyCnt & 0x80)) != 0))
                                {

                                    // sys_sav_tbl maps an option id to its slot in sys_save. Every
                                    // access here goes through that mapping.
                                    if ((app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))]) ==
                                        0)    // 上限値
                                    {

                                        app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] = ((SByte)(100));
                                    }
                                    else
                                    {

                                        app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                           ((SByte)(((int)(app.sys_save[
                                                               (int)
                                                               (((int)(sys_sav_tbl[(int)(opt_num)])))])) -
                                                    app.genCnt));

                                        // The value is stored as an SByte before this check, so
                                        // the clamp works on the stored value.
                                        if ((app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] < 0))
                                        {

                                            app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                               ((SByte)(0));
                                        }
                                    }
                                }
                                else
                                {

                                    if ((app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))]) ==
                                        100)  // 下限値
                                    {

                                        app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] = ((SByte)(0));
                                    }
                                    else
                                    {

                                        app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                           ((SByte)(((int)(app.sys_save[
                                                               (int)
                                                               (((int)(sys_sav_tbl[(int)(opt_num)])))])) +
                                                    app.genCnt));

                                        if ((app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] > 100))
                                        {

                                            app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                               ((SByte)(100));
                                        }
                                    }
                                }



                                // Sends the new value to the sound system at once, so the change
                                // can be heard while the key is held.
                                snd_vol_chg_idx(opt_num, (int)app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))]);



                            }

                            else if (((app.joyCnt & 0x80) != 0) || (cnt_rec == 2) || ((app.joyTrg & _KEY_DIR_SC_UP) != 0))
                            {





                                // The previous-page action starts a slide with speed 1 from offset
                                // 0. On the first page it jumps to the last page instead, so
                                // paging wraps around.
                                if ((app.selOptSta > 0))
                                {

                                    snd_req_sub(app, SE_CURSOR, 1);
                                    app.menu_pos_add_x = ((int)(0));
                                    app.menu_pos_spd_x = ((int)(1));

                                }
                                else
                                {

                                    snd_req_sub(app, SE_CURSOR, 1);
                                    // dragStep / 4 is the index of the last page.
                                    menu_flick_set(app, ((int)(dragStep / 4)), app.selOptSta, 4, 1);
                                }

                            }


                            else if (((app.joyCnt & 0x40) != 0) || (cnt_rec == 3) || ((app.joyTrg & _KEY_DIR_SC_DN) != 0))
                            {




                                // The next-page action slides with speed -1 unless the current
                                // page is already the last one (selOptSta at dragStep). In that
                                // case it wraps to page 0.
                                if ((app.selOptSta < dragStep))
                                {

                                    snd_req_sub(app, SE_CURSOR, 1);
                                    app.menu_pos_add_x = ((int)(0));
                                    app.menu_pos_spd_x = ((int)(-1));

                                }
                                else
                                {

                                    snd_req_sub(app, SE_CURSOR, 1);
                                    menu_flick_set(app, 0, app.selOptSta, 4, 1);
                                }

                            }

                            else
                            {

                                //キーリピート解除
                                if (((5 <= app.selOpt) && (app.selOpt <= 6)) && ((app.joy & 0xC0) == 0))
                                {

                                    // The slider speed-up is reset as soon as both 0xC0 bits are
                                    // released, so the next press starts at step 1.
                                    app.genCnt = ((int)(0));
                                }

                                //タッチスクロールバー
                                for (i = ((int)(0)); (i < 2); i++)
                                {


                                    // A slider is dragged only if it is the selected row and it
                                    // was not just selected this frame, checked through
                                    // voiceTravelFlg.
                                    if (((voiceTravelFlg == 0) && (app.selOpt == (5 + i))))
                                    {


                                        if ((((app.joy & key_tbl[(int)(i)]) != 0)))
                                        {


                                            // Reads the touch position along the slider bar, which
                                            // starts at x 359 and is 504 pixels wide, the same bar
                                            // the draw code puts there.
                                            trg_opt =
                                               ((int)(get_analog_item_bar_cur_pos(app, 359, 504, 1, i + 1)));


                                            // Turns the bar position into 0 to 100 through a 65535
                                            // scale. Example: 252 gives 252 * 65535 / 504 = 32767,
                                            // and 32767 * 100 / 65535 = 49. A full 504 gives 100.
                                            opt_num = ((trg_opt * 65535 / 504 * 100 / 65535));


                                            // Keeps the old value so the sound call and the
                                            // changed flag below only fire when the value really
                                            // changes.
                                            trg_opt =
                                               ((int)(app.sys_save[
                                                   (int)(((int)(sys_sav_tbl[(int)(opt_narabi_tbl[(int)((5 + i))])])))
                                                   ]));


                                            app.sys_save[(int)((int)(sys_sav_tbl[(int)(opt_narabi_tbl[(int)((5 + i))])]))] =
                                               ((SByte)(opt_num));


                                            // On a change the volume is applied at once, and the
                                            // row's changed flag is set so a feedback sound can
                                            // follow when the drag ends.
                                            if ((trg_opt != app.sys_save[(int)(sys_sav_tbl[(int)(opt_narabi_tbl[(int)((5 + i))])])]))
                                            {

                                                snd_vol_chg_idx(i, opt_num);
                                                app.opt_sound_chg_flg[(int)(i)] = 1;

                                            }
                                            voiceTravelFlg = 1;

                                        }


                                        else if ((app.opt_sound_chg_flg[(int)(i)] != 0))
                                        {


                                            if ((i == 1))
                                            {

                                                snd_req_sub(app, SE_CURSOR, 1);
                                            }
                                            else if ((i == 2))
                                            {
                                                voice_req_trans("voi", (int)1);
                                            }

                                            // Clears the changed flag so the feedback happens only
                                            // once after each drag.
                                            app.opt_sound_chg_flg[(int)(i)] = ((byte)(0));


                                        }

                                    }
                                }



                                // Confirm on a non-slider row, from the select key or from cnt_rec
                                // set by a row tap.
                                if ((((app.selOpt < 5) || (app.selOpt > 6))))
                                {

                                    if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (cnt_rec != 0))
                                    {


                                        // Row 0 plays no sound while btl_jump or title_jump is
                                        // set. Such a confirm is also ignored, matching the
                                        // greyed-out row the draw code shows.
                                        if ((app.selOpt != 0) || ((app.btl_jump == 0) && (app.title_jump == 0)))
                                        {

                                            snd_req_sub(app, SE_DECIDE, 1);
                                        }


                                        // Rows 4 and 99 do not cycle a value. They open the yes/no
                                        // dialog with selAsk 1 highlighted first.
                                        if ((app.selOpt == 4) || (app.selOpt == 99))
                                        {




                                            app.selSubMnu = (int)1;

                                            app.selAsk = (int)1;


                                        }

                                        else if ((app.selOpt != 0) || ((app.btl_jump == 0) && (app.title_jump == 0)))
                                        {


                                            // Cycles the row's value to the next of its
                                            // opt_idx_cnt choices and wraps from the last one back
                                            // to 0. The result is written to sys_save and saved at
                                            // once.
                                            opt_num = ((int)(opt_narabi_tbl[(int)(app.selOpt)]));

                                            // For row 99, a nonzero sys_save[KEY_DIR_6] is cleared
                                            // together with the option value, and both sys_save[1]
                                            // and shared_data._soundFlg are set to 1 before the
                                            // cycle.
                                            if ((((app.selOpt == 99) && ((app.sys_save[KEY_DIR_6] != 0)))))
                                            {

                                                app.sys_save[KEY_DIR_6] = ((SByte)(0));
                                                app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                                   ((SByte)(0));
                                                app.sys_save[1] = 1;
                                                shared_data._soundFlg = 1;
                                            }

                                            trg_opt =
                                               ((int)(app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))]));

                                            if ((trg_opt < (opt_idx_cnt[(int)(opt_num)] - 1)))
                                            {

                                                trg_opt = ((int)(trg_opt + 1));


                                                if ((app.selOpt == 99))
                                                {

                                                    app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                                       ((SByte)(trg_opt));


                                                    vib_time_set(app, 3);

                                                }

                                            }
                                            else
                                            {

                                                trg_opt = ((int)(0));


                                                if ((app.selOpt == 99))
                                                {

                                                    app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                                       ((SByte)(trg_opt));


                                                    vib_time_set(app, 99);

                                                }

                                            }



                                            // For row 99 the cursor position state is reset. At
                                            // choice 3 the scaled image size is used to keep the
                                            // key display inside the screen. Choices above 1 are
                                            // then kept in sys_save[KEY_DIR_28] as choice - 2, and
                                            // the others in sys_save[62].
                                            if ((app.selOpt == 99))
                                            {

                                                ply_next_pos_init(app);
                                                if ((trg_opt == 3))
                                                {
                                                    // Both sizes are scaled by KEY_ALL_WORK_IDX as a
                                                    // percentage, so i and j are the displayed width and
                                                    // height.
                                                    i = ((int)((get_sys_image_size(2, 0) * KEY_ALL_WORK_IDX) / 100));

                                                    j = ((int)((get_sys_image_size(2, 1) * KEY_ALL_WORK_IDX) / 100));

                                                    // If the key display would reach past x 470, it is
                                                    // moved left to 426 - width. The value 9999 passed
                                                    // for the other axis is forwarded to key_pos_chg in
                                                    // place of a coordinate.
                                                    if ((((int)(KEY_DIR_30 + shared_data.key_disp_ofs[(int)(0)].ofsX) + i) >
                                                         470))
                                                    {

                                                        key_pos_chg(426 - i, 9999);
                                                    }

                                                    if ((340 + shared_data.key_disp_ofs[(int)(0)].ofsY + j) > 610)
                                                    {

                                                        key_pos_chg(9999, 270 - j);
                                                    }


                                                    // Saves the adjusted key offsets so the clamped
                                                    // position is kept.
                                                    key_pos_save(app, shared_data.key_disp_ofs[(int)(0)].ofsX,
                                                        shared_data.key_disp_ofs[(int)(0)].ofsY);
                                                }



                                                if ((trg_opt > 1))
                                                {

                                                    app.sys_save[KEY_DIR_28] = ((SByte)(((int)(trg_opt)) - 2));
                                                }
                                                else
                                                {

                                                    app.sys_save[(int)(62)] = ((SByte)(((int)(trg_opt))));
                                                }
                                            }
                                            else if (((app.selOpt == 2) &&
                                                      ((trg_opt >= ((int)(opt_idx_cnt[(int)(opt_num)]) - 1)))))
                                            {


                                                // Row 2 skips its last choice. With 4 choices, value
                                                // 2 becomes 3, which is at the limit and is replaced
                                                // by 1. The row then goes 0, 1, 2, 1, 2.
                                                trg_opt = ((int)((int)1));
                                            }


                                            app.sys_save[(int)(((int)(sys_sav_tbl[(int)(opt_num)])))] =
                                               ((SByte)(trg_opt));

                                            // Saves the whole sys_save buffer after each value
                                            // change, so settings are kept even if the menu is not
                                            // closed normally.
                                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                                        }
                                    }
                                }
                            }
                        }


                        else if ((app.selSubMnu == 1))
                        {


                            // When the yes/no dialog is confirmed, it closes, and only answer 0
                            // performs a reset.
                            if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (cnt_rec != 0))
                            {


                                snd_req_sub(app, SE_DECIDE, 1);
                                app.selSubMnu = ((int)(0));


                                if ((app.selAsk == 0))
                                {



                                    // The reset restores the two volume slots shown by the gauges,
                                    // sys_save[2] and sys_save[KEY_DIR_12], together with
                                    // sys_save[KEY_DIR_13]. It then sends both slider volumes to
                                    // the sound system.
                                    app.sys_save[(int)(2)] = ((SByte)(KEY_DIR_26));
                                    app.sys_save[KEY_DIR_12] = ((SByte)(60));
                                    app.sys_save[KEY_DIR_13] = ((SByte)(0));
                                    for (i = ((int)(0)); (i < 2); i++)
                                    {

                                        snd_vol_chg_idx(i,
                                            ((int)(app.sys_save[
                                                (int)(((int)(sys_sav_tbl[(int)((opt_narabi_tbl[(int)((5 + i))]))])))
                                                ])));
                                    }

                                    // Row 99 also resets many other sys_save slots, clears slots
                                    // 200 to 243, and moves the key display back to offset 0, 0.
                                    if ((app.selOpt == 99))
                                    {

                                        app.sys_save[(int)(3)] = ((SByte)(((int)(1))));
                                        app.sys_save[KEY_DIR_4] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_14] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_16] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_31] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_8] = ((SByte)(((int)(1))));
                                        app.sys_save[KEY_DIR_30] = ((SByte)(((int)(100))));
                                        app.sys_save[KEY_DIR_MENU] = ((SByte)(((int)(1))));
                                        app.sys_save[KEY_DIR_28] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_15] = ((SByte)(((int)(1))));
                                        app.sys_save[KEY_DIR_ANA_ALL2] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_DIR_ANA_ALL4] = ((SByte)(((int)(0))));
                                        app.sys_save[KEY_SENSOR_INIT] = ((SByte)(((int)(2))));
                                        app.sys_save[KEY_DIR_ALL] = ((SByte)(((int)(1))));
                                        app.sys_save[KEY_DIR_MAX] = ((SByte)(((int)(1))));
                                        app.sys_save[(int)(61)] = ((SByte)(((int)(1))));
                                        app.sys_save[(int)(62)] = ((SByte)(((int)(0))));
                                        app.sys_save[(int)(63)] = ((SByte)(((int)(0))));
                                        app.sys_save[USER_KEY_BUTTON_MAX] = ((SByte)(((int)(1))));
                                        app.sys_save[(int)(65)] = ((SByte)(((int)(1))));
                                        app.sys_save[(int)(67)] = ((SByte)(((int)(0))));
                                        app.sys_save[(int)(6)] = ((SByte)(((int)(1))));
                                        for (i = ((int)(200)); (i < 244); i++)
                                        {
                                            app.sys_save[(int)(i)] = ((SByte)(((int)(0))));
                                        }


                                        key_pos_chg(0, 0);
                                    }


                                    // The reset values are saved straight away, the same way a
                                    // single value change is.
                                    data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);

                                }


                            }


                            else if ((((app.joyCnt & 0xC0)) != 0))
                            {


                                snd_req_sub(app, SE_CURSOR, 1);
                                // Any held bit in 0xC0 switches the dialog's highlighted answer
                                // between 0 and 1.
                                app.selAsk = ((int)(((((((int)(app.selAsk)) + 1)) & 1))));

                            }

                        }



                        else if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (cnt_rec != 0))
                        {


                            // Any other sub-dialog closes on select or on a tap confirm.
                            snd_req_sub(app, SE_DECIDE, 1);
                            app.selSubMnu = ((int)(0));
                        }

                    }


                    // Moves the page slide forward and may change selOptSta by reference. A
                    // nonzero return means a page change has finished. The cursor is then put on
                    // the first row of the new page, or on the jump target, and the jump index is
                    // cleared to -1.
                    page_window_touch_result = menu_flick_ctrl(app, ref app.selOptSta, 4);
                    if (page_window_touch_result != 0)
                    {
                        if (app.menu_flick_jump_idx >= 0)
                        {
                            app.selOpt = app.selOptSta = app.menu_flick_jump_idx;
                            app.menu_flick_jump_idx = -1;
                        }
                        else
                            app.selOpt = app.selOptSta;
                        app.genCnt = 0;
                    }


                }


                else
                {

                    // Steps sysTim back by one while the vibration timer runs, and curTim is taken
                    // from the result modulo 3.
                    app.sysTim--;
                    app.curTim = ((int)(app.sysTim % 3));
                }

            }
        }



        // The title exit takes two steps. A soft key press sets title_menu_end_flg, which turns
        // off all input handling above. The next idle frame then restores the game phase, BGM,
        // soft keys and selection, applies the settings and saves.
        if ((((app.title_jump != 0) && ((app.menu_act_time == 0)))))
        {

            if ((app.title_menu_end_flg != 0))
            {

                // Goes back to the phase that was stored in bk_gamPha.
                app.gamPha = ((int)(app.bk_gamPha));

                // フェード中のBGM復元
                bgm_req(app, (int)app.bk_bgm);
                app.sftKeyChg = 3;
                app.sftKeyChg2 = 0;
                if (app.title_jump != 0)
                {
                    app.sftKeyChg2 = 0;
                    app.sftKeyChg2 = 7;
                }

                // Reinitialises the selection controller for the title screen that is being
                // returned to.
                sel_ctrl_sub_init(app, 1, app.selSys, 8, 1, 1);

                // オプション変更による振動
                vib_time_set(app, 99);

                //テキストスピード
                txt_spd_chg(app);

                // Copies sys_save[KEY_DIR_11] into script flag 140.
                app.scr_flg[140] = ((int)(app.sys_save[KEY_DIR_11]));

                // Clearing title_jump and the end flag makes sure this exit runs only once.
                app.title_jump = ((int)(0));

                data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);

                app.title_menu_end_flg = 0;
            }
            else if ((((app.selSubMnu == 0)) & (((app.joyTrg & _KEY_DIR_SOFT1)) != 0)))
            {


                snd_req_sub(app, SE_DECIDE, 1);

                // Setting the end flag here takes effect on the next frame, through the branch
                // above.
                app.title_menu_end_flg = 1;

                app.sftKeyChg = ((int)(0));

            }
            else if ((((app.selSubMnu != 0)) & (((app.joyTrg & _KEY_DIR_SOFT1)) != 0)))
            {


                // If a dialog is open, the soft key closes the dialog and does not leave the menu.
                snd_req_sub(app, SE_DECIDE, 1);

                app.selSubMnu = ((int)(0));
            }
        }

    }

    /// <summary>
    /// Draws the option menu each frame: the page indicator, the title box with a three-line
    /// description, rows with their values or volume gauges, the per-row touch areas, the page
    /// arrows, the footer text and the yes/no dialog. It shares the page layout rules and row table
    /// with menu_option_ctrl.
    /// </summary>
    void menu_option_draw(GameLib app)
    {
        int i, j, x_add, idx, y_add, work, work_x_add, work_y_add, pageMax, cur_idx;
        int page, flag, dat_idx;
        int loop_cnt = 1, base_x = 0, base_y = 0;
        string version_tail;
        int flip_dir = 1;
        SByte[] opt_narabi_tbl = optNarabiTbl;

        // pageMax is the row count, and (pageMax + 3) / 4 gives the number of pages.
        pageMax = getOptMax();

        // cur_idx starts at the first row of the current page and is moved per pass during a
        // slide.
        cur_idx = app.selOptSta;
        if (app.menu_flick_jump_idx >= 0)
            page_window_draw(app, 480, 127, KEY_DIR_14, KEY_DIR_22, (pageMax + 4 - 1) / 4, app.menu_flick_jump_idx / 4, 0, 960, false);
        else
            page_window_draw(app, 480, 127, KEY_DIR_14, KEY_DIR_22, (pageMax + 4 - 1) / 4, app.selOptSta / 4, app.menu_pos_add_x, 960,
                false);

        //---- タイトル表示
        window_draw(app, (int)6, 8, 948, 104, KEY_DIR_2, 0, 100);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        // The description is drawn only when no slide is under way. Each option has three
        // description lines, opt_setumei_tbl[id * 3 + i].
        if (app.menu_pos_add_x == 0)
        {
            // Row 0 shows a fixed notice when the menu was entered from the title, because it
            // cannot be changed there.
            if (app.selOpt == 0 && app.title_jump != 0)
            {
                if ((japan == true))
                    drawString_sub(app, ("タイトルでは変更できません。"), 480, KEY_DIR_2, 9);
                else
                    drawString_sub(app, ("Cannot change from title screen."), 480, KEY_DIR_2, 9);
            }
            else
                for (i = ((int)(0)); (i < 3); i++)
                {
                    if ((japan == true))
                    {
                        drawString_sub(app, ((opt_setumei_tbl[(int)(((opt_narabi_tbl[(int)(app.selOpt)] * 3) + i))])),
                            480, (int)((KEY_DIR_2 + (i * KEY_DIR_16))), 9);
                    }
                    else
                    {
                        {
                            drawString_sub(app,
                                ((e_opt_setumei_tbl[(int)(((opt_narabi_tbl[(int)(app.selOpt)] * 3) + i))])), 480,
                                ((int)((KEY_DIR_2 + (i * KEY_DIR_16)))), 9);
                        }

                    }

                }
        }

        // Requests the BGM saved at init every frame while the menu is shown.
        bgm_req(app, (int)app.bk_bgm);

        drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
        // Same slide setup as on the load screen: flush, full-screen transform, clipping off, and
        // two page passes.
        if (!(app.menu_pos_add_x == 0))
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer], base_x + screen_ofx, base_y - screen_ofy, 960f, 640f, 480f, 320f);

            clip_enable_flg = false;
            base_x -= screen_ofx;
            base_y -= screen_ofy;
            loop_cnt = 2;
        }

        // Pass 0 draws the current page. Pass 1 draws the neighbour page 960 pixels away, or the
        // flick jump target.
        for (page = ((int)(0)); (page < loop_cnt); page++)
        {

            work_x_add = base_x + app.menu_pos_add_x;
            if (((page != 0) && (0 < app.menu_pos_add_x)))
            {
                flip_dir = -1;
            }

            if (0 <= app.menu_flick_jump_idx && 0 < page)
            {
                cur_idx = app.menu_flick_jump_idx;
            }
            else
            {
                // The neighbour page is 4 rows away, before or after depending on flip_dir.
                cur_idx = ((int)(cur_idx + ((int)4 * (page * flip_dir))));
            }

            work_x_add = ((int)(work_x_add + ((960 * (page * flip_dir)))));
            work_y_add = base_y;

            {
                // Works out the row count again for the page being drawn, by the same rule as
                // menu_option_ctrl. That keeps a shorter last page and the padding rows in step
                // with the cursor limits.
                int opt_max = 4;
                int dragStep, dragStepMax, dragStepMin;

                dragStepMax = getOptMax();
                dragStepMin = getOptMax();
                dragStep = (int)((dragStepMin / 4) * 4);

                if ((dragStep == dragStepMin))
                {

                    dragStep -= 4;
                }
                else if ((cur_idx >= dragStep))
                {

                    opt_max = ((int)(dragStepMin % 4));
                }

                for (j = ((int)(0)); (((j < 4) && ((cur_idx + j) < dragStepMin))); j++)
                {
                    if ((opt_narabi_tbl[(int)(cur_idx + j)] == KEY_DIR_19))
                    {
                        --opt_max;
                    }
                }

                for (i = ((int)(0)); (i < opt_max); i++)
                {
                    idx = ((int)(cur_idx + i));
                    // x_add holds the option id for the row, taken from optNarabiTbl, and is used
                    // to look up labels, value text and save slots.
                    x_add = ((int)(opt_narabi_tbl[(int)(idx)]));
                    y_add = ((int)(3));
                    if ((app.selOpt == idx))
                    {

                        if (((app.selGrp != 0) || ((app.title_jump != 0))))
                        {

                            y_add = ((int)(0));
                        }
                    }

                    work = ((int)(0));

                    flag = ((int)(1));

                    work_y_add = ((int)(1));

                    // Touch areas and the highlight bar are added only while the page is still, so
                    // a sliding page never registers touch keys.
                    if ((app.menu_pos_add_x == 0))
                    {

                        // Row touch areas exist only when no dialog is open. The dialog's own
                        // areas would otherwise overlap them.
                        if ((app.selSubMnu == 0))
                        {




                            // When a slider row is selected, its touch area is cut to the bar area
                            // (x 309, 604 wide) so dragging sets the value. Otherwise the whole
                            // 960-wide row selects it.
                            if ((idx == 5))
                            {

                                if ((app.selOpt == idx))
                                {


                                    sys_key_req(KEY_DIR_ANA_ALL2, 309, (int)((185 + (102 * i)) + work), 604,
                                        KEY_DIR_28, 1, 2);

                                }
                                else
                                {

                                    sys_key_req(KEY_DIR_ANA_ALL2, 0, (int)((185 + (102 * i)) + work), 960, KEY_DIR_28, 1, 2);

                                }

                            }


                            else if ((idx == 6))
                            {

                                if ((app.selOpt == idx))
                                {


                                    sys_key_req(KEY_DIR_ANA_ALL3, 309, (int)((185 + (102 * i)) + work), 604,
                                        KEY_DIR_28, 1, 2);

                                }
                                else
                                {

                                    sys_key_req(KEY_DIR_ANA_ALL3, 0, (int)((185 + (102 * i)) + work), 960, KEY_DIR_28, 1, 2);
                                }
                            }

                            else
                            {


                                // The selected row's tap area is cut to the value box at x 443,
                                // 420 wide. The other rows can be tapped anywhere.
                                int tmpX = 0, tmpW = 960;
                                if ((app.selOpt == idx))
                                {

                                    tmpX = 443;
                                    tmpW = 420;

                                }

                                sys_key_req(KEY_DIR_2 + i, tmpX, (int)((171 + (i * 102)) + work), tmpW, 70, 1,
                                    2);

                            }

                        }



                        // The selected row gets bit 0x4000 in its window flags and a translucent
                        // bar. Its brightness percentage comes from icade_col_par_get when no
                        // dialog is open, and is 100 otherwise.
                        if ((app.selOpt == idx))
                        {


                            flag |= 0x4000;

                            y_add = ((int)(100));
                            if ((app.selSubMnu == 0))
                            {
                                y_add = ((int)(icade_col_par_get(0)));
                            }

                            if (((idx >= 5) && ((idx <= 6))))
                            {


                                // The colour bytes are scaled by y_add percent and the top byte is
                                // 127. Example at y_add 50: the low byte is 127 and the next two
                                // bytes are 64.
                                fillRectRGB((int)(((work_x_add + 4))),
                                    (int)((base_y + (171 + (i * 102)) + work)), 948, 70,
                                    (int)(((((255 * y_add) / 100) & 0xFF) | (((((128 * y_add) / 100) & 0xFF) << 8) | ((((128 * y_add) / 100) & 0xFF) << 16))) | ((127) << 24))
                                    , 0, 1);

                            }
                            else
                            {

                                fillRectRGB((int)(((work_x_add + 4))),
                                    (int)((base_y + (171 + (i * 102)) + work)), 948, 70,
                                    (int)(((((255 * y_add) / 100) & 0xFF) | (((((128 * y_add) / 100) & 0xFF) << 8) | ((((128 * y_add) / 100) & 0xFF) << 16))) | ((127) << 24))
                                    , 0, 1);
                            }
                        }

                    }



                    __setColor(app, 16777215);
                    setShadowColor(app, 0);

                    y_add = ((int)(100));
                    // A locked row 0 is drawn with a different text colour and the value
                    // KEY_DIR_ANA_ALL as the window level.
                    if (((idx == 0)) &&
                        ((app.btl_jump != 0) || (app.title_jump != 0)))
                    {

                        __setColor(app, 9737364);
                        y_add = KEY_DIR_ANA_ALL;
                    }


                    // Slider rows show only a label here. Their gauge is drawn at the end of the
                    // row.
                    if (((idx >= 5) && ((idx <= 6))))
                    {
                        if ((japan == true))
                        {
                            drawString_sub(app, ((opt_idx_str[(int)(x_add)])), (int)(((work_x_add + 105))),
                                (int)((base_y + ((197 + (102 * i)) + work))), 8);
                        }
                        else
                        {
                            drawString_sub(app, ((e_opt_idx_str[(int)(x_add)])),
                                (int)(((work_x_add + 105))), (int)((base_y + ((197 + (102 * i)) + work))), 8);
                        }
                    }
                    else
                    {

                        // Non-slider rows get a value box at x 443, 420 wide, the same place as
                        // the narrowed tap area of the selected row.
                        window_draw(app, (int)(((work_x_add + 443))),
                            (int)((base_y + (171 + (i * 102)) + work)), 420, 70, flag, work_y_add,
                            y_add);
                        if ((japan == true))
                        {
                            drawStrings(opt_idx_str[(int)(x_add)], (int)(((work_x_add + 105))),
                                (int)((base_y + (197 + (102 * i)))), 0);
                        }
                        else
                        {
                            {
                                drawStrings(e_opt_idx_str[(int)(x_add)],
                                    (int)(((work_x_add + 105))), (int)((base_y + (197 + (102 * i)))), 0);
                            }

                        }
                    }

                    y_add = ((int)(9));

                    setShadowColor(app, 0);
                    // The selected row's value text gets a different colour only when input is
                    // active (selGrp or title_jump). A locked row 0 then overrides the colour.
                    if ((app.selOpt == idx))
                    {

                        if (((app.selGrp != 0) || ((app.title_jump != 0))))
                        {

                            __setColor(app, 16776960);
                        }
                    }
                    else
                    {

                        __setColor(app, 16777215);
                    }

                    if ((idx == 0))
                    {

                        if (((app.btl_jump != 0) || ((app.title_jump != 0))))
                        {

                            __setColor(app, 9737364);
                        }
                    }


                    // Value text is shown for every row except the two sliders.
                    if (((idx < 5) || ((idx > 6))))
                    {

                        dat_idx = ((int)(0));

                        // A negative sys_sav_tbl entry has no save slot, so the row shows value
                        // text index 0.
                        if ((sys_sav_tbl[(int)(x_add)] >= 0))
                        {

                            dat_idx = ((int)(app.sys_save[(int)(((int)(sys_sav_tbl[(int)(x_add)])))]));

                            // For the option stored in slot KEY_DIR_14, a value at or above its
                            // choice count is reset to 0 in sys_save here, during drawing.
                            if (((sys_sav_tbl[(int)(x_add)] == KEY_DIR_14)))
                            {


                                if ((((int)(opt_idx_cnt[(int)(x_add)])) <= dat_idx))
                                {


                                    app.sys_save[(int)(((int)(sys_sav_tbl[(int)(x_add)])))] = ((SByte)(((int)(0))));
                                    dat_idx = ((int)(0));

                                }

                            }


                        }

                        // A locked row 0 shows dashes, and continue moves on to the next row.
                        if ((idx == 0))
                        {

                            if (((app.btl_jump != 0) || ((app.title_jump != 0))))
                            {

                                if ((japan == true))
                                {
                                    drawString_sub(app, ("－－－"), (int)(((work_x_add + 653))),
                                        (int)((base_y + ((194 + (102 * i)) + work))), y_add);
                                }
                                else
                                {
                                    {
                                        drawString_sub(app, ("------"), (int)(((work_x_add + 653))),
                                            (int)((base_y + ((194 + (102 * i)) + work))), y_add);
                                    }

                                }
                                continue;
                            }

                        }

                        if ((japan == true))
                        {
                            drawString_sub(app, ((opt_dat_str[(int)(x_add)][(int)((int)dat_idx)])),
                                (int)(((work_x_add + 653))), (int)((base_y + ((194 + (102 * i)) + work))), y_add);
                        }
                        else
                        {
                            {
                                drawString_sub(app,
                                    ((e_opt_dat_str[(int)(x_add)][(int)((int)dat_idx)])),
                                    (int)(((work_x_add + 653))), (int)((base_y + ((194 + (102 * i)) + work))), y_add);
                            }

                        }
                    }

                    //---- タッチスクロールバー
                    if ((idx == 5))
                    {

                        // The gauges use sys_save[2] for row 5 and sys_save[KEY_DIR_12] for row 6,
                        // out of 100, on the bar at x 359 that is 504 wide. The control code uses
                        // the same bar to turn touch positions into values.
                        vol_gage_draw(app, app.sys_save[2], 100, (int)((work_x_add + 359)),
                            (int)((base_y + (185 + (102 * i)) + work)), 504);
                    }
                    else if ((idx == 6))
                    {

                        vol_gage_draw(app, app.sys_save[KEY_DIR_12], 100, (int)((work_x_add + 359)),
                            (int)((base_y + (185 + (102 * i)) + work)), 504);
                    }

                }
            }
        }

        // Clears the slide drawing setup before the arrows and footer, which do not move with the
        // page.
        if (!(app.menu_pos_add_x == 0))
        {
            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg = true;
        }
        // The arrows move 0 to 3 pixels outward on the same four-tick cycle as on the load screen,
        // and touching them gives the scroll keys that menu_option_ctrl uses to change page.
        draw_ptn_sub2(app, (0x109), (10 - ((app.sysTim / (int)4) % 4)), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
        sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
        draw_ptn_sub2(app, (0x10A), (900 + ((app.sysTim / (int)4) % 4)), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0,
            0);
        sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
        __setColor(app, 16777215);
        setShadowColor(app, 0);

        version_tail = string.Empty;

        //---- SCRIPTCRACKER チェック表示
        if (shared_data.crack_flg != 0)
        {

            // Adds the letter a to the version text when shared_data.crack_flg is nonzero.
            version_tail += 'a';
        }

        // selEqu 0 shows the version string with a 150-wide touch area. selEqu 1 shows the build
        // line with a 306-wide area. A tap on it gives the toggle that menu_option_ctrl reads.
        if (app.selEqu == 0)
        {
            drawString_sub(app, ((ver_str + version_tail)), KEY_DIR_26, (int)610, 8);
            sys_key_req(KEY_DIR_11, KEY_DIR_16, 595, 150, KEY_DIR_MENU, 1, 2);
        }
        else
        {
            if ((japan == true))
            {
                drawString_sub(app, ("Build:2018/10/17 11:23"), KEY_DIR_26, (int)610, 8);
            }
            else
            {

                drawString_sub(app, ("Build: 2018/10/17 11:23"), KEY_DIR_26, (int)610, 8);
            }


            sys_key_req(KEY_DIR_11, KEY_DIR_16, 595, 306, KEY_DIR_MENU, 1, 2);
        }

        //------ 表示切り替え
        if ((((app.selSubMnu != 0) && ((app.selSubMnu == 1)))))
        {

            // While the yes/no dialog is open, the screen is dimmed in the same way as on the load
            // screen.
            fillRectRGB(0, 0, 960, 640, (int)(((((127) << 24) | ((((0) << 16) | (((0) << 8) | (0))))))), 0, 1);
            // Row 4 uses dialog text entry 8. Every other dialog, such as row 99's, uses entry 9.
            if ((app.selOpt == 4))
            {
                if ((japan == true))
                {
                    sel_window_draw(app, (int)8, 205, menu_sel_str_tbl[(int)(8)], menu_sel_ans_str_tbl[(int)(8)],
                        (int)2, (((app.selAsk + 1) & 1)), KEY_DIR_1, (int)1);
                }
                else
                {
                    {
                        sel_window_draw(app, (int)8, 205, e_menu_sel_str_tbl[(int)(8)],
                            e_menu_sel_ans_str_tbl[(int)(8)], (int)2, (((app.selAsk + 1) & 1)), KEY_DIR_1,
                            (int)1);
                    }

                }

            }
            else
            {
                if ((japan == true))
                {
                    sel_window_draw(app, (int)8, 205, menu_sel_str_tbl[(int)(9)], menu_sel_ans_str_tbl[(int)(9)],
                        (int)2, (((app.selAsk + 1) & 1)), KEY_DIR_1, (int)1);
                }
                else
                {
                    {
                        sel_window_draw(app, (int)8, 205, e_menu_sel_str_tbl[(int)(9)],
                            e_menu_sel_ans_str_tbl[(int)(9)], (int)2, (((app.selAsk + 1) & 1)), KEY_DIR_1,
                            (int)1);
                    }

                }
            }
        }
    }
}
