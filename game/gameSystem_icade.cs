/*
 * Turns keyboard, Steam pad and analog stick input into twelve numbered button states and menu
 * cursor moves, and supplies pulsing sizes and colours for highlighted menu items. Each frame
 * icade_key_event_chk takes the first firing row of icade_key_code_tbl and resolves its button
 * number, which is either fixed or read from sys_save. It then routes a press or release through
 * icade_setState, which updates icade_button_selected, icade_button_type, sys_key_flg and the menu
 * cursor fields. When no row fires, icade_key_err_release_chk drops buttons whose keys are no
 * longer held. icade_opt_chk consumes icade_btn_num_trg to place the option cursor on a grid, and
 * swaps button assignments in sys_save and saves them. The amplitude helpers share timeAmplitude,
 * which deltaAmplitude advances and resetAmplitude zeroes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

public partial class gameSystem
{
    //ICADE

    int[][] check_key_dim_tbl = new int[4][] {
            new int[3] { 0, 1, 2 },
            new int[3] { 7, -1, 3 },
            new int[3] { 6, 5, 4 },
            new int[3] { 8, 9, 10 },
    };

    /// <summary>
    /// One flag per button index 0..11 as mapped in icade_setState; indices 0 to 3 are the
    /// directions that icade_move_key_on checks.
    /// </summary>
    bool[] icade_button_selected;
    /// <summary>
    /// Per button, a bitmask of the input types (column 4 of icade_key_code_tbl) that pressed it; a
    /// release clears the whole mask, and icade_key_err_release_chk only releases a button whose
    /// mask holds the row's type.
    /// </summary>
    short[] icade_button_type;

    public GameLib gameLibWork;
    /// <summary>
    /// Its _selNum is kept equal to gameLibWork.selNum by icade_csr_move_num_set, and -1 marks it
    /// unset for icade_key_csr_get.
    /// </summary>
    SHARED_DATA shared_data;

    // コントローラーボタンとキーボードのキーの対応テーブル
    static short[][] icade_key_code_tbl;

    /// <summary>
    /// Indexed by the cell value from check_key_dim_tbl; column 12 holds the selection number that
    /// a grid cell maps to.
    /// </summary>
    public static long[,] sys_button_key;

    /// <summary>
    /// Reads check_key_dim_tbl[x][y], so x picks one of the 4 rows and y one of its 3 entries. A -1
    /// cell yields -1, otherwise column 12 of sys_button_key for that cell: (1,1) gives -1, while
    /// (1,2) gives sys_button_key[3,12].
    /// </summary>
    int icade_pos_num_get(int x, int y)
    {
        GameLib p = gameLibWork;
        int idx = check_key_dim_tbl[x][y];
        int num = -1;
        if (idx != -1)
        {
            num = (int)sys_button_key[idx, 12];
        }
        return num;
    }

    /// <summary>
    /// Copies the cell's number into both selNum fields so they stay equal; a -1 cell leaves the
    /// selection untouched and plays nothing, and snd adds the cursor sound only when non-zero.
    /// </summary>
    void icade_csr_move_num_set(int x, int y, int snd)
    {
        GameLib p = gameLibWork;
        int num = icade_pos_num_get(x, y);
        if (num >= 0)
        {
            p.selNum = shared_data._selNum = num;
            if (snd != 0)
            {
                snd_req_sub(p, SE_CURSOR, 1);
            }
        }
    }

    /// <summary>
    /// idx_cnt_tbl holds the column count per row, syssave_idx_tbl the sys_save slot per row (ended
    /// by 0 for the swap scan), and typ_tbl the row type, where 1 marks a button-assignment row.
    /// typ_tbl may be null, which treats every row as type 0 and skips the swap part.
    /// </summary>
    void icade_opt_chk(sbyte[] idx_cnt_tbl, sbyte[] syssave_idx_tbl, sbyte[] typ_tbl)
    {
        // icade_btn_num_trg carries a direction index (0 gives y -1, 1 x +1, 2 y +1, 3 x -1 in
        // icade_setState) and is consumed once, being reset to -1 below.
        if (icade_btn_num_trg != -1)
        {
            if (icade_btn_num_trg == 1)
            {
                // Right at column 0 jumps to the row's last column, so with 3 columns the cursor
                // goes to x = 2; on other columns the selection is only refreshed, silently.
                if (check_dim_key_csr_x == 0)
                {
                    check_dim_key_csr_x = idx_cnt_tbl[check_dim_key_csr_y] - 1;
                }
                else
                {
                    icade_csr_move_num_set(check_dim_key_csr_x, check_dim_key_csr_y, 0);
                }
            }
            else if (icade_btn_num_trg == 3)
            {
                // Left on the last column jumps to column 0, mirroring the right-press case.
                if (check_dim_key_csr_x == idx_cnt_tbl[check_dim_key_csr_y] - 1)
                {
                    check_dim_key_csr_x = 0;
                }
                else
                {
                    icade_csr_move_num_set(check_dim_key_csr_x, check_dim_key_csr_y, 0);
                }
            }
            // A vertical move enters a new row: assignment rows (type 1) start at column 0, others
            // at the column stored in their sys_save slot, so the cursor lands on the saved
            // setting.
            if (icade_btn_num_trg == 0 || icade_btn_num_trg == 2)
            {
                GameLib p = gameLibWork;
                int type = 0;
                if (typ_tbl != null)
                {
                    type = typ_tbl[check_dim_key_csr_y];
                }
                int save_idx = syssave_idx_tbl[check_dim_key_csr_y];
                if (type == 1)
                {
                    check_dim_key_csr_x = 0;
                }
                else
                {
                    check_dim_key_csr_x = gameLibWork.sys_save[save_idx];
                }
                icade_csr_move_num_set(check_dim_key_csr_x, check_dim_key_csr_y, 0);
            }
            icade_btn_num_trg = -1;
        }
        // A pending change request: icade_opt_chg_num is a flat index across all rows and
        // icade_opt_chg_btn the wanted button.
        if (icade_opt_chg_btn != -1 && typ_tbl != null)
        {
            GameLib p = gameLibWork;
            int line = 0;
            int total = 0;
            int cnt;
            // Finds the row holding the flat index by summing row widths. With counts {3, 2, 4}
            // and index 4, row 0 covers 0..2 and row 1 covers 3..4, so line = 1. The index has to
            // be below the sum of all counts for the loop to stop on a row.
            while (true)
            {
                cnt = idx_cnt_tbl[line];
                if (icade_opt_chg_num < total + cnt)
                {
                    break;
                }
                total += cnt;
                line++;
            }
            int save_idx = syssave_idx_tbl[line];
            int btn = gameLibWork.sys_save[save_idx];
            // Nothing happens if the row already has the wanted button. A row only gets a new
            // button by swapping with another type 1 row that already holds it, so if no other row
            // holds it the request changes nothing and nothing is saved.
            if (btn != icade_opt_chg_btn)
            {
                // The scan ends at the first 0 in syssave_idx_tbl, so rows after that entry are
                // never swap partners.
                for (int i = 0; syssave_idx_tbl[i] != 0; ++i)
                {
                    if (line != i && typ_tbl[i] == 1)
                    {
                        int other_idx = syssave_idx_tbl[i];
                        int other_btn = gameLibWork.sys_save[other_idx];
                        if (other_btn == icade_opt_chg_btn)
                        {
                            //ボタン入れ替え
                            gameLibWork.sys_save[other_idx] = (sbyte)btn;
                            // Both slots are written before saving: the other row takes this row's
                            // old button and this row takes the requested one.
                            gameLibWork.sys_save[save_idx] = (sbyte)icade_opt_chg_btn;
                            snd_req_sub(p, SE_DECIDE, 1);
                            // The save and icade_joy_data_work_set both run after the two slots
                            // hold the swapped values.
                            data_idx_save(p, gameLibWork.sys_save, 0, 0, 256);
                            icade_joy_data_work_set();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Thin wrapper over Unity's Input; true only on the frame the key goes down.
    /// </summary>
    public bool IsKeyDown(KeyCode code)
    {
        bool ret = false;
        ret = Input.GetKeyDown(code);
        return ret;
    }

    public bool IsKey(KeyCode code)
    {
        bool ret = false;
        ret = Input.GetKey(code);
        return ret;
    }

    public bool IsBackKey()
    {
        bool ret = false;
        ret = CSteamBridge.IsBackKey();
        return ret;
    }

    /// <summary>
    /// Maps a soft-key id to the pad button or key that triggers it this frame; isCheck false or an
    /// id not listed returns false. Several ids share one binding, e.g. 3, 16 and 104 all answer to
    /// pad B, pad Back or the back key.
    /// </summary>
    public bool IsButtonDownSoftKey(bool isCheck, int sftKeyCheck)
    {
        bool ret = false;
        if (isCheck)
        {
            GameLib p = gameLibWork;
            switch (sftKeyCheck)
            {
                case 2:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y)
                                || IsKeyDown(KeyCode.F);
                        break;
                    }
                case 3:
                case 16:
                case 104:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.B)
                                || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back)
                                || IsBackKey();
                        break;
                    }
                case 5:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X)
                                || IsKeyDown(KeyCode.R);
                        break;
                    }
                case 6:
                case 22:
                case 109:
                case 111:
                case 113:
                case 115:
                case 119:
                case 123:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y)
                                || IsKeyDown(KeyCode.X);
                        break;
                    }
                case 12:
                case 13:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R)
                                || IsKeyDown(KeyCode.E);
                        break;
                    }
                case 17:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start)
                                || IsKeyDown(KeyCode.Z)
                                || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back)
                                || IsBackKey();
                        break;
                    }
                case 20:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start)
                                || IsKeyDown(KeyCode.E);
                        break;
                    }
                case 21:
                case 103:
                case 110:
                case 112:
                case 114:
                case 118:
                case 120:
                case 121:
                case 122:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X)
                                || IsKeyDown(KeyCode.C);
                        break;
                    }
                case 41:
                case 101:
                case 117:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L)
                                || IsKeyDown(KeyCode.Q);
                        break;
                    }
                // Id 100 has a keyboard binding only (G); ids 124, 125 and 126 below have pad
                // bindings only.
                case 100:
                    {
                        ret = IsKeyDown(KeyCode.G);
                        break;
                    }
                case 102:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L)
                                || IsKeyDown(KeyCode.Q)
                                || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back)
                                || IsBackKey();
                        break;
                    }
                case 105:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R)
                                || IsKeyDown(KeyCode.C);
                        break;
                    }
                case 106:
                case 116:
                    {
                        // Calls Unity Input directly, which gives the same result as IsKeyDown.
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L)
                                || UnityEngine.Input.GetKeyDown(KeyCode.Q);
                        break;
                    }
                case 107:
                case 108:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R)
                                || Input.GetKeyDown(KeyCode.E);
                        break;
                    }
                case 124:
                case 126:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y);
                        break;
                    }
                case 125:
                    {
                        ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X);
                        break;
                    }
            }
        }
        return ret;
    }

    /// <summary>
    /// Restarts the local pulse clock that getAmplitude reads in mode 0.
    /// </summary>
    void initAmplitude()
    {
        resetAmplitude();
    }

    /// <summary>
    /// Needs calling once per frame to advance timeAmplitude by the frame time in seconds; without
    /// it, mode 0 pulses stand still.
    /// </summary>
    void deltaAmplitude()
    {
        timeAmplitude += Time.deltaTime;
    }
    void resetAmplitude()
    {
        timeAmplitude = 0;
    }
    /// <summary>
    /// Returns a size oscillating between sizeMin and sizeMax with a period of ampTime seconds,
    /// timed by timeAmplitude in mode 0 or Time.time otherwise. Traced for (100, 105, 2): half
    /// range 2.5, centre 102.5; at t = 0.5 the phase is 0.25, sine 1, result 105; at t = 1.5 the
    /// phase is 0.75, result 100; at t = 0 it is 102.5.
    /// </summary>
    float getAmplitude(float sizeMin,float sizeMax,float ampTime,int mode=0)
    {
        // Reversed bounds are swapped so the half range stays non-negative.
        if (sizeMin > sizeMax)
        {
            //入れ替え
            float temp = sizeMax;
            sizeMax = sizeMin;
            sizeMin = temp;
        }
        float amplitudeMax = (sizeMax - sizeMin)/2;
        // Equal bounds or a non-positive period give a constant sizeMax, which also keeps the
        // division below away from zero.
        if (amplitudeMax == 0 || ampTime <= 0) return sizeMax;

        float time = (mode != 0) ? Time.time : timeAmplitude;

        float center = sizeMin + amplitudeMax;
        // Phase in [0, 1) within the current period.
        float ampleNow = Mathf.Repeat(time,ampTime)/ampTime;
        float dischargeLimit = 0.99f;
        float amplitudeNow = Mathf.Sin(2 * Mathf.PI * ampleNow);
        // Values within 0.01 of a peak snap to exactly 1 or -1, so callers that truncate to int
        // can reach the end values: without it, sine 0.995 gives 104.98, which truncates to 104.
        if (amplitudeNow >= dischargeLimit)
        {
            amplitudeNow = 1;
        }
        else if(amplitudeNow < -dischargeLimit)
        {
            amplitudeNow = -1;
        }
        float nowSize = center + (amplitudeMax * amplitudeNow);
        return nowSize;
    }

    /// <summary>
    /// Zoom percentage 100..105 with a 2 second period; the int cast truncates, so 105 appears only
    /// where the sine is snapped to 1.
    /// </summary>
    int icade_csr_zoom_get(int mode = 0)
    {
        return (int)getAmplitude(100,105,2,mode);
    }

    int icade_col_par_get(int mode = 0)
    {
        GameLib p = gameLibWork;
        // wait and time are passed on but ignored by the sub function.
        return icade_col_par_get_sub(1, p.sysTim,mode);
    }
    /// <summary>
    /// Always getAmplitude(50, 100, 1, mode): a 50..100 value with a 1 second period, whatever wait
    /// and time hold.
    /// </summary>
    int icade_col_par_get_sub(int wait,int time,int mode = 0)
    {
        return (int)getAmplitude(50, 100, 1, mode);
    }

    /// <summary>
    /// Grey pulse: par runs 128..255 over 1 second and is copied into the three low bytes, with
    /// 0xff in the top byte, so par 200 gives 0xFFC8C8C8.
    /// </summary>
    int icade_fnt_col_get(int mode = 0)
    {
        int par = (int)getAmplitude(128, 255, 1, mode);
        return (par & 0xff) + ((par & 0xff) << 8) + ((par & 0xff) << 16) + unchecked((int)0xff000000);
    }

    int b_icade_col_par_get(int mode = 0)
    {
        GameLib p = gameLibWork;
        return b_icade_col_par_get_sub(2, p.sysTim, mode);
    }
    /// <summary>
    /// Always getAmplitude(50, 100, 2, mode): a 50..100 value with a 2 second period, ignoring wait
    /// and time.
    /// </summary>
    int b_icade_col_par_get_sub(int wait,int time,int mode = 0)
    {
        return (int)getAmplitude(50, 100, 2, mode);
    }

    /// <summary>
    /// True while any direction button (indices 0 to 3) is held.
    /// </summary>
    bool icade_move_key_on()
    {
        bool ret = false;
        int i;
        for (i = 0; i <= 3; ++i)
        {
            if (icade_button_selected[i])
            {
                ret = true;
                break;
            }
        }
        return ret;
    }


    /// <summary>
    /// -1 marks the cursor unset, so the next icade_key_csr_get adopts its argument.
    /// </summary>
    void icade_key_csr_init()
    {
        shared_data._selNum = -1;
    }

    /// <summary>
    /// Starts lazily: only while unset is csr stored and the dim cursor positioned; afterwards the
    /// stored value is returned and csr is ignored.
    /// </summary>
    int icade_key_csr_get(int csr)
    {
        if (shared_data._selNum == -1) icade_key_csr_set(csr);
        return shared_data._selNum;
    }

    void icade_key_csr_set(int csr)
    {
        shared_data._selNum = csr;
        check_dem_key_csr_pos_set(csr, -1);
    }

    /// <summary>
    /// Clears per-button state for indices below KEY_DIR_SC_UP and resets the flags;
    /// icade_button_type_now = -1 means the next press records no input type.
    /// </summary>
    void icade_init()
    {
        int i;
        for (i = 0; i < KEY_DIR_SC_UP; ++i)
        {
            icade_button_selected[i] = false;
            icade_button_type[i] = 0;
        }

        dim_key_reset();
        code_escape_on = code_menu_on = false;
        icade_button_type_now = -1;
        icade_btn_on_cnt = 0;
        icade_joy_mem = 0;
    }

    /// <summary>
    /// button must be a single bit from 1 to 2048; it becomes index 0..11, and any other value is
    /// ignored. Nothing changes while icade_active is false.
    /// </summary>
    private void icade_setState(bool state, int button)
    {
        int index = -1;
        switch (button)
        {
            case 1:
                index = 0;
                break;
            case 2:
                index = 1;
                break;
            case 4:
                index = 2;
                break;
            case 8:
                index = 3;
                break;
            case 16:
                index = 4;
                break;
            case 32:
                index = 5;
                break;
            case 64:
                index = 6;
                break;
            case 128:
                index = 7;
                break;
            case 256:
                index = 8;
                break;
            case 512:
                index = 9;
                break;
            case 1024:
                index = 10;
                break;
            case 2048:
                index = 11;
                break;

        }
        if (0 <= index && icade_active)
        {
            // A press adds the current input type bit, so a button pressed from two sources
            // carries two bits; a release clears all of them.
            if (icade_button_type_now != -1)
            {
                if (state)
                    icade_button_type[index] |= (short)(1 << icade_button_type_now);
                else
                    icade_button_type[index] = 0;
            }

            // A repeated press or release of the same state goes no further than the type update.
            if (icade_button_selected[index] != state)
            {
                icade_button_selected[index] = state;

                // Only the first press while no key is in progress (sys_key_flg 0) starts a key.
                // It records the index and sets a wait that scales with frame rate: 8 at 30 fps
                // and 16 at 60 fps, while integer division gives 0 below 30 fps.
                if (state && sys_key_flg == 0)
                {
                    sys_key_flg = 1;
                    sys_key_wait = (sbyte)(8 * (GSYS.fps / 30));
                    icade_btn_num = index;

                    // Indices 4 and up are action buttons; the one matching sys_save[102] sets
                    // sys_menu_csr_select to 1.
                    if (4 <= index)
                    {
                        GameLib p = gameLibWork;
                        if (index == gameLibWork.sys_save[102])
                        {
                            sys_menu_csr_select = 1;
                        }
                    }
                    else
                    {
                        // Direction indices set a unit cursor step: 0 gives y -1, 2 gives y +1, 3
                        // gives x -1, and 1 gives x +1.
                        switch (index)
                        {
                            case 0: sys_menu_csr_add_x = 0; sys_menu_csr_add_y = -1; break;
                            case 2: sys_menu_csr_add_x = 0; sys_menu_csr_add_y = 1; break;
                            case 3: sys_menu_csr_add_x = -1; sys_menu_csr_add_y = 0; break;
                            case 1: sys_menu_csr_add_x = 1; sys_menu_csr_add_y = 0; break;
                        }
                    }
                }
                else
                {
                    // Reached on a release and also on a press while another key is already in
                    // progress; either way, a running key moves to state 3.
                    if (sys_key_flg != 0)
                    {
                        sys_key_flg = 3;
                    }
                    // For action buttons, a select state of 2 turns into -1 and any other into 0.
                    if (4 <= index)
                    {
                        if (sys_menu_csr_select == 2)
                        {
                            sys_menu_csr_select = -1;
                        }
                        else
                        {
                            sys_menu_csr_select = 0;
                        }
                    }
                }
            }
        }
    }

    private void icade_buttonDown(int button)
    {
        icade_setState(true, button);
    }

    private void icade_buttonUp(int button)
    {
        icade_setState(false, button);
    }

    /// <summary>
    /// Linear search of column 0 up to the -1 sentinel row; returns the row, or -1 when no row
    /// matches.
    /// </summary>
    private int icade_key_code_tbl_idx_get(int keyCode)
    {
        int i;
        int idx = -1;

        for (i = 0; icade_key_code_tbl[i][0] != -1; ++i)
        {
            if (icade_key_code_tbl[i][0] == keyCode)
            {
                idx = i;
                break;
            }
        }
        return idx;
    }

    /// <summary>
    /// Reports false for every key without reading input; Input_GetKeyUp and Input_GetKey below do
    /// the same.
    /// </summary>
    bool Input_GetKeyDown(KeyCode key)
    {
        bool ret = false;
        return ret;
    }

    /// <summary>
    /// Press check for one key code this frame: 24 to 27 are directions, 28 and 31 the A and B
    /// buttons, 34 confirm, and 35 to 40 F1 to F6; any other code is false. A direction is true on
    /// an analog trigger bit, a pad press while kakin_save_flg is 0, an arrow key, or the matching
    /// WASD key.
    /// </summary>
    bool key_code_event_down_chk(int code)
    {
        bool ret = false;
        GameLib p = gameLibWork;
        switch (code)
        {
            case 24:    //上
                {
                    // Analog bits used throughout: 1 up, 64 right, 8 down, 128 left.
                    if ((chk_real_ana_key_trg & 1L) != 0) {
                        ret = true;
                    }
                    if (p.kakin_save_flg == 0 && CSteamBridge.IsButtonDown(CSteamBridge.EButton.Up))
                    {
                        ret = true;
                    }
                    if (ret == false){
                        ret = Input.GetKeyDown(KeyCode.UpArrow);
                    }
                    if (ret == false)
					{
						ret = Input.GetKeyDown(KeyCode.W);
					}
					break;
				}
			case 25:    //右
				{
					if ((chk_real_ana_key_trg & 64L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButtonDown(CSteamBridge.EButton.Right))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyDown(KeyCode.RightArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyDown(KeyCode.D);
					}
					break;
				}
			case 26:    //下
				{
					if ((chk_real_ana_key_trg & 8L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButtonDown(CSteamBridge.EButton.Down))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyDown(KeyCode.DownArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyDown(KeyCode.S);
					}
					break;
				}
			case 27:    //左
				{
					if ((chk_real_ana_key_trg & 128L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButtonDown(CSteamBridge.EButton.Left))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyDown(KeyCode.LeftArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyDown(KeyCode.A);
					}
					break;
				}
			case 28:
				{
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButtonDown(CSteamBridge.EButton.A))
					{
						ret = true;
					}
					if (ret == false){
						// "A" is a virtual button name from Unity's Input settings, not a KeyCode.
						ret = Input.GetButtonDown("A");
					}
					break;
				}
			case 31:
				{
					// Pad B and Back count only when kakin_save_flg and button_cancel_b are both
					// 0; the "B" virtual button is checked either way.
					if (p.kakin_save_flg == 0 && button_cancel_b == 0){
						if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.B))
						{
							ret = true;
						}
						if (ret == false)
						{
							ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back);
						}
					}
					if (ret == false){
						ret = Input.GetButtonDown("B");
					}
					break;
				}
			// Confirm accepts Return, keypad Enter or Space.
			case 34:	//決定
				{
					ret = Input.GetKeyDown(KeyCode.Return);
					if( ret == false ) {
						ret = Input.GetKeyDown(KeyCode.KeypadEnter);
					}
					if( ret == false ) {
						ret = Input.GetKeyDown(KeyCode.Space);
					}
					break;
				}
			case 35:	//F1
				{
					if( ret == false ) {
						ret = Input.GetKeyDown(KeyCode.F1);
					}
					break;
				}
			case 36:	//F2
				{
					if( ret == false ) {
						ret = Input.GetKeyDown(KeyCode.F2);
					}
					break;
				}
			case 37:	//F3
				{
					if( ret == false ) {
						ret = Input.GetKeyDown(KeyCode.F3);
					}
					break;
				}
			case 38:	//F4
				{
					ret = Input.GetKeyDown(KeyCode.F4);
					break;
				}
			case 39:	//F5
				{
					ret = Input.GetKeyDown(KeyCode.F5);
					break;
				}

            case 40:	//F6
                {
                    ret = Input.GetKeyDown(KeyCode.F6);
                    break;
                }

        }
        return ret;
    }

    bool Input_GetKeyUp(KeyCode key)
    {
        bool ret = false;
        return ret;
    }

    /// <summary>
    /// Release check for the same codes as key_code_event_down_chk. An analog direction counts as
    /// released when its bit was set in chk_real_ana_key_old and is clear in chk_real_ana_key. Pad
    /// releases here are not gated by kakin_save_flg or button_cancel_b.
    /// </summary>
    bool key_code_event_up_chk(int code)
    {
        bool ret = false;
        switch (code)
        {
            case 24:    //上
                {
                    if ((chk_real_ana_key_old & 1L) != 0 && (chk_real_ana_key & 1L) == 0) {
                        ret = true;
                    }
                    if (CSteamBridge.IsButtonUp(CSteamBridge.EButton.Up))
                    {
                        ret = true;
                    }
                    if (ret == false){
						ret = Input.GetKeyUp(KeyCode.UpArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyUp(KeyCode.W);
					}
					break;
				}
			case 25:    //右
				{
					if ((chk_real_ana_key_old & 64L) != 0 && (chk_real_ana_key & 64L) == 0) {
						ret = true;
					}
					if (CSteamBridge.IsButtonUp(CSteamBridge.EButton.Right))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyUp(KeyCode.RightArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyUp(KeyCode.D);
					}
					break;
				}
			case 26:    //下
				{
					if ((chk_real_ana_key_old & 8L) != 0 && (chk_real_ana_key & 8L) == 0) {
						ret = true;
					}
					if (CSteamBridge.IsButtonUp(CSteamBridge.EButton.Down))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyUp(KeyCode.DownArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyUp(KeyCode.S);
					}
					break;
				}
			case 27:    //左
				{
					if ((chk_real_ana_key_old & 128L) != 0 && (chk_real_ana_key & 128L) == 0) {
						ret = true;
					}
					if (CSteamBridge.IsButtonUp(CSteamBridge.EButton.Left))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKeyUp(KeyCode.LeftArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKeyUp(KeyCode.A);
					}
					break;
				}
			case 28:
				{
					ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.A);
					if (ret == false){
						ret = Input.GetButtonUp("A");
					}
					break;
				}
			case 31:
				{
					ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.B);
					if (ret == false)
					{
						ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.Back);
					}
					if (ret == false){
						ret = Input.GetButtonUp("B");
					}
					break;
				}

			case 34:	//決定
				{
					ret = Input.GetKeyUp(KeyCode.Return);
					if( ret == false ) {
						ret = Input.GetKeyUp(KeyCode.KeypadEnter);
					}
					if( ret == false ) {
						ret = Input.GetKeyUp(KeyCode.Space);
					}
					break;
				}
			case 35:	//F1
				{
					if( ret == false ) {
						ret = Input.GetKeyUp(KeyCode.F1);
					}
					break;
				}
			case 36:	//F2
				{
					if( ret == false ) {
						ret = Input.GetKeyUp(KeyCode.F2);
					}
					break;
				}
			case 37:	//F3
				{
					if( ret == false ) {
						ret = Input.GetKeyUp(KeyCode.F3);
					}
					break;
				}
			case 38:	//F4
				{
					ret = Input.GetKeyUp(KeyCode.F4);
					break;
				}
			case 39:	//F5
				{
					ret = Input.GetKeyUp(KeyCode.F5);
					break;
				}
			case 40:	//F6
				{
					ret = Input.GetKeyUp(KeyCode.F6);
					break;
				}
		}
		return ret;
	}

	bool Input_GetKey(KeyCode key)
	{
		bool ret = false;
		return ret;
	}

	/// <summary>
	/// Held-state check for the same codes, reading current analog bits, held pad buttons and keys;
	/// icade_key_err_release_chk uses it to see whether a key still holds its button.
	/// </summary>
	bool key_code_event_now_chk(int code)
	{
		bool ret = false;
		GameLib p = gameLibWork;
		switch (code)
		{
			case 24:    //上
				{
					if ((chk_real_ana_key & 1L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButton(CSteamBridge.EButton.Up))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKey(KeyCode.UpArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKey(KeyCode.W);
					}
					break;
				}
			case 25:    //右
				{
					if ((chk_real_ana_key & 64L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButton(CSteamBridge.EButton.Right))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKey(KeyCode.RightArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKey(KeyCode.D);
					}
					break;
				}
			case 26:    //下
				{
					if ((chk_real_ana_key & 8L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButton(CSteamBridge.EButton.Down))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKey(KeyCode.DownArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKey(KeyCode.S);
					}
					break;
				}
			case 27:    //左
				{
					if ((chk_real_ana_key & 128L) != 0) {
						ret = true;
					}
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButton(CSteamBridge.EButton.Left))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetKey(KeyCode.LeftArrow);
					}
					if (ret == false)
					{
						ret = Input.GetKey(KeyCode.A);
					}
					break;
				}
			case 28:
				{
					if (p.kakin_save_flg == 0 && CSteamBridge.IsButton(CSteamBridge.EButton.A))
					{
						ret = true;
					}
					if (ret == false){
						ret = Input.GetButton("A");
					}
					break;
				}
			case 31:
				{
					if (p.kakin_save_flg == 0 && button_cancel_b == 0){
						if (CSteamBridge.IsButton(CSteamBridge.EButton.B))
						{
							ret = true;
						}
						if (ret == false)
						{
							ret = CSteamBridge.IsButton(CSteamBridge.EButton.Back);
						}
					}
					if (ret == false){
						ret = Input.GetButton("B");
					}

					break;
				}
			case 34:	//決定
				{
					ret = Input.GetKey(KeyCode.Return);
					if( ret == false ) {
						ret = Input.GetKey(KeyCode.KeypadEnter);
					}
					if( ret == false ) {
						ret = Input.GetKey(KeyCode.Space);
					}
					break;
				}
			case 35:	//F1
				{
					if( ret == false ) {
						ret = Input.GetKey(KeyCode.F1);
					}
					break;
				}
			case 36:	//F2
				{
					if( ret == false ) {
						ret = Input.GetKey(KeyCode.F2);
					}
					break;
				}
			case 37:	//F3
				{
					if( ret == false ) {
						ret = Input.GetKey(KeyCode.F3);
					}
					break;
				}
			case 38:	//F4
				{
					ret = Input.GetKey(KeyCode.F4);
					break;
				}
			case 39:	//F5
				{
					ret = Input.GetKey(KeyCode.F5);
					break;
				}
			case 40:	//F6
				{
					ret = Input.GetKey(KeyCode.F6);
					break;
				}
		}
		return ret;
	}

	/// <summary>
	/// Returns the first table row whose key event fired this frame, or -1. Column 3 chooses a
	/// press check (0) or a release check, and at most one event is taken per call.
	/// </summary>
	int icade_key_idx_get()
    {
        int i;
        int idx = -1;

        for (i = 0; icade_key_code_tbl[i][0] != -1; ++i)
        {
            if (icade_key_code_tbl[i][3] == 0)
            {
                if (key_code_event_down_chk(icade_key_code_tbl[i][0]))
                {
                    idx = i;
                    break;
                }
            }
            else
            {
                if (key_code_event_up_chk(icade_key_code_tbl[i][0]))
                {
                    idx = i;
                    break;
                }
            }
        }

        return idx;
    }

    /// <summary>
    /// Column 2 is either a fixed button number or, with bit 0x1000 set, a sys_save slot in the low
    /// 12 bits that holds a remappable button number: 0x1005 reads sys_save[5].
    /// </summary>
    int icade_key_code_idx_get(int id)
    {
        int ret;
        ret = icade_key_code_tbl[id][2];
        if ((ret & 0x1000) != 0)
        {//セーブコードを取得
            ret &= 0x0fff;
            ret = gameLibWork.sys_save[ret];
        }
        return ret;
    }

    /// <summary>
    /// Runs only when no event was found. For each release row checked by a release event whose
    /// button is held with that row's input type, the button is queued for release if the row's key
    /// is not held now. If any such row still holds the key, the button is vetoed, whatever the row
    /// order, so a button stays down while one of its keys is held.
    /// </summary>
    void icade_key_err_release_chk()
    {
        int i;
        int idx;
        int bit;
        int bt_bit_off = 0;
        int bt_bit_on = 0;

        for (i = 0; icade_key_code_tbl[i][0] != -1; ++i)
        {
            if (icade_key_code_tbl[i][1] == 1 && icade_key_code_tbl[i][3] == 1)
            {
                idx = icade_key_code_idx_get(i);
                int bt_type = icade_key_code_tbl[i][4];

                if (icade_button_selected[idx] && (icade_button_type[idx] & (1 << bt_type)) != 0)
                {
                    bit = 1 << idx;
                    if (((bt_bit_off & bit) == 0) && key_code_event_now_chk(icade_key_code_tbl[i][0]) == false)
                    {
                        // The last queued type is left in icade_button_type_now; the release
                        // clears the button's whole type mask anyway.
                        icade_button_type_now = (short)bt_type;
                        bt_bit_on |= bit;
                    }
                    else
                    {
                        bt_bit_off |= bit;
                        bt_bit_on &= ~bit;
                    }
                }
            }
        }
        // Only bits below KEY_DIR_SC_UP are released.
        if (bt_bit_on != 0)
        {
            for (i = 0; i < KEY_DIR_SC_UP; ++i)
            {
                if ((bt_bit_on & 1 << i) != 0)
                {
                    icade_buttonUp(1 << i);
                }
            }
        }
    }

    /// <summary>
    /// Per-frame entry: one table event becomes a press or release of 1 &lt;&lt; button number;
    /// otherwise stale buttons are released.
    /// </summary>
    public void icade_key_event_chk()
    {
        //キー入力取得
        int idx = icade_key_idx_get();
        if (idx >= 0)
        {
            int number = icade_key_code_idx_get(idx);
            // The input type is set before the call, so icade_setState can tag the press with it.
            icade_button_type_now = icade_key_code_tbl[idx][4];
            if (icade_key_code_tbl[idx][1] == 0)
            {
                icade_buttonDown(1 << number);
            }
            else
            {
                icade_buttonUp(1 << number);
            }
        }
        else
        {
            icade_key_err_release_chk();
        }

        // icade_active is raised only after handling, so while it is false on entry,
        // icade_setState drops this call's event.
        if (!icade_active)
        {
            icade_active = true;
        }
    }
}
