// Part of the ReoGrid stand-in: colours, rectangles and the drawing surface handed to cell bodies.
using System.Drawing;

namespace unvell.ReoGrid.Graphics
{
    public struct SolidColor
    {
        public byte A, R, G, B;

        public static readonly SolidColor Black = FromArgb(255, 0, 0, 0);

        public static SolidColor FromArgb(int r, int g, int b)
        {
            return FromArgb(255, r, g, b);
        }

        public static SolidColor FromArgb(int a, int r, int g, int b)
        {
            return new SolidColor { A = (byte)a, R = (byte)r, G = (byte)g, B = (byte)b };
        }
    }

    public struct Rectangle
    {
        public float X, Y, Width, Height;

        public Rectangle(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public SizeF Size => new SizeF(Width, Height);
    }

    /// <summary>
    /// This has only FillRectangle, while ReoGrid's drawing interface has many more drawing calls.
    /// </summary>
    public interface IGraphics
    {
        void FillRectangle(Rectangle rect, SolidColor color);
    }
}

namespace unvell.ReoGrid.Rendering
{
    public class CellDrawingContext
    {
        public Graphics.IGraphics Graphics { get; set; }
    }
}
