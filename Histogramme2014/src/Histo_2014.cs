/*
 * Computes descriptive statistics and a histogram for each sample in don, then draws them on
 * chart1 with one chart area per non-empty sample. Statistique_descriptive fills SD1 from don, and
 * the drawing methods read SD1 by the same index, so it must run first; affiche and affiche_simple
 * call them in that order. trace resets the chart and legend, then trace_simple adds the columns,
 * an optional fitted curve from Capabilite, a dashed mean line and limit lines chosen by
 * type_de_cote, and finally gives every area the same X range. affiche_simple instead uses
 * trace_simple2, which builds a normal curve from SD1 directly. checkbox1 redraws through trace
 * when Sans_courbe puts it on the chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Math_Stat_C;
using Meta.Numerics.Statistics.Distributions;
using static Math_Stat_C.Capabilite;
using elli_design;
using static GestionGraphique;

namespace Histogramme2014
{
	public partial class Histo_2014
	{
		/// <summary>
		/// One sample to plot: Tableau holds the values the statistics read, Nom names its column
		/// series, LSI and LSS are the limits drawn as vertical lines, and type_de_cote picks which
		/// of them appear.
		/// </summary>
		public class Hist_A_donner
		{
			public Meta.Numerics.Statistics.Sample Tableau;
			public string toto;
			public string Nom;
			public double LSS, LSI, cible;
			public double IMax;
			public TCote type_de_cote;
			public string Titre;
			public bool pas_de_perte, pas_de_cible;
            public double[] Tableau1;
			
			public Hist_A_donner()
			{
				Tableau = new Meta.Numerics.Statistics.Sample();
			}
		}

		/// <summary>
		/// Selects the limit lines: cible draws both LSI and LSS, Max only LSS, Min only LSI, rien
		/// none.
		/// </summary>
		public enum TCote
		{
			rien = 0,
			cible = 1,
			Max = 2,
			Min = 3
		}

		/// <summary>
		/// One histogram class: Nb counts the values that fall in it and Milieu is its centre on
		/// the X axis.
		/// </summary>
		public struct Don_hist
		{
			public int Nb;
			public double Milieu;
		}

		/// <summary>
		/// Per-sample results. Statistique_descriptive fills the count, mean, sigma, their 95%
		/// bounds, Min, Max, résolution, class width, class count and His.
		/// </summary>
		public struct SD
		{
			public Don_hist[] His;
			public int Comp;
			public double minClasse;
			public double Largeur;
			public int nb_classe;
			public int nb_valeur;
			public double Max;
			public double Min;
			public double Moy;
			public double sig;
			public double Sigi;
			public double résolution;
			public bool pas_de_perte;
			public int Nech;
			public double MoyMax;
			public double MoyMin;
			public double sigMax;
			public double SigMin;
			public double SigiMax;
			public double SigiMin;
			public double Inertie;
			public double p_H_Max;
			public double p_H_Min;
			public double Cp, MinCp;
			public double Pp, minPp;
			public double Ppk, minPpk;
			public double Ppm, MinPpm;
			public double Ppi, MinPpi;
			public double Q1;
			public double Q2;
			public double Q3;
			public double Q99865;
			public double Q0013499;
			public double Dixon_théo;
			public double Dixon_Observ;
			public bool Test_Dixon;
			public bool Test_Grubb;
			public double G;
			public double maxGR;
			public int nbMaxGR;
			public double MinGR;
			public int nbMinGR;
			public bool Test_Anderson;
			public double p_value_anderson;
			public double khi2;
			public double p_khi2;
			public double skewness;
			public double Kurtosis;
		}

		/// <summary>
		/// When false, trace_simple and trace_simple2 skip the LSI and LSS lines entirely.
		/// </summary>
		public bool dessine_limites;
		/// <summary>
		/// Set to -1 by both constructors and handed back by getColonne.
		/// </summary>
		public int colonne;
		public bool showAxis;
		private elli_design.Design design;
		public Hist_A_donner[] don;
		/// <summary>
		/// When true, the fitted curve and mean line are drawn only while checkbox1 is checked, and
		/// the checkbox is placed on the chart.
		/// </summary>
		public bool Sans_courbe;
		private System.Windows.Forms.CheckBox checkbox1;
		public bool form_emboss;
		/// <summary>
		/// One entry per don element, rebuilt by each call to Statistique_descriptive.
		/// </summary>
		private SD[] SD1;
		/// <summary>
		/// Chooses the fitted curve in trace_simple; the int constructor leaves it at the enum's
		/// default value.
		/// </summary>
		private Capabilite.type_distrib type_Distrib;

        /// <summary>
        /// Builds i + 1 empty samples, indexed 0 to i.
        /// </summary>
        public Histo_2014(int i)
		{
			Load += Control_histo_Load;

			dessine_limites = true;
			colonne = -1;
			showAxis = true;
			design = new elli_design.Design();
			checkbox1 = new System.Windows.Forms.CheckBox();
			form_emboss = false;

			//Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			don = new Hist_A_donner[i + 1];
			for (int j = i; j >= 0; j -= 1)
				don[j] = new Hist_A_donner();

			//Initialisations supplémentaires
			checkbox1.CheckedChanged += (a, b) => checkbox1_CHANGE();
		}

		public void init()
		{
		}

		public int getColonne()
		{
			return colonne;
		}

		/// <summary>
		/// Recomputes SD1 before drawing, since trace_simple reads it for every non-empty sample.
		/// </summary>
		public void affiche()
		{
			init();
			if (don != null)
			{
				Statistique_descriptive();
				trace();
			}
		}

		/// <summary>
		/// trace later sets the border skin from form_emboss whatever happens here.
		/// </summary>
		private void Control_histo_Load(object sender, EventArgs e)
		{
			if (form_emboss)
				chart1.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
		}

		/// <summary>
		/// Allocates a fresh SD1 sized to don, then for each sample computes the mean, sigma, 95%
		/// intervals and a histogram whose class width is a multiple of the data's resolution.
		/// </summary>
		public void Statistique_descriptive()
		{
			SD1 = new SD[don.Length];

			for (int i = 0; i < don.Length; i += 1)
			{
				// Stops at the first missing sample; SD1 entries after it keep default values.
				if (don[i] == null || don[i].Tableau is null)
					break;
				var data = new List<double>();
				// His is allocated before taking the reference; the ref makes every later write go
				// into the SD1 array element rather than a copy of the struct.
				SD1[i].His = new Don_hist[21];
				ref var stat = ref SD1[i];
				if (don[i].Tableau.Count > 0)
				{
					stat.nb_valeur = don[i].Tableau.Count;
					data = don[i].Tableau.ToList();
					// A single value has no spread, so sig is set to 0.01 instead of zero and the
					// Moy ± 3 sig axis bounds in trace_simple still span a small range.
					if (don[i].Tableau.Count == 1)
					{
						stat.Moy = don[i].Tableau.ElementAtOrDefault(0);
						stat.sig = 0.01;
					}
					else
					{
						stat.Moy = don[i].Tableau.PopulationMean.Value;
						stat.sig = Function_stat.STD(don[i].Tableau);
					}

					// Degrees of freedom are kept at least 1 so both distributions can be built
					// even for one value.
					var loi_student = new StudentDistribution(Math.Max(1, stat.nb_valeur - 1));
					var loi_Khi2 = new ChiSquaredDistribution(Math.Max(1, stat.nb_valeur - 1));

					if (stat.nb_valeur > 2)
					{
						// The half-width is sig / sqrt(n) times the Student quantile at left
						// probability 0.975 with n-1 degrees of freedom.
						stat.MoyMin = stat.Moy - loi_student.InverseLeftProbability(1d - (1d - 0.95) / 2d) * stat.sig / Math.Pow(stat.nb_valeur, 0.5d);
						stat.MoyMax = stat.Moy + loi_student.InverseLeftProbability(1d - (1d - 0.95) / 2d) * stat.sig / Math.Pow(stat.nb_valeur, 0.5d);
						// 95% interval for sigma from the chi-squared quantiles with n-1 degrees
						// of freedom; for n = 10 and sig = 1 this gives about sqrt(9 / 19.02) =
						// 0.69 and sqrt(9 / 2.70) = 1.83.
						stat.SigMin = stat.sig * Math.Pow((stat.nb_valeur - 1d) / loi_Khi2.InverseLeftProbability(0.975), 0.5d);
						stat.sigMax = stat.sig * Math.Pow((stat.nb_valeur - 1d) / loi_Khi2.InverseLeftProbability(0.025d), 0.5d);
						stat.Min = don[i].Tableau.Minimum;
						stat.Max = don[i].Tableau.Maximum;
						stat.résolution = new Histogramme(data).resolution;
						// The square-root rule, capped at 15, fixes only the width; the final
						// class count comes from the layout loop below. For n = 50 it gives 7.
						stat.nb_classe = (int)Math.Round(Math.Sqrt(stat.nb_valeur));
						if (stat.nb_classe > 15)
							stat.nb_classe = 15;
						if (stat.résolution != 0d)
						{
							// Rounds the width to a whole number of resolution steps. Example: Min
							// 10, Max 12, résolution 0.1, 7 classes gives 2 / 7 / 0.1 = 2.86,
							// rounded to 3, so Largeur = 0.3.
							var I = Math.Round((stat.Max - stat.Min) / stat.nb_classe / stat.résolution);
							if (I > 0d)
							{
								stat.Largeur = stat.résolution * I;
							}
							else
							{
								stat.Largeur = stat.résolution;
							}
						}
						else
						{
							// Without a resolution the width is a twentieth of the span between
							// LSI and LSS.
							stat.Largeur = (don[i].LSS - don[i].LSI) / 20d;
						}

						Array.Clear(stat.His, 0, 20);
						stat.nb_classe = 0;
						// The first class starts half a resolution below Min. The loop adds
						// classes until the last upper edge passes Max or 21 classes exist, then,
						// if the right overhang exceeds the left one by two resolutions or more,
						// shifts the start one resolution left and rebuilds from zero.
						var limiteInf = stat.Min - stat.résolution / 2d;
						var sort = false;
						do
						{
							var milieu_classeActu = limiteInf + stat.Largeur / 2d + stat.Largeur * stat.nb_classe;
							stat.His[stat.nb_classe].Milieu = milieu_classeActu;
							stat.nb_classe++;
							if (stat.His[stat.nb_classe - 1].Milieu + stat.Largeur / 2d > stat.Max || stat.nb_classe == 21)
							{
								var dep_a_droite = stat.His[stat.nb_classe - 1].Milieu + stat.Largeur / 2d - stat.Max;
								var dep_a_gauche = stat.Min - (stat.His[0].Milieu - stat.Largeur / 2d);
								// With the example above, limiteInf 9.95 and width 0.3, the
								// seventh class ends at 12.05; both overhangs are 0.05, their
								// difference is below 0.2, so the layout stops with 7 classes.
								if (dep_a_droite - dep_a_gauche >= 2d * stat.résolution)
								{
									limiteInf -= stat.résolution;
									stat.nb_classe = 0;
								}
								else
								{
									sort = true;
								}

								if (sort)
									break;
							}
						}
						while (true);
						double u;
						foreach (var x in don[i].Tableau)
						{
							// The class index is floor((x - limiteInf) / Largeur); values below the
							// first class are forced into it, and values past the last class, when
							// the layout stopped at 21 classes before Max, into that one.
							u = (x - limiteInf) / stat.Largeur;
							var Z = (int)Math.Floor(u);
							if (Z < 0)
								Z = 0;
							if (Z > stat.nb_classe - 1)
								Z = stat.nb_classe - 1;
							stat.His[Z].Nb += 1;
						}
					}
					else if (stat.nb_valeur == 1)
					{
						// With one value, mean and min and max are that value, and sigma bounds,
						// resolution and width are half its absolute value.
						stat.MoyMin = don[i].Tableau.ElementAtOrDefault(0);
						stat.MoyMax = don[i].Tableau.ElementAtOrDefault(0);
						stat.SigMin = Math.Abs(don[i].Tableau.ElementAtOrDefault(0) / 2d);
						stat.sigMax = Math.Abs(don[i].Tableau.ElementAtOrDefault(0) / 2d);
						stat.Min = don[i].Tableau.ElementAtOrDefault(0);
						stat.Max = don[i].Tableau.ElementAtOrDefault(0);
						stat.résolution = Math.Abs(don[i].Tableau.ElementAtOrDefault(0) / 2d);
						stat.nb_classe = 1;
						stat.Largeur = Math.Abs(don[i].Tableau.ElementAtOrDefault(0) / 2d);
						Array.Clear(stat.His, 0, 20);
						// nb_classe is left at 0 while His[0] holds the count, so trace_simple
						// draws one column of height 1 at the value.
						stat.nb_classe = 0;
						stat.His[0].Nb = 1;
					}
					else
					{
						// Exactly two values get no histogram: nb_classe stays 0 and trace_simple
						// draws a single column at the first value.
						stat.His = null;
						stat.Min = don[i].Tableau.Minimum;
						stat.Max = don[i].Tableau.Maximum;
					}
				}
			}
		}

		/// <summary>
		/// Redraws from the existing SD1 without recomputing the statistics.
		/// </summary>
		public void checkbox1_CHANGE()
		{
			trace();
		}

		/// <summary>
		/// Clears every series, legend, title and area, adds a single-row transparent legend along
		/// the top tenth of the chart, places checkbox1 only when Sans_courbe is set, then lets
		/// trace_simple build the areas.
		/// </summary>
		public void trace()
		{
			var design = new elli_design.Design();
			chart1.PaletteCustomColors = design.palette_color;

			if (form_emboss)
				chart1.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
			else
				chart1.BorderSkin.SkinStyle = BorderSkinStyle.None;
			chart1.Series.Clear();
			chart1.Legends.Clear();
			chart1.Titles.Clear();
			chart1.ChartAreas.Clear();
			chart1.BackColor = Color.Transparent;
			chart1.Legends.Add("legend");
			chart1.Legends[0].LegendStyle = LegendStyle.Row;
			chart1.Legends[0].Position = new ElementPosition(1.0f, 1.0f, 98.0f, 10.0f);
			chart1.Legends[0].BackColor = Color.Transparent;
			Font font = new Font(design.font, 10, FontStyle.Bold);
			chart1.Legends[0].Font = font;
			if (Sans_courbe)
				chart1.Controls.Add(checkbox1);
			checkbox1.Top = 5;
			checkbox1.Left = 5;
			checkbox1.Text = "Gauss";

			trace_simple();
		}

		public void trace_simple()
		{
			var design = new elli_design.Design();
			string serie;
			float px, py;
			int max_comp;
			int nbetude = 0;

			// nbetude counts non-empty samples so the vertical space can be split among them.
			for (int n = 0; n < don.Length; n += 1)
			{
				if (don[n] != null)
				{
					if (don[n].Tableau.Count > 0)
						nbetude += 1;
				}
			}

			// i counts drawn areas while n indexes don; they differ when a sample is empty or
			// null, so areas and series are named by i but statistics come from SD1[n].
			int i = 0;
			for (int n = 0; n < don.Length; n += 1)
			{
				if (don[n] != null)
				{
					if (don[n].Tableau.Count > 0)
					{
						max_comp = int.MinValue;
						chart1.ChartAreas.Add(i.ToString());
						// Each area gets 90 / nbetude percent of the height, stacked from 8
						// percent. With two samples: area 0 at 8 with height 45, area 1 at 52 with
						// height 45.
						px = 8f + i * 88f / nbetude;
						py = 90f / nbetude;
						chart1.ChartAreas[i].Position = new ElementPosition(5.0f, px, 90.0f, py);
						serie = don[n].Nom;
						if (serie == null)
							serie = "M" + i;
						int v = 0;
						string nom_unique = serie;
						// Series names must be unique, so a repeated Nom "A" becomes "A_1", then
						// "A_2".
						while (chart1.Series.IndexOf(nom_unique) > -1)
						{
							v++;
							nom_unique = serie + "_" + v;
						}
						serie = nom_unique;
						chart1.Series.Add(serie);
						// Column colours cycle through the first seven palette colours.
						chart1.Series[serie].Color = design.palette_color[i % 7];
						chart1.Series[serie].ToolTip = "#VALX";
						chart1.Series[serie].ChartArea = i.ToString();
						chart1.Series[serie].ChartType = SeriesChartType.Column;
						chart1.Series[serie].IsVisibleInLegend = false;

						// Covers one or two values, for which no classes were built.
						if (SD1[n].nb_classe == 0)
						{
							chart1.Series[serie].Points.AddXY(don[n].Tableau.ElementAtOrDefault(0), 1d);
							max_comp = 1;
						}
						else
						{
							for (int j = 0; j < SD1[n].nb_classe; j += 1)
							{
								chart1.Series[serie].Points.AddXY(SD1[n].His[j].Milieu, SD1[n].His[j].Nb);
								max_comp = Math.Max(max_comp, SD1[n].His[j].Nb);
							}

							// The non-short-circuit OR draws the curve unless Sans_courbe is set
							// and the box is unchecked.
							if (!Sans_courbe | checkbox1.Checked)
							{
								serie = "G" + i;
								chart1.Series.Add(serie);
								chart1.Series[serie].ChartArea = i.ToString();
								chart1.Series[serie].ChartType = SeriesChartType.Line;
								chart1.Series[serie].BorderWidth = 3;
								chart1.Series[serie].Color = design.getColor(i + 1);
								chart1.Series[serie].IsVisibleInLegend = false;


								var data = don[n].Tableau.ToList();
								// Capabilite is built from the raw values; tableau_trace_courbe
								// fills CX and CY, which are bound as the curve.
								var capabilite = new Capabilite(data, type_Distrib, true);

								double surface;
								switch (type_Distrib)
								{
									case type_distrib.Normale:
										// n × Largeur is the total area of the columns, e.g. 50
										// values of width 0.3 give 15.
										surface = SD1[n].nb_valeur * SD1[n].Largeur;
										capabilite.tableau_trace_courbe(surface);
										chart1.Series[serie].Points.DataBindXY(capabilite.CX, capabilite.CY);
										break;
									case type_distrib.log3:
										// courbe_log3 takes the class width and scales to counts
										// itself.
										surface = SD1[n].Largeur;
										capabilite.tableau_trace_courbe(surface);
										chart1.Series[serie].Points.DataBindXY(capabilite.CX, capabilite.CY);
										break;
									case type_distrib.Weibull3:
										surface = SD1[n].nb_valeur * SD1[n].Largeur;
										capabilite.tableau_trace_courbe(surface);
										chart1.Series[serie].Points.DataBindXY(capabilite.CX, capabilite.CY);
										break;
								}
							}
						}

						// The mean line runs from 0 to one above the tallest column, and is
						// skipped for a single value.
						if (!Sans_courbe | checkbox1.Checked)
						{
							if (don[n].Tableau.Count > 1)
							{
								// Xb, as in trace_simple2: M is the name of an unnamed sample's columns.
								serie = "Xb" + i;
								chart1.Series.Add(serie);
								chart1.Series[serie].ChartArea = i.ToString();
								chart1.Series[serie].ChartType = SeriesChartType.Line;
								chart1.Series[serie].BorderWidth = 3;
								chart1.Series[serie].BorderDashStyle = ChartDashStyle.DashDotDot;
								chart1.Series[serie].Color = design.getColor(i + 1);
								chart1.Series[serie].Points.AddXY(SD1[n].Moy, 0d);
								chart1.Series[serie].Points.AddXY(SD1[n].Moy, max_comp + 1);
								chart1.Series[serie].IsVisibleInLegend = false;
							}
						}

						// Limit lines are drawn from 0 to max_comp + 1 like the mean line.
						if (dessine_limites)
						{
							switch (don[n].type_de_cote)
							{
								case TCote.cible:
									{
										serie = "TI" + i;
										chart1.Series.Add(serie);
										chart1.Series[serie].ChartArea = i.ToString();
										chart1.Series[serie].ChartType = SeriesChartType.Line;
										chart1.Series[serie].BorderWidth = 4;
										chart1.Series[serie].IsVisibleInLegend = false;
										chart1.Series[serie].Color = design.warningCol;
										chart1.Series[serie].Points.AddXY(don[n].LSI, 0d);
										chart1.Series[serie].Points.AddXY(don[n].LSI, max_comp + 1);
										serie = "TS" + i;
										chart1.Series.Add(serie);
										chart1.Series[serie].ChartArea = i.ToString();
										chart1.Series[serie].ChartType = SeriesChartType.Line;
										chart1.Series[serie].BorderWidth = 4;
										chart1.Series[serie].IsVisibleInLegend = false;
										chart1.Series[serie].Color = design.warningCol;
										chart1.Series[serie].Points.AddXY(don[n].LSS, 0d);
										chart1.Series[serie].Points.AddXY(don[n].LSS, max_comp + 1);
										break;
									}

								case TCote.Max:
									{
										serie = "TS" + i;
										chart1.Series.Add(serie);
										chart1.Series[serie].ChartArea = i.ToString();
										chart1.Series[serie].ChartType = SeriesChartType.Line;
										chart1.Series[serie].BorderWidth = 4;
										chart1.Series[serie].IsVisibleInLegend = false;
										chart1.Series[serie].Color = design.warningCol;
										chart1.Series[serie].Points.AddXY(don[n].LSS, 0d);
										chart1.Series[serie].Points.AddXY(don[n].LSS, max_comp + 1);
										break;
									}

								case TCote.Min:
									{
										serie = "TI" + i;
										chart1.Series.Add(serie);
										chart1.Series[serie].ChartArea = i.ToString();
										chart1.Series[serie].ChartType = SeriesChartType.Line;
										chart1.Series[serie].BorderWidth = 4;
										chart1.Series[serie].IsVisibleInLegend = false;
										chart1.Series[serie].Color = design.warningCol;
										chart1.Series[serie].Points.AddXY(don[n].LSI, 0d);
										chart1.Series[serie].Points.AddXY(don[n].LSI, max_comp + 1);
										break;
									}
							}
						}

						i += 1;
					}
				}
			}

			// Builds one X range shared by all areas so columns line up vertically: it covers the
			// data, Moy ± 3 sig, the data widened by three class widths, and LSI or LSS unless
			// they equal double.MaxValue.
			double xmin = double.MaxValue, xmax = double.MinValue;
			for (int n = 0; n < don.Length; n += 1)
			{
				{
					if (don[n] != null)
					{
						if (don[n].Tableau.Count > 0)
						{
							xmin = Math.Min(xmin, SD1[n].Min);
							if (don[n].LSI != double.MaxValue)
								xmin = Math.Min(xmin, don[n].LSI);

							xmin = Math.Min(xmin, SD1[n].Moy - 3 * SD1[n].sig);
							xmin = Math.Min(xmin, don[n].Tableau.Minimum - 3 * SD1[n].Largeur);
							xmax = Math.Max(xmax, SD1[n].Max);
							if (don[n].LSS != double.MaxValue)
								xmax = Math.Max(xmax, don[n].LSS);

							xmax = Math.Max(xmax, SD1[n].Moy + 3 * SD1[n].sig);
							xmax = Math.Max(xmax, don[n].Tableau.Maximum + 3 * SD1[n].Largeur);
						}
					}
				}
			}

			// Areas are indexed 0 to nbetude - 1, matching the areas added above.
			for (int n = 0; n < nbetude; n += 1)
			{
				Format_graphique(xmin, xmax, 10, chart1.ChartAreas[n], chart1, true);
				chart1.ChartAreas[n].AxisX.MajorGrid.Enabled = false;
				if (!showAxis)
				{
					chart1.ChartAreas[n].AxisX.LabelStyle.Enabled = false;
					chart1.ChartAreas[n].AxisY.LabelStyle.Enabled = false;
				}
			}
			Valider_graphique(chart1);
		}

		/// <summary>
		/// Any exception while drawing is caught and discarded, so a failure leaves whatever was
		/// drawn so far; both axes of the first area are hidden.
		/// </summary>
		public void affiche_simple()
		{
			init();
			if (don != null)
			{
				Statistique_descriptive();
				try
				{
					Design design = new Design();
					chart1.PaletteCustomColors = design.palette_color;

					chart1.BorderSkin.SkinStyle = BorderSkinStyle.None;
					chart1.Series.Clear();
					chart1.Legends.Clear();
					chart1.Titles.Clear();
					chart1.ChartAreas.Clear();

					trace_simple2();
					chart1.ChartAreas[0].AxisX.Enabled = AxisEnabled.False;
					chart1.ChartAreas[0].AxisY.Enabled = AxisEnabled.False;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Unlike trace_simple, gives every don entry an area at the same position, so they
		/// overlap, and always adds the curve and mean line.
		/// </summary>
		public void trace_simple2()
		{
			Design design = new Design();
			chart1.ChartAreas.Clear();
			chart1.Series.Clear();
			{
				string serie;
				int max_comp;
				for (int n = 0; n < don.Length; n += 1)
				{
					max_comp = int.MinValue;
					chart1.ChartAreas.Add(n.ToString());
					chart1.ChartAreas[n].Position = new ElementPosition(5.0f, 5f, 85f, 85f);

					serie = don[n].Nom;
					if (serie == null)
						serie = "M" + n;
					chart1.Series.Add(serie);
					chart1.Series[serie].ChartArea = n.ToString();
					chart1.Series[serie].ChartType = SeriesChartType.Column;
					double u;
					for (int j = 0; j < SD1[n].nb_classe; j += 1)
					{
						chart1.Series[serie].Points.AddXY(SD1[n].His[j].Milieu, SD1[n].His[j].Nb);
						max_comp = Math.Max(max_comp, SD1[n].His[j].Nb);
					}

					serie = "G" + n;
					chart1.Series.Add(serie);
					chart1.Series[serie].ChartArea = n.ToString();
					chart1.Series[serie].ChartType = SeriesChartType.Line;
					chart1.Series[serie].BorderWidth = 3;
					chart1.Series[serie].Color = design.getColor(n + 1);
					chart1.Series[serie].IsVisibleInLegend = false;
					if (SD1[n].sig > 0d)
					{
						// u is half a class width in sigma units; (1 - 2p)·n then replaces it as
						// the scale.
						u = -SD1[n].Largeur / 2d / SD1[n].sig;
						var p = Function_stat.LoiNormalecum(u);
						u = (1d - 2d * p) * SD1[n].nb_valeur;
						var e = Function_stat.loi_normale(SD1[n].Moy, SD1[n].Moy, SD1[n].sig);
						// Dividing by loi_normale at the mean makes the curve's value at Moy equal
						// (1 - 2p) times the number of values.
						e = u / e;

						u = SD1[n].Moy - 3d * SD1[n].sig;
						double d = SD1[n].Moy + 3d * SD1[n].sig;
						double pas = SD1[n].sig / 5d;
						// Samples Moy - 3 sig to Moy + 3 sig in steps of sig / 5, about 31 points.
						for (double i = u; i <= d; i += pas)
						{
							var g = Function_stat.loi_normale(i, SD1[n].Moy, SD1[n].sig);
							g *= e;
							chart1.Series[serie].Points.AddXY(i, g);
						}
					}

					serie = "Xb" + n;
					chart1.Series.Add(serie);
					chart1.Series[serie].ChartArea = n.ToString();
					chart1.Series[serie].ChartType = SeriesChartType.Line;
					chart1.Series[serie].BorderWidth = 3;
					chart1.Series[serie].BorderDashStyle = ChartDashStyle.DashDotDot;
					chart1.Series[serie].Color = design.getColor(n + 1);
					chart1.Series[serie].Points.AddXY(SD1[n].Moy, 0d);
					chart1.Series[serie].Points.AddXY(SD1[n].Moy, max_comp + 1);
					chart1.Series[serie].IsVisibleInLegend = false;

					if (dessine_limites)
					{
						switch (don[n].type_de_cote)
						{
							case TCote.cible:
								{
									serie = "TI" + n;
									chart1.Series.Add(serie);
									chart1.Series[serie].ChartArea = n.ToString();
									chart1.Series[serie].ChartType = SeriesChartType.Line;
									chart1.Series[serie].BorderWidth = 4;
									chart1.Series[serie].IsVisibleInLegend = false;
									chart1.Series[serie].Color = design.warningCol;
									chart1.Series[serie].Points.AddXY(don[n].LSI, 0d);
									chart1.Series[serie].Points.AddXY(don[n].LSI, max_comp + 1);
									serie = "TS" + n;
									chart1.Series.Add(serie);
									chart1.Series[serie].ChartArea = n.ToString();
									chart1.Series[serie].ChartType = SeriesChartType.Line;
									chart1.Series[serie].BorderWidth = 4;
									chart1.Series[serie].IsVisibleInLegend = false;
									chart1.Series[serie].Color = design.warningCol;
									chart1.Series[serie].Points.AddXY(don[n].LSS, 0d);
									chart1.Series[serie].Points.AddXY(don[n].LSS, max_comp + 1);
									break;
								}

							case TCote.Max:
								{
									serie = "TS" + n;
									chart1.Series.Add(serie);
									chart1.Series[serie].ChartArea = n.ToString();
									chart1.Series[serie].ChartType = SeriesChartType.Line;
									chart1.Series[serie].BorderWidth = 4;
									chart1.Series[serie].IsVisibleInLegend = false;
									chart1.Series[serie].Color = design.warningCol;
									chart1.Series[serie].Points.AddXY(don[n].LSS, 0d);
									chart1.Series[serie].Points.AddXY(don[n].LSS, max_comp + 1);
									break;
								}

							case TCote.Min:
								{
									serie = "TI" + n;
									chart1.Series.Add(serie);
									chart1.Series[serie].ChartArea = n.ToString();
									chart1.Series[serie].ChartType = SeriesChartType.Line;
									chart1.Series[serie].BorderWidth = 4;
									chart1.Series[serie].IsVisibleInLegend = false;
									chart1.Series[serie].Color = design.warningCol;
									chart1.Series[serie].Points.AddXY(don[n].LSI, 0d);
									chart1.Series[serie].Points.AddXY(don[n].LSI, max_comp + 1);
									break;
								}
						}
					}
				}
			}
		}
	}
}
