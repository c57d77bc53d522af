using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    public class WallRow : GameSprite
    {
        private const int SCREEN_HEIGHT = 800;
        private const int SCREEN_WIDTH = 480;

        /// <summary>
        /// The 0-based position of this row relative to the strip.
        /// </summary>
        public int RowNumber { get; set; }
        /// <summary>
        /// How far (in px) this row has moved since the start of the game.
        /// </summary>
        public int DistanceX { get; set; }
        /// <summary>
        /// How far (in px) this row has moved since the start of the game.
        /// </summary>
        public int DistanceY { get; set; }
        /// <summary>
        /// All of the tube segments associated with this row.
        /// </summary>
        public List<TubeSegment> TubeSegments { get; set; }

        public WallRow() : base()
        {
            TubeSegments = new List<TubeSegment>();
        }

        /// <summary>
        /// Needs at least one segment. The row's screen Y comes from the first segment's left wall
        /// and is used for all segments.
        /// </summary>
        public override void Draw(SpriteBatch batch)
        {
            Wall w = TubeSegments[0].LeftWall;
            float drawY = SCREEN_HEIGHT - (w.GeneratedY - w.ParentWallStrip.DistanceY);

            bool inWave = false;
            // WaveHeight counts up from the screen bottom. At drawY 750 the row is 50px up, so a
            // wave of 60 covers it. A null State never counts as in the wave.
            if (w.ParentWallStrip.State != null && w.ParentWallStrip.State.WaveHeight > (SCREEN_HEIGHT - drawY))
            {
                inWave = true;
            }

            foreach (TubeSegment seg in TubeSegments)
            {
                // Drawn at the left wall's centre, while the source rectangle starts at its left
                // edge. The width spans left wall to right wall, and the height comes from the
                // right wall.
                float midPoint = (seg.LeftWall.GeneratedX + (seg.LeftWall.Width / 2));
                float width = seg.RightWall.GeneratedX - seg.LeftWall.GeneratedX;
                Vector2 position = new Vector2(midPoint, drawY);
                Rectangle usedRectangle = new Rectangle((int)seg.LeftWall.GeneratedX, (int)drawY, (int)width, (int)seg.RightWall.Height);
                if (inWave)
                {
                    batch.Draw(Assets.Textures["wavebackground"], position, usedRectangle, Color.White);
                }
                else
                {
                    batch.Draw(Assets.Textures["background"], position, usedRectangle, Color.White);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {

        }
    }
}
