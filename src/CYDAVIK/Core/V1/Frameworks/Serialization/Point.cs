/*
 * A pair of ints: a position in the example models, a slider's min and max, or x files done of y.
 * Written as "x,y" by PointConverter.
 */
namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
