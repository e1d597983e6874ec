/*
 * Builds Histo_2014 controls from fixed samples and inspects the Chart they hold as their first
 * control. Series X1 (M0 for the unnamed sample) holds the class columns, G0 the fitted curve, Xb0
 * the mean line, and TI0 and TS0 the limit lines. The Histo helper fills the first data entry with
 * the values, a name, limits 9.9 and 10.1 and a tolerance type, then calls affiche, which draws
 * the chart. The tests only read the series afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Histogramme2014;
using Math_Stat_C;
using Xunit;

public class HistogrammeTests
{
    private static Histo_2014 Histo(double[] valeurs, Histo_2014.TCote type = Histo_2014.TCote.cible, Capabilite.type_distrib loi = Capabilite.type_distrib.Normale)
    {
        var histo = new Histo_2014(loi);
        histo.don[0].Nom = "X1";
        foreach (double v in valeurs)
            histo.don[0].Tableau.Add(v);
        histo.don[0].LSI = 9.9;
        histo.don[0].LSS = 10.1;
        histo.don[0].type_de_cote = type;
        histo.affiche();
        return histo;
    }

    private static Chart Chart(Histo_2014 histo)
    {
        // The cast throws if the first child control is not a Chart.
        return (Chart)histo.Controls[0];
    }

    // 50 values at the quantiles of N(10, 0.03), to the thousandth
    private static readonly double[] Cinquante = Enumerable.Range(1, 50)
        .Select(i => Math.Round(MathNet.Numerics.Distributions.Normal.InvCDF(10, 0.03, (i - 0.5) / 50), 3)).ToArray();

    // 50 values at the quantiles of a log-normal law shifted to 9.9
    private static readonly double[] Lognormale = Enumerable.Range(1, 50)
        .Select(i => Math.Round(9.9 + MathNet.Numerics.Distributions.LogNormal.InvCDF(-2.5, 0.4, (i - 0.5) / 50), 3)).ToArray();

    [Theory]
    [InlineData(Capabilite.type_distrib.Normale)]
    [InlineData(Capabilite.type_distrib.log3)]
    public void Affiche_draws_the_classes_the_fitted_law_and_the_mean(Capabilite.type_distrib loi)
    {
        // Each law is fed the sample built from its own quantiles, so the fit has matching data.
        double[] valeurs = loi == Capabilite.type_distrib.log3 ? Lognormale : Cinquante;
        Chart chart = Chart(Histo(valeurs, loi: loi));

        Series classes = chart.Series["X1"];
        Assert.Equal(SeriesChartType.Column, classes.ChartType);
        // Column heights are counts, so they add up to the 50 values.
        Assert.Equal(50, classes.Points.Sum(p => p.YValues[0]));
        // Class width is taken from the first two column centres.
        double largeur = classes.Points[1].XValue - classes.Points[0].XValue;

        DataPoint[] courbe = chart.Series["G0"].Points.ToArray();
        double aire = 0;
        for (int i = 1; i < courbe.Length; i++)
            aire += (courbe[i].XValue - courbe[i - 1].XValue) * (courbe[i].YValues[0] + courbe[i - 1].YValues[0]) / 2;
        // Trapezoid area under the curve; a density scaled to counts covers n times the class
        // width, here 50 × largeur, accepted within 5 %.
        Assert.InRange(aire, 0.95 * 50 * largeur, 1.05 * 50 * largeur);

        Series moyenne = chart.Series["Xb0"];
        Assert.All(moyenne.Points, p => Assert.Equal(valeurs.Average(), p.XValue, 9));
        // The X axis must reach both limits, 9.9 and 10.1.
        Assert.True(chart.ChartAreas[0].AxisX.Minimum <= 9.9 && chart.ChartAreas[0].AxisX.Maximum >= 10.1);
    }

    [Fact]
    public void An_unnamed_sample_needing_more_than_21_classes_is_drawn_whole()
    {
        // 225 values 0..22 step 1: 15 classes wanted, one step wide, so 23 would be needed: the
        // layout stops at 21 and the last class takes the rest
        var histo = new Histo_2014(Capabilite.type_distrib.Normale);
        // v % 23 repeats 0..22 across the 225 values, so every class from 0 to 22 gets about ten.
        foreach (int v in Enumerable.Range(0, 225))
            histo.don[0].Tableau.Add(v % 23);
        histo.don[0].LSI = 0;
        histo.don[0].LSS = 22;
        histo.affiche();

        Series classes = Chart(histo).Series["M0"];
        Assert.Equal(21, classes.Points.Count);
        Assert.Equal(225, classes.Points.Sum(p => p.YValues[0]));
    }

    [Fact]
    public void Each_tolerance_type_draws_its_own_limit_lines()
    {
        Chart cible = Chart(Histo(Cinquante, Histo_2014.TCote.cible));
        Assert.Equal(9.9, cible.Series["TI0"].Points[0].XValue);
        Assert.Equal(10.1, cible.Series["TS0"].Points[0].XValue);

        Chart max = Chart(Histo(Cinquante, Histo_2014.TCote.Max));
        // With Max only the upper line is drawn; IndexOf returns -1 for a series missing from the
        // collection.
        Assert.Equal(10.1, max.Series["TS0"].Points[1].XValue);
        Assert.Equal(-1, max.Series.IndexOf("TI0"));

        Chart min = Chart(Histo(Cinquante, Histo_2014.TCote.Min));
        Assert.Equal(9.9, min.Series["TI0"].Points[1].XValue);
        Assert.Equal(-1, min.Series.IndexOf("TS0"));

        Chart rien = Chart(Histo(Cinquante, Histo_2014.TCote.rien));
        Assert.Equal(-1, rien.Series.IndexOf("TI0"));
        Assert.Equal(-1, rien.Series.IndexOf("TS0"));
    }

    [Fact]
    public void One_or_two_values_draw_a_single_column()
    {
        Chart un = Chart(Histo(new[] { 10.02 }));
        DataPoint colonne = un.Series["X1"].Points.Single();
        Assert.Equal(10.02, colonne.XValue);
        Assert.Equal(1, colonne.YValues[0]);
        // A single value gives one column at that value with count 1, and no fitted curve is
        // drawn.
        Assert.Equal(-1, un.Series.IndexOf("G0"));

        Chart deux = Chart(Histo(new[] { 10.04, 9.98 }));
        Assert.Equal(10.04, deux.Series["X1"].Points.Single().XValue);
        // With two values the single column sits at the first value, 10.04, while the mean line is
        // at (10.04 + 9.98) / 2 = 10.01.
        Assert.Equal(10.01, deux.Series["Xb0"].Points[0].XValue, 9);
    }
}
