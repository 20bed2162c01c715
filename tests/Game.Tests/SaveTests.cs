// Save and resume: a classic game saved at a turn's end comes back after a restart.
using Xunit;

public class SaveTests
{
    [Fact]
    public void AClassicGameComesBackAfterARestart()
    {
        TestHost.Start();
        TestHost.GoClassic();
        Core.PlayTurn();
        Core.PlayTurn();
        string board = Core.Board();
        Assert.Contains("turn 3", board);

        TestHost.Restart();
        TestHost.GoClassic();
        Assert.Equal(board, Core.Board());

        TestHost.Start();
        TestHost.GoClassic();
        Assert.Contains("turn 1 balls 1 score 0", Core.Board());
    }
}
