/*
 * Draws a grid cell as a horizontal bar for a deviation `ecart` measured against a tolerance `it`.
 * The caller must set `cp`, `it`, `beta` and `ecart` before painting. The bar grows from the cell
 * centre, to the right for a positive deviation and to the left for a negative one. Two black
 * markers sit at ±1, where |ecart| equals it/2, and the fill colour comes from `cp`, `beta` and
 * that limit.
 */
using unvell.ReoGrid;
using unvell.ReoGrid.Graphics;
using unvell.ReoGrid.Rendering;
using unvell.ReoGrid.CellTypes;
using System;
using System.Linq;

namespace RenraRel
{
    public class Ecart_Cell : CellBody
    {
        public Worksheet Worksheet { get; set; }

        public float cp, it, beta, ecart;
        public override void OnSetup(Cell cell)
        {
            Worksheet = cell.Worksheet;
        }
        public bool IsHover { get; set; }

        public override void OnPaint(CellDrawingContext dc)
        {
            float s = 1.5f;
            // For example, ecart 0.3 and it 1 give res 0.6. The value is then clamped to ±1.5, so
            // the bar never leaves the cell.
            float res = 2 * ecart / it;
            res = (float)Math.Max(-s, res);
            res = (float)Math.Min(s, res);


            // A zero deviation still gets a sliver of bar, so the cell is not blank.
            if (res == 0)
                res = 0.05f;


            IGraphics g = dc.Graphics;
            int middle = (int)(Math.Round(Bounds.Height / 2f));
            int l = (int)Math.Min((Bounds.Height) - 1, Bounds.Height - 1);
            int rec = 75 * (int)Math.Min((Bounds.Height) - 1, Bounds.Height - 1) / 100;

            int start_x = 0, width = 0;
            if (res > 0)
            {
                start_x = (int)(Bounds.Width / 2);
                // The length is res/s of the half width: with res 0.6 the bar spans 0.4 of the
                // half width, which is 0.2 of the whole cell.
                width = (int)(res / s * Bounds.Width / 2);
            }
            else
            {
                width = (int)(-res / s * Bounds.Width / 2);
                start_x = (int)(Bounds.Width / 2) - width;
            }

            var rect = new unvell.ReoGrid.Graphics.Rectangle(start_x, middle - rec / 2, width, rec);
            // res = ±1 lies at W/2 ∓ W/3 because 1/s is 2/3 of the half width. Both markers are 2
            // pixels wide, centred on those points.
            var rect_1 = new unvell.ReoGrid.Graphics.Rectangle((Bounds.Width / 2) - (1f / s * Bounds.Width / 2) - 1, middle - l / 2, 2, l);
            var rect_1_moins = new unvell.ReoGrid.Graphics.Rectangle((Bounds.Width / 2) + (1f / s * Bounds.Width / 2) - 1, middle - l / 2, 2, l);


            SolidColor color = Math.Abs(res) < (1f / cp) || Math.Abs(res) < beta ? Global.vert_tilleul : Global.orange;

            // Once the bar passes a marker, red overrides the colour chosen above.
            if (Math.Abs(ecart) > Math.Abs(it / 2f))
            {
                color = Global.rouge_capuche;
            }
            g.FillRectangle(rect, color);
            g.FillRectangle(rect_1, SolidColor.Black);
            g.FillRectangle(rect_1_moins, SolidColor.Black);
        }

    }
}
