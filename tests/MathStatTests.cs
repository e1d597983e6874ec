using System;
using System.Collections.Generic;
using System.Linq;
using Math_Stat_C;
using Meta.Numerics.Statistics;
using Xunit;

// Expected values are worked from the definitions (by hand or with an independent tool), not read
// back from the code.
public class MathStatTests
{
    private static readonly List<double> Normal10 = new List<double> { 9.7, 9.8, 9.9, 9.9, 10.0, 10.0, 10.1, 10.1, 10.2, 10.3 };

    // 30 values at the normal quantiles (i - 0.5)/30 of N(10, 0.2)
    private static List<double> Normal30()
    {
        var loi = new MathNet.Numerics.Distributions.Normal(10, 0.2);
        return Enumerable.Range(1, 30).Select(i => loi.InverseCumulativeDistribution((i - 0.5) / 30)).ToList();
    }

    [Fact]
    public void Capabilite_of_a_normal_sample_with_two_limits()
    {
        // mean 10, s = sqrt(0.3/9) = 0.182574
        var c = new Capabilite(new List<double>(Normal10), Capabilite.type_distrib.Normale, 10.8, 9.5, Capabilite.TCote.cible);

        Assert.Equal(10, c.moyenne, 9);
        Assert.Equal(1.3 / (6 * 0.18257418583505536), c.Pp, 9);
        Assert.Equal(0.5 / (3 * 0.18257418583505536), c.Ppk, 9);
        Assert.Equal(0.721331119373202, c.minPp, 6);
        Assert.Equal(0.5187665834396589, c.minPpk, 6);
        Assert.Equal(5.8856695488e-6, c.p_H_Max, 9);
        Assert.Equal(0.0030849496602720797, c.p_H_Min, 9);
    }

    [Fact]
    public void Capabilite_one_sided_limits_and_a_single_value()
    {
        var max = new Capabilite(new List<double>(Normal10), Capabilite.type_distrib.Normale, 10.8, double.MaxValue, Capabilite.TCote.Max);
        Assert.Equal(0.8 / (3 * 0.18257418583505536), max.Ppk, 9);
        Assert.Equal(0, max.p_H_Min);

        var min = new Capabilite(new List<double>(Normal10), Capabilite.type_distrib.Normale, double.MaxValue, 9.5, Capabilite.TCote.Min);
        Assert.Equal(0.5 / (3 * 0.18257418583505536), min.Ppk, 9);
        Assert.Equal(0, min.p_H_Max);

        var one = new Capabilite(new List<double> { 10.0, 10.2 }, Capabilite.type_distrib.Normale, 10.8, 9.5, Capabilite.TCote.cible);
        Assert.Equal(0, one.Pp);
        Assert.Equal(0, one.Ppk);
    }

    [Fact]
    public void Capabilite_of_a_weibull_sample_uses_the_fitted_quantiles()
    {
        // 50 values at the quantiles of Weibull(scale 2, shape 3); maximum likelihood gives
        // shape 3.042145 and scale 1.999243
        var loi = new MathNet.Numerics.Distributions.Weibull(3, 2);
        List<double> w = Enumerable.Range(1, 50).Select(i => 2 * Math.Pow(-Math.Log(1 - (i - 0.5) / 50), 1 / 3.0)).ToList();

        var c = new Capabilite(w, Capabilite.type_distrib.Weibull2, 4, 0.2, Capabilite.TCote.cible);

        Assert.Equal(1.9992434595530395, c.parametre_loi[0], 4);
        Assert.Equal(3.042144563159603, c.parametre_loi[1], 3);
        Assert.Equal(3.719028288232824, c.Q99865, 3);
        Assert.Equal(0.22784925019154129, c.Q0013499, 3);
        Assert.Equal(1.0884574977661359, c.Pp, 3);
        Assert.Equal(0.0002621399106121137, c.p_H_Max, 5);
        Assert.Equal(0.0009081509044676084, c.p_H_Min, 5);
        Assert.True(c.p_value > 0.9);
    }

