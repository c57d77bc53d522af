using System.Reflection;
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

        [Fact]
        public void PastTheTrialLimitATapAfterGameOverDoesNotPlayAgain()
        {
            using (GameLoop game = Program.CreateGame())
            {
                game.RunOneFrame();
                FieldInfo collided = typeof(GameLoop).GetField("_collided", BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo restart = typeof(GameLoop).GetMethod("Restart", BindingFlags.NonPublic | BindingFlags.Instance);
                collided.SetValue(game, true);

                SavedSettings.PlayCount = 31;
                restart.Invoke(game, null);
                Assert.True((bool)collided.GetValue(game));

                SavedSettings.PlayCount = 30;
                restart.Invoke(game, null);
                Assert.False((bool)collided.GetValue(game));
            }
        }
    }
}
