/*
 * Builds a scrollable Windows Forms table with one row per characteristic exported by
 * Global.pilotage, each row holding a panel of descriptive statistics and capability indices, a
 * histogram and a control chart. The constructor scales the requested size, fetches the list and
 * calls resume_stat, which creates the three controls per row and hands the characteristic to
 * envoie_donnee_grid, envoie_donnee_histo and envoie_donnee_carte to fill them. The panel and the
 * histogram both read values through getSample, and the chart parses them with the same
 * PointVirgule call, so all three see the same numbers. redraw and redrawProgrammatically later
 * resize the controls already placed in flp.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RenraRel
{
    class Carte_controle_view
    {
        // Grille d'affichage
        
   
       
        elli_design.Design design;
        /// <summary>
        /// Table that holds every row; callers take it to embed the view, and redraw works on its
        /// Controls.
        /// </summary>
        public TableLayoutPanel flp = new TableLayoutPanel();
        internal Button newButton;
       
        /// <summary>
        /// Display size in pixels after scaling; resume_stat derives every control size from these,
        /// and redraw later overwrites height with 150.
        /// </summary>
        double width; // dimension x de l'affichage des cartes            
        double height;   // dimension y des cartes
        /// <summary>
        /// Multiplier applied to width, height and to most fixed pixel offsets and sizes below.
        /// </summary>
        double scale;
        /// <summary>
        /// Characteristics shown, one per table row, in the order returned by the export.
        /// </summary>
        List<EnregistrementIxsato.Caracteristique> list_caract;


        bool init_ok = false;

        public Carte_controle_view(int _width, int _height, double _scale)
        {
            width = _width;
            height = _height;
            scale = _scale;

            // Example: width 800 and scale 1.5 give 1200, so each chart later gets 1200 - 400 ×
            // 1.5 = 600 pixels.
            width *= scale;
            height *= scale;

            flp.Width = (int)width;
            flp.Height = (int)height;

            design = new elli_design.Design();
            list_caract = Global.pilotage.Export_ixsato();
            // The first two entries returned by Export_ixsato are dropped before display. This
            // throws if the list holds fewer than two entries.
            list_caract.RemoveAt(0);
            list_caract.RemoveAt(0);
            // resume_stat must run after list_caract is trimmed, since it builds exactly one row
            // per remaining entry.
            resume_stat();
        }
        public void print_all()
        {
        }

        public void redrawProgrammatically()
        {

            // Docking to fill lets the parent set the table's size before redraw adjusts the
            // children.
            flp.Dock = DockStyle.Fill;
            redraw();
        }

        // redimmensionnement des cartes de controle
        public void redraw()
        {
            try
            {
                // Every row control outside column 0 gets a fixed 150 pixel height, whatever
                // height was given at construction; the value also stays in the field.
                height = 150;
                // Controls whose name starts with "car" are stretched to the view width, never
                // below 50 pixels.
                int w = (int)Math.Max(50, width);
                foreach (Control c in flp.Controls)
                {
                    c.Refresh();
                    // Names of three characters or fewer are skipped so Substring never reads past
                    // the end of the name.
                    if (c.Name.Length > 3)
                        if (c.Name.Substring(0, 3) == "car")
                        {
                            c.Width = w;
                        }
                    // A failure while sizing one control is swallowed, so the loop goes on with
                    // the next control.
                    try
                    {

                        // Controls placed in column 0 get a 33 pixel height; resume_stat itself
                        // puts nothing there, using columns 1 to 3.
                        if (flp.GetColumn(c) == 0)
                        {
                            c.Height = 33;
                         }
                        else
                        {
                            c.Height = (int)height;
                        }
                        
                        c.Visible = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception) { }
        }

        void resume_stat()
        {
            // Clearing controls and row styles first lets the table be rebuilt from list_caract
            // without leftover rows.
            flp.Controls.Clear();
            flp.RowStyles.Clear();

            flp.RowCount = 0;
            flp.ColumnCount = 0;
            flp.AutoScroll = true;
            // Four auto-sized column styles: column 0 stays empty and columns 1 to 3 take the
            // panel, histogram and chart.
            flp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            flp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            flp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
             flp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            // Serves both as the row number and as the histogram name suffix, so rows 0, 1, 2 give
            // histo0, histo1, histo2.
            int index_control = 0;
            foreach (EnregistrementIxsato.Caracteristique c in list_caract)
            {

                //CARACTERISTIQUES DESCRIPTIVES:  Moyenne, STD, N
                Panel grid = new Panel();
                envoie_donnee_grid(c, grid);
                // Each row control gets a quarter of the scaled height; a height of 600 gives 150
                // pixels.
                grid.Height = (int)height / 4;
                grid.Width = (int)(200 * scale);

                //GRAPHE HISTO 
                Histogramme2014.Histo_2014 h = new Histogramme2014.Histo_2014(Math_Stat_C.Capabilite.type_distrib.Normale);
                envoie_donnee_histo(c, h);
                h.Height = (int)height / 4;
                h.Width = (int)(200 * scale);
                h.Left = (int)(200 * scale);
                h.colonne = 2;
                h.Name = "histo" + index_control.ToString();
                h.affiche();

                //CARTE DE CONTROLE
                _2014_carte_de_contrôle.Carte cc = new _2014_carte_de_contrôle.Carte();
                envoie_donnee_carte(c, cc);
                // init_simple is called after envoie_donnee_carte so the chart starts from the
                // limits and subgroups just set.
                cc.init_simple();

                cc.Height = (int)height / 4;
                // The chart takes the width left after the panel and the histogram, each 200 ×
                // scale wide.
                cc.Width = (int)(width - 400 * scale);
                cc.Name = "  ";

                // The new auto-sized row style and the RowCount increment come before the Add
                // calls that target row index_control.
                flp.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                flp.RowCount++;
                flp.Controls.Add(grid, 1, index_control);
                flp.Controls.Add(h, 2, index_control);
                flp.Controls.Add(cc, 3, index_control);

                index_control++;   
            }
            flp.Width = (int)width;
            flp.Height = (int)height;
            flp.Dock = DockStyle.Fill;
            flp.Refresh();
        }

        // NOTE 4 mars 19: les données remontées au niveau des cartes sont celles concernant l'axe des X, pas l'axe des R
       private void envoie_donnee_carte(EnregistrementIxsato.Caracteristique c, _2014_carte_de_contrôle.Carte carte)
        {

            // The chart uses synchronisation tolerance with no inertial chart; its limits come
            // straight from the tolerances and its target is their midpoint, so 9 and 11 give 10.
            carte.showAxis = false;
            carte.don.intitule = "   ";
            carte.don.IMax = 0;
            carte.don.type_tolérance = _2014_carte_de_contrôle.Carte.Typ_Tol.synchronisation;
            carte.don.pas_de_carte_inertielle = true;
            carte.don.LIS = c.Tolerance_min;
            carte.don.LSS = c.Tolerance_max;
            carte.don.cible = (c.Tolerance_max + c.Tolerance_min) / 2;
            carte.don.risqueBeta = 0.1;
            carte.don.ech = new List<_2014_carte_de_contrôle.Carte.Mes_pieces>();
            // Each sample becomes one subgroup; values for which PointVirgule returns
            // double.MaxValue are dropped, and a subgroup left with no value is not added, so the
            // chart can hold fewer subgroups than the characteristic has samples.
            foreach (EnregistrementIxsato.Echantillon e in c.getEchantillons())
            {
                List<double> d = new List<double>();
                _2014_carte_de_contrôle.Carte.Mes_pieces p = new _2014_carte_de_contrôle.Carte.Mes_pieces();
                foreach (string s in e.GetValues())
                {
                    double dd = Math_Stat_C.function_generales.PointVirgule(s);
                    if (dd != double.MaxValue) d.Add(dd);
                }
                if (d.Count > 0) // ne rien faire si vide
                {
                    p.x = new Meta.Numerics.Statistics.Sample();
                    p.x.Add(d);
                    carte.don.ech.Add(p);
                }
            }
        }

        void envoie_donnee_histo(EnregistrementIxsato.Caracteristique caract, Histogramme2014.Histo_2014 graph)
        {
            // Transfert des données
            if (caract.getEchantillons().Count == 0) return;
            graph.showAxis = false;
            graph.don[0].Tableau = getSample(caract);
            // When no value parses, the name, limits and tolerance type are left unset.
            if (graph.don[0].Tableau.Count == 0) return;

            graph.don[0].Nom = caract.Nom;
            graph.don[0].LSS = caract.Tolerance_max;
            graph.don[0].LSI = caract.Tolerance_min;
            // A tolerance equal to double.MaxValue counts as absent; the four tests cover every
            // pairing, e.g. only a maximum gives TCote.Max, and limits 9 and 11 give TCote.cible
            // with target 10.
            if (caract.Tolerance_max == Double.MaxValue && caract.Tolerance_min == Double.MaxValue) graph.don[0].type_de_cote = Histogramme2014.Histo_2014.TCote.rien;
            if (caract.Tolerance_min == Double.MaxValue && caract.Tolerance_max != Double.MaxValue) graph.don[0].type_de_cote = Histogramme2014.Histo_2014.TCote.Max;
            if (caract.Tolerance_min != Double.MaxValue && caract.Tolerance_max == Double.MaxValue) graph.don[0].type_de_cote = Histogramme2014.Histo_2014.TCote.Min;
            if (caract.Tolerance_min != Double.MaxValue && caract.Tolerance_max != Double.MaxValue)
            {
                graph.don[0].type_de_cote = Histogramme2014.Histo_2014.TCote.cible;
                graph.don[0].cible = (caract.Tolerance_max + caract.Tolerance_min) / 2;
            }
            graph.don[0].pas_de_perte = true;
            graph.don[0].pas_de_cible = true;
            graph.form_emboss = false;
        }

        /// <summary>
        /// Values are read through PointVirgule, as for the chart, so both keep the same values.
        /// </summary>
        private Meta.Numerics.Statistics.Sample getSample(EnregistrementIxsato.Caracteristique caract)
        {
            // All samples are flattened into one Sample, skipping values for which PointVirgule
            // returns double.MaxValue.
            Meta.Numerics.Statistics.Sample s = new Meta.Numerics.Statistics.Sample();

            foreach (EnregistrementIxsato.Echantillon e in caract.getEchantillons())
                foreach (string valeur in e.GetValues())
                {
                    double d = Math_Stat_C.function_generales.PointVirgule(valeur);
                    if (d != double.MaxValue) s.Add(d);
                }
            return s;
        }

        void envoie_donnee_grid(EnregistrementIxsato.Caracteristique caract, Panel grid)
        {
            Meta.Numerics.Statistics.Sample sample = getSample(caract);
            if (sample.Count < 2) return; // impossible de calculer des stat sur sample de valeur unique
            double m = sample.PopulationMean.Value;
            // With fewer than two values, or when the standard deviation throws, the panel is left
            // without labels in its row.
            double s;
            try
            { s = sample.PopulationStandardDeviation.Value; }
            catch { return; }
            double Pp, Ppk;
            
            double LIS = caract.Tolerance_min;
            double LSS = caract.Tolerance_max;
            double PCI = Double.MaxValue;
            double PCS = Double.MaxValue;
            Pp = Double.MaxValue;Ppk = Double.MaxValue;
            // Pp, Ppk, PCI and PCS stay at double.MaxValue unless s > 0 and at least one limit
            // exists. That sentinel hides the Pp and Ppk labels further down; a negative Ppk (mean
            // outside a limit) is shown in the warning colour.
            if (s > 0)
            {
                // The default NormalDistribution is the standard normal, so RightProbability(z) is
                // the share above z; times 100 it gives the percentage expected beyond a limit.
                Meta.Numerics.Statistics.Distributions.NormalDistribution nd = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
                if (LIS == double.MaxValue)
                {
                    if (LSS != double.MaxValue)
                    {
                        // With only an upper limit, Ppk uses just the distance from the mean to
                        // that limit.
                        Ppk = (LSS - m) / (3 * s);
                        PCS = nd.RightProbability((LSS - m) / s) * 100;
                    }
                }
                else
                {
                    if (LSS != double.MaxValue)
                    {
                        Pp = (LSS - LIS) / (6 * s);
                        // Example: LIS 9, LSS 11, mean 10.2 and s 0.2 give Pp = 2 / 1.2 ≈ 1.67 and
                        // Ppk = min(0.8, 1.2) / 0.6 ≈ 1.33.
                        Ppk = Math.Min((LSS - m), (m - LIS)) / (3 * s);
                        PCI = nd.RightProbability((m - LIS) / s) * 100;
                        PCS = nd.RightProbability((LSS - m) / s) * 100;
                    }
                    else
                    {
                        Ppk = (m - LIS) / (3 * s);
                        PCI = nd.RightProbability((m - LIS) / s) * 100;
                    }
                }
            }
            Label l1 = new Label();
            l1.Text = caract.Nom;
            l1.Font = design.fontTitle;
            l1.Location = new System.Drawing.Point((int)(10 * scale), (int)(10 * scale));
            l1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            l1.Size = new System.Drawing.Size(grid.Width, (int)(20 * scale));
            Label l2 = new Label();
            // X and σ share the format that format_adapté chooses from the mean and the standard
            // deviation.
            l2.Text = "X = " + Format(m, Math_Stat_C.function_generales.format_adapté(m, s));
            l2.Font = new System.Drawing.Font(design.font, 10f);
            l2.Location = new System.Drawing.Point(0, (int)(40 * scale));
            Label l3 = new Label();
            l3.Text = "σ = " + Format(s, Math_Stat_C.function_generales.format_adapté(m, s));
            l3.Font = new System.Drawing.Font(design.font, 10f);
            l3.Location = new System.Drawing.Point(100, (int)(40 * scale));
            Label l4 = new Label();
            l4.Text = "n = " + sample.Count.ToString();
            l4.Font = new System.Drawing.Font(design.font, 10f);
            l4.Location = new System.Drawing.Point(0, (int)(65 * scale));
            Label l5 = new Label();
            l5.Text = "Pp = " + Format(Pp, "0.00");
            l5.Font = new System.Drawing.Font(design.font, 12f);
            l5.Location = new System.Drawing.Point(0, (int)(85 * scale));
            l5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            l5.Size = new System.Drawing.Size(grid.Width, (int)(20 * scale));
            // Values below 1 get warningCol, from 1 up to 1.33 limiteCol, and 1.33 or more okCol;
            // the same bands apply to Ppk.
            if (Pp < 0.67) l5.ForeColor = design.warningCol;
            else if (Pp < 1) l5.ForeColor = design.warningCol;
            else if (Pp < 1.33) l5.ForeColor = design.limiteCol;
            else l5.ForeColor = design.okCol;
            Label l6 = new Label();
            l6.Text = "Ppk = " + Format(Ppk, "0.00");
            l6.Font = new System.Drawing.Font(design.font, 12f);
            l6.Location = new System.Drawing.Point(0, (int)(108 * scale));
            l6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            l6.Size = new System.Drawing.Size(grid.Width, (int)(20 * scale));
            if (Ppk < 0.67) l6.ForeColor = design.warningCol;
            else if (Ppk < 1) l6.ForeColor = design.warningCol;
            else if (Ppk < 1.33) l6.ForeColor = design.limiteCol;
            else l6.ForeColor = design.okCol;
            Label l7 = new Label();
            l7.Text = "%NCl = " + Format(PCI, "0.000");
            l7.Font = new System.Drawing.Font(design.font, 8f);
            l7.Location = new System.Drawing.Point(0, (int)(135 * scale));
            l7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            l7.Size = new System.Drawing.Size(grid.Width / 2, (int)(15 * scale));
            Label l8 = new Label();
            l8.Text = "%NCu = " + Format(PCS, "0.000");
            l8.Font = new System.Drawing.Font(design.font, 8f);
            l8.Location = new System.Drawing.Point(grid.Width / 2, 135);
            l8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            l8.Size = new System.Drawing.Size(grid.Width / 2, (int)(15 * scale));
            grid.Controls.Add(l1);

            grid.Controls.Add(l2);
            grid.Controls.Add(l3);
            grid.Controls.Add(l4);
            // Pp is shown only when it was computed and is positive; Ppk whenever it was computed,
            // negative values included.
            if (Pp > 0 && Pp < Double.MaxValue)
                grid.Controls.Add(l5);
            if (Ppk < Double.MaxValue)
                grid.Controls.Add(l6);
        }

        private void redessine(object sender, EventArgs e)
        {
        }

      
        /// <summary>
        /// Applies format to the value. For example, "0.00" gives 1.23456 as "1.23".
        /// </summary>
        private string Format(double d, string format)
        {
            // ToString with a custom format uses the current culture, so the decimal separator
            // follows the system settings.
            string s = d.ToString(format);
            return s;
        }

        
    }

    
}
