using Xunit;

public class LoadingTests
{
    [Fact]
    public void StartShowsLoadingAtZeroPercentWithPlaceholderSongs()
    {
        using var game = new TestGame();
        Assert.Equal("Loading", game.Scene);
        Assert.Contains("Download Text: 0%", game.Screen());
        Assert.Equal(100, MusicModel.List.Count);
    }
}
