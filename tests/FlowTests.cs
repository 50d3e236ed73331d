using System.IO;
using Xunit;

public class FlowTests
{
    [Fact]
    public void TitlePlayOpensModeSelectAndEscQuitsStoppingTheSession()
    {
        using (var game = new Game())
        {
            Assert.Contains("scenes: Title", game.Screen);
            Assert.Contains("Ads: banner hidden", game.Log);
            game.OpenLevel("Shapes", 1);
            Assert.Contains("GA: session started", game.Log);
            game.Esc();
            game.Esc();
            Assert.Contains("scenes: Title", game.Esc());
            Assert.Equal("quit", game.Esc());
            Assert.EndsWith("GA: session stopped", game.Log.TrimEnd());
        }
    }

    [Fact]
    public void FirstStartWritesAFreshSave()
    {
        using (var game = new Game())
        {
            Assert.Contains("\"ShapesLevel\":0", File.ReadAllText(Path.Combine(game.SaveFolder, "save.json")));
        }
    }
}
