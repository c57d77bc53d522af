using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Capillarity.Tests
{
    public class GameLoopTests
    {
        [Fact]
        public void StartRunsTheTitleFrameWithEveryFontAndTextureLoaded()
        {
            using (GameLoop game = Program.CreateGame())
            {
                game.RunOneFrame();

                Assert.Equal(new[] { "PopupHeader", "PopupText", "ScoreText", "TitleHeader", "TitleText" }, Assets.Fonts.Keys);
                Assert.Equal(new[] { "background", "cell", "heart", "mainbackground", "popup", "wall", "wavebackground" }, Assets.Textures.Keys);
            }
        }
    }
}
