/*
 * Builds wall strips from a seed row the way a game starts its tube and checks the rows they hold.
 * A first strip is generated from the seed with true, and later strips from the previous strip's
 * EndRow with false. The screen is 480 pixels wide, which bounds every wall's X.
 */
using Xunit;

namespace Capillarity.Tests
{
    public class WallStripGeneratorTests
    {
        /// <summary>
        /// The seed row that GameLoop starts a game's tube from.
        /// </summary>
        private static WallRow GameSeedRow()
        {
            TubeSegment segment = new TubeSegment();
            segment.LeftWall = new Wall(150, -10);
            segment.RightWall = new Wall(300, -10);
            WallRow seedRow = new WallRow();
            seedRow.TubeSegments.Add(segment);
            return seedRow;
        }

        [Fact]
        public void FirstStripHasEightyStraightRowsWhoseWallsKnowTheirStrip()
        {
            // The seed row sits at Y -10, so the first strip's 80 rows are expected 10 apart from
            // 0 upward, with the left wall held at X 150 and the right one within 4 of 300.
            WallStrip strip = new WallStripGenerator().Generate(GameSeedRow(), true);

            Assert.Equal(80, strip.Rows.Count);
            for (int i = 0; i < strip.Rows.Count; i++)
            {
                TubeSegment segment = Assert.Single(strip.Rows[i].TubeSegments);
                Assert.Equal(10 * i, segment.LeftWall.GeneratedY);
                Assert.Equal(10 * i, segment.RightWall.GeneratedY);
                Assert.Equal(150, segment.LeftWall.GeneratedX);
                Assert.InRange(segment.RightWall.GeneratedX, 296, 300);
                Assert.Same(strip, segment.LeftWall.ParentWallStrip);
                Assert.Same(strip, segment.RightWall.ParentWallStrip);
            }
        }

        [Fact]
        public void ChainedStripsKeepEveryWallOnTheScreen()
        {
            WallStripGenerator generator = new WallStripGenerator();
            WallStrip strip = generator.Generate(GameSeedRow(), true);

            // Each of thirty-six chained strips has to keep 80 rows and every wall between X 0 and
            // 480 minus its width.
            for (int i = 0; i < 36; i++)
            {
                strip = generator.Generate(strip.EndRow, false);
                Assert.Equal(80, strip.Rows.Count);
                foreach (WallRow row in strip.Rows)
                {
                    foreach (TubeSegment segment in row.TubeSegments)
                    {
                        Assert.InRange(segment.LeftWall.GeneratedX, 0, 480 - segment.LeftWall.Width);
                        Assert.InRange(segment.RightWall.GeneratedX, 0, 480 - segment.RightWall.Width);
                    }
                }
            }
        }

        [Fact]
        public void SeedRowWithoutTubeSegmentGivesAnEmptyStrip()
        {
            Assert.Empty(new WallStripGenerator().Generate(new WallRow(), false).Rows);
        }
    }
}
