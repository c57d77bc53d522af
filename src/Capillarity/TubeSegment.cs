/*
 * Bounds one open channel of a wall row between a left and a right wall.
 */
namespace Capillarity
{
    public class TubeSegment
    {
        public float ShiftDistance { get; set; }
        public Wall LeftWall { get; set; }
        public Wall RightWall { get; set; }

        public TubeSegment()
        {
            LeftWall = new Wall();
            RightWall = new Wall();
        }
    }
}
