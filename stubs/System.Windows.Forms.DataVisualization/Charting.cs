// Stand-in for the framework's System.Windows.Forms.DataVisualization.Charting, used off Windows
// because Mono's copy throws NotImplementedException as soon as a ChartArea or Series is added.
// It holds what the code sets and gives it back, and draws its column and line series plainly.
// Only the members the parts call.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();
        public ChartNamedElementCollection<Series> Series { get; } = new ChartNamedElementCollection<Series>();
        public ChartNamedElementCollection<Legend> Legends { get; } = new ChartNamedElementCollection<Legend>();
        public ChartNamedElementCollection<Title> Titles { get; } = new ChartNamedElementCollection<Title>();
        public BorderSkin BorderSkin { get; } = new BorderSkin();
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public int BorderlineWidth { get; set; }
        public bool IsSoftShadows { get; set; }
        public Color[] PaletteCustomColors { get; set; }

        public Chart()
        {
            // like the framework's chart, a transparent background is allowed
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Draws each area's column and line series in the area's place, axes from its limits.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (ChartArea area in ChartAreas)
            {
                ElementPosition p = area.Position;
                // The area's place is in percent of the control: a Position of (10, 10, 80, 80) on
                // a 500 by 300 chart gives a frame at (50, 30) that is 400 by 240 pixels.
                var cadre = new RectangleF(p.X * Width / 100, p.Y * Height / 100, p.Width * Width / 100, p.Height * Height / 100);
                List<Series> series = Series.Where(s => s.ChartArea == area.Name && s.Points.Count > 0).ToList();
                if (series.Count == 0 || cadre.Width <= 0 || cadre.Height <= 0) continue;
                double xmin = Limite(area.AxisX.Minimum, series.SelectMany(s => s.Points).Min(d => d.XValue));
                double xmax = Limite(area.AxisX.Maximum, series.SelectMany(s => s.Points).Max(d => d.XValue));
                // The Y axis always starts at zero here and AxisY.Minimum is not read, so with no
                // maximum set and no positive value the area is left blank.
                double ymax = Limite(area.AxisY.Maximum, series.SelectMany(s => s.Points).Max(d => d.YValues[0]));
                if (!(xmax > xmin) || !(ymax > 0)) continue;
                e.Graphics.DrawRectangle(Pens.Gray, cadre.X, cadre.Y, cadre.Width, cadre.Height);
                foreach (Series s in series)
                {
                    PointF[] points = s.Points.Select(d => new PointF(
                        cadre.X + (float)((d.XValue - xmin) / (xmax - xmin)) * cadre.Width,
                        cadre.Bottom - (float)(d.YValues[0] / ymax) * cadre.Height)).ToArray();
                    // Every type except Column, Point included, is drawn as a plain polyline
                    // without markers, and columns are a fixed 8 pixels wide.
                    if (s.ChartType == SeriesChartType.Column)
                        using (var brush = new SolidBrush(s.Color))
                            foreach (PointF pt in points)
                                e.Graphics.FillRectangle(brush, pt.X - 4, pt.Y, 8, cadre.Bottom - pt.Y);
                    else if (points.Length > 1)
                        using (var pen = new Pen(s.Color, System.Math.Max(1, s.BorderWidth)))
                            e.Graphics.DrawLines(pen, points);
                }
            }
        }

        private static double Limite(double axe, double donnees)
        {
            return double.IsNaN(axe) ? donnees : axe;
        }
    }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement, new()
    {
        public T this[string name]
        {
            get
            {
                int i = IndexOf(name);
                if (i < 0) throw new ArgumentException("No element named " + name);
                return this[i];
            }
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name) return i;
            return -1;
        }

        /// <summary>Names are unique in a collection, as in the framework's chart.</summary>
        protected override void InsertItem(int index, T item)
        {
            if (item.Name != null && IndexOf(item.Name) > -1)
                throw new ArgumentException("A chart element with the name '" + item.Name + "' already exists.");
            base.InsertItem(index, item);
        }

        public T Add(string name)
        {
            T element = new T { Name = name };
            Add(element);
            return element;
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
        /// <summary>
        /// This defaults to the whole control, whereas the framework's areas default to automatic
        /// placement.
        /// </summary>
        public ElementPosition Position { get; set; } = new ElementPosition(0, 0, 100, 100);
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public ChartImageAlignmentStyle BackImageAlignment { get; set; }
        public Color BackImageTransparentColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public Color ShadowColor { get; set; }
    }

    public class ChartArea3DStyle
    {
        public int Inclination { get; set; }
        public bool IsClustered { get; set; }
        public bool IsRightAngleAxes { get; set; }
        public int Perspective { get; set; }
        public int Rotation { get; set; }
        public int WallWidth { get; set; }
    }

    public class Axis
    {
        // NaN is the charting library's "automatic" value for the limits.
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public AxisEnabled Enabled { get; set; }
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public Color LineColor { get; set; }
        public string Title { get; set; }
        public Font TitleFont { get; set; }
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;
        public Font Font { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public LegendStyle LegendStyle { get; set; }
        public ElementPosition Position { get; set; }
        public Color BackColor { get; set; }
        public Font Font { get; set; }
    }

    public class Title : ChartNamedElement
    {
    }

    public class BorderSkin
    {
        public BorderSkinStyle SkinStyle { get; set; }
    }

    /// <summary>A place in percent of the chart: left, top, width, height.</summary>
    public class ElementPosition
    {
        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }

        public ElementPosition(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum AxisEnabled { Auto, True, False }

    [Flags]
    public enum LabelAutoFitStyles { None = 0, DecreaseFont = 2, StaggeredLabels = 8, LabelsAngleStep30 = 32, WordWrap = 256 }

    public enum GradientStyle { None, TopBottom }

    public enum BorderSkinStyle { None, Emboss }

    public enum ChartImageAlignmentStyle { TopLeft, Center }

    public enum ChartDashStyle { NotSet, Solid, DashDotDot }

    public enum SeriesChartType { Point, Line, Column }

    public enum LegendStyle { Column, Row }

    public class Series : ChartNamedElement
    {
        public DataPointCollection Points { get; } = new DataPointCollection();
        /// <summary>
        /// Left unset, Color.Empty paints nothing here, where the framework would give the series a
        /// palette colour; PaletteCustomColors is not read.
        /// </summary>
        public Color Color { get; set; }
        public Color MarkerColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; }
        public string ChartArea { get; set; }
        /// <summary>
        /// This defaults to Point, which is drawn here as a line, whereas the framework's series
        /// default to Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public Font Font { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public string Legend { get; set; }
        public string LegendText { get; set; }
        public string ToolTip { get; set; }
        public string CustomProperties { get; set; }
        public int MarkerSize { get; set; }
        public int ShadowOffset { get; set; }
        public int YValuesPerPoint { get; set; } = 1;
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }

        public DataPoint(double x, double y)
        {
            XValue = x;
            YValues = new[] { y };
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double x, double y)
        {
            Add(new DataPoint(x, y));
            return Count - 1;
        }

        /// <summary>Replaces the points by the pairs (x[i], y[i]).</summary>
        public void DataBindXY(IEnumerable<double> x, IEnumerable<double> y)
        {
            Clear();
            foreach (var point in x.Zip(y, (a, b) => new DataPoint(a, b)))
                Add(point);
        }
    }
}