    [Fact]
    public void Capabilite_with_a_kernel_density_integrates_the_tails()
    {
        // Gaussian kernels of width s (4/3n)^(1/5) = 0.106851: 3.7315 % beyond each limit
        var c = new Capabilite(Normal30(), Capabilite.type_distrib.Noyaux, 10.4, 9.6, Capabilite.TCote.cible);

        Assert.Equal(0.03731546667048298, c.p_H_Max, 3);
        Assert.Equal(0.03731546667048322, c.p_H_Min, 3);
        Assert.InRange(c.p_value, 0.5, 1);
        Assert.Equal(10, c.Q50, 1);
        c.tableau_trace_courbe(1);
        double aire = 0;
        for (int i = 1; i < c.CX.Count; i++)
            aire += (c.CX[i] - c.CX[i - 1]) * (c.CY[i] + c.CY[i - 1]) / 2;
        Assert.Equal(1, aire, 2);
    }

    [Fact]
    public void Capabilite_searches_the_weibull3_shift_and_keeps_one_sided_and_constant_cases_bounded()
    {
        // Weibull(scale 2, shape 3) quantiles shifted by -1: the search starts at min - 2 s and
        // climbs toward the minimum, even though both are negative
        List<double> w = Enumerable.Range(1, 50).Select(i => 2 * Math.Pow(-Math.Log(1 - (i - 0.5) / 50), 1 / 3.0) - 1).ToList();
        var c = new Capabilite(w, Capabilite.type_distrib.Weibull3, 3, -0.9, Capabilite.TCote.cible);
        Assert.InRange(c.parametre_loi[2], -1.2, w.Min());

        // a lower limit under the log-normal threshold leaves nothing out of tolerance
        double[] skew = { 0.1, 0.1, 0.2, 0.2, 0.3, 0.4, 0.5, 0.7, 0.9, 1.2, 1.6, 2.2, 3.0, 4.5, 7.0 };
        var l = new Capabilite(skew.ToList(), Capabilite.type_distrib.log3, double.MaxValue, -1, Capabilite.TCote.Min);
        Assert.Equal(0, l.p_H_Min);

        // equal values all under the lower limit: the kernel puts the whole mass there
        var k = new Capabilite(new List<double> { 10, 10, 10, 10, 10 }, Capabilite.type_distrib.Noyaux, 10.8, 10.2, Capabilite.TCote.cible);
        Assert.Equal(1, k.p_H_Min);
    }

    [Fact]
    public void GetDistribAllowed_drops_the_laws_of_positive_values_for_negative_data()
    {
        List<string> all = Capabilite.GetDistribAllowed(new Sample(new[] { 1.0 }));
        Assert.Equal(7, all.Count);

        List<string> allowed = Capabilite.GetDistribAllowed(new Sample(new[] { -2.0, -1, 0, 1, 2, 1.5, 4 }));
        Assert.DoesNotContain("Weibull2", allowed);
        Assert.DoesNotContain("Rayleigh", allowed);
        Assert.DoesNotContain("DefForme", allowed);
        Assert.Contains("Normale", allowed);
        Assert.Contains("Noyaux", allowed);
    }

    [Fact]
    public void Laney_widens_the_p_limits_by_sigma_z()
    {
        // pb = 0.075, sigma_p = 0.026339, moving ranges of z 1.8983 / d2*(2, 4) 1.20621 = 1.573786
        var l = new Laney(new List<int> { 100, 100, 100, 100 }, new List<int> { 5, 10, 5, 10 });

        Assert.Equal(0.075, l.pb, 12);
        Assert.Equal(new[] { 0.05, 0.1, 0.05, 0.1 }, l.p_laney);
        Assert.All(l.LSC_laney, v => Assert.Equal(0.199356455344, v, 9));
        Assert.All(l.LIC_laney, v => Assert.Equal(0, v));

        // no defect at all: pb stays at its floor of 0.001 defects
        Assert.Equal(0.001 / 300, new Laney(new List<int> { 100, 100, 100 }, new List<int> { 0, 0, 0 }).pb, 12);
    }

