using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    /// <summary>
    /// A simple wall class meant to be used in tandem with the
    /// TubeSegment class.
    /// </summary>
    public class Wall : GameSprite
    {
        /// <summary>
        /// Screen height used to flip Y: generated Y grows upward from the bottom, screen Y grows
        /// downward.
        /// </summary>
        private const int SCREEN_HEIGHT = 800;
        private const int SCREEN_WIDTH = 480;
        private const int DEFAULT_HEIGHT = 10;
        private const int DEFAULT_WIDTH = 8;

        /// <summary>
        /// The X distance this wall will move in the next update.
        /// </summary>
        public float DistanceX { get; set; }
        /// <summary>
        /// The Y distance this wall will move in the next update.
        /// </summary>
        public float DistanceY { get; set; }

        /// <summary>
        /// The location of this wall when it was generated;
        /// </summary>
        public float GeneratedX { get; set; } 
        /// <summary>
        /// The location of this wall when it was generated;
        /// </summary>
        public float GeneratedY { get; set; } 
        /// <summary>
        /// Reference to the parent tube segment this wall is associated with.
        /// </summary>
        public TubeSegment ParentTubeSegment { get; set; } 
        /// <summary>
        /// Reference to the parent wall row this wall is associated with.
        /// </summary>
        public WallRow ParentWallRow { get; set; }
        /// <summary>
        /// Reference to the wall strip this wall is associated with.
        /// This is quite beneficial for calculating distance related travel.
        /// </summary>
        public WallStrip ParentWallStrip { get; set; }

        public Wall() : base()
        {
            // Default size is 8 wide by 10 high.
            Height = DEFAULT_HEIGHT;
            Width = DEFAULT_WIDTH;
        }

        /// <summary>
        /// Generated coordinates never change; scrolling is applied only when drawing, through the
        /// strip's DistanceY.
        /// </summary>
        public Wall(float generatedX, float generatedY) : this()
        {
            GeneratedX = generatedX;
            GeneratedY = generatedY;
        }

        public override void Draw(SpriteBatch batch)
        {
            float x = GeneratedX;
            // Invert the Y axis.
            float y = SCREEN_HEIGHT - (GeneratedY - ParentWallStrip.DistanceY);
            Vector2 position = new Vector2(x, y);

            batch.Draw(Assets.Textures["wall"], position, null, Color.White);
        }

        public override void Update(GameTime gameTime)
        {

        }
    }
}
