/*
 * Builds the tube walls row by row as a state machine. Generate chains 80 rows, each built by
 * GenerateRow from the row before it, and links every wall to the new strip. A row is a merge row
 * (two segments drifting together, joining, then the joined tube narrowing), a split row (one
 * segment widening, then cut in two) or a normal row. In a normal row each segment's left wall
 * steps sideways by a direction and distance that UpdateWallShift keeps away from the screen edges
 * and from the other segment. The phase, shift and taper fields persist across rows and across
 * Generate calls, so a strip continues the one whose last row it is given.
 */
using System;
using Microsoft.Xna.Framework;

namespace Capillarity
{
    /// <summary>
    /// A state machine that generates the shape of the simulated microtube walls.
    /// </summary>
    public class WallStripGenerator
    {
        #region Public Static Properties

        /// <summary>
        /// The chance that the tube will merge from 2 segments into 1 segment.
        /// Default Value = 0.014
        /// </summary>
        public const double DEFAULT_MERGE_CHANCE = 0.014f;
        /// <summary>
        /// The chance that a tube segment will split into 2 segments.
        /// Default Value = 0.01
        /// </summary>
        public const double DEFAULT_SPLIT_CHANCE = 0.01f;
        /// <summary>
        /// The chance that tube segments will taper, making them more narrow.
        /// Default Value = 0.01
        /// </summary>
        public const double DEFAULT_TAPERING_CHANCE = 0.01f;

        #endregion

        #region Private Members

        #region Constants

        /// <summary>
        /// Rows per strip; with 10 px walls, 80 rows span 800 px.
        /// </summary>
        private const int DEFAULT_ROW_COUNT = 80;
        /// <summary>
        /// A normal row tapers when the previous row's truncated Y is a multiple of this, for
        /// example Y 1600 but not 1610.
        /// </summary>
        private const int DEFAULT_TAPERING_DISTANCE = 800;
        private const int MAX_TUBES = 4;

        /// <summary>
        /// Pixels a taper removes from a tube's width, and also how much each counted taper lowers
        /// the width a merged tube narrows back to.
        /// </summary>
        private const int TAPER_WIDTH = 4;

        /// <summary>
        /// A tube whose first segment is 20 px wide or less, measured wall X to wall X, is never
        /// tapered.
        /// </summary>
        private const int MIN_TUBE_WIDTH = 20;

        #endregion

        #region Booleans

        /// <summary>
        /// _merging and _splitting mark which phase GenerateRow is in, and a phase starts only when
        /// neither is set. _mergedTubes is set once a merge has joined its two segments into one,
        /// which unlocks the narrowing step.
        /// </summary>
        private bool _mergedTubes = false;
        private bool _merging = false;
        private bool _splitting = false;

        #endregion

        #region Integers

        /// <summary>
        /// Reset to 0 by each Generate call and read by the split and merge start tests.
        /// </summary>
        private int _rowCount = 0;
        /// <summary>
        /// _shift is the sign (+1 right, -1 left) of the first segment's sideways step, and
        /// _shiftDistance is its size in px. Both persist from row to row and across strips until
        /// UpdateWallShift flips or forces them.
        /// </summary>
        private int _shift = 1;
        private int _shiftDistance = 4;
        /// <summary>
        /// Direction and step for the second segment of a two-segment row, updated by
        /// UpdateWallShift with index 1.
        /// </summary>
        private int _secondShift = 0;
        private int _secondShiftDistance = 0;
        /// <summary>
        /// Rows generated so far in the current merge and split; each phase's branch increments its
        /// own counter once per row.
        /// </summary>
        private int _mergeRows = 0;
        private int _splitRows = 0;
        /// <summary>
        /// Tapers since the last split start or merge join; each one lowers the merged tube's
        /// narrowing target by TAPER_WIDTH.
        /// </summary>
        private int _taperCount = 0;

        /// <summary>
        /// A split lasts 14 rows: 13 that widen the tube and a final one that cuts it in two.
        /// </summary>
        private const int ROWS_NEEDED_FOR_SPLIT = 14;

