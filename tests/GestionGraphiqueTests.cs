/*
 * Checks how GestionGraphique sets chart axes. Format_graphique rounds a minimum and maximum
 * outward to whole steps on one axis of a chart area. Valider_graphique scans the series, hides
 * any series holding an invalid point and reports the range of the others. Each test builds its
 * own Chart in memory, which is never shown.
 */
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

public class GestionGraphiqueTests
{
    [Fact]
    public void Format_graphique_rounds_the_axis_outward_to_whole_steps()
    {
        var chart = new Chart();
        ChartArea area = chart.ChartAreas.Add("0");

        // From -2.5 to 7.95 the step comes out as 1, so the bounds round outward to -3 and 9; true
        // selects the X axis and leaves Y unset (NaN).
        GestionGraphique gg = GestionGraphique.Format_graphique(-2.5, 7.95, 10, area, chart, true);

        Assert.Equal(1, gg.pas);
        Assert.Equal(-3, area.AxisX.Minimum);
        Assert.Equal(9, area.AxisX.Maximum);
        Assert.Equal(1, area.AxisX.Interval);
        Assert.True(double.IsNaN(area.AxisY.Minimum));
    }

    [Fact]
    public void Format_graphique_keeps_a_zero_minimum()
    {
        var chart = new Chart();
        ChartArea area = chart.ChartAreas.Add("0");

        GestionGraphique.Format_graphique(0, 7, 10, area, chart, false);

        Assert.Equal(0, area.AxisY.Minimum);
        Assert.Equal(8, area.AxisY.Maximum);

        // an unset maximum is taken from the Y axis itself: 20 in steps of 2 gives 22
        area.AxisY.Maximum = 20;
        GestionGraphique.Format_graphique(0, double.MaxValue, 10, area, chart, false);
        Assert.Equal(22, area.AxisY.Maximum);
    }

    [Fact]
    public void Valider_graphique_hides_only_the_series_holding_an_invalid_point_and_takes_the_range_from_the_valid_ones()
    {
        var chart = new Chart();
        Series good = chart.Series.Add("good");
        good.Color = Color.Red;
        good.Points.AddXY(1, 2);
        good.Points.AddXY(2, 5);
        Series bad = chart.Series.Add("bad");
        bad.Color = Color.Blue;
        // NaN makes this series invalid: it is expected to turn Transparent while the red series
        // keeps its colour.
        bad.Points.AddXY(3, double.NaN);

        GestionGraphique gg = GestionGraphique.Valider_graphique(chart, false);

        Assert.True(gg.maxDetected);
        Assert.False(GestionGraphique.Is_valid(gg));
        Assert.Equal(2, gg.minimum);
        Assert.Equal(5, gg.maximum);
        Assert.Equal(Color.Transparent, bad.Color);
        Assert.Equal(Color.Red, good.Color);

        var axeX = new Chart();
        Series premier = axeX.Series.Add("x");
        // With true the X values are scanned; 1E150 is expected to be left out, giving a range of
        // 4 to 6.
        premier.Points.AddXY(1E150, 1);
        premier.Points.AddXY(4, 1);
        premier.Points.AddXY(6, 1);
        gg = GestionGraphique.Valider_graphique(axeX, true);
        Assert.Equal(4, gg.minimum);
        Assert.Equal(6, gg.maximum);
    }
}
