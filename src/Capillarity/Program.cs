using Microsoft.Xna.Framework;

namespace Capillarity
{
    public static class Program
    {
        public static void Main()
        {
            using (GameLoop game = CreateGame())
            {
                game.Run();
            }
        }

        /// <summary>
        /// Creates the game.  On a desktop the phone's full screen is a 480x800 window.
        /// </summary>
        public static GameLoop CreateGame()
        {
            GameLoop game = new GameLoop();
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.IsFullScreen = false;
            return game;
        }
    }
}