    [Fact]
    public void Robust_estimates_follow_algorithm_A_Hampel_and_the_moving_range()
    {
        // ISO 13528 algorithm A: winsorise the data at x* ± 1.5 s*, x* = mean, s* = 1.134 sd
        Estimation_robuste.datas = new[] { 9.9, 10.0, 10.1, 10.0, 9.95, 10.05, 10.4 };
        Estimation_robuste.methodeAlgoA();
        Assert.Equal(10.027670111400804, Estimation_robuste.moyenne, 6);
        Assert.Equal(0.1106804456032117, Estimation_robuste.sigma, 6);
        // here the last digits alternate from pass to pass instead of settling
        Estimation_robuste.datas = new[] { 10.174, 10.088, 10.288, 10.035, 11.385, 10.113, 11.014 };
        Estimation_robuste.methodeAlgoA();
        Assert.Equal(10.429075589475982, Estimation_robuste.moyenne, 6);

        // Hampel from the mean and sd of the data that Grubbs keeps (10.56 is out)
        Estimation_robuste.datas = new[] { 9.8, 10.1, 10.0, 9.9, 10.2, 10.05, 9.95, 10.15, 9.85, 10.56 };
        Estimation_robuste.Qhampel();
        Assert.Equal(10.007198058123016, Estimation_robuste.moyenne, 6);
        Estimation_robuste.datas = new[] { 10.0, 10.0, 10.0, 10.0 };
        Estimation_robuste.Qhampel();
        Assert.Equal(10, Estimation_robuste.moyenne);

        // 10 moving ranges, the two around 12.0 are dropped, Hampel mean 0.213188 / 1.17348
        double s = Estimation_robuste.sigma_CT_robuste(new List<double> { 10.0, 10.2, 9.9, 10.1, 10.3, 9.8, 10.0, 10.1, 12.0, 10.0, 9.9 });
        Assert.Equal(0.18253366460670048, s, 6);
        // equal values give no range; two values a single range, divided by 1.41421
        Assert.Equal(0, Estimation_robuste.sigma_CT_robuste(new List<double> { 10, 10, 10, 10 }));
        Assert.Equal(0.2 / 1.41421, Estimation_robuste.sigma_CT_robuste(new List<double> { 10.0, 10.2 }), 9);
    }

    [Fact]
    public void Grubb_removes_a_value_beyond_the_critical_distance()
    {
        // n = 10: G = 2.424 with the population sd, critical (n-1)/sqrt(n) sqrt(t²/(n-2+t²)) = 2.290;
        // the bounds come from the 9 values left, with their corrected sd and the critical value for n = 9
        double[] data = { 9.8, 10.1, 10.0, 9.9, 10.2, 10.05, 9.95, 10.15, 9.85, 10.56 };
        double[] clean = new double[0];
        double min = 0, max = 0;
        int nbMax = 0, nbMin = 0;

        Assert.True(Function_stat.Grubb(data, ref clean, ref min, ref max, ref nbMax, ref nbMin));
        Assert.Equal(1, nbMax);
        Assert.Equal(0, nbMin);
        Assert.Equal(data.Take(9), clean);
        Assert.Equal(10.30330194452115, max, 6);
        Assert.Equal(9.69669805547885, min, 6);

        Assert.False(Function_stat.Grubb(data.Take(9).ToArray(), ref clean));
        Assert.False(Function_stat.Grubb(new[] { 1.0, 1, 1, 2 }, ref min, ref max));
        Assert.Equal(1, min, 9);
        Assert.Equal(2, max, 9);
    }

    [Fact]
    public void Anderson_and_chi2_accept_normal_data_and_reject_skewed_data()
    {
        double p = 0;
        Assert.True(Function_stat.Anderson(Normal30(), ref p));
        Assert.Equal(0.9999571807026285, p, 6);

        double[] skew = { 0.1, 0.1, 0.2, 0.2, 0.3, 0.4, 0.5, 0.7, 0.9, 1.2, 1.6, 2.2, 3.0, 4.5, 7.0 };
        Assert.False(Function_stat.Anderson(skew, ref p));
        Assert.Equal(0.0005429384935947192, p, 8);

        Assert.True(new Histogramme(Normal30()).chi2());
        var bimodal = Enumerable.Repeat(1.0, 20).Concat(Enumerable.Repeat(5.0, 20)).Concat(new[] { 3.0, 2.0, 4.0 }).ToList();
        Assert.False(new Histogramme(bimodal).chi2());
        // four classes, the sparse end ones merged: three classes left test nothing
        Assert.True(new Histogramme(new List<double> { 0, 0, 0, 1, 1, 1, 1, 3 }).chi2());

        // each three-parameter log-normal fit keeps its own shift
        var first = new Function_stat.lognormal_3P(new Sample(skew));
        double t = first.transforme(5);
        new Function_stat.lognormal_3P(new Sample(Normal30()));
        Assert.Equal(t, first.transforme(5));
    }

