/*
 * Checks that Load keeps the current values when the stored entries have the wrong type: a string
 * for vibrate and a long for playcount.
 */
using System.IO.IsolatedStorage;
using Xunit;

namespace Capillarity.Tests
{
    public class SavedSettingsTests
    {
        [Fact]
        public void LoadIgnoresStoredValuesOfTheWrongType()
        {
            SavedSettings.Vibrate = true;
            SavedSettings.PlayCount = 7;
            IsolatedStorageSettings.ApplicationSettings["vibrate"] = "false";
            IsolatedStorageSettings.ApplicationSettings["playcount"] = 9L;

            SavedSettings.Load();

            Assert.True(SavedSettings.Vibrate);
            Assert.Equal(7, SavedSettings.PlayCount);
        }
    }
}
