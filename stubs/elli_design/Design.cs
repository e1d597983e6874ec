// Stand-in for the maker's design library (not available): the colours and fonts the parts read.
using System.Drawing;

namespace elli_design
{
    public class Design
    {
        public Color[] palette_color = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.SlateGray };

        public string font = "Microsoft Sans Serif";

        public Font fontTitle = new Font("Microsoft Sans Serif", 12, FontStyle.Bold);

        public Color warningCol = Color.Red;

        public Color limiteCol = Color.DarkOrange;

        public Color okCol = Color.Green;

        /// <summary>The palette colour of rank i, the palette repeating.</summary>
        public Color getColor(int i)
        {
            return palette_color[i % palette_color.Length];
        }
    }
}