    [Fact]
    public void Correlation_gives_the_least_squares_line_and_its_confidence_band()
    {
        double[] x = { 1, 2, 3, 4, 5 };
        double[] y = { 2.1, 3.9, 6.2, 7.8, 10.1 };

        var r = new Function_stat.Corrélation(x, y);

        Assert.Equal(1.99, r.slope, 9);
        Assert.Equal(0.05, r.intercept, 9);
        Assert.Equal(0.997305328900977, r.R2, 9);
        Assert.Equal(0.9964071052013027, r.R2_ajuste, 9);
        Assert.Equal(5.941539111755929e-05, r.pSlope, 8);
        Accord.DoubleRange band = r.Intervalle_de_confiance(3.5);
        Assert.Equal(6.729908935600812, band.Min, 6);
        Assert.Equal(7.300091064399189, band.Max, 6);

        // through the origin: slope Σxy/Σx², its error √(SSE/(n-1)/Σx²)
        var o = new Function_stat.Corrélation(x, y, false);
        Assert.Equal(110.2 / 55, o.slope, 9);
        Assert.Equal(0.022286637585693218, o.sigmaSlope, 9);

        var m = new Function_stat.Corrélation_multiple(new double[,] { { 1, 2.1, 5 }, { 2, 3.9, 4 }, { 3, 6.2, 3 }, { 4, 7.8, 2 }, { 5, 10.1, 1 } });
        Assert.Equal(Math.Sqrt(0.997305328900977), m.R[0, 1], 9);
        Assert.Equal(m.R[0, 1], m.R[1, 0]);
        Assert.Equal(-1, m.R[0, 2], 9);
        Assert.Equal(1, m.R2[2, 2], 9);
    }

    [Fact]
    public void Control_chart_constants_and_helpers()
    {
        Assert.Equal(2.36571, Function_stat.d2E(5, 4));
        Assert.Equal(1.41421, Function_stat.d2E(1, 0));
        Assert.Equal(3.735, Function_stat.d2E(25, 3));
        Assert.Equal(2.32593, Function_stat.d2E(5, 20));

        // ranks (n+1)/2 ± 1.96 sqrt(n)/2 = 2.40104 and 8.59896 on 1..10
        double[] ic = Function_stat.intervalle_median(new double[] { 7, 3, 10, 1, 5, 2, 9, 4, 8, 6 });
        Assert.Equal(5.5 - 0.98 * Math.Sqrt(10), ic[0], 9);
        Assert.Equal(5.5 + 0.98 * Math.Sqrt(10), ic[1], 9);
        Assert.Equal(new double[2], Function_stat.intervalle_median(new double[] { 1 }));

        Assert.Equal(1.5, function_generales.PointVirgule("1,5"));
        Assert.Equal(-2.25, function_generales.PointVirgule("-2.25"));
        Assert.Equal(double.MaxValue, function_generales.PointVirgule(""));
        Assert.Equal(double.MaxValue, function_generales.PointVirgule("abc"));
        Assert.Equal("0.0000", function_generales.format_adapté(12.3, 0.0015));
        Assert.Equal("0.00", function_generales.format_adapté(12.3, 0.5));
        Assert.Equal(1.24, function_generales.arrondiSup(1.231, 2), 9);
        Assert.Equal(-1.24, function_generales.arrondiInf(-1.231, 2), 9);
        Assert.Equal(new double[,] { { 2, 1 } }, function_generales.tri_tableau_croissant(new double[,] { { 2, 1 } }, 0));

        Assert.Equal(new int[,] { { 1, 1 }, { 1, 2 }, { 1, 3 }, { 2, 1 }, { 2, 2 }, { 2, 3 } }, function_generales.plan_complet(2, new List<int> { 2, 3 }));
    }
}
