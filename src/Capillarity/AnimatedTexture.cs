/*
 * Plays a horizontal strip of equal-width frames cut from one texture. Load sets the texture,
 * frame count and frame duration, and it must run before UpdateFrame or DrawFrame, which read
 * them. UpdateFrame advances the current frame from elapsed seconds. DrawFrame cuts that frame out
 * and draws it with the stored rotation, origin, scale and depth. Pause, Play, Reset and Stop only
 * toggle the paused flag or rewind to frame 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    public class AnimatedTexture
    {
        int framecount = 0;
        Texture2D myTexture;
        private float TimePerFrame;
        private int Frame;
        private float TotalElapsed;
        private bool Paused;

        public float Rotation;
        public float Scale;
        public float Depth;
        public Vector2 Origin;

        public AnimatedTexture(Vector2 origin, float rotation, float scale, float depth)
        {
            this.Origin = origin;
            this.Rotation = rotation;
            this.Scale = scale;
            this.Depth = depth;
        }

        public void Load(ContentManager content, string asset, int frameCount, int framesPerSec)
        {
            framecount = frameCount;
            myTexture = content.Load<Texture2D>(asset);
            // The float cast keeps the division from truncating to 0; 4 frames per second gives
            // 0.25 s per frame.
            TimePerFrame = (float)1 / framesPerSec;
            Frame = 0;
            TotalElapsed = 0;
            Paused = false;
        }

        public void UpdateFrame(float elapsed)
        {
            if (Paused)
                return;

            TotalElapsed += elapsed;
            // Advances at most one frame per call, and only when the accumulated time strictly
            // exceeds one frame's time.
            if (TotalElapsed > TimePerFrame)
            {
                Frame++;
                // Keep the Frame between 0 and the total frames, minus one.
                Frame = Frame % framecount;
                // Leftover time is carried rather than zeroed: with 0.25 s frames, 0.3 s
                // accumulated leaves 0.05 s toward the next frame.
                TotalElapsed -= TimePerFrame;
            }
        }

        public void DrawFrame(SpriteBatch batch, Vector2 screenPos)
        {
            DrawFrame(batch, Frame, screenPos);
        }

        public void DrawFrame(SpriteBatch batch, int frame, Vector2 screenPos)
        {
            // Frames are laid side by side at equal widths: a 256 px texture with 4 frames gives
            // 64 px frames, and frame 2 starts at x = 128.
            int FrameWidth = myTexture.Width / framecount;
            Rectangle sourcerect = new Rectangle(FrameWidth * frame, 0, FrameWidth, myTexture.Height);
            batch.Draw(myTexture, screenPos, sourcerect, Color.White,
                Rotation, Origin, Scale, SpriteEffects.None, Depth);
        }

        public bool IsPaused
        {
            get { return Paused; }
        }
        public void Reset()
        {
            Frame = 0;
            TotalElapsed = 0;
        }
        public void Stop()
        {
            // Pausing before rewinding means a later Play resumes from frame 0 with no carried
            // time.
            Pause();
            Reset();
        }
        public void Play()
        {
            Paused = false;
        }
        public void Pause()
        {
            Paused = true;
        }
    }
}
