/*
 * Draws a panel whose background is the part of the popup texture matching its own X, Y, Width and
 * Height. The Caption is drawn in the header font at a 12, 8 offset, then each newline-separated
 * line of Text is drawn 32 px apart, starting 48 px below the top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    public class Popup : GameSprite
    {
        public string Caption { get; set; }

        public string Text { get; set; }

        public Popup() : base()
        {
            
        }

        public override void Draw(SpriteBatch batch)
        {
            Vector2 position = new Vector2(X, Y);
            Rectangle popupRectangle = new Rectangle((int)X, (int)Y, (int)Width, (int)Height);

            batch.Draw(Assets.Textures["popup"], position, popupRectangle, Color.White);

            Vector2 captionTextPosition = new Vector2(X + 12f, Y + 8f);
            batch.DrawString(Assets.Fonts["PopupHeader"], Caption, captionTextPosition, Color.White);

            // Text must not be null. Empty lines are kept, so a blank line still takes a 32 px
            // slot; line index 2 is drawn at Y + 112.
            string[] textLines = Text.Split(new string[] { "\n" }, StringSplitOptions.None);
            int lineIndex = 0;

            int lineSpan = 32;

            foreach (string line in textLines)
            {
                Vector2 textLinePosition = new Vector2(X + 12f,
                    Y + 48f + (lineIndex * lineSpan));
                batch.DrawString(Assets.Fonts["PopupText"], line, textLinePosition, Color.White);
                lineIndex++;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // no current need.
        }
    }
}
