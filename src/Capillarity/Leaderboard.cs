/*
 * Keeps up to 20 scores ordered from highest points down. AddScore inserts a new score before the
 * first entry it beats, or appends it when it beats none and there is room, then trims entries
 * past 20. GetScoreRank and LowestScore both rely on that order.
 */
using System;
using System.Collections.Generic;

namespace Capillarity
{
    /// <summary>
    /// Meant to be used as a serialized object.
    /// </summary>
    public class Leaderboard
    {
        private const int MAX_SCORES = 20;

        private List<Score> _scores;

        public int LowestScore { get { return GetLowestScore(); } }
        /// <summary>
        /// Returns the live list, so the ordering holds only while entries are added through
        /// AddScore.
        /// </summary>
        public List<Score> Scores { get { return _scores; } }

        public Leaderboard()
        {
            _scores = new List<Score>();
        }

        public void AddScore(int points, string name)
        {
            int index = -1;
            Score score = new Score();

            score.Date = DateTime.Now;
            score.Points = points;
            score.Name = name;

            if (_scores.Count > 0)
            {
                // Scanning from the end leaves the smallest index whose points are beaten: with
                // 90, 70, 50 and a new 60, index ends at 2 and the list becomes 90, 70, 60, 50.
                // Equal points do not beat an entry, so a tie goes after it.
                for (int i = _scores.Count - 1; i >= 0; i--)
                {
                    if (points > _scores[i].Points)
                    {
                        index = i;
                    }
                }
            }

            if (index > -1)
            {
                _scores.Insert(index, score);
            }
            else if (_scores.Count < MAX_SCORES)
            {
                _scores.Add(score);
            }

            // Only an insert can push the count past 20, and the lowest entries at the end are
            // dropped.
            if (_scores.Count > MAX_SCORES)
            {
                while (_scores.Count > MAX_SCORES)
                {
                    _scores.RemoveAt(_scores.Count - 1);
                }
            }
        }

        public int GetScoreRank(int points)
        {
            int result = 0;

            if (_scores.Count > 0)
            {
                for (int i = _scores.Count - 1; i >= 0; i--)
                {
                    // Uses >= so ties count: with 90, 70, 50 a score of 70 ranks 2, and 0 means it
                    // reaches none, including on an empty board.
                    if (points >= _scores[i].Points)
                    {
                        result = i + 1;
                    }
                }
            }

            return result;
        }

        private int GetLowestScore()
        {
            int result = 0;

            if (_scores.Count > 0)
            {
                // Given the descending order, the last entry is the lowest; an empty board reports
                // 0.
                result = _scores[_scores.Count - 1].Points;
            }

            return result;
        }
    }

    /// <summary>
    /// Meant to be used in a collection of a Leaderboard.
    /// </summary>
    public class Score
    {
        public int Points { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }

        public Score()
        {

        }
    }
}
