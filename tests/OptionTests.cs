/*
 * Drives the options screen, main menu entry 3, by scripted keys, taps and drags, checking drawn
 * text, GameLib fields, the sound log and the bytes of data0.dat. Toggle rows save at once and
 * volume rows save on leaving. One test restarts on the same directory to check that the settings
 * come back.
 */
using System.IO;
using Xunit;

public class OptionTests
{
    // Options is main menu entry 3; page 2 holds rows 4 (reset), 5 (BGM) and 6 (SE).
    const string Open = "tap 480 354";

    /// <summary>
    /// Reads one byte of data0.dat as signed; its slot numbers match those of sys_save, so a test
    /// can compare disk with memory.
    /// </summary>
    static sbyte SavedSlot(int slot)
    {
        return (sbyte)File.ReadAllBytes(Path.Combine(System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"), "data0.dat"))[slot];
    }

    [Fact]
    public void OptionsScreen_ShowsRowsChangesThemAndKeepsThemAfterARestart()
    {
        // A fresh directory serves both starts, so the restart loads what this session saved.
        string dir = Path.Combine(Path.GetTempPath(), "opttest-" + System.Guid.NewGuid().ToString("N"));
        gameSystem game = Host.Start(dir).Play(Open);
        Assert.True(game.Drew("難易度") && game.Drew("メッセージ速度") && game.Drew("カーソル表示") && game.Drew("ボイス"));
        Assert.True(game.Drew("戦闘の難易度を変更します。") && game.Drew("戦闘中とタイトルでは") && game.Drew("変更できません。"));
        game.Play("down", "select");
        Assert.True(game.Drew("はやい"));
        Assert.Equal(1, SavedSlot(25));
        // Right turns to page 2; each page turn here waits 12 before checking.
        game.Play("right", "wait 12");
        Assert.True(game.Drew("ＢＧＭ音量") && game.Drew("40") && game.Drew("60"));
        // Left on the BGM row lowers 40 to 39, which is drawn and logged.
        game.Play("down", "left");
        Assert.True(game.Drew("39"));
        Assert.Contains("bgm volume 39", Program.sounds);
        game.Play("tap 100 615");
        Assert.True(game.Drew("Build:"));
        game.Play("tap 100 615");
        Assert.True(game.Drew("Ver 1.0.0"));
        game.Play("back");
        Assert.True(game.Drew("合体魔法"));
        Assert.Equal(3, game.App().selMnu);

        // The restart loads the BGM value 39, saved on leaving, into snd_vol.
        game = Host.Start(dir);
        Assert.Equal(39, game.Get<int[]>("snd_vol")[0]);
        game.Play(Open);
        Assert.True(game.Drew("はやい"));
        game.Play("right", "wait 12");
        Assert.True(game.Drew("39"));
    }

    [Fact]
    public void VolumeRows_StepFasterWhileHeld_ClampAtTheEnds_WrapPastThem_AndTheBarSetsFromTheTouch()
    {
        gameSystem game = Host.Start().Play(Open, "right", "wait 12", "down");
        gameSystem.GameLib app = game.App();
        // genCnt is the step of a held key: a big step stops at the end, the next press wraps.
        app.sys_save[2] = 3;
        app.genCnt = 5;
        // 3 less 5 would be -2, so it stops at 0; from 0 it goes round to 100.
        game.Play("left");
        Assert.Equal(0, app.sys_save[2]);
        game.Play("left");
        Assert.Equal(100, app.sys_save[2]);
        app.sys_save[2] = 98;
        app.genCnt = 5;
        // 98 plus 5 stops at 100, then goes round to 0.
        game.Play("right");
        Assert.Equal(100, app.sys_save[2]);
        game.Play("right");
        Assert.Equal(0, app.sys_save[2]);
        // Only this hold's BGM steps are logged; ending above the step count from 0 means some
        // steps exceeded one.
        Program.sounds.Clear();
        game.Play("hold right 30");
        int steps = Program.sounds.FindAll(x => x.StartsWith("bgm volume")).Count;
        Assert.True(steps > 2 && app.sys_save[2] > steps, "a held key steps further each repeat");
        game.Play("down", "right");
        Assert.Equal(61, app.sys_save[26]);
        Assert.Contains("se volume 61", Program.sounds);
        // A press on the selected SE bar (x 359, 504 wide) sets it from the touch point.
        game.Play("tap 611 400");
        // The touch sets the value directly, so 61 drops to 49 in one go.
        Assert.Equal(49, app.sys_save[26]);
        Assert.Contains("se volume 49", Program.sounds);
    }

    [Fact]
    public void ToggleRows_CycleThroughTheirValues_SaveAtOnce_AndRowZeroIsLockedInBattle()
    {
        gameSystem game = Host.Start().Play(Open, "down");
        gameSystem.GameLib app = game.App();
        // Three selects bring slot 25 back to 0, and the file already holds it.
        game.Play("select", "select", "select");
        Assert.Equal(0, app.sys_save[25]);
        Assert.Equal(0, SavedSlot(25));
        game.Play("down", "select");
        Assert.Equal(0, app.sys_save[31]);
        Assert.True(game.Drew("なし"));
        game.Play("select");
        Assert.Equal(1, SavedSlot(31));
        // Up from the top row wraps to the last row of the page; a tap on a row moves to it.
        game.Play("up", "up", "up");
        // From row 2, up goes to 1, then 0, then 3.
        Assert.Equal(3, app.selOpt);
        game.Play("tap 600 200");
        Assert.Equal(0, app.selOpt);
        // Slot 28 goes to 1; with btl_jump set, select leaves it there and the row draws dashes.
        game.Play("select");
        Assert.Equal(1, app.sys_save[28]);
        app.btl_jump = 1;
        game.Play("select");
        Assert.Equal(1, app.sys_save[28]);
        Assert.True(game.Drew("－－－"));
    }

    [Fact]
    public void ResetRow_NoOnlyClosesThePrompt_YesRestoresVolumesAndVoiceAndSaves()
    {
        gameSystem game = Host.Start().Play(Open, "down", "down", "down", "select");
        gameSystem.GameLib app = game.App();
        Assert.Equal(1, app.sys_save[27]);
        // BGM goes to 39 and SE to 61, then two ups reach the reset row 4.
        game.Play("right", "wait 12", "down", "left", "down", "right", "up", "up", "select");
        Assert.True(game.Drew("設定を初期状態に戻しますか？"));
        // The first select closes the prompt with nothing changed, so BGM stays 39.
        game.Play("select");
        Assert.False(game.Drew("設定を初期状態に戻しますか？"));
        Assert.Equal(39, app.sys_save[2]);
        game.Play("select", "back");
        Assert.False(game.Drew("設定を初期状態に戻しますか？"));
        Assert.True(game.Drew("ＢＧＭ音量"));
        // This tap confirms: 40, 60 and 0 come back in memory and in the file, and both volumes
        // are logged.
        game.Play("select", "tap 370 380");
        Assert.Equal(new sbyte[] { 40, 60, 0 }, new[] { app.sys_save[2], app.sys_save[26], app.sys_save[27] });
        Assert.Equal(new sbyte[] { 40, 60, 0 }, new[] { SavedSlot(2), SavedSlot(26), SavedSlot(27) });
        Assert.Contains("bgm volume 40", Program.sounds);
        Assert.Contains("se volume 60", Program.sounds);
    }

    [Fact]
    public void Pages_TurnByArrowTapPageDotAndDrag_AndWrapAtTheEnds()
    {
        gameSystem game = Host.Start().Play(Open);
        gameSystem.GameLib app = game.App();
        game.Play("left", "wait 12");
        Assert.Equal(4, app.selOptSta);
        Assert.Equal(4, app.selOpt);
        // The arrow tap, the page-dot tap and drags either way each turn one page, so with two
        // pages each goes to the other.
        game.Play("tap 920 320", "wait 12");
        Assert.Equal(0, app.selOptSta);
        game.Play("tap 494 127", "wait 12");
        Assert.Equal(4, app.selOptSta);
        game.Play("drag 300 560 800 560", "wait 12");
        Assert.Equal(0, app.selOptSta);
        game.Play("drag 800 560 300 560", "wait 12");
        Assert.Equal(4, app.selOptSta);
    }

    [Fact]
    public void ADragAlongAVolumeBar_SetsItFromTheEndPoint_TurnsNoPage_AndIsSavedOnLeaving()
    {
        gameSystem game = Host.Start().Play(Open, "right", "wait 12", "down");
        // Ending at x 760 sets BGM to 79 without turning the page; back then saves it.
        game.Play("drag 560 300 760 300", "wait 12");
        Assert.Equal(4, game.App().selOptSta);
        Assert.Equal(79, game.App().sys_save[2]);
        game.Play("back");
        Assert.Equal(79, SavedSlot(2));
    }
}
