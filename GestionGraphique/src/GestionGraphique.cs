/*
 * Computes rounded axis limits and a tick step for chart areas, and screens series data for values
 * outside ±1E100. Format_graphique_auto scans the series for each axis's data range.
 * Format_graphique then snaps that range outward to multiples of a step from CalculPas and writes
 * it through Format_graphique_pas. Valider_graphique both measures a range and hides any series
 * holding an invalid value, recording that in maxDetected. double.MinValue and double.MaxValue act
 * as "unset" markers, which is also what a scan with no valid value returns, so such limits fall
 * back to the axis's current value or the scanned range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

public class GestionGraphique
{
    /// <summary>
    /// Scans seed minimum with double.MaxValue and maximum with double.MinValue so the first value
    /// replaces them; they keep those seeds if nothing valid is found.
    /// </summary>
    public double minimum;
    public double maximum;

    /// <summary>
    /// Tick interval chosen by Format_graphique; the other producers leave it at 0.
    /// </summary>
    public double pas;

    /// <summary>
    /// Set by Valider_graphique when a point lies outside ±1E100; Is_valid(GestionGraphique)
    /// reports its negation.
    /// </summary>
    public bool maxDetected;

    public static GestionGraphique Format_graphique(double min, double max, int nbPoint, ChartArea chartarea, Chart chart, bool X)
	{
        // Without an area nothing is formatted and a zeroed instance is returned.
        if (chartarea == null)
        {
            return new GestionGraphique();
        }
        
        // An unset limit is taken from the axis being formatted.
        if (min == double.MinValue || min == double.MaxValue)
        {
            min = X ? chartarea.AxisX.Minimum : chartarea.AxisY.Minimum;
        }
        if (max == double.MinValue || max == double.MaxValue)
        {
            max = X ? chartarea.AxisX.Maximum : chartarea.AxisY.Maximum;
        }
        double nbChiffre = CalculNbChiffre(min, max, nbPoint);
        double pasVal = CalculPas(min, max, nbPoint, nbChiffre);
        double signe_min = 1;
        double signe_max = 1;

        GestionGraphique gg = new GestionGraphique();
        gg.minimum = min;
        gg.maximum = max;

        if (gg.minimum < 0)
        {
            signe_min = -1;
        }
        if (gg.maximum < 0)
        {
            signe_max = -1;
        }




        double decalage_min = 0;
        // C# % keeps the dividend's sign, so subtracting the remainder truncates toward zero: down
        // for a positive minimum, up for a negative one, which the sign branch below corrects.
        // With pas 1, 2.3 becomes 2, an exact 2 becomes 1 (a step of margin), and -3.5 becomes -3
        // then -4.
        if (gg.minimum % pasVal == 0)
        {
            decalage_min = 1;
        }
        gg.minimum = gg.minimum - gg.minimum % pasVal - decalage_min*pasVal ;
        if (signe_min < 0)
        {
            gg.minimum -= pasVal;
        }


        double decalage_max = 0;
        
        // The top gains one step past the truncated value, and a second when the remainder exceeds
        // nine tenths of a step: with pas 1, 7.3 gives 8 and 7.95 gives 9. A negative remainder
        // never passes this test, so -2.3 gives -2 + 1 - 1 = -2.
        if ((gg.maximum % pasVal) > 9*pasVal/10) 
        {
            decalage_max = 1;
        }
        gg.maximum = gg.maximum - gg.maximum % pasVal + pasVal + decalage_max*pasVal;
        if (signe_max < 0)
        {
            gg.maximum -= pasVal;
        }



        gg.pas = pasVal;
        // min is the requested limit or the axis minimum that replaced it; a zero start stays at
        // zero instead of gaining a step of margin.
        if (min == 0)
        {
            gg.minimum = 0;
        }

        
        // The returned object carries the same snapped limits and step that are written to the
        // axis here.
        Format_graphique_pas(gg.minimum, gg.maximum, pasVal, chartarea, chart, X);
        
        return gg;
	}

    /// <summary>
    /// Same step computation as Format_graphique, but the given limits are applied unchanged.
    /// </summary>
    public static void Format_graphique_fixe(double min, double max, double nbPoint, ChartArea chartarea, Chart chart, bool X)
    {

        double nbChiffre = CalculNbChiffre(min, max, nbPoint);
        double pasVal = CalculPas(min, max, nbPoint, nbChiffre);

        Format_graphique_pas(min, max, pasVal, chartarea, chart, X);
    }

    /// <summary>
    /// X selects the axis. A sentinel limit is read from the axis; if either one was a sentinel,
    /// both are then replaced by the range scanned from the series, a scan that also hides series
    /// carrying out-of-range values.
    /// </summary>
    public static void Format_graphique_pas(double min, double max, double pas, ChartArea chartarea, Chart chart, bool X)
    {
        if (X)
        {

            bool change = false;
            if (min == double.MinValue || min == double.MaxValue)
            {
                min = chartarea.AxisX.Minimum;
                change = true;
            }
            if (max == double.MinValue || max == double.MaxValue)
            {
                max = chartarea.AxisX.Maximum;
                change = true;
            }
            if (change)
            {
                GestionGraphique gg = Valider_graphique(chart, X);
                min = gg.minimum;
                max = gg.maximum;
            }

            chartarea.AxisX.Minimum = min;
            chartarea.AxisX.Maximum = max;
            chartarea.AxisX.Interval = pas;
        }
        else
        {
            bool change = false;
            if (min == double.MinValue || min == double.MaxValue)
            {
                min = chartarea.AxisY.Minimum;
                change = true;
            }
            // On the Y axis a maximum above 1E300 also counts as unset.
            if (max == double.MinValue || max == double.MaxValue ||  max > 1E300)
            {
                max = chartarea.AxisY.Maximum;
                change = true;
            }
            if (change)
            {
                GestionGraphique gg = Valider_graphique(chart, X);
                min = gg.minimum;
                max = gg.maximum;

            }
            chartarea.AxisY.Minimum = min;
            chartarea.AxisY.Maximum = max;
            chartarea.AxisY.Interval = pas;
        }

       
        // Requests a repaint so the new limits and interval show.
        chart.Invalidate();
       
    }

    /// <summary>
    /// Returns round(-log10((max-min)/nbPoint)): range 10 over 5 points gives step 2 and -0.301, so
    /// 0; range 1 over 5 gives 0.2 and 0.699, so 1. A range that is not positive, or NaN, becomes
    /// 0.001.
    /// </summary>
    public static double CalculNbChiffre(double min, double max, double nbPoint)
    {
        if (!(max > min)) max = min + 0.001;
        double pas = (max - min) / nbPoint;
        min -= pas / 10;
        max += pas / 10;


        return Math.Round(-Math.Log10(pas),0);
    }

    /// <summary>
    /// Starts from the power of ten nearest the raw step. Over four passes it doubles while more
    /// than 1.3×nbPoint steps fit in the range widened by a tenth of the raw step at each end, and
    /// halves while fewer than nbPoint/2 fit. For 0 to 10 with 5 points: raw step 2, widened span
    /// 10.4, start 1; 10 steps fit, so 2; then 5 fit and 2 stays.
    /// </summary>
    public static double CalculPas(double min, double max, double nbPoint, double nbChiffre)
    {

        if (!(max > min)) max = min + 0.001;
        double pas = (max - min) / nbPoint;
        min -= pas / 10;
        max += pas / 10;


        double nbChiffre1 = Math.Round(-Math.Log10(pas), 0);

        double pasNouveau = Math.Pow(10, -nbChiffre1);

        for (int i = 1; i <= 4; i++)
        {
            int nb_point_pas = (int)Math.Floor((max - min) / pasNouveau);
            if (nb_point_pas > nbPoint * 1.3)
            {
                pasNouveau *= 2;
            }
            else if (nb_point_pas < nbPoint / 2)
            {
                pasNouveau /= 2;
            }

        }
        // A tiny enough raw step makes Math.Pow underflow to 0; 1 is used then.
        if (pasNouveau == 0) pasNouveau = 1;

        return pasNouveau;
    }

    /// <summary>
    /// Values within ±1E100 widen the range. An invalid value is overwritten with the running
    /// maximum so far, still double.MinValue if no valid value came first. Any series holding one
    /// turns fully transparent and sets maxDetected. Points remain in the series, so this call
    /// changes the chart as well as measuring it.
    /// </summary>
    public static GestionGraphique Valider_graphique(Chart chart, bool X)
    {
        GestionGraphique gg = new GestionGraphique();
        gg.minimum = double.MaxValue;

        gg.maximum = double.MinValue;
        
        foreach (var series in chart.Series)
        {
            
            List<DataPoint> remove_dataPoint = new List<DataPoint>();
             
            foreach (var dataPoint in series.Points)
            {

                if (X)
                {
                    if (!Is_valid(dataPoint.XValue))
                    {
                        remove_dataPoint.Add(dataPoint);
                        dataPoint.XValue = gg.maximum;
                        
                    }
                    else
                    {
                        gg.minimum = Math.Min(gg.minimum, dataPoint.XValue);
                        gg.maximum = Math.Max(gg.maximum, dataPoint.XValue);
                    }
                }
                else if(!Is_valid(dataPoint.YValues[0]))
                {
                    remove_dataPoint.Add(dataPoint);
                    dataPoint.YValues[0] = gg.maximum;
                }
                else
                {
                    gg.minimum = Math.Min(gg.minimum, dataPoint.YValues[0]);
                    gg.maximum = Math.Max(gg.maximum, dataPoint.YValues[0]);
                }

            }
            
            if (remove_dataPoint.Count > 0)
            {

                series.MarkerColor = System.Drawing.Color.Transparent;
                series.Color = System.Drawing.Color.Transparent;
                series.BorderColor = System.Drawing.Color.Transparent;
                gg.maxDetected = true;
            }

        }
        return gg;
    }

    /// <summary>
    /// Union of current axis limits over all areas; maxDetected is never set here, so Is_valid on
    /// the result is true.
    /// </summary>
    public static GestionGraphique Valider_chartArea(Chart chart, bool X)
    {
        GestionGraphique gg = new GestionGraphique();
        gg.minimum = double.MaxValue;

        gg.maximum = double.MinValue;

        foreach (ChartArea ca in chart.ChartAreas)
        {
            if (X)
            {
                gg.minimum = Math.Min(gg.minimum, ca.AxisX.Minimum);
                gg.maximum = Math.Max(gg.maximum, ca.AxisX.Maximum);
            }
            else
            {
                gg.minimum = Math.Min(gg.minimum, ca.AxisY.Minimum);
                gg.maximum = Math.Max(gg.maximum, ca.AxisY.Maximum);
            }
        }

        return gg;
    }

    /// <summary>
    /// Bounds are exclusive; NaN fails both comparisons and infinities fail one, so both are
    /// invalid.
    /// </summary>
    public static bool Is_valid(double x)
    {
        return (x < 1E100 & x > -1E100);
    }

    public static bool Is_valid(GestionGraphique gg)
    {
        return !gg.maxDetected;
    }

    public static void Valider_graphique(Chart chart)
    {
        bool valide = true;
        
        foreach (ChartArea ca in chart.ChartAreas)
        {
            // valide becomes false as soon as any axis limit lies outside ±1E100, and only then
            // does the full check run.
            if (!(Is_valid(ca.AxisX.Maximum) & Is_valid(ca.AxisX.Minimum) & Is_valid(ca.AxisY.Maximum) & Is_valid(ca.AxisY.Minimum)))
            {
                valide = false;
            }
        }

        if (!valide)
        {
            Valider_graphique_full(chart);
        }

    }
    /// <summary>
    /// Both series scans run before the check, so series with invalid values are hidden even on the
    /// early return. If either scan flagged a value, every area gets the scanned data ranges.
    /// </summary>
    public static void Valider_graphique_full(Chart chart)
    {
        GestionGraphique gg_x = Valider_graphique(chart, true);
        GestionGraphique gg_y = Valider_graphique(chart, false);

        GestionGraphique gg_chart_X = Valider_chartArea(chart, true);
        GestionGraphique gg_chart_Y = Valider_chartArea(chart, false);

        if (Is_valid(gg_x) & Is_valid(gg_y) & Is_valid(gg_chart_X) & Is_valid(gg_chart_Y))
        {
            return;
        }

        foreach (ChartArea ca in chart.ChartAreas)
        {
            ca.AxisX.Minimum = gg_x.minimum;
            ca.AxisX.Maximum = gg_x.maximum;

            ca.AxisY.Minimum = gg_y.minimum;
            ca.AxisY.Maximum = gg_y.maximum;
        }
    }

    /// <summary>
    /// Targets nb_point ticks per axis in every area. An axis with no valid value keeps the
    /// MaxValue/MinValue seeds, which Format_graphique replaces with that area's current limits.
    /// </summary>
    public static void Format_graphique_auto(Chart chart, int nb_point)
    {
        GestionGraphique gg_x = Valider_graphique(chart, true);
        GestionGraphique gg_y = Valider_graphique(chart, false); 
      

        GestionGraphique gg_chart_X = Valider_chartArea(chart, true);
        GestionGraphique gg_chart_Y = Valider_chartArea(chart, false);
        

        foreach (ChartArea ca in chart.ChartAreas)
        {
            Format_graphique(gg_x.minimum, gg_x.maximum, nb_point, ca, chart, true);
            Format_graphique(gg_y.minimum, gg_y.maximum, nb_point, ca, chart, false);
        }

    }


}
