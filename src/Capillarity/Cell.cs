/*
 * A 16 by 16 sprite that draws the current frame of its assigned AnimatedTexture at its top-left
 * X, Y. Its Update is empty, so nothing here moves it or advances its animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Capillarity
{
    public class Cell : GameSprite
    {
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public AnimatedTexture CellTexture { get; set; }

        public Cell() : base()
        {
            VelocityX = 0;
            VelocityY = 10;
            Height = 16;
            Width = 16;
        }

        public override void Draw(SpriteBatch batch)
        {
            Vector2 position = new Vector2(X, Y);
            // CellTexture must be assigned and loaded before Draw is called.
            CellTexture.DrawFrame(batch, position);
        }

        public override void Update(GameTime gameTime)
        {
        }
    }
}
