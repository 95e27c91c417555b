// Stand-in for the Vectrosity line-drawing plug-in (VectorLine): not the plug-in.
// A line keeps its colour and points; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public string name;
        public Color color;
        public Vector2[] points2;

        VectorLine(string name, Vector2[] points, Color color)
        {
            this.name = name; points2 = points ?? new Vector2[0]; this.color = color;
        }

        public static VectorLine SetLine(Color color, params Vector2[] points)
        {
            var line = new VectorLine("Line", points, color);
            line.Draw();
            return line;
        }

        public void Resize(Vector2[] newPoints) { points2 = newPoints; }
        public void Draw() { }
        public static void Destroy(ref VectorLine line) { if (line != null) line.points2 = new Vector2[0]; line = null; }
    }
}
