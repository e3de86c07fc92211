using Xunit;

public class SkillTests
{
    const string Entry5 = "tap 480 506", Tab1 = "tap 486 50", PageDown = "tap 920 320";

    [Fact]
    public void SkillMenu_GroupsPagesMembersAndBack()
    {
        gameSystem game = Host.Start().Play(Entry5);
        var app = game.App();
        // First member, first attribute, two description lines of the highlighted skill.
        Assert.True(game.Drew("デーモンの牙") && game.Drew("ファイナルギフト"));
        Assert.True(game.Drew("反撃消費SP100") && game.Drew("反撃威力&殺気小"));
        game.Play(Tab1);
        Assert.Equal(1, app.selGrp);
        Assert.Equal(11, app.have_item_list_max);
        Assert.True(game.Drew("タスハ疾風") && !game.Drew("デーモンの牙"));
        game.Play("down", "down", "down", "down", "wait 12");
        Assert.Equal(8, app.itemIdxSta);
        Assert.Equal(8, app.itemIdx);
        Assert.True(game.Drew(" 反撃消費SP小") && !game.Drew("タスハ疾風"));
        game.Play("left", "wait 12");
        Assert.Equal(1, app.itemIdx);
        Assert.Equal(0, app.itemIdxSta);
        game.Play("back", "back");
        Assert.Equal(2, app.selSys);
        game.Play("right");
        Assert.Equal(1, app.show_chr);
        Assert.Equal(3, app.selMax); // two attributes and the jewel group
        Assert.True(game.Drew("ギャザー"));
        game.Play("back");
        Assert.True(game.Drew("合体魔法"));
        Assert.Equal(5, app.selMnu);
    }

    [Fact]
    public void CombinedList_ThreePagesLockedAsPairsAndBack()
    {
        gameSystem game = Host.Start().Play("up", "select");
        var app = game.App();
        Assert.True(app.gattai_list_flg);
        Assert.Equal(24, app.have_item_list_max);
        Assert.True(game.Drew("応援蘇生"));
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
    public void FieldUse_UsableBeginsUse_UnusableStateShowsDialog()
    {
        gameSystem game = Host.Start().Play(Entry5, "down", "select");
        var app = game.App();
        // ファイナルギフト: a party skill, so the team selector starts.
        Assert.Equal(15, app.use_item_num);
        Assert.Equal(5, app.item_use_mode);
        Assert.Equal(1, app.team_use_mode);
        Assert.NotEqual(0, app.mnuFlg & 0x2000);

        // デーモンの牙 is a battle skill: nothing begins.
        game = Host.Start().Play(Entry5, "select");
        Assert.Equal(0, game.App().mnuFlg);
        Assert.Equal(0, game.App().dialogFlg);

        // The third member cannot act: the dialog shows and closes on confirm.
        game = Host.Start().Play(Entry5, "back", "back", "right", "right", "select", "select");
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
        Assert.Equal(55, game.Call("gattai_magic_chk", app, 18, 19));
        Assert.Equal(53, game.Call("gattai_magic_chk", app, 14, 12));
        Assert.Equal(13, game.Call("gattai_magic_chk", app, 13, 14));
    }

    [Fact]
    public void SkillUseChk_FieldOnlyCostAndRange()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        Assert.Equal(0, game.Call("skill_use_chk", app, 0, 15, 30, 0));
        Assert.Equal(2, game.Call("skill_use_chk", app, 0, 13, 30, 0));
        Assert.Equal(0, game.Call("skill_use_chk", app, 0, 13, 30, 1));
        Assert.Equal(1, game.Call("skill_use_chk", app, 0, 43, 30, 0));
        Assert.NotEqual(0, game.Call("skill_use_chk", app, 0, 500, 99, 1));
    }

    [Fact]
    public void ItemCsrCtrl3_EdgesStay()
    {
        gameSystem game = Host.Start();
        var app = game.App();
        object[] a = { app, 4, 11, 2, (sbyte)0, (short)0 };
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
        for (int i = 0; i < 6; i++) { app.btl_chr_area[i] = (sbyte)(i < 4 ? i : 5 + i); app.btl_chr_hp[i] = 50; }
        app.btl_chr_sp_write[0] = 30;
        app.koudou_nyuuryoku_idx = 1;
        app.main_koudou_data[0, 3] = 36;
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
}
