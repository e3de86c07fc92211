/*
 * Runs one frame of input for the skill menu, with separate paths for the field menu and for
 * battle when battle_flg is set, and also supplies the menu's draw callback, its back handler and
 * the line-up menu's setup. menu_skill_ctrl does nothing while dialogFlg is set. Otherwise it
 * first checks direct keys for a group, a list row or a party member. It then lets selSys pick the
 * pane that handles the rest: 0 is the group column via sel_ctrl, 2 is the member selector, and
 * any other value is the skill list. Every pane works on shared GameLib state: selGrp chooses
 * which list use_skill_list_set or the jewel loop writes into have_item_list, and itemIdx and
 * itemIdxSta point into that list in pages of 8. Choosing a skill hands off through fields such as
 * use_item_num, item_use_mode and btl_pha rather than through a return value.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Reads the joyTrg and joyCnt masks it tests and updates the menu fields of app in place. It
    /// returns nothing, so callers see the result only through app.
    /// </summary>
    private void menu_skill_ctrl(gameSystem.GameLib app)
    {
        // work holds a before-value or computed index reused by several steps: a direct-key
        // target, the cursor before item_csr_ctrl3, and itemIdxSta before menu_flick_ctrl.
        int work;
        int group = 0;
        // grpKeyHit stops sel_ctrl from also acting on this frame after a direct group key was
        // handled.
        int grpKeyHit = 0;
        // keyMode is 0 for none, 1 for a direct list key on the row already selected, and 2 for a
        // direct member key that changed show_chr.
        int keyMode = 0;
        // Out of battle show_chr is used directly as the slot in scr_hensu[1050..]; in battle it
        // goes through btl_chr_area first. For example, show_chr 1 with btl_chr_area[1] equal to 4
        // reads scr_hensu[1054].
        int chrNo = !app.battle_flg ? app.scr_hensu[1050 + app.show_chr] : app.scr_hensu[1050 + app.btl_chr_area[app.show_chr]];
        // Compared at the end of the member-selector branch; any change to show_chr there triggers
        // a full reload of groups and list for the new member.
        int prevChr = app.show_chr;
        if (app.dialogFlg == 0)
        {
            // Direct keys are read only while none of the joyCnt bits in this mask are held and
            // menu_pos_add_x is zero.
            if ((app.joyCnt & 1225L) == 0L && app.menu_pos_add_x == 0)
            {
                if ((app.joyTrg & 1032192L) != 0L)
                {
                    // get_sc_key_idx turns the pressed bit into an index that is used as selGrp
                    // without an offset, while the list keys below subtract 6 and the member keys
                    // subtract 14.
                    int index = this.get_sc_key_idx(app.joyTrg & 1032192L);
                    // A key for the group already shown rebuilds nothing; it only moves focus into
                    // that list when the list has entries.
                    if (app.selGrp != index)
                    {
                        this.snd_req_sub(app, SE_CURSOR, 1);
                        app.selGrp = (sbyte) index;
                        // Switching groups resets cursor and page start to 0 because the new list
                        // can be shorter than the old one.
                        app.itemIdx = 0;
                        app.itemIdxSta = 0;
                        if (!app.battle_flg)
                        {
                            // Out of battle, indices below use_zoku_max list skills for one type
                            // bit, 1 << use_zoku_tbl[selGrp] (a table entry of 3 gives mask 8),
                            // and index use_zoku_max lists with mask -1 and mode 14. Higher
                            // indices leave have_item_list as it was.
                            if (app.selGrp < app.use_zoku_max)
                                this.use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selGrp], chrNo, 0);
                            else if (app.selGrp < app.use_zoku_max + 1)
                                this.use_skill_list_set(app, -1, chrNo, 14);
                            this._updateSkillSelCtrl(app);
                            // Focus lands on the list only if it has entries; an empty group keeps
                            // focus on the group column.
                            app.selSys = 0;
                            if (app.have_item_list_max > 0)
                                app.selSys = 1;
                        }
                        else
                        {
                            // In battle, type groups use mode 1 and item_show_mode 2, and index
                            // use_zoku_max uses mask -1 with mode 5 and item_show_mode 3. When
                            // btl_chr_area for the shown member is below 3 and scr_flg[89] is set,
                            // use_zoku_max+1 is the own-skill list and use_zoku_max+2 the jewel
                            // list; otherwise use_zoku_max+1 is the jewel list.
                            if (app.selGrp < app.use_zoku_max)
                            {
                                this.use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selGrp], chrNo, 1);
                                // item_show_mode selects the cursor layout later on: 6 is moved as
                                // a single column, every other mode as a two-column grid.
                                app.item_show_mode = 2;
                            }
                            else if (app.selGrp < app.use_zoku_max + 1)
                            {
                                this.use_skill_list_set(app, -1, chrNo, 5);
                                app.item_show_mode = 3;
                            }
                            else if (app.btl_chr_area[app.show_chr] < 3 && app.scr_flg[89] != 0)
                            {
                                if (app.selGrp < app.use_zoku_max + 2)
                                {
                                    // The list is built by hand here, so the count is reset before
                                    // entries are appended.
                                    app.have_item_list_max = 0;
                                    // When scr_hensu at index KEY_DIR_6 is 200 or more, the skill
                                    // from petit_trust_skill_get for slot btl_chr_area % 3 is
                                    // placed ahead of the own skill, giving two rows instead of
                                    // one.
                                    if (app.scr_hensu[KEY_DIR_6] >= 200)
                                    {
                                        app.have_item_list[app.have_item_list_max++] = (short) this.petit_trust_skill_get(app, app.btl_chr_area[app.show_chr] % 3);
                                    }
                                    // The own skill always goes last. Item mode 6 relies on this,
                                    // because its cursor treats have_item_list_max-1 as the final
                                    // row.
                                    // The own skill id is 142 plus chrNo. For example, chrNo 2
                                    // gives skill 142+2 = 144.
                                    app.have_item_list[app.have_item_list_max++] = (short) (142 + chrNo);
                                    app.item_show_mode = 6;
                                }
                                else if (app.selGrp < app.use_zoku_max + 3)
                                {
                                    app.have_item_list_max = 0;
                                    // Checks jewel ids 62 through 99, 38 in all, and appends the
                                    // mapped skill of each one that chk_jewel_set reports for
                                    // chrNo. jewel_use_skill is indexed from 0, so jewel 70 reads
                                    // entry 8.
                                    for (int jewel = 62; jewel < 100; ++jewel)
                                    {
                                        if (this.chk_jewel_set(app, chrNo, jewel, 0) != 0)
                                        {
                                            app.have_item_list[app.have_item_list_max++] = this.jewel_use_skill[jewel - 62];
                                        }
                                    }
                                    app.item_show_mode = 2;
                                }
                            }
                            else if (app.selGrp < app.use_zoku_max + 2)
                            {
                                app.have_item_list_max = 0;
                                for (int jewel = 62; jewel < 100; ++jewel)
                                {
                                    if (this.chk_jewel_set(app, chrNo, jewel, 0) != 0)
                                    {
                                        app.have_item_list[app.have_item_list_max++] = this.jewel_use_skill[jewel - 62];
                                    }
                                }
                                app.item_show_mode = 2;
                            }
                            // The group count given to sel_ctrl_init includes the jewel group only
                            // when otomon_jewel_soubi_chk is nonzero. For example, with
                            // use_zoku_max 3, the flag case and equipped jewels give 6 groups:
                            // three type groups, the -1 group, own skills and jewels.
                            if (app.btl_chr_area[app.show_chr] < 3 && app.scr_flg[89] != 0)
                            {
                                if (this.otomon_jewel_soubi_chk(app, chrNo) != 0)
                                    this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 3);
                                else
                                    this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 2);
                            }
                            else if (this.otomon_jewel_soubi_chk(app, chrNo) != 0)
                                this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 2);
                            else
                                this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 1);
                        }
                    }
                    else if (app.selSys == 0 && app.have_item_list_max > 0)
                        app.selSys = 1;
                    // Set in both cases so that sel_ctrl below does not also act on this frame's
                    // input.
                    grpKeyHit = 1;
                }
                else if ((app.joyTrg & 267386880L) != 0L)
                {
                    // Maps the key to a row on the current page: get_sc_key_idx minus 6 plus the
                    // page start. For example, an index of 9 with itemIdxSta 16 selects row 19.
                    work = this.get_sc_key_idx(app.joyTrg & 267386880L) - 6 + app.itemIdxSta;
                    // A key on the row already under the cursor sets keyMode 1, which the list
                    // pane treats like the select key, so the skill is used.
                    if (app.itemIdx != work)
                        this.snd_req_sub(app, SE_CURSOR, 1);
                    else
                        keyMode = 1;
                    app.itemIdx = (sbyte) work;
                    app.selSys = 1;
                }
                else if (!app.battle_flg && (app.joyTrg & 16911433728L) != 0L)
                {
                    // Member keys work only out of battle; the index minus 14 becomes show_chr
                    // directly.
                    work = this.get_sc_key_idx(app.joyTrg & 16911433728L) - 14;
                    if (app.show_chr != work)
                    {
                        this.snd_req_sub(app, SE_CURSOR, 1);
                        app.show_chr = (sbyte) work;
                        // keyMode 2 sends this frame into the member-selector branch, so the
                        // reload after the prevChr check runs at once even though selSys is now 1.
                        keyMode = 2;
                        app.selSys = 1;
                    }
                }
            }
            // With gattai_list_flg set, the pane runs in a paging-only mode handled by the last
            // branch.
            if (grpKeyHit == 0 && !app.gattai_list_flg)
            {
                if (app.selSys == 0 && app.menu_pos_add_x == 0)
                {
                    // sel_ctrl returns the highlighted group; if it differs from selGrp, the list
                    // is rebuilt below.
                    int grp = this.sel_ctrl(app);
                    if (grp != app.selGrp)
                    {
                        app.selGrp = (sbyte) grp;
                        app.itemIdx = 0;
                        app.itemIdxSta = 0;
                        // Mirrors the direct-key group switch above without the sound,
                        // _updateSkillSelCtrl, selSys and sel_ctrl_init steps, so a change to the
                        // group layout has to be made in both places.
                        if (!app.battle_flg)
                        {
                            if (app.selGrp < app.use_zoku_max)
                                this.use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selGrp], chrNo, 0);
                            else if (app.selGrp < app.use_zoku_max + 1)
                                this.use_skill_list_set(app, -1, chrNo, 14);
                        }
                        else if (app.selGrp < app.use_zoku_max)
                        {
                            this.use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selGrp], chrNo, 1);
                            app.item_show_mode = 2;
                        }
                        else if (app.selGrp < app.use_zoku_max + 1)
                        {
                            this.use_skill_list_set(app, -1, chrNo, 5);
                            app.item_show_mode = 3;
                        }
                        else if (app.btl_chr_area[app.show_chr] < 3 && app.scr_flg[89] != 0)
                        {
                            if (app.selGrp < app.use_zoku_max + 2)
                            {
                                app.have_item_list_max = 0;
                                if (app.scr_hensu[KEY_DIR_6] >= 200)
                                {
                                    app.have_item_list[app.have_item_list_max++] = (short) this.petit_trust_skill_get(app, app.btl_chr_area[app.show_chr] % 3);
                                }
                                app.have_item_list[app.have_item_list_max++] = (short) (142 + chrNo);
                                app.item_show_mode = 6;
                            }
                            else if (app.selGrp < app.use_zoku_max + 3)
                            {
                                app.have_item_list_max = 0;
                                for (int jewel = 62; jewel < 100; ++jewel)
                                {
                                    if (this.chk_jewel_set(app, chrNo, jewel, 0) != 0)
                                    {
                                        app.have_item_list[app.have_item_list_max++] = this.jewel_use_skill[jewel - 62];
                                    }
                                }
                                app.item_show_mode = 2;
                            }
                        }
                        else if (app.selGrp < app.use_zoku_max + 2)
                        {
                            app.have_item_list_max = 0;
                            for (int jewel = 62; jewel < 100; ++jewel)
                            {
                                if (this.chk_jewel_set(app, chrNo, jewel, 0) != 0)
                                {
                                    app.have_item_list[app.have_item_list_max++] = this.jewel_use_skill[jewel - 62];
                                }
                            }
                            app.item_show_mode = 2;
                        }
                    }
                    else if (app.have_item_list_max > 0)
                    {
                        // On the group column with a non-empty list, select and the bit-8 key
                        // enter the list at the first row of the page.
                        if (!app.battle_flg)
                        {
                            if ((app.joyTrg & _KEY_DIR_SELECT) != 0L)
                            {
                                this.snd_req_sub(app, SE_DECIDE, 1);
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                            }
                            else if ((app.joyTrg & 1L) != 0L)
                            {
                                this.snd_req_sub(app, SE_CURSOR, 1);
                                app.selSys = 2;
                                // scr_hensu[1053 + show_chr] is the same entry as scr_hensu[1050 +
                                // (show_chr + 3)], so -1 there means slot show_chr+3 is empty and
                                // the member stays.
                                if (app.show_chr < 3 && app.scr_hensu[1053 + app.show_chr] != -1)
                                {
                                    app.show_chr += 3;
                                    this._updateSkillList(app);
                                }
                            }
                            else if ((app.joyTrg & 8L) != 0L)
                            {
                                this.snd_req_sub(app, SE_CURSOR, 1);
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                            }
                        }
                        else if (app.have_item_list_max > 0)
                        {
                            if ((app.joyTrg & _KEY_DIR_SELECT) != 0L)
                            {
                                this.snd_req_sub(app, SE_DECIDE, 1);
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                            }
                            else if ((app.joyTrg & 1L) != 0L)
                            {
                                this.snd_req_sub(app, SE_CURSOR, 1);
                                app.selSys = 1;
                                // In battle the bit-1 key jumps to the bottom of the list: the
                                // last row in single-column mode 6, otherwise the lowest existing
                                // row of the page in the left column.
                                if (app.item_show_mode == 6)
                                {
                                    app.itemIdx = (sbyte) (app.have_item_list_max - 1);
                                }
                                else
                                {
                                    // itemIdxSta + 6 is the left cell of the page's fourth row,
                                    // and stepping back by 2 keeps the left column. With
                                    // itemIdxSta 8 and 11 entries the steps are 14, then 12, then
                                    // 10, the first index below 11.
                                    app.itemIdx = (sbyte) (app.itemIdxSta + 8 - 2);
                                    while (app.itemIdx >= app.have_item_list_max)
                                        app.itemIdx -= 2;
                                }
                            }
                            else if ((app.joyTrg & 8L) != 0L)
                            {
                                this.snd_req_sub(app, SE_CURSOR, 1);
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                            }
                        }
                    }
                    else if (!app.battle_flg && (app.joyTrg & 9L) != 0L)
                    {
                        // Out of battle, with an empty list, either the bit-1 or the bit-8 key
                        // leaves the group column only toward the member selector.
                        this.snd_req_sub(app, SE_CURSOR, 1);
                        app.selSys = 2;
                    }
                }
                else
                {
                    // selSys 2 is the member selector; keyMode 2 also lands here for one frame
                    // after a direct member key.
                    if ((app.selSys == 2 || keyMode == 2) && app.menu_pos_add_x == 0)
                    {
                        // Members are cycled inside blocks of leaderNum: show_chr / leaderNum
                        // picks the block, and only the offset inside it wraps.
                        int leaderNum = this.leader_num_get(app);
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0L)
                        {
                            this.snd_req_sub(app, SE_DECIDE, 1);
                            // Select leaves the member selector for the group column only when
                            // there is more than one group. Otherwise it goes into the list, if it
                            // has entries, with the cursor clamped to the last row.
                            if (1 < app.selMax)
                            {
                                app.selSys = 0;
                            }
                            else if (app.have_item_list_max > 0)
                            {
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                                // This loop steps back two at a time to stay in the same column.
                                // On an empty list it would run itemIdx negative, so it is reached
                                // only after have_item_list_max has been checked.
                                while (app.itemIdx >= app.have_item_list_max)
                                    app.itemIdx -= 2;
                            }
                        }
                        else if ((app.joyTrg & 128L) != 0L)
                        {
                            this.snd_req_sub(app, SE_CURSOR, 1);
                            // Example with leaderNum 3: show_chr 3 is block 1, offset 0.
                            // Decrementing gives -1, which wraps to 2, so show_chr becomes 5.
                            group = app.show_chr / leaderNum;
                            app.show_chr -= (sbyte) (group * leaderNum);
                            --app.show_chr;
                            if (app.show_chr < 0)
                                app.show_chr += (sbyte) leaderNum;
                            app.show_chr += (sbyte) (group * leaderNum);
                        }
                        else if ((app.joyTrg & 64L) != 0L)
                        {
                            this.snd_req_sub(app, SE_CURSOR, 1);
                            // Same block rule forward: show_chr 5 is offset 2, and 3 reaches
                            // leaderNum and wraps to 0, so show_chr becomes 3.
                            group = app.show_chr / leaderNum;
                            app.show_chr -= (sbyte) (group * leaderNum);
                            ++app.show_chr;
                            if (app.show_chr >= leaderNum)
                                app.show_chr = 0;
                            app.show_chr += (sbyte) (group * leaderNum);
                        }
                        else if ((app.joyTrg & 1L) != 0L)
                        {
                            this.snd_req_sub(app, SE_CURSOR, 1);
                            // The bit-1 key steps from slot 3 or above back to show_chr - 3. From
                            // the first three slots it leaves for the list, or for the group
                            // column when the list is empty, or stays when there is only one
                            // group.
                            if (app.show_chr >= 3)
                            {
                                app.show_chr -= 3;
                            }
                            else if (app.have_item_list_max > 0)
                            {
                                app.selSys = 1;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                                while (app.itemIdx >= app.have_item_list_max)
                                    app.itemIdx -= 2;
                            }
                            else
                            {
                                app.selSys = 0;
                                if (app.selMax <= 1)
                                    app.selSys = 2;
                            }
                        }
                        else if ((app.joyTrg & 8L) != 0L)
                        {
                            this.snd_req_sub(app, SE_CURSOR, 1);
                            // The bit-8 key is the reverse: it moves to slot show_chr + 3 when
                            // that slot is filled, and otherwise leaves for the group column, or
                            // for the list when there is at most one group.
                            if (app.show_chr < 3 && app.scr_hensu[1053 + app.show_chr] != -1)
                            {
                                app.show_chr += 3;
                            }
                            else
                            {
                                app.selSys = 0;
                                if (app.selMax <= 1)
                                    app.selSys = 1;
                            }
                        }
                        // Reloads for a new member. Order matters: use_zoku_set fills use_zoku_tbl
                        // before its entry 0 picks the first list, and _updateSkillSelCtrl runs
                        // after the list is built. Group, page and cursor return to 0 because the
                        // old indices belong to another member.
                        if (prevChr != app.show_chr)
                        {
                            chrNo = app.scr_hensu[1050 + app.show_chr];
                            app.selPos = 0;
                            app.selGrp = 0;
                            app.itemIdx = 0;
                            app.itemIdxSta = 0;
                            app.selSubMnu = 0;
                            app.sftKeyChg2 = 0;
                            this.use_zoku_set(app, chrNo, 2);
                            this.use_skill_list_set(app, 1 << app.use_zoku_tbl[0], chrNo, 0);
                            this.menu_flick_init(app);
                            this.page_window_touch_init(app);
                            this._updateSkillSelCtrl(app);
                            // After a direct member key, focus goes to the list when it has
                            // entries; otherwise to the group column, or to the list pane when
                            // there is only one group.
                            if (keyMode == 2)
                            {
                                app.selSys = 0;
                                if (app.selMax <= 1)
                                    app.selSys = 1;
                                if (app.have_item_list_max > 0)
                                    app.selSys = 1;
                            }
                        }
                    }
                    else
                    {
                        // lastPageTop is the first index of the last page. With 20 entries it is
                        // 16; with 16 entries, 16 equals the count, so it drops to 8 and no empty
                        // page is offered.
                        int lastPageTop = app.have_item_list_max / 8 * 8;
                        if (lastPageTop == app.have_item_list_max)
                            lastPageTop -= 8;
                        // As used here, a code of 0 from menu_flick_chk lets touch paging and keys
                        // run, 2 jumps to the first page and 3 to the last page; any nonzero code
                        // skips key handling this frame.
                        int flick = this.menu_flick_chk(app, app.itemIdxSta, lastPageTop);
                        if (flick == 0)
                        {
                            // Passes the page count, rounded up, and the current page. With 20
                            // entries that is 3 pages, and itemIdxSta 8 is page 1. A return of 3
                            // means page 2 and starts menu_flick_set toward it, while touching the
                            // current page only resets the touch state.
                            flick = this.page_window_touch_ctrl(app, 480, 184, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8);
                            if (flick > 0)
                            {
                                if (flick - 1 != app.itemIdxSta / 8)
                                {
                                    this.snd_req_sub(app, SE_DECIDE, 1);
                                    this.menu_flick_set(app, flick - 1, app.itemIdxSta, 8, 0);
                                }
                                else
                                    this.page_window_touch_init(app);
                            }
                        }
                        else if (flick == 2)
                            this.menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
                        else if (flick == 3)
                            this.menu_flick_set(app, lastPageTop / 8, app.itemIdxSta, 8, 1);
                        if (flick == 0)
                        {
                            // Select, or keyMode 1 from a direct key on the current row, uses the
                            // highlighted skill.
                            if (((app.joyTrg & _KEY_DIR_SELECT) != 0L || keyMode != 0) && app.have_item_list_max > 0)
                            {
                                // Cleared on every use; only the single-member target case below
                                // sets it to 1.
                                app.team_use_mode = 0;
                                if (!app.battle_flg)
                                {
                                    // Out of battle the user needs chr_para_get column 6 above 0
                                    // and the SYS_KEY_BUTTON_MOVE_END bit clear in scr_hensu[1040
                                    // + member], or a dialog opens. A nonzero skill_use_chk result
                                    // leaves the menu as it is, with no sound or dialog.
                                    if (this.chr_para_get(app, app.scr_hensu[1050 + app.show_chr], 6) > 0 && (app.scr_hensu[1040 + app.scr_hensu[1050 + app.show_chr]] & SYS_KEY_BUTTON_MOVE_END) == 0)
                                    {
                                        if (this.skill_use_chk(app, app.scr_hensu[1050 + app.show_chr], app.have_item_list[app.itemIdx], app.scr_hensu[410 + app.scr_hensu[1050 + app.show_chr]], 0) == 0)
                                        {
                                            this.snd_req_sub(app, SE_DECIDE, 1);
                                            // Skills with 117 in column 8 or 9 and column 7 zero
                                            // take the warp path. It is allowed only while
                                            // scr_hensu[257] is 0 and scr_hensu[299] is at most 2,
                                            // sets item_use_mode 5 and hands menu_skill_draw to
                                            // menu_item_warp_init; otherwise a cannot-use dialog
                                            // opens.
                                            if ((this.skill_data_tbl[app.have_item_list[app.itemIdx]][8] == 117 || this.skill_data_tbl[app.have_item_list[app.itemIdx]][9] == 117) && this.skill_data_tbl[app.have_item_list[app.itemIdx]][7] == 0)
                                            {
                                                if (app.scr_hensu[257] == 0 && app.scr_hensu[299] <= 2)
                                                {
                                                    app.mnuFlg |= 1048576;
                                                    this.menu_item_warp_init(app, new gameSystem.Delegate(this.menu_skill_draw));
                                                    app.item_use_mode = 5;
                                                    app.use_item_num = app.have_item_list[app.itemIdx];
                                                    app.use_item_chr = app.scr_hensu[1050 + app.show_chr];
                                                    app.use_item_wait_cnt = 0;
                                                }
                                                else
                                                {
                                                    app.sftKeyChg = 0;
                                                    app.dialogFlg = 2;
                                                    // gameSystem.japan picks the message language.
                                                    // dialogFlg 2 makes this method skip all input until
                                                    // it is cleared.
                                                    if (gameSystem.japan)
                                                        this.dialog(app, "使用できませんでした。");
                                                    else
                                                        this.dialog(app, "Cannot use.");
                                                }
                                            }
                                            else
                                            {
                                                app.joy_wait = 3L;
                                                // Skills with column 2 equal to 10, or 133 in column
                                                // 8 or 9, and column 3 zero pick one member from a
                                                // leaderNum-sized selector with team_use_mode 1 and
                                                // item_use_mode 5. Every other case uses a two-entry
                                                // selector with item_use_mode 6.
                                                if (this.skill_data_tbl[app.have_item_list[app.itemIdx]][2] == 10 || this.skill_data_tbl[app.have_item_list[app.itemIdx]][8] == 133 || this.skill_data_tbl[app.have_item_list[app.itemIdx]][9] == 133)
                                                {
                                                    if (this.skill_data_tbl[app.have_item_list[app.itemIdx]][3] == 0)
                                                    {
                                                        app.item_use_mode = 5;
                                                        app.selUse = 0;
                                                        this.sel_ctrl_sub_init(app, 1, app.selUse, this.leader_num_get(app), 1, 1);
                                                        app.team_use_mode = 1;
                                                    }
                                                    else
                                                    {
                                                        app.item_use_mode = 6;
                                                        app.selUse = 0;
                                                        this.sel_ctrl_init(app, 1, app.selUse, 2);
                                                    }
                                                }
                                                else
                                                {
                                                    app.item_use_mode = 6;
                                                    app.selUse = 0;
                                                    this.sel_ctrl_init(app, 1, app.selUse, 2);
                                                }
                                                // Stores the chosen skill and its user for the
                                                // follow-up mode set above and raises mnuFlg bit
                                                // 8192.
                                                app.use_item_num = app.have_item_list[app.itemIdx];
                                                app.use_item_chr = app.scr_hensu[1050 + app.show_chr];
                                                app.mnuFlg |= 8192;
                                                app.sftKeyChg2 = 0;
                                                app.show_chr_sel = 0;
                                                app.not_flip_cnt = 1;
                                                app.use_item_wait_cnt = 0;
                                                app.sub_cock_draw_cancel_flg = 1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        app.dialogFlg = 2;
                                        if (gameSystem.japan)
                                            this.dialog(app, "使用できる状態ではありません！");
                                        else
                                            this.dialog(app, "Cannot use.");
                                    }
                                }
                                else
                                {
                                    // This is the battle path. An entry of -1 is ignored. So is a
                                    // skill with column 8 equal to KEY_DIR_8 when living_chr_get
                                    // plus jyogai_chk equals btl_ply_max, and one with column 8
                                    // equal to 117 unless btl_esc_flg is set.
                                    int skillNo = app.have_item_list[app.itemIdx];
                                    if (skillNo != -1)
                                    {
                                        if (this.skill_data_tbl[skillNo][8] != KEY_DIR_8 || this.living_chr_get(app, 0) + this.jyogai_chk(app, 0) != app.btl_ply_max)
                                        {
                                            if (this.skill_data_tbl[skillNo][8] != 117 || app.btl_esc_flg)
                                            {
                                                // The user is the actor at the head of
                                                // btl_act_que_tbl, mapped through btl_chr_area, not
                                                // the member shown in the menu.
                                                chrNo = app.scr_hensu[1050 + app.btl_chr_area[app.btl_act_que_tbl[0]]];
                                                app.skillIdxSta = skillNo;
                                                // The current phase is pushed on ret_btl_pha before
                                                // the check; a failed check pops it again, so the
                                                // stack grows only when a skill is accepted.
                                                app.ret_btl_pha[app.ret_btl_pha_idx++] = app.btl_pha;
                                                app.selUse = 0;
                                                app.btl_com_dat = 2;
                                                int usePoint = app.btl_chr_sp_write[app.btl_act_que_tbl[0]];
                                                // Skills 72 through 113 are checked against
                                                // btl_chr_bp_write for this actor, and all others
                                                // against btl_chr_sp_write.
                                                if (app.skillIdxSta >= 72 && app.skillIdxSta < 114)
                                                    usePoint = app.btl_chr_bp_write[app.btl_act_que_tbl[0]];
                                                // bcombo_ply_flg skips skill_use_chk. When
                                                // scr_hensu[317] is 150, only skills 142 to 146
                                                // pass, the ids that 142 + chrNo gives for chrNo 0
                                                // to 4.
                                                if ((app.bcombo_ply_flg || this.skill_use_chk(app, chrNo, app.skillIdxSta, usePoint, 1) == 0) && (app.scr_hensu[317] != 150 || app.skillIdxSta >= 142 && app.skillIdxSta < 147))
                                                {
                                                    this.snd_req_sub(app, SE_DECIDE, 1);
                                                    app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;
                                                    // btl_chr_skill keeps the picked id;
                                                    // gattai_magic_chk may then replace skillIdxSta, and
                                                    // the phase test below reads the replaced id.
                                                    app.btl_chr_skill[app.btl_act_que_tbl[0]] = (short) app.skillIdxSta;
                                                    if (app.koudou_nyuuryoku_idx != 0)
                                                        app.skillIdxSta = this.gattai_magic_chk(app, app.skillIdxSta, app.main_koudou_data[0, 3]);
                                                    app.not_flip_cnt = 1;
                                                    app.sftKeyChg2 = 0;
                                                    app.tag_set_flg = false;
                                                    app.itemIdxKeep = app.itemIdx;
                                                    app.itemIdxStaKeep = app.itemIdxSta;
                                                    // Column 2 of 10 or 11, with column 3 not 14, sends
                                                    // battle to phase 6 with fast_tag_set(0) and
                                                    // btl_alpha_pos_reset; everything else goes to phase
                                                    // 7 with fast_tag_set(1).
                                                    if ((this.skill_data_tbl[app.skillIdxSta][2] == 10 || this.skill_data_tbl[app.skillIdxSta][2] == 11) && this.skill_data_tbl[app.skillIdxSta][3] != 14)
                                                    {
                                                        app.btl_pha = 6;
                                                        this.fast_tag_set(app, 0);
                                                        this.btl_alpha_pos_reset(app);
                                                    }
                                                    else
                                                    {
                                                        app.btl_pha = 7;
                                                        this.fast_tag_set(app, 1);
                                                    }
                                                    // tap_key_select is set only for the select key, not
                                                    // when keyMode 1 triggered the use.
                                                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0L)
                                                        app.tap_key_select = true;
                                                }
                                                else
                                                {
                                                    --app.ret_btl_pha_idx;
                                                    app.btl_pha = (sbyte) app.ret_btl_pha[app.ret_btl_pha_idx];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Cursor movement when nothing was used. work keeps the old index,
                                // so a press that cannot move the cursor can be turned into
                                // leaving the list.
                                work = app.itemIdx;
                                // Mode 6 is a single column (item_csr_ctrl3 with 3 and 1); other
                                // modes are a two-column grid (4 and 2). In mode 6 the call is
                                // skipped for bit 8 on the last row and bit 1 on the first, so
                                // itemIdx stays put and the test below treats the press as leaving
                                // the list.
                                if (app.item_show_mode == 6)
                                {
                                    if (((app.joyCnt & 8L) == 0L || app.itemIdx != app.have_item_list_max - 1) && ((app.joyCnt & 1L) == 0L || app.itemIdx != 0))
                                        this.item_csr_ctrl3(app, 3, app.have_item_list_max, 1, ref app.itemIdx, ref app.itemIdxSta);
                                }
                                else
                                    this.item_csr_ctrl3(app, 4, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
                                if (work == app.itemIdx)
                                {
                                    // Out of battle, an unmoved bit-1 press goes to the group
                                    // column, or with a single group to the member selector,
                                    // moving to slot show_chr + 3 when it is filled. An unmoved
                                    // bit-8 press goes to the member selector, stepping back to
                                    // show_chr - 3 when show_chr is 3 or more.
                                    if (!app.battle_flg)
                                    {
                                        if ((app.joyCnt & 1L) != 0L)
                                        {
                                            this.snd_req_sub(app, SE_CURSOR, 1);
                                            app.selSys = 0;
                                            if (app.selMax <= 1)
                                            {
                                                app.selSys = 2;
                                                if (app.show_chr < 3 && app.scr_hensu[1053 + app.show_chr] != -1)
                                                {
                                                    app.show_chr += 3;
                                                    this._updateSkillList(app);
                                                }
                                            }
                                        }
                                        else if ((app.joyCnt & 8L) != 0L)
                                        {
                                            this.snd_req_sub(app, SE_CURSOR, 1);
                                            if (app.have_item_list_max > 0)
                                            {
                                                app.selSys = 2;
                                                if (app.show_chr >= 3)
                                                {
                                                    app.show_chr -= 3;
                                                    this._updateSkillList(app);
                                                }
                                            }
                                            else
                                            {
                                                app.selSys = 0;
                                                if (app.selMax <= 1)
                                                    app.selSys = 1;
                                            }
                                        }
                                    }
                                    else if ((app.joyCnt & 9L) != 0L)
                                    {
                                        // In battle with a single group, the press wraps within
                                        // the column: itemIdx % 2 keeps the column, and bit 1 then
                                        // moves to the last row in it. With 6 entries and itemIdx
                                        // 1: 1 + 6 = 7, minus 2 gives 5. The clamp covers stepping
                                        // below 0; an empty list gives 0, then -2, then 0.
                                        if (app.selMax <= 1)
                                        {
                                            this.snd_req_sub(app, SE_CURSOR, 1);
                                            app.itemIdx %= 2;
                                            if ((app.joyCnt & 1L) != 0L)
                                            {
                                                app.itemIdx += (sbyte) app.have_item_list_max;
                                                while (app.have_item_list_max <= app.itemIdx)
                                                    app.itemIdx -= 2;
                                                if (app.itemIdx < 0)
                                                    app.itemIdx = 0;
                                            }
                                        }
                                        else
                                        {
                                            // With several groups, the press at the list's edge
                                            // returns focus to the group column.
                                            this.snd_req_sub(app, SE_CURSOR, 1);
                                            app.selSys = 0;
                                        }
                                    }
                                }
                            }
                        }
                        // Applies scrolling after input; menu_flick_ctrl may move itemIdxSta by
                        // whole pages.
                        work = app.itemIdxSta;
                        flick = this.menu_flick_ctrl(app, ref app.itemIdxSta, 8);
                        if (flick != 0)
                        {
                            // A jump target replaces the page start and, when menu_flick_jump_csr
                            // is set, the cursor; both are reset to -1 once used.
                            if (app.menu_flick_jump_idx >= 0)
                            {
                                app.itemIdxSta = app.menu_flick_jump_idx;
                                app.itemIdx = (sbyte) app.itemIdxSta;
                                if (app.menu_flick_jump_csr >= 0)
                                    app.itemIdx = (sbyte) app.menu_flick_jump_csr;
                                app.menu_flick_jump_idx = -1;
                                app.menu_flick_jump_csr = -1;
                            }
                            else
                                app.itemIdx += (sbyte) (app.itemIdxSta - work);
                            // Otherwise the cursor moves by the same amount as the page start, so
                            // itemIdx 3 with itemIdxSta going from 0 to 8 becomes 11. It is
                            // clamped to the last entry, so with 10 entries 11 becomes 9.
                            if (app.itemIdx >= app.have_item_list_max)
                                app.itemIdx = (sbyte) (app.have_item_list_max - 1);
                        }
                    }
                }
            }
            else if (app.gattai_list_flg)
            {
                // In gattai_list_flg mode, the same paging and two-column cursor as the skill list
                // run, but there is no group column, no member selector and no skill use.
                int lastPageTop = app.have_item_list_max / 8 * 8;
                if (lastPageTop == app.have_item_list_max)
                    lastPageTop -= 8;
                int flick = this.menu_flick_chk(app, app.itemIdxSta, lastPageTop);
                if (flick == 0)
                {
                    flick = this.page_window_touch_ctrl(app, 480, 184, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8);
                    if (flick > 0)
                    {
                        if (flick - 1 != app.itemIdxSta / 8)
                        {
                            this.snd_req_sub(app, SE_DECIDE, 1);
                            this.menu_flick_set(app, flick - 1, app.itemIdxSta, 8, 0);
                        }
                        else
                            this.page_window_touch_init(app);
                    }
                }
                else if (flick == 2)
                    this.menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
                else if (flick == 3)
                    this.menu_flick_set(app, lastPageTop / 8, app.itemIdxSta, 8, 1);
                if (flick == 0)
                    this.item_csr_ctrl3(app, 4, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
                work = app.itemIdxSta;
                flick = this.menu_flick_ctrl(app, ref app.itemIdxSta, 8);
                if (flick != 0)
                {
                    if (app.menu_flick_jump_idx >= 0)
                    {
                        app.itemIdxSta = app.menu_flick_jump_idx;
                        app.itemIdx = (sbyte) app.itemIdxSta;
                        if (app.menu_flick_jump_csr >= 0)
                            app.itemIdx = (sbyte) app.menu_flick_jump_csr;
                        app.menu_flick_jump_idx = -1;
                        app.menu_flick_jump_csr = -1;
                    }
                    else
                        app.itemIdx += (sbyte) (app.itemIdxSta - work);
                    if (app.itemIdx >= app.have_item_list_max)
                        app.itemIdx = (sbyte) (app.have_item_list_max - 1);
                }
            }
        }
    }

    /// <summary>
    /// Draw callback for this menu, also passed to menu_item_warp_init; gattai_list_flg selects
    /// chr_skill_draw mode KEY_DIR_3 instead of 0.
    /// </summary>
    private void menu_skill_draw(gameSystem.GameLib app)
    {
        if (app.gattai_list_flg)
            this.chr_skill_draw(app, KEY_DIR_3);
        else
            this.chr_skill_draw(app, 0);
    }

    /// <summary>
    /// Back handler. Outside gattai mode, when not in the member selector and isTapReturn is false,
    /// it only moves focus back one pane: group column to member selector, list to member selector
    /// when there is one group, and list to group column otherwise.
    /// </summary>
    private void menu_skill_ret(gameSystem.GameLib app)
    {
        if (app.selSys != 2 && !this.isTapReturn() && !app.gattai_list_flg)
        {
            if (app.selSys == 0)
            {
                app.selSys = 2;
            }
            else if (app.selMax <= 1)
            {
                app.selSys = 2;
            }
            else
            {
                app.selSys = 0;
                return;
            }
        }
        else
        {
            // Otherwise the menu closes: selector state is reset, the parent menu selector is
            // reinitialised and kill_menu is called.
            app.selSys = 0;
            if (app.gattai_list_flg)
                app.selSys = 2;
            app.sftKeyChg2 = 0;
            app.show_chr_sel = 0;
            if (!app.gattai_list_flg)
            {
                this.sel_ctrl_sub_init(app, 2, app.selMnu, 10, 5, 1);
            }
            else
            {
                app.item_csr_mode = 0;
                app.gattai_list_flg = false;
                // selMnu - 10 has to be read before selMnu is overwritten with 7; selMnu 12 gives
                // selSys 2.
                app.selSys = (sbyte) (app.selMnu - 10);
                app.selMnu = 7;
                this.sel_ctrl_sub_init(app, 2, app.selSys, 8, 4, 1);
            }
            this.kill_menu();
        }
    }

    /// <summary>
    /// Sets up the line-up menu: clears the selection fields, runs narabi_chk, sizes the selector
    /// with tairetu_num_get, then reads selSubPos for the member in slot selPos. selPos is zeroed
    /// first, so the last read uses scr_hensu[538 + scr_hensu[1050]].
    /// </summary>
    private void menu_narabi_init(gameSystem.GameLib app)
    {
        app.sftKeyChg = 3;
        app.selCurPos = -1;
        app.selPosIdxY = 0;
        app.selPosIdxX = 0;
        app.selPos = 0;
        app.selOdr = 0;
        app.selAsk = 0;
        this.narabi_chk(app);
        app.character_max = (sbyte) this.tairetu_num_get(app);
        this.sel_ctrl_sub_init(app, 2, 0, app.character_max, 1, 0);
        app.selSubPos = (short) app.scr_hensu[538 + app.scr_hensu[1050 + app.selPos]];
    }

    /// <summary>
    /// Maps jewel ids 62 to 99 to skill ids through jewel - 62, so the skill-list code reads
    /// indices 0 to 37.
    /// </summary>
    private short[] jewel_use_skill;
}