        /// <summary>
        /// A merge phase closes after 60 rows, and the join is forced on the 60th row if the
        /// segments have not met by then.
        /// </summary>
        private const int ROWS_NEEDED_FOR_MERGE = 60;

        #endregion

        #region Floats

        /// <summary>
        /// Left-wall step for a Center split; it is half of SPLIT_SHIFT, so each wall moves 4 px
        /// outward.
        /// </summary>
        private float _halfSplitShift = 4f;
        /// <summary>
        /// Inner width (right wall X minus the left wall's right edge) recorded on the first
        /// widening row of a split, with -1 meaning not yet recorded. A later merge narrows the
        /// joined tube back to this width.
        /// </summary>
        private float _splitWidth = 0f;

        /// <summary>
        /// Each segment moves this far toward the other on every merge row, so the gap between them
        /// closes by 12 px a row.
        /// </summary>
        private const float MERGE_SHIFT = 6f;

        /// <summary>
        /// A tube widens by this much on each split row, whichever side moves.
        /// </summary>
        private const float SPLIT_SHIFT = 8f;

        #endregion

        #region Objects

        /// <summary>
        /// Shared by every random choice in the generator; it is seeded from the millisecond part
        /// of the current time.
        /// </summary>
        private Random _random;
        private SplitDirection _splitDirection = SplitDirection.Center;

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// The chance that the tube will merge from 2 segments into 1 segment.
        /// Default Value = 0.014
        /// </summary>
        public double MergeChance { get; set; }
        /// <summary>
        /// The chance that a tube segment will split into 2 segments.
        /// Default Value = 0.01
        /// </summary>
        public double SplitChance { get; set; }
        /// <summary>
        /// The chance that tube segments will taper, making them more narrow.
        /// Default Value = 0.01
        /// </summary>
        public double TaperingChance { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts with the default chances and the first segment drifting right by 4 px a row.
        /// </summary>
        public WallStripGenerator()
        {
            MergeChance = DEFAULT_MERGE_CHANCE;
            SplitChance = DEFAULT_SPLIT_CHANCE;
            TaperingChance = DEFAULT_TAPERING_CHANCE;

            _shift = 1;
            _shiftDistance = 4;
            _halfSplitShift = 4f;
            _random = new Random(DateTime.Now.Millisecond);
        }

        /// <summary>
        /// Performs the actions of the state machine for the simulated microtube wall.
        /// Updates are performed on the individual walls in the strips of rows.
        /// Each routine calls the GenerateRow function, which does the actual grunt work of 
        /// modifying the rows.
        /// </summary>
        /// <param name="lastRow"></param>
        /// <param name="firstStrip"></param>
        /// <returns></returns>
        public WallStrip Generate(WallRow lastRow, bool firstStrip)
        {
            // Only the row counter is reset here; split, merge, shift and taper state carry over
            // so the new strip continues the old one's shape.
            _rowCount = 0;
            WallStrip newWallStrip = new WallStrip();

            // A previous row with no segments yields an empty strip, since GenerateRow reads
            // segment 0.
            if (lastRow.TubeSegments.Count > 0)
            {
                for (int i = 0; i < DEFAULT_ROW_COUNT; i++)
                {
                    // The first row is built from the passed-in last row of the previous strip,
                    // and each later row from the one just made.
                    WallRow wallRow = GenerateRow(lastRow, firstStrip);

                    wallRow.RowNumber = i;

                    foreach (TubeSegment ts in wallRow.TubeSegments)
                    {
                        // Wall and row drawing compute screen Y from the strip's DistanceY through
                        // this link, so every wall must point to the strip it is drawn with.
                        ts.LeftWall.ParentWallStrip = newWallStrip;
                        ts.RightWall.ParentWallStrip = newWallStrip;
                    }

                    newWallStrip.Rows.Add(wallRow);
                    lastRow = wallRow;
                }
            }

            return newWallStrip;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Performs the actual in-the-loop calculations and updates the strip.
        /// Generates rows of walls using the previously generated rows.
        /// Makes updates to the generated walls to add interesting features
        /// to the simulated microtube.
        /// </summary>
        /// <param name="lastRow"></param>
        /// <param name="firstStrip"></param>
        /// <returns></returns>
        private WallRow GenerateRow(WallRow lastRow, bool firstStrip)
        {
            bool taper = false;
            WallRow thisRow = new WallRow();

            // Only the first segment's walls feed the start checks, the row Y and tubeWidth, even
            // when the previous row has two segments.
            Wall previousLeftWall = lastRow.TubeSegments[0].LeftWall;
            Wall previousRightWall = lastRow.TubeSegments[0].RightWall;

            float leftWallX = previousLeftWall.GeneratedX;
            float rightWallX = previousRightWall.GeneratedX;
            // Measured wall X to wall X, so it includes the left wall's 8 px width; walls at 100
            // and 300 give 200.
            float tubeWidth = rightWallX - leftWallX;

            #region Check Splitting and Merging State

            // Phases end before the start tests run, so the row that ends one can start a new
            // phase or become a normal row in the same call.
            if (_merging && _mergeRows >= ROWS_NEEDED_FOR_MERGE)
            {
                _merging = false;
                _mergedTubes = true;
            }
            // Clearing _mergedTubes after a split means a later merge must join its segments again
            // before it can narrow.
            if (_splitting && _splitRows >= ROWS_NEEDED_FOR_SPLIT)
            {
                _splitting = false;
                _mergedTubes = false;
            }

            #endregion

            #region Commence Splitting and Merging

            // New phases start only on later strips, and only when no phase is running.
            if (_merging == false && _splitting == false && firstStrip == false)
            {
                if (lastRow.TubeSegments.Count == 1)
                {
                    int maxSplitStartRow = 66;

                    // The 120 and 360 px bounds leave room for the 13 widening rows of 8 px (104
                    // px): a Left split's left wall stays beyond 16 px and a Right split's right
                    // wall stays below 464 px.
                    if (_rowCount % 2 == 0 && _rowCount < maxSplitStartRow
                        && leftWallX > 120 && rightWallX < 360
                        && _random.NextDouble() <= SplitChance)
                    {
                        _splitting = true;
                        _splitRows = 0;
                        // -1 tells the first widening row to record the starting width; the taper
                        // count restarts with the split.
                        _splitWidth = -1;
                        _taperCount = 0;

                        // Random.Next(1, 3) returns 1 or 2, so this picks Left or Right.
                        int direction = _random.Next(1, 3);
                        _splitDirection = (SplitDirection)direction;
                    }
                }
                else if (lastRow.TubeSegments.Count == 2 && _rowCount % 2 == 0 && _rowCount < 20 
                    && _random.NextDouble() <= MergeChance)
                {
                    // Clearing _mergedTubes makes narrowing wait until this merge has joined its
                    // segments.
                    _merging = true;
                    _mergeRows = 0;
                    _mergedTubes = false;
                }
            }

            #endregion

            #region Generate Splitting and Merging Rows

            if (_merging)
            {
                if (lastRow.TubeSegments.Count == 2)
                {
                    #region Don't Interpolate and Finish Merging

                    // True on the 60th merge row (_mergeRows 59), forcing the join even if the
                    // segments have not touched.
                    bool finishingMerge = _mergeRows + 1 >= ROWS_NEEDED_FOR_MERGE;

                    // Joins when the first segment's right wall, including its width, passes the
                    // second segment's left wall X.
                    if (lastRow.TubeSegments[0].RightWall.GeneratedX + lastRow.TubeSegments[0].RightWall.Width
                        > lastRow.TubeSegments[1].LeftWall.GeneratedX ||
                        finishingMerge)
                    {
                        // Each new row sits one wall height (10 px) below the previous row in
                        // generated Y.
                        float generatedY = previousLeftWall.GeneratedY + previousLeftWall.Height;
                        float generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX;
                        // The joined tube spans from the first segment's left wall to the second
                        // segment's right wall.
                        float generatedX2 = lastRow.TubeSegments[1].RightWall.GeneratedX;

                        Wall wall = new Wall(generatedX, generatedY);
                        Wall wall2 = new Wall(generatedX2, generatedY);

                        // Create a new tube segment and add the walls to it.
                        TubeSegment tubeSegment = new TubeSegment();
                        tubeSegment.LeftWall = wall;
                        tubeSegment.RightWall = wall2;

                        // Set wall parents.
                        tubeSegment.LeftWall.ParentTubeSegment = tubeSegment;
                        tubeSegment.RightWall.ParentTubeSegment = tubeSegment;
                        tubeSegment.LeftWall.ParentWallRow = thisRow;
                        tubeSegment.RightWall.ParentWallRow = thisRow;

                        thisRow.TubeSegments.Add(tubeSegment);

                        _mergedTubes = true;
                        // Resetting the count makes narrowing target _splitWidth itself until new
                        // tapers occur.
                        _taperCount = 0;
                    }
                    #endregion
                    #region Merging: Interpolate From 2 To 1.

                    else
                    {
                        float baseY = previousLeftWall.GeneratedY + previousLeftWall.Height;

                        #region First Bar

                        // Both walls of the first segment move right and both walls of the second
                        // move left by 6 px, so each segment keeps its width. A right wall at 200
                        // (edge 208) and a left wall at 240 become 206 (edge 214) and 234. Two
                        // rows later the edge is at 226 against 222, so the following row is the
                        // join.
                        float generatedX1 = lastRow.TubeSegments[0].LeftWall.GeneratedX + MERGE_SHIFT;
                        float generatedX2 = lastRow.TubeSegments[0].RightWall.GeneratedX + MERGE_SHIFT;

                        Wall wall1 = new Wall(generatedX1, baseY);
                        Wall wall2 = new Wall(generatedX2, baseY);

                        // Create a new tube segment and add the walls to it.
                        TubeSegment tube1 = new TubeSegment();
                        tube1.LeftWall = wall1;
                        tube1.RightWall = wall2;

                        // Set wall parents.
                        tube1.LeftWall.ParentTubeSegment = tube1;
                        tube1.RightWall.ParentTubeSegment = tube1;
                        tube1.LeftWall.ParentWallRow = thisRow;
                        tube1.RightWall.ParentWallRow = thisRow;

                        thisRow.TubeSegments.Add(tube1);

                        #endregion

                        #region Second Bar

                        float generatedX3 = lastRow.TubeSegments[1].LeftWall.GeneratedX - MERGE_SHIFT;
                        float generatedX4 = lastRow.TubeSegments[1].RightWall.GeneratedX - MERGE_SHIFT;

                        Wall wall3 = new Wall(generatedX3, baseY);
                        Wall wall4 = new Wall(generatedX4, baseY);

                        // Create a new tube segment and add the walls to it.
                        TubeSegment tube2 = new TubeSegment();
                        tube2.LeftWall = wall3;
                        tube2.RightWall = wall4;

                        // Set wall parents.
                        tube2.LeftWall.ParentTubeSegment = tube2;
                        tube2.RightWall.ParentTubeSegment = tube2;
                        tube2.LeftWall.ParentWallRow = thisRow;
                        tube2.RightWall.ParentWallRow = thisRow;

                        thisRow.TubeSegments.Add(tube2);

                        #endregion
                    }
                    #endregion
                }
                else if (lastRow.TubeSegments.Count == 1 && _mergedTubes == true)
                {
                    // Excludes the left wall's width, matching how _splitWidth was measured.
                    float width = lastRow.TubeSegments[0].RightWall.GeneratedX - (lastRow.TubeSegments[0].LeftWall.GeneratedX + lastRow.TubeSegments[0].LeftWall.Width);

                    // Only the right wall moves, 6 px left per row, while the width stays above
                    // the target. A 180 px width with a 100 px target and no tapers takes 14 rows
                    // and ends at 96 px.
                    if (width > _splitWidth - (_taperCount * TAPER_WIDTH))
                    {
                        float generatedY = previousLeftWall.GeneratedY + previousLeftWall.Height;
                        float generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX;

                        Wall wall = new Wall(generatedX, generatedY);

                        Wall wall2 = new Wall(lastRow.TubeSegments[0].RightWall.GeneratedX - MERGE_SHIFT, generatedY);

                        // Create a new tube segment and add the walls to it.
                        TubeSegment tubeSegment = new TubeSegment();
                        tubeSegment.LeftWall = wall;
                        tubeSegment.RightWall = wall2;

                        // Set wall parents.
                        tubeSegment.LeftWall.ParentTubeSegment = tubeSegment;
                        tubeSegment.RightWall.ParentTubeSegment = tubeSegment;
                        tubeSegment.LeftWall.ParentWallRow = thisRow;
                        tubeSegment.RightWall.ParentWallRow = thisRow;

                        thisRow.TubeSegments.Add(tubeSegment);
                    }
                    else
                    {
                        // Leaves this row empty, so the normal-row path below builds it from the
                        // narrowed tube.
                        _merging = false;
                    }
                }

                // Counts every merge row, including the one that ends narrowing.
                _mergeRows++;
            }
            else if (_splitting)
            {
                // On the final split row the widened tube is cut at its midpoint with a 2 px gap:
                // left X 100 and width 200 give segments from 100 to 199 and from 201 to 300.
                if (_splitRows + 1 >= ROWS_NEEDED_FOR_SPLIT)
                {
                    float generatedY = previousLeftWall.GeneratedY + previousLeftWall.Height;
                    float generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX;
                    float middle = generatedX + (tubeWidth / 2);

                    Wall wall1 = new Wall(generatedX, generatedY);
                    Wall wall2 = new Wall(middle - 1, generatedY);

                    // Create a new TubeSegment and add the walls to it.
                    TubeSegment tubeSegment1 = new TubeSegment();
                    tubeSegment1.LeftWall = wall1;
                    tubeSegment1.RightWall = wall2;

                    // Set wall parents.
                    tubeSegment1.LeftWall.ParentTubeSegment = tubeSegment1;
                    tubeSegment1.RightWall.ParentTubeSegment = tubeSegment1;
                    tubeSegment1.LeftWall.ParentWallRow = thisRow;
                    tubeSegment1.RightWall.ParentWallRow = thisRow;

                    thisRow.TubeSegments.Add(tubeSegment1);

                    Wall wall3 = new Wall(middle + 1, generatedY);
                    Wall wall4 = new Wall(generatedX + tubeWidth, generatedY);

                    // Create a new TubeSegment and add the walls to it.
                    TubeSegment tubeSegment2 = new TubeSegment();
                    tubeSegment2.LeftWall = wall3;
                    tubeSegment2.RightWall = wall4;

                    // Set wall parents.
                    tubeSegment2.LeftWall.ParentTubeSegment = tubeSegment2;
                    tubeSegment2.RightWall.ParentTubeSegment = tubeSegment2;
                    tubeSegment2.LeftWall.ParentWallRow = thisRow;
                    tubeSegment2.RightWall.ParentWallRow = thisRow;

                    thisRow.TubeSegments.Add(tubeSegment2);
                }
                else
                {
                    if (_splitWidth == -1)
                    {
                        // Recorded from the tube before any widening has happened.
                        _splitWidth = lastRow.TubeSegments[0].RightWall.GeneratedX - (lastRow.TubeSegments[0].LeftWall.GeneratedX + lastRow.TubeSegments[0].LeftWall.Width);
                    }

                    float generatedY = previousLeftWall.GeneratedY + previousLeftWall.Height;
                    float generatedX = 0;

                    // Center moves the left wall 4 px out, Left moves it 8 px and Right leaves it
                    // in place. The right wall then sits tubeWidth + 8 past it, so the width grows
                    // 8 px every row, and a 200 px tube reaches 304 px by the cut.
                    switch (_splitDirection)
                    {
                        case SplitDirection.Center:
                            generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX - _halfSplitShift;
                            break;
                        case SplitDirection.Left:
                            generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX - SPLIT_SHIFT;
                            break;
                        case SplitDirection.Right:
                            generatedX = lastRow.TubeSegments[0].LeftWall.GeneratedX;
                            break;
                    }

                    Wall wall1 = new Wall(generatedX, generatedY);
                    Wall wall2 = new Wall(generatedX + tubeWidth + SPLIT_SHIFT, generatedY);

                    // Create a new tube segment and add the walls to it.
                    TubeSegment tubeSegment = new TubeSegment();
                    tubeSegment.LeftWall = wall1;
                    tubeSegment.RightWall = wall2;

                    // Set wall parents.
                    tubeSegment.LeftWall.ParentTubeSegment = tubeSegment;
                    tubeSegment.RightWall.ParentTubeSegment = tubeSegment;
                    tubeSegment.LeftWall.ParentWallRow = thisRow;
                    tubeSegment.RightWall.ParentWallRow = thisRow;

                    thisRow.TubeSegments.Add(tubeSegment);
                }

                _splitRows++;
            }

            #endregion

            #region Generate Normal Rows

            // Rows that the phase branches left empty, and every row when no phase runs, follow
            // the previous row's segments.
            if (thisRow.TubeSegments.Count == 0)
            {
                // Check to see if we should taper the tubes
                if (tubeWidth > MIN_TUBE_WIDTH && (int)previousLeftWall.GeneratedY % DEFAULT_TAPERING_DISTANCE == 0)
                {
                    // On a tapering row every segment narrows by TAPER_WIDTH and its step is
                    // halved; the count also lowers a later merge's narrowing target.
                    taper = true;
                    _taperCount++;
                }

                int segmentIndex = 0;

                // Iterate over each tube in the previous row and generate this row from their positions.
                foreach (TubeSegment ts in lastRow.TubeSegments)
                {
                    // Runs before the shift fields are read, so this segment's direction reflects
                    // the previous row's wall positions.
                    UpdateWallShift(lastRow, segmentIndex);

                    int shift = segmentIndex == 0 ? _shift : _secondShift;
                    float shiftDistance = segmentIndex == 0 ? _shiftDistance : _secondShiftDistance;

                    // On tapering rows the step is halved with integer division, so 5 becomes 2.
                    shiftDistance = taper ? _shiftDistance / 2 : _shiftDistance;

                    if (firstStrip)
                    {
                        // The first strip is built as a straight tube.
                        shiftDistance = 0;
                    }

                    // Set the total shift distance for this tube segment.
                    ts.ShiftDistance = shiftDistance * _shift;

                    float generatedY = ts.LeftWall.GeneratedY + ts.LeftWall.Height;
                    // The left wall steps by direction times distance, so -1 and 4 move it from
                    // 100 to 96. The right wall keeps tubeWidth from it, minus 4 when tapering.
                    float generatedX = ts.LeftWall.GeneratedX + (shift * shiftDistance);

                    Wall wall1 = new Wall(generatedX, generatedY);
                    Wall wall2 = new Wall(generatedX + (tubeWidth - (taper ? TAPER_WIDTH : 0)), generatedY);

                    // Create a new tube segment and add the walls to it.
                    TubeSegment tubeSegment = new TubeSegment();
                    tubeSegment.LeftWall = wall1;
                    tubeSegment.RightWall = wall2;

                    // Set wall parents.
                    tubeSegment.LeftWall.ParentTubeSegment = tubeSegment;
                    tubeSegment.RightWall.ParentTubeSegment = tubeSegment;
                    tubeSegment.LeftWall.ParentWallRow = thisRow;
                    tubeSegment.RightWall.ParentWallRow = thisRow;

                    // Add the tube segment to this row.
                    thisRow.TubeSegments.Add(tubeSegment);

                    segmentIndex++;
                }
            }

            #endregion

            // Return the generated row.
            return thisRow;
        }

        /// <summary>
        /// Updates the shift and shift distance of the walls in 
        /// a particular row.
        /// </summary>
        /// <param name="lastRow"></param>
        /// <param name="segmentIndex"></param>
        private void UpdateWallShift(WallRow lastRow, int segmentIndex)
        {
            // Only changes the shift fields, reading the previous row's walls at segmentIndex and,
            // in a two-segment row, the neighbouring segment's walls.
            TubeSegment ts = lastRow.TubeSegments[segmentIndex];
            Wall left = ts.LeftWall;
            Wall right = ts.RightWall;

            if (lastRow.TubeSegments.Count == 2)
            {
                #region Set Up Shift Values

                // The first segment is pushed right within 16 px of the left screen edge and
                // pushed left when its right wall's edge comes within 16 px of the second segment.
                // Otherwise it has a random chance to reverse and pick a new step.
                if (segmentIndex == 0)
                {
                    // Set a starting point at beginning
                    if (left.GeneratedX < 16)
                    {
                        _shift = 1;
                    }
                    else
                    {
                        if (lastRow.TubeSegments[1].LeftWall.GeneratedX - 16 < ts.RightWall.GeneratedX + ts.RightWall.Width)
                        {
                            _shift = -1;
                        }
                        else
                        {
                            // Random.Next(0, 99) returns 0 to 98, so values 91 to 98 give an
                            // 8-in-99 chance; Next(1, 7) picks a new step of 1 to 6 px.
                            int wallShiftChance = _random.Next(0, 99);
                            if (wallShiftChance > 90)
                            {
                                _shift *= -1;
                                _shiftDistance = _random.Next(1, 7);
                            }
                        }
                    }
                }
                else if (segmentIndex == 1)
                {
                    // Set a starting point at beginning
                    if (right.GeneratedX + right.Width > 464)
                    {
                        // The second segment mirrors this: its right wall's edge past 464 px (16
                        // px from the 480 px screen's right edge) pulls it left, being within 16
                        // px of the first segment pushes it right, and otherwise it gets the same
                        // 8-in-99 flip.
                        _secondShift = -1;
                    }
                    else
                    {
                        if (lastRow.TubeSegments[0].RightWall.GeneratedX + lastRow.TubeSegments[0].RightWall.Width + 16 > ts.LeftWall.GeneratedX)
                        {
                            _secondShift = 1;
                        }
                        else
                        {
                            int wallShiftChance = _random.Next(0, 99);
                            if (wallShiftChance > 90)
                            {
                                _secondShift *= -1;
                                _secondShiftDistance = _random.Next(1, 7);
                            }
                        }
                    }
                }
                #endregion

                // FORCE VERY CENTERED TUBES
                if (left.GeneratedX < 16 || (segmentIndex == 1 && lastRow.TubeSegments[0].RightWall.GeneratedX + lastRow.TubeSegments[0].RightWall.Width + 64 > ts.LeftWall.GeneratedX))
                {
                    // A second pass that uses a 64 px margin between segments and can override the
                    // direction chosen above. Its random flip fires only on 96 to 98, a 3-in-99
                    // chance.
                    _shift = 1;
                }
                else if (right.GeneratedX + right.Width > 464 || (segmentIndex == 0 && lastRow.TubeSegments[1].LeftWall.GeneratedX - 64 < ts.RightWall.GeneratedX + ts.RightWall.Width))
                {
                    _shift = -1;
                }
                else
                {
                    int wallShiftChance = _random.Next(0, 99);
                    if (wallShiftChance > 95)
                    {
                        if (segmentIndex == 0)
                        {
                            _shift *= -1;
                            _shiftDistance = _random.Next(1, 7);
                        }
                        else
                        {
                            _secondShift *= -1;
                            _secondShiftDistance = _random.Next(1, 7);
                        }
                    }
                }
            }
            else if (lastRow.TubeSegments.Count == 1)
            {
                // FORCE VERY CENTERED TUBES
                if (left.GeneratedX < 16)
                {
                    // A lone segment keeps only the 16 px screen margins and otherwise reverses on
                    // the same 8-in-99 chance.
                    _shift = 1;
                }
                else if (right.GeneratedX + right.Width > 464)
                {
                    _shift = -1;
                }
                else
                {
                    int wallShiftChance = _random.Next(0, 99);
                    if (wallShiftChance > 90)
                    {
                        _shift *= -1;
                        _shiftDistance = _random.Next(1, 7);
                    }
                }
            }
        }
        #endregion
    }
}
