/*
 * Drives GameLoop one frame at a time and reaches its private fields and methods by reflection, to
 * check content loading, the trial limit on playing again and when a score is recorded. Each test
 * builds its game through Program.CreateGame and disposes it. The tests write static SavedSettings
 * values, so they must not run at the same time.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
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

                // Assert.Equal compares in order, so the keys have to come out sorted exactly like
                // this.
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
                // Setting _collided stands for a game that has ended.
                collided.SetValue(game, true);

                // The Guide stub always reports trial mode, so 31 plays are past the limit and
                // Restart leaves the game over, while 30 still lets it restart.
                SavedSettings.PlayCount = 31;
                restart.Invoke(game, null);
                Assert.True((bool)collided.GetValue(game));

                SavedSettings.PlayCount = 30;
                restart.Invoke(game, null);
                Assert.False((bool)collided.GetValue(game));
            }
        }

        [Fact]
        public void AGamePausedOnTheWayRecordsOnlyItsFinalScoreAtGameOver()
        {
            using (GameLoop game = Program.CreateGame())
            {
                game.RunOneFrame();
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                object[] gameTime = { new GameTime() };
                // A new leaderboard keeps scores from other tests out of the count.
                SavedSettings.Leaderboard = new Leaderboard();

                typeof(GameLoop).GetMethod("Pause", flags).Invoke(game, gameTime);
                typeof(GameLoop).GetMethod("UpdateGame", flags).Invoke(game, gameTime);
                Assert.Empty(SavedSettings.Leaderboard.Scores);

                typeof(GameLoop).GetMethod("Continue", flags).Invoke(game, gameTime);
                ((GameState)typeof(GameLoop).GetField("_state", flags).GetValue(game)).DistanceY = 891;
                typeof(GameLoop).GetField("_collided", flags).SetValue(game, true);
                typeof(GameLoop).GetMethod("UpdateGame", flags).Invoke(game, gameTime);
                Assert.Equal(891, Assert.Single(SavedSettings.Leaderboard.Scores).Points);
            }
        }
    }
}
