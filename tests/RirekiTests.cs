/*
 * Tests the rireki screen, main menu entry 2, where each record compares a scr_hensu counter with
 * three goals and gives an item per tier. Claims per record count from slot 4243 and items from
 * 4300. quest_clear_dankai_get gives how many tiers count as reached.
 */
using System.Linq;
using Xunit;

public class RirekiTests
{
    // 記録0「戦闘に勝利した回数」：目標 10, 50, 100、報酬 薬草, 回復薬, 万能薬（アイテム 0, 1, 12）
    static gameSystem Open(int wins)
    {
        gameSystem game = Host.Start();
        // Sets the counter that record 0 shows, then opens entry 2.
        game.App().scr_hensu[1100] = wins;
        return game.Play("down", "down", "select");
    }

    [Fact]
    public void ScreenShowsRecordsClaimsAReachedTierAndPagesToTheLastPage_BackReturns()
    {
        gameSystem game = Open(12);
        Assert.True(game.Drew("戦闘に勝利した回数"));
        // 12 passes goal 10 only, so the next goal, 50, and the second reward are shown.
        Assert.True(game.Drew("12／50"));
        Assert.True(game.Drew("●次回報酬：回復薬"));
        Assert.True(game.Drew("①：薬草　　②：回復薬　　③：万能薬"));
        Assert.Equal(5, game.Texts().Count(t => t.StartsWith("●次回報酬")));
        // ゲージ：10 で 33%、50 で 66% の目盛りの間を 12 まで
        Assert.Contains(game.draw_out, r => r.kind == "rect" && r.x == 485 && r.w == 284 * 34 / 100);

        // Select claims tier 1: slots 4243 and 4300 become 1 and the confirm sound plays.
        game.Play("select");
        Assert.Equal(1, game.App().scr_hensu[4243]);
        Assert.Equal(1, game.App().scr_hensu[4300]);
        Assert.Contains("se 24 vol 60", Program.sounds);
        Assert.True(game.Drew("薬草を手に入れた！"));
        game.Play("select", "");
        Assert.True(game.Drew("済：薬草　　②：回復薬"));

        // 次の段には届いていないので受け取れない
        game.Play("select");
        Assert.Equal(1, game.App().scr_hensu[4243]);
        Assert.Equal(1, game.App().scr_hensu[4300]);

        game.Play("left", "wait 12");
        Assert.Equal(3, game.App().selGrp);
        Assert.True(game.Drew("全滅した回数") && game.Drew("セーブした回数"));
        Assert.False(game.Drew("戦闘に勝利した回数"));
        Assert.Equal(5, game.Texts().Count(t => t.StartsWith("●次回報酬")));

        game.Play("back");
        Assert.True(game.Drew("スキル"));
        Assert.Equal(0, game.App().genCnt);
    }

    [Fact]
    public void TierCountTakesReachedGoalsAndReceivedTiers()
    {
        gameSystem game = Host.Start();
        gameSystem.GameLib app = game.App();
        // 9 is under the first goal, 10; 5000 passes all three.
        Assert.Equal(0, (int)game.Call("quest_clear_dankai_get", app, 0, 9L));
        Assert.Equal(3, (int)game.Call("quest_clear_dankai_get", app, 0, 5000L));
        // 受け取った段は、回数が足りなくても到達に数える
        app.scr_hensu[4243] = 2;
        Assert.Equal(2, (int)game.Call("quest_clear_dankai_get", app, 0, 0L));
    }

    [Fact]
    public void ATapClaimsOnlyAReachedRecord_AllTiersThenShowTheMaximum()
    {
        gameSystem game = Host.Start();
        game.App().scr_hensu[1105] = 20;    // 記録5「合体魔法を覚えた数」：目標 1, 8, 16、上限は genCnt
        game.Play("down", "down", "select", "right", "wait 12");
        Assert.Equal(1, game.App().selGrp);
        // The tap only moves the cursor: there is no claim and no dialog.
        game.Play("tap 480 230");           // 記録6：届いていない
        Assert.Equal(1, game.App().selOpt);
        Assert.Equal(0, game.App().scr_hensu[4243 + 6]);
        Assert.Equal(0, game.App().dialogFlg);
        // 20 passes goals 1, 8 and 16, so three rounds claim every tier, and the last one adds to
        // slot 4313.
        for (int i = 0; i < 3; i++)
            game.Play("tap 480 140", "select");
        Assert.Equal(3, game.App().scr_hensu[4243 + 5]);
        Assert.Equal(1, game.App().scr_hensu[4300 + 13]);
        // With all tiers claimed, the record shows no next reward, which leaves four such lines.
        Assert.True(game.Drew("20／24"));
        Assert.Equal(4, game.Texts().Count(t => t.StartsWith("●次回報酬")));
        game.Play("tap 480 140");
        Assert.Equal(3, game.App().scr_hensu[4243 + 5]);
    }

    [Fact]
    public void AShortLastPageHoldsTheRemainingRecordsAndTheCursor()
    {
        gameSystem game = Host.Start();
        // 18 records make pages of 5, 5, 5 and 3.
        game.Set("rireki_str_tbl", game.Get<string[]>("rireki_str_tbl").Take(18).ToArray());
        game.Play("down", "down", "select", "up");
        Assert.Equal(4, game.App().selOpt);
        game.Play("tap 30 310", "wait 12");     // 左の矢印は3行目に重なる
        // On the short page the cursor drops from row 4 to its last row, 2.
        Assert.Equal(3, game.App().selGrp);
        Assert.Equal(2, game.App().selOpt);
        Assert.Equal(3, game.Texts().Count(t => t.StartsWith("●次回報酬")));
        Assert.True(game.Drew("会心の一撃を出した回数"));
        // Down from row 2 goes round to 0; right from the last page goes to page 0.
        game.Play("down");
        Assert.Equal(0, game.App().selOpt);
        game.Play("right", "wait 12");
        Assert.Equal(0, game.App().selGrp);
    }

    [Fact]
    public void MainMenuMarksAWaitingRewardOnlyPastTheStoryPoint()
    {
        gameSystem game = Host.Start();
        // A reached, unclaimed tier marks the menu only once scr_hensu[20] is 100; claiming it
        // clears the mark.
        game.App().scr_hensu[1100] = 10;
        game.Play("");
        Assert.False(game.Drew("クエスト履歴！"));
        game.App().scr_hensu[20] = 100;
        game.Play("");
        Assert.True(game.Drew("クエスト履歴！"));
        game.Play("down", "down", "select", "select", "select", "back");
        Assert.True(game.Drew("クエスト履歴"));
        Assert.False(game.Drew("クエスト履歴！"));
    }
}
