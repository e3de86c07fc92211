/*
 * Tests the skill menu, main menu entry 5, and the combined list behind entry 6 through keys and
 * taps. It also calls helpers and battle control and draw methods directly on a GameLib whose
 * fields are set to fake a state. Lists show eight entries a page. Field skills go through a
 * target or warp step that spends points from scr_hensu slots such as 410 and 411, and a select in
 * battle queues a skill into btl_chr_skill.
 */
using Xunit;

public class SkillTests
{
    /// <summary>
    /// Entry5 taps main menu entry 5, Tab1 taps the second group tab and PageDown taps the right
    /// page arrow.
    /// </summary>
    const string Entry5 = "tap 480 506", Tab1 = "tap 486 50", PageDown = "tap 920 320";

    [Fact]
    public void SkillMenu_GroupsPagesMembersAndBack()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        app.scr_hensu[2501] = 70; // the second member wears jewel 70
        game.Play(Entry5);
        // First member, first attribute, two description lines of the highlighted skill.
        Assert.True(game.Drew("デーモンの牙") && game.Drew("ファイナルギフト"));
        Assert.True(game.Drew("反撃消費SP100") && game.Drew("反撃威力&殺気小"));
        game.Play(Tab1);
        Assert.Equal(1, app.selGrp);
        Assert.Equal(11, app.have_item_list_max);
        Assert.True(game.Drew("タスハ疾風") && !game.Drew("デーモンの牙"));
        // Four downs reach index 8 on the second page; left from 8 lands on 1, back on page 0.
        game.Play("down", "down", "down", "down", "wait 12");
        Assert.Equal(8, app.itemIdxSta);
        Assert.Equal(8, app.itemIdx);
        Assert.True(game.Drew(" 反撃消費SP小") && !game.Drew("タスハ疾風"));
        game.Play("left", "wait 12");
        Assert.Equal(1, app.itemIdx);
        Assert.Equal(0, app.itemIdxSta);
        // Two backs reach the member selector, selSys 2, where right picks member 1.
        game.Play("back", "back");
        Assert.Equal(2, app.selSys);
        game.Play("right");
        Assert.Equal(1, app.show_chr);
        Assert.Equal(3, app.selMax); // two attributes and the jewel group
        Assert.True(game.Drew("ギャザー"));
        game.Play("back");
        Assert.True(game.Drew("合体魔法"));
        Assert.Equal(5, app.selMnu);
        // A member with no skills: one group, an empty list; select keeps the member selector.
        app.scr_hensu[1050] = 4;
        game.Play(Entry5, "up", "select");
        Assert.Equal(2, app.selSys);
        Assert.Equal(0, app.itemIdx);
    }

    [Fact]
    public void CombinedList_ThreePagesLockedAsPairsAndBack()
    {
        // Learned: only combined skill 58. Pair 6 (14, 9999) has no second skill.
        gameSystem game = Host.Start();
        var app = game.App();
        app.scr_hensu[4119 + 10] = 1;
        // Up from entry 0 goes round to entry 6, whose select opens the combined list of 24 pairs.
        game.Play("up", "select");
        Assert.True(app.gattai_list_flg);
        Assert.Equal(24, app.have_item_list_max);
        Assert.True(game.Drew("（空欄）ｘ物理なし") && !game.Drew("応援蘇生"));
        Assert.Contains("リモコン爆弾", game.Texts());
        game.Play("down", "down", "down");
        Assert.Equal("リモコン爆弾", game.Texts()[0]);
        // Each page tap adds eight to the start, from 0 to 8 to 16; 24 pairs end there, so the
        // third tap stays at 16.
        game.Play(PageDown, "wait 12");
        Assert.Equal(8, app.itemIdxSta);
        Assert.True(game.Drew("エレキ疾風剣ｘ太陽ガード") && game.Drew("パワーソード"));
        game.Play(PageDown, "wait 12");
        Assert.Equal(16, app.itemIdxSta);
        Assert.True(game.Drew("チャージ合成ｘアクセル発動"));
        game.Play(PageDown, "wait 12");
        Assert.Equal(16, app.itemIdxSta);
        game.Play("back");
        Assert.False(app.gattai_list_flg);
        Assert.Equal(6, app.selMnu);
        Assert.True(game.Drew("合体魔法"));
    }

    [Fact]
    public void Warp_ShowsTheMapAndItsEffectThenEndsSpendingTheCost()
    {
        // ギャザー (cost 5) is the second member's; the map is pattern 390, the fading effect 391.
        gameSystem game = Host.Start().Play("up", "up", "select", "right", "select", "select", "select");
        var app = game.App();
        // At first the effect is at alpha 98 and slot 411 still holds 30.
        Assert.Contains(game.draw_out, r => r.str == "391" && r.alpha == 98);
        Assert.Equal(30, app.scr_hensu[411]);
        // 45 steps later the effect is below alpha 10; five more end it, which removes the map,
        // takes the cost 5 from 30 to 25 and clears mnuFlg and efe_draw_flg.
        game.Play("wait 45");
        Assert.Contains(game.draw_out, r => r.str == "391" && r.alpha < 10);
        game.Play("wait 5");
        Assert.DoesNotContain(game.draw_out, r => r.str == "390");
        Assert.Equal((25, 0, 0), (app.scr_hensu[411], app.mnuFlg, app.efe_draw_flg));
        game.Play("select", "back");
        Assert.Equal(25, app.scr_hensu[411]);
        Assert.DoesNotContain(game.draw_out, r => r.str == "390");
        game.Play("back", "back", "back", "select", "right");
        Assert.True(game.Drew("ギャザー") && !game.draw_out.Exists(r => r.str == "390"));
    }

    [Fact]
    public void TargetStep_SelectSpendsTheCost_BackSpendsNothing_TooFewPointsIsRefused()
    {
        // ファイナルギフト (cost 6): a party skill, so a member is chosen among the three leaders.
        gameSystem game = Host.Start().Play(Entry5, "down", "select");
        var app = game.App();
        // The chosen skill is use_item_num 15, with item_use_mode 5 and team_use_mode 1, and
        // targets １ and ３ are drawn.
        Assert.Equal((15, 5, 1), (app.use_item_num, app.item_use_mode, app.team_use_mode));
        Assert.True(game.Drew("１") && game.Drew("３"));
        // Right then select picks the second target and takes 6 from slot 410, from 30 to 24.
        game.Play("right", "select");
        Assert.Equal((24, 0), (app.scr_hensu[410], app.mnuFlg));
        Assert.False(game.Drew("３"));
        game.Play("select", "back");
        Assert.Equal((24, 0), (app.scr_hensu[410], app.mnuFlg));
        game.Play("up", "down");
        Assert.Equal(2, app.itemIdx);
        // With 5 points against a cost of 6, the select is refused.
        app.scr_hensu[410] = 5;
        game.Play("select");
        Assert.Equal(0, app.mnuFlg);
        Assert.False(game.Drew("３"));

        // デーモンの牙 is a battle skill: nothing begins.
        game = Host.Start().Play(Entry5, "select");
        Assert.Equal(0, game.App().mnuFlg);
        Assert.Equal(0, game.App().dialogFlg);
    }

    [Fact]
    public void FieldUse_AMemberWhoCannotActGetsTheDialog()
    {
        // The third member cannot act: the dialog shows and closes on confirm.
        gameSystem game = Host.Start();
        game.App().scr_hensu[1042] = 1;
        game.Play(Entry5, "back", "back", "right", "right", "select", "select");
        Assert.Equal(2, game.App().show_chr);
        Assert.True(game.Drew("使用できる状態ではありません！"));
        game.Play("select");
        Assert.Equal(0, game.App().dialogFlg);
        Assert.False(game.Drew("使用できる状態ではありません！"));
    }

    [Fact]
    public void GattaiMagicChk_EitherOrder_NoPairGivesFirst()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        // 18 with 19 gives 55 and 14 with 12 gives 53; 13 with 14 is no pair, so 13 comes back.
        Assert.Equal(55, game.Call("gattai_magic_chk", app, 18, 19));
        Assert.Equal(53, game.Call("gattai_magic_chk", app, 14, 12));
        Assert.Equal(13, game.Call("gattai_magic_chk", app, 13, 14));
    }

    [Fact]
    public void SkillUseChk_FieldOnlyAndCost()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        // With 30 points and a last argument of 0, skill 15 returns 0, skill 13 returns 2 and
        // skill 43 returns 1; with a last argument of 1, skill 13 returns 0.
        Assert.Equal(0, game.Call("skill_use_chk", app, 0, 15, 30, 0));
        Assert.Equal(2, game.Call("skill_use_chk", app, 0, 13, 30, 0));
        Assert.Equal(0, game.Call("skill_use_chk", app, 0, 13, 30, 1));
        Assert.Equal(1, game.Call("skill_use_chk", app, 0, 43, 30, 0));
    }

    [Fact]
    public void ItemCsrCtrl3_EdgesStay()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        // Slots 4 and 5 carry the index and the page start and are read back after each call.
        object[] a = { app, 4, 11, 2, (sbyte)0, (short)0 };
        // joyCnt 1 at index 0 stays at the top; joyCnt 8 at index 10 of 11, with start 8, stays at
        // the end.
        app.joyCnt = 1;
        game.Call("item_csr_ctrl3", a);
        Assert.Equal((sbyte)0, a[4]);
        app.joyCnt = 8;
        a[4] = (sbyte)10;
        a[5] = (short)8;
        game.Call("item_csr_ctrl3", a);
        Assert.Equal((sbyte)10, a[4]);
    }

    [Fact]
    public void UseSkillListSet_FiltersByCharacterAndJewel()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        app.scr_hensu[2501] = 70;
        // Jewel 70 leaves member 1 only skill 13; -1 with 1 and 14 gives only 22; use_zoku_set
        // yields the single group 2.
        game.Call("use_skill_list_set", app, 1, 3, 0);
        Assert.Equal(1, app.have_item_list_max);
        Assert.Equal(13, app.have_item_list[0]);
        game.Call("use_skill_list_set", app, -1, 1, 14);
        Assert.Equal(1, app.have_item_list_max);
        Assert.Equal(22, app.have_item_list[0]);
        game.Call("use_zoku_set", app, 2, 2);
        Assert.Equal(1, app.use_zoku_max);
        Assert.Equal(2, app.use_zoku_tbl[0]);
    }

    [Fact]
    public void BattleBranch_QueuesSkillAndDrawsCombinedPanel()
    {
        gameSystem game = Host.Start().Play(Entry5);
        var app = game.App();
        app.battle_flg = true;
        app.btl_ply_max = 4;
        app.btl_chr_max = 6;
        // A faked battle: four players at areas 0 to 3 and two more at 9 and 10, all at 50 HP.
        for (int i = 0; i < 6; i++) { app.btl_chr_area[i] = (sbyte)(i < 4 ? i : 5 + i); app.btl_chr_hp[i] = 50; }
        app.btl_chr_sp_write[0] = 30;
        app.koudou_nyuuryoku_idx = 1;
        app.main_koudou_data[0, 3] = 36;
        app.scr_hensu[4119 + 10] = 1;
        // Select on index 0 queues 13 for the first actor, moves btl_pha to 7, sets tag_set_flg
        // with com_set_area_check 3 and puts skillIdxSta at the learned combined skill, 58.
        game.Play("select");
        Assert.Equal(13, app.btl_chr_skill[0]);
        Assert.Equal(58, app.skillIdxSta);
        Assert.Equal(7, app.btl_pha);
        Assert.True(app.tag_set_flg);
        Assert.Equal(3, app.com_set_area_check);
        game.Call("chr_skill_draw", app, 1);
        game.Call("req_flush", 0);
        Assert.True(game.Drew("パワーソード"));
    }

    [Fact]
    public void BattleTrustGroup_ListsTheTrustAndOwnSkills_DrawsAndQueues()
    {
        gameSystem game = Host.Start().Play(Entry5);
        var app = game.App();
        app.battle_flg = true;
        app.btl_ply_max = 3;
        app.scr_flg[89] = 1;
        app.scr_hensu[20] = 200;
        for (int i = 0; i < 3; i++) { app.btl_chr_area[i] = (sbyte)i; app.btl_chr_hp[i] = 50; }
        // With scr_flg[89] set, scr_hensu[20] at 200 and joyTrg bit 14 + use_zoku_max + 1, the
        // control call lists 114 then 142.
        app.joyTrg = 1L << (14 + app.use_zoku_max + 1);
        game.Call("menu_skill_ctrl", app);
        Assert.Equal(new short[] { 114, 142 }, app.have_item_list[..2]);
        game.Call("chr_skill_draw", app, 1);
        app.itemIdx = 1;
        // With index 1 and bit 4, the next control call queues 142 for the first actor.
        app.joyTrg = 1L << 4;
        game.Call("menu_skill_ctrl", app);
        Assert.Equal(142, app.btl_chr_skill[0]);
    }
}
