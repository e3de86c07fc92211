/*
 * Moves the main menu highlight by key, checks the index and the logged sounds, and that select
 * opens the entry and backing out keeps it highlighted.
 */
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void KeysMoveTheHighlightAndSelectOpensTheEntry_BackReturns()
    {
        gameSystem game = Host.Start();
        Assert.True(game.Drew("スキル"));
        game.Play("down");
        Assert.Equal(1, game.App().selMnu);
        Assert.Contains("se 23 vol 60", Program.sounds);
        // Two ups from 1 wrap past 0 to the last entry, 6.
        game.Play("up", "up");
        Assert.Equal(6, game.App().selMnu);
        game.Play("up", "select");
        Assert.Contains("se 24 vol 60", Program.sounds);
        Assert.Equal(5, game.App().selMnu);
        Assert.True(game.Drew("デーモンの牙"));
        game.Play("back", "back", "back");
        Assert.True(game.Drew("合体魔法"));
        game.Play("down");
        Assert.Equal(6, game.App().selMnu);
    }
}
