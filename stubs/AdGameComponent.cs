// Stand-in for the phone's ad service (Microsoft.Advertising.Mobile.Xna): it shows no ad.
namespace Microsoft.Advertising.Mobile.Xna
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Ignores every id and area, which the real ad service uses.
    /// </summary>
    public class AdGameComponent : GameComponent
    {
        public static AdGameComponent Current { get; private set; }

        private AdGameComponent(Game game) : base(game)
        {
        }

        public static void Initialize(Game game, string applicationId)
        {
            Current = new AdGameComponent(game);
        }

        public DrawableAd CreateAd(string adUnitId, Rectangle area)
        {
            return new DrawableAd();
        }
    }

    public class DrawableAd
    {
        public bool Visible { get; set; }
    }
}
