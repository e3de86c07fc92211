/*
 * Writes save slots as raw int32 arrays into a fresh folder, starts the game on that folder, opens
 * the load screen with a tap, and steps through it with input lines. Assertions check the drawn
 * texts and, after a confirmed load, the slot's values in scr_hensu and scr_flg.
 */
using System;
using System.IO;
using Xunit;

public class LoadTests
{
    // Load is main menu entry 4.
    const string Open = "tap 480 430";

    /// <summary>A save slot in the documented format: data{slot+1}.dat, scr_hensu[5000] then scr_flg[256], int32 little-endian.</summary>
    static string WriteSlot(int slot, int[] hensu, int[] flg)
    {
        // A new folder per call, so no slot file from another test appears.
        string dir = Path.Combine(Path.GetTempPath(), "loadtest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // 5256 ints; entries not copied stay 0, so the party and the markers set below are the
        // only nonzero values.
        byte[] buf = new byte[(5000 + 256) * 4];
        Buffer.BlockCopy(hensu, 0, buf, 0, hensu.Length * 4);
        // scr_flg starts right after the 5000 scr_hensu ints, at byte 20000.
        Buffer.BlockCopy(flg, 0, buf, 5000 * 4, flg.Length * 4);
        // Slot 0 is written as data1.dat.
        File.WriteAllBytes(Path.Combine(dir, "data" + (slot + 1) + ".dat"), buf);
        return dir;
    }

    static string SlotWithParty()
    {
        int[] hensu = new int[5000];
        int[] flg = new int[256];
        // Three members, then three empty slots, which the screen is expected to draw as a party
        // of three.
        hensu[1050] = 0; hensu[1051] = 1; hensu[1052] = 2; hensu[1053] = hensu[1054] = hensu[1055] = -1;
        // Distinct marker values that show a load copied the file.
        hensu[4243] = 7;
        flg[140] = 2;
        return WriteSlot(0, hensu, flg);
    }

    [Fact]
    public void LoadScreen_ShowsSlots_AsksForTheChosenOne_AndYesLoadsItsData()
    {
        gameSystem game = Host.Start(SlotWithParty()).Play(Open);
        Assert.True(game.Drew("データ．１") && game.Drew("パーティ：３人") && game.Drew("セーブ日時："));
        // Right turns to slot 2, which has no file, so its empty-slot text is drawn.
        game.Play("right", "wait 12");
        Assert.True(game.Drew("データ．２") && game.Drew("データがありません"));
        game.Play("select");
        Assert.True(game.Drew("データがありません。"));
        // Select dismisses the no-data notice, left returns to slot 1, and select asks whether to
        // load it.
        game.Play("select", "left", "wait 12", "select");
        Assert.True(game.Drew("データ．１をロードしますか？") && game.Drew("注意：現在のプレイ状況は失われます！"));
        game.Play("back");
        Assert.False(game.Drew("ロードしますか"));
        Assert.True(game.Drew("パーティ：３人"));
        // Left moves the prompt to yes, and select loads; back from the next screen keeps the menu
        // text drawn.
        game.Play("select", "left", "select");
        gameSystem.GameLib app = game.App();
        Assert.Equal(new[] { 0, 1, 2, -1 }, app.scr_hensu[1050..1054]);
        Assert.Equal(7, app.scr_hensu[4243]);
        Assert.Equal(2, app.scr_flg[140]);
        Assert.True(game.Drew("合体魔法"));
        Assert.Equal(4, app.selMnu);
        game.Play("select", "back");
        Assert.True(game.Drew("合体魔法"));
    }

    [Fact]
    public void Prompt_NoKeepsTheGameState_AndATapOnYesLoads()
    {
        gameSystem game = Host.Start(SlotWithParty()).Play(Open);
        gameSystem.GameLib app = game.App();
        app.scr_hensu[4243] = 1;
        // Select, then select again, answers the prompt with its default, no, so the changed
        // marker stays 1.
        game.Play("select", "select");
        Assert.Equal(1, app.scr_hensu[4243]);
        Assert.True(game.Drew("パーティ：３人"));
        // Yes via a tap on the first answer (x 270..470, y 345..415).
        game.Play("select", "tap 370 380");
        Assert.Equal(7, app.scr_hensu[4243]);
    }

    [Fact]
    public void Slots_TurnByKeysArrowsDotsAndDrags_AndWrapAtTheEnds()
    {
        gameSystem game = Host.Start().Play(Open);
        gameSystem.GameLib app = game.App();
        // Three slots that wrap: left from 0 goes to 2, and right from 2 goes to 0; the taps hit
        // the side arrows and a dot, and each drag turns one slot against its direction.
        game.Play("left", "wait 12");
        Assert.Equal(2, app.menu_csr);
        game.Play("right", "wait 12");
        Assert.Equal(0, app.menu_csr);
        game.Play("tap 920 320", "wait 12");
        Assert.Equal(1, app.menu_csr);
        game.Play("tap 30 320", "wait 12");
        Assert.Equal(0, app.menu_csr);
        game.Play("tap 508 83", "wait 12");
        Assert.Equal(2, app.menu_csr);
        game.Play("drag 300 300 800 300", "wait 12");
        Assert.Equal(1, app.menu_csr);
        game.Play("drag 800 300 300 300", "wait 12");
        Assert.Equal(2, app.menu_csr);
        game.Play("drag 800 300 300 300", "wait 12");
        Assert.Equal(0, app.menu_csr);
    }

    [Fact]
    public void EnglishPrompt_UsesPlainDigits()
    {
        gameSystem game = Host.Start(SlotWithParty());
        // japan false switches the texts to English; finally restores it even when an assertion
        // fails.
        game.Set("japan", false);
        try
        {
            game.Play(Open);
            Assert.True(game.Drew("File 1") && game.Drew("Party: 3"));
            game.Play("select");
            Assert.True(game.Drew("Load File 1?") && game.Drew("Warning: The current game data will be lost!"));
        }
        finally
        {
            game.Set("japan", true);
        }
    }
}
