/*
 * An int rectangle (x, y, width, height) for document data; written as "x,y,width,height" by
 * RectangleConverter.
 */
namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public struct Rectangle
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
