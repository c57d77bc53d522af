/*
 * Keeps the leaderboard, the vibrate flag and the play count in
 * IsolatedStorageSettings.ApplicationSettings under the keys "leaderboard", "vibrate" and
 * "playcount". Load starts from an empty Leaderboard and replaces each value only when its key
 * exists and the cast succeeds. A missing or unreadable value quietly keeps the current one. Save
 * writes all three keys and then flushes them to storage.
 */
using System;
using System.IO.IsolatedStorage;

namespace Capillarity
{
    public static class SavedSettings
    {
        private static bool _initialized;

        public static bool Vibrate { get; set; }
        public static int PlayCount { get; set; }
        public static Leaderboard Leaderboard { get; set; }

        public static void Load()
        {
            Leaderboard = new Leaderboard();

            if (IsolatedStorageSettings.ApplicationSettings.Contains("leaderboard"))
            {
                try
                {
                    Leaderboard = (Leaderboard)IsolatedStorageSettings.ApplicationSettings["leaderboard"];
                    _initialized = true;
                }
                catch (Exception)
                {
                }
            }

            if (IsolatedStorageSettings.ApplicationSettings.Contains("vibrate"))
            {
                try
                {
                    Vibrate = (bool)IsolatedStorageSettings.ApplicationSettings["vibrate"];
                }
                catch (Exception)
                {
                }
            }

            if (IsolatedStorageSettings.ApplicationSettings.Contains("playcount"))
            {
                try
                {
                    PlayCount = (int)IsolatedStorageSettings.ApplicationSettings["playcount"];
                }
                catch (Exception)
                {
                }
            }
        }

        public static void Save()
        {
            IsolatedStorageSettings.ApplicationSettings["leaderboard"] = Leaderboard;
            IsolatedStorageSettings.ApplicationSettings["vibrate"] = Vibrate;
            IsolatedStorageSettings.ApplicationSettings["playcount"] = PlayCount;
            // Writing to the indexer only changes the in-memory settings, so this call is what
            // persists them.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
    }
}
