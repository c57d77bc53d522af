// Stand-in for the phone's marketplace and trial service (Microsoft.Xna.Framework.GamerServices.Guide).
// The game is never bought here: IsTrialMode is always true.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode
        {
            get { return true; }
        }

        public static bool IsScreenSaverEnabled { get; set; }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace opened for " + player + ".");
        }
    }
}
