/*
 * Stand-in for the CAD host's colour type (not the host itself): a colour given by index
 * (1 red, 3 green, 5 blue, ..., 256 by layer).
 */
namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer, ByAci }

    public class Color
    {
        public Color() : this(ColorMethod.ByLayer, 256) { }

        private Color(ColorMethod method, short index) { ColorMethod = method; ColorIndex = index; }

        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex) { return new Color(colorMethod, colorIndex); }
    }
}
