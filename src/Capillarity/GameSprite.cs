using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    /// <summary>
    /// Enumeration for the splitting of the microtubes.
    /// </summary>
    public enum SplitDirection
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is no named member.
        /// </summary>
        Left = 1,
        Right = 2,
        Center = 3
    }

    /// <summary>
    /// Enumeration for the screens of the game.
    /// </summary>
    public enum GameScreen
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is no named screen.
        /// </summary>
        Game = 1,
        Help = 2,
        Scores = 3,
        Settings = 4,
        Title = 5
    }

    /// <summary>
    /// Base for everything drawn. Wall and WallRow place themselves from generated coordinates
    /// instead of X and Y.
    /// </summary>
    public abstract class GameSprite
    {
        /// <summary>
        /// The top left X position of this sprite.
        /// </summary>
        public float X { get; set; }
        /// <summary>
        /// The top left Y position of this sprite.
        /// </summary>
        public float Y { get; set; }
        /// <summary>
        /// The width of this sprite.
        /// </summary>
        public float Width { get; set; }
        /// <summary>
        /// The height of this sprite.
        /// </summary>
        public float Height { get; set; }
        /// <summary>
        /// Required so that the sprites can modify the screen sizes.
        /// </summary>
        public GraphicsDeviceManager Graphics { get; set; }

        /// <summary>
        /// Draws the sprite's current state to the screen.
        /// </summary>
        /// <param name="batch"></param>
        public abstract void Draw(SpriteBatch batch);

        /// <summary>
        /// Updates a sprite based on the elapsed time.
        /// </summary>
        /// <param name="gameTime"></param>
        public abstract void Update(GameTime gameTime);
    }
}
