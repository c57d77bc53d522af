/*
 * Checks that Leaderboard keeps at most twenty scores, highest first, and ranks a new score by the
 * place it would take.
 */
using System.Linq;
using Xunit;

namespace Capillarity.Tests
{
    public class LeaderboardTests
    {
        /// <summary>
        /// A full leaderboard of the scores 2000, 1900, ... 100.
        /// </summary>
        private static Leaderboard FullLeaderboard()
        {
            // Scores go in lowest first, 100 to 2000, so the descending order checked later comes
            // from the leaderboard, not from the insert order.
            Leaderboard leaderboard = new Leaderboard();
            for (int points = 100; points <= 2000; points += 100)
            {
                leaderboard.AddScore(points, "Player 1");
            }
            return leaderboard;
        }

        [Fact]
        public void ScoresStayInDescendingOrderAndAtMostTwentyAreKept()
        {
            Leaderboard leaderboard = FullLeaderboard();
            Assert.Equal(Enumerable.Range(1, 20).Select(i => 2100 - 100 * i), leaderboard.Scores.Select(s => s.Points));

            leaderboard.AddScore(50, "Player 1");
            Assert.Equal(20, leaderboard.Scores.Count);
            Assert.Equal(100, leaderboard.LowestScore);

            // 1550 goes after 2000 to 1600, at index 5, and pushes 100 off the end, so 200 becomes
            // the lowest.
            leaderboard.AddScore(1550, "Player 1");
            Assert.Equal(20, leaderboard.Scores.Count);
            Assert.Equal(1550, leaderboard.Scores[5].Points);
            Assert.Equal(200, leaderboard.LowestScore);
        }

        [Fact]
        public void ScoreRankIsThePlaceTheScoreWouldTakeOrZero()
        {
            Leaderboard leaderboard = FullLeaderboard();

            Assert.Equal(1, leaderboard.GetScoreRank(2500));
            Assert.Equal(6, leaderboard.GetScoreRank(1550));
            // A score equal to the lowest of a full board still ranks 20, while 50 is below it and
            // gets 0.
            Assert.Equal(20, leaderboard.GetScoreRank(100));
            Assert.Equal(0, leaderboard.GetScoreRank(50));
        }
    }
}
