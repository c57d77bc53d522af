/*
 * Holds a run of wall rows that scroll as one screen-height unit. Draw places the background by
 * the strip's DistanceY relative to its first row. StartRow and EndRow are null for an empty
 * strip, so Draw and the game's collision code need at least one row.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Capillarity
{
    public class WallStrip
    {
        public int DistanceX { get; set; }
        public int DistanceY { get; set; }
        public GameState State { get; set; }
        public List<WallRow> Rows { get; set; }
        public WallRow StartRow
        {
            get
            {
                return GetStartRow();
            }
        }
        public WallRow EndRow
        {
            get
            {
                return GetEndRow();
            }
        }	

        public WallStrip()
        {
            Rows = new List<WallRow>();
        }

        public void Draw(SpriteBatch batch)
        {
            // dy is how far the strip has scrolled past its start row. The 480x800 background is
            // drawn at that offset only while dy is under 800.
            float dy = DistanceY - StartRow.TubeSegments[0].LeftWall.GeneratedY;
            if(dy < 800)
            {
                batch.Draw(Assets.Textures["mainbackground"], new Microsoft.Xna.Framework.Rectangle(0, (int)dy, 480, 800), Microsoft.Xna.Framework.Color.White); 
            }
            foreach(WallRow row in Rows)
            {
                row.Draw(batch);
            }

            // All walls are drawn in a second pass, after every row, so walls sit on top of all
            // row drawing.
            foreach(WallRow row in Rows)
            {
                foreach(TubeSegment ts in row.TubeSegments)
                {
                    ts.LeftWall.Draw(batch);
                    ts.RightWall.Draw(batch);
                }
            }
        }

        private WallRow GetStartRow()
        {
            WallRow startRow = null;

            if(Rows.Count > 0)
            {
                startRow = Rows[0];
            }

            return startRow;
        }

        private WallRow GetEndRow()
        {
            WallRow endRow = null;

            if(Rows.Count > 0)
            {
                endRow = Rows[Rows.Count - 1];
            }

            return endRow;
        }
    }
}
