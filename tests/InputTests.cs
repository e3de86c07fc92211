/*
 * Feeds keys with Input.SetKey, advances frames with Program.Frame, and reads private input state
 * through Host's reflection helpers Get, Set and Call. Each test that presses a key releases it
 * before it ends. The later tests call icade_opt_chk and getAmplitude directly with chosen
 * arguments instead of reaching them through menus.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
    static void Frame(gameSystem game) { Program.Frame(game); }

    [Fact]
    public void WasdSpaceAndPadButtonsDriveTheMainMenu()
    {
        gameSystem game = Host.Start();
        // Down, down, up leaves the cursor on entry 1; Space is then expected to raise sound 24 at
        // volume 60.
        game.Play("S", "S", "W");
        Assert.Equal(1, game.App().selMnu);
        game.Play("Space");
        Assert.Contains("se 24 vol 60", Program.sounds);
        game = Host.Start();
        // On a fresh game, pad B after the tap is expected to leave gattai_list_flg cleared.
        game.Play("tap 480 602", "pad B");
        Assert.Equal(0, game.App().gattai_list_flg ? 1 : 0);
    }

    [Fact]
    public void KeyPressAndReleaseReachTheButtonStateAndTheJoyBits()
    {
        gameSystem game = Host.Start();
        Input.SetKey(KeyCode.DownArrow, true);
        Frame(game);
        // Down arrow maps to button slot 2 and joy bit 8; joyTrg holds the bit only on the press
        // frame, and the next frame clears it.
        Assert.True(game.Get<bool[]>("icade_button_selected")[2]);
        Assert.Equal(8L, game.App().joy & 8);
        Assert.Equal(8L, game.App().joyTrg & 8);
        Frame(game);
        Assert.Equal(0L, game.App().joyTrg);
        Input.SetKey(KeyCode.DownArrow, false);
        Frame(game);
        Assert.False(game.Get<bool[]>("icade_button_selected")[2]);
        Assert.Equal(0L, game.App().joy);
    }

    [Fact]
    public void AHeldKeyRepeatsAfterTheDelay()
    {
        gameSystem game = Host.Start();
        Input.SetKey(KeyCode.RightArrow, true);
        int first = -1, second = -1;
        for (int f = 0; f < 24; f++)
        {
            Frame(game);
            // f 0 is the press frame, whose own trigger is skipped so that only repeats are
            // counted.
            if (f > 0 && (game.App().joyCnt & 64) != 0)
            {
                if (first < 0) first = f;
                else if (second < 0) second = f;
            }
        }
        Input.SetKey(KeyCode.RightArrow, false);
        // 8 frames at 30 fps is 16 at 60, counted from the press frame; then every 4 frames.
        Assert.Equal(15, first);
        Assert.Equal(19, second);
    }

    [Fact]
    public void SoftKeysAnswerForConfirmAndCancelCodes()
    {
        gameSystem game = Host.Start();
        Input.SetKey(KeyCode.Q, true);
        // Q answers code 106 only when asked with true; Escape below answers 3 and 17 but not 5.
        Assert.True((bool)game.Call("IsButtonDownSoftKey", true, 106));
        Assert.False((bool)game.Call("IsButtonDownSoftKey", false, 106));
        Assert.False((bool)game.Call("IsButtonDownSoftKey", true, 107));
        Input.SetKey(KeyCode.Q, false);
        Input.SetKey(KeyCode.Escape, true);
        Assert.True((bool)game.Call("IsButtonDownSoftKey", true, 3));
        Assert.True((bool)game.Call("IsButtonDownSoftKey", true, 17));
        Assert.False((bool)game.Call("IsButtonDownSoftKey", true, 5));
        Input.SetKey(KeyCode.Escape, false);
    }

    [Fact]
    public void AKeyWhoseReleaseWasMissedIsReleased()
    {
        gameSystem game = Host.Start();
        game.Get<bool[]>("icade_button_selected")[3] = true;
        // Slot 3 is marked held under input type 1 while no key is down; one frame is expected to
        // release it.
        game.Get<short[]>("icade_button_type")[3] = 1;
        Frame(game);
        Assert.False(game.Get<bool[]>("icade_button_selected")[3]);
        // Still held under another input type: kept.
        game.Get<bool[]>("icade_button_selected")[3] = true;
        game.Get<short[]>("icade_button_type")[3] = 1 << 3;
        Frame(game);
        Assert.True(game.Get<bool[]>("icade_button_selected")[3]);
    }

    [Fact]
    public void OptionGridMovesTheCursorAndSwapsTwoButtons()
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametest-" + System.Guid.NewGuid().ToString("N"));
        gameSystem game = Host.Start(dir);
        // Four cells of the option grid, given as count, slot and type arrays.
        sbyte[] cnt = { 3, 2, 3, 3 }, slots = { 1, 102, 103, 0 }, types = { 0, 1, 1, 0 };
        game.Set("check_dim_key_csr_x", 0);
        game.Set("check_dim_key_csr_y", 1);
        // With the cursor at (0, 1) and a pending trigger of 1, one call is expected to move the
        // cursor to x 1 and clear the trigger to -1.
        game.Set("icade_btn_num_trg", 1);
        game.Call("icade_opt_chk", cnt, slots, types);
        Assert.Equal(1, game.Get<int>("check_dim_key_csr_x"));
        Assert.Equal(-1, game.Get<int>("icade_btn_num_trg"));
        game.Set("icade_btn_num_trg", 0);
        // On row 2 with trigger 0, the cursor is expected to return to x 0 and selNum to become 2.
        game.Set("check_dim_key_csr_y", 2);
        game.Call("icade_opt_chk", cnt, slots, types);
        Assert.Equal(0, game.Get<int>("check_dim_key_csr_x"));
        Assert.Equal(2, game.App().selNum);

        // Cell 3 is on row 1 (select, button 4); giving it button 5 swaps it with cancel.
        game.Set("icade_opt_chg_btn", 5);
        game.Set("icade_opt_chg_num", 3);
        game.Call("icade_opt_chk", cnt, slots, types);
        Assert.Equal(5, game.App().sys_save[102]);
        Assert.Equal(4, game.App().sys_save[103]);
        // The change is also written to data0.dat in the folder passed to Host.Start, and byte 102
        // is read back as a signed byte.
        Assert.Equal(5, (sbyte)System.IO.File.ReadAllBytes(System.IO.Path.Combine(dir, "data0.dat"))[102]);
        game.Set("icade_opt_chg_btn", -1);
        Program.sounds.Clear();
        // After the swap, pad A is expected to no longer raise sound 24, and pad B to raise it.
        game.Play("pad A");
        Assert.DoesNotContain("se 24 vol 60", Program.sounds);
        game.Play("pad B");
        Assert.Contains("se 24 vol 60", Program.sounds);
    }

    [Fact]
    public void AmplitudeSnapsToItsPeaksAndTakesBoundsInEitherOrder()
    {
        gameSystem game = Host.Start();
        game.Set("timeAmplitude", 0.5f);
        // At time 0.5 of period 2 the larger bound, 105, comes back whichever order the bounds are
        // given in; at time 1.5 the smaller one, 100, does.
        Assert.Equal(105f, (float)game.Call("getAmplitude", 100f, 105f, 2f, 0));
        Assert.Equal(105f, (float)game.Call("getAmplitude", 105f, 100f, 2f, 0));
        game.Set("timeAmplitude", 1.5f);
        Assert.Equal(100f, (float)game.Call("getAmplitude", 105f, 100f, 2f, 0));
        // Equal bounds return that value, and a zero period returns the second bound, 9.
        Assert.Equal(7f, (float)game.Call("getAmplitude", 7f, 7f, 2f, 0));
        Assert.Equal(9f, (float)game.Call("getAmplitude", 3f, 9f, 0f, 0));
    }
}
