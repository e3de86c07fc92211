/*
 * Drives the formation menu with input lines on values written straight into scr_hensu, then
 * checks the compacted party and the tactics list.
 */
using System.Linq;
using Xunit;

public class FormationTests
{
    [Fact]
    public void FormationCompactsTheSlotsAndCountsTheMembers()
    {
        gameSystem game = Host.Start();
        int[] slots = { 0, -1, 2, 3, -1, -1 };
        // Party slots start at scr_hensu index 1050, and -1 is an empty slot; select is expected
        // to move the gaps to the end and count 3 members.
        slots.CopyTo(game.App().scr_hensu, 1050);
        game.App().selPos = 4;
        game.Play("select");
        Assert.Equal(new[] { 0, 2, 3, -1, -1, -1 }, game.App().scr_hensu.Skip(1050).Take(6));
        Assert.Equal(3, game.App().character_max);
        Assert.Equal(0, game.App().selPos);
        game.Play("down");
        Assert.Equal(1, game.App().selMnu);
        Assert.True(game.Drew("作戦"));
    }

    [Fact]
    public void TacticsShowsTheFirstCharacterInState0Or4AndListsItsTactics()
    {
        gameSystem game = Host.Start();
        int[] players = { 2, 0, 4, -1, -1, -1 };
        // Players start at index 269; the shown character is expected to be index 1, the first
        // whose value is 0 or 4.
        players.CopyTo(game.App().scr_hensu, 269);
        game.Play("down", "select");
        Assert.Equal(1, game.App().show_chr);
        short[] shown = game.App().have_item_list.Take(game.App().have_item_list_max).ToArray();
        Assert.Equal(new short[] { 42, 43 }, shown);
        game.Play("up");
        Assert.Equal(0, game.App().selMnu);
    }
}
