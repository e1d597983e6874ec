/*
 * Shows and edits a matrix in a spreadsheet grid hosted inside a WPF control: row 0 holds
 * Correcteur headers from column 2 on, and each later row holds one Cote (Id in column 0, name in
 * column 1) followed by its value for every Correcteur. show_matrice rebuilds the grid content
 * from Global.pilotage, set_design applies zoom, sizes, borders and colours, and Refresh resets
 * the sheet and runs both in that order. Grid events for edits, pastes and range changes write
 * cells back through update_data or delete_data and then redraw with show_matrice. The init flag
 * is raised while set_design runs, so column_width_changed does not store sizes that set_design
 * itself applies.
 */
using Meta.Numerics.Statistics.Distributions;
using pilotage_inertiel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using unvell.ReoGrid;
using unvell.ReoGrid.DataFormat;
using unvell.ReoGrid.Events;

namespace RenraRel
{

    public partial class Matrice_control : UserControl
    {
        /// <summary>
        /// Windows Forms spreadsheet control; sheet is its current worksheet, taken once in the
        /// constructor and used by every method.
        /// </summary>
        ReoGridControl grid;
        Worksheet sheet;
        /// <summary>
        /// True while set_design is applying sizes, so that column_width_changed skips the events
        /// those changes raise.
        /// </summary>
        bool init = false;

        /// <summary>
        /// Reads and writes the shared editMode on Global.mwd; setting it calls Refresh so that
        /// set_design turns the cell context menu on or off to match.
        /// </summary>
        public bool edit_mode
        {
            get { return Global.mwd.editMode; }
            set {

                Global.mwd.editMode = value;
                Refresh();
                }
        }
        
       

        public Matrice_control()
        {
            DataContext = this;
            InitializeComponent();

            grid = new ReoGridControl();

            // The grid is a Windows Forms control, so it must be wrapped in a WindowsFormsHost
            // before it can be added to the WPF MainGrid.
            System.Windows.Forms.Integration.WindowsFormsHost wfh = new System.Windows.Forms.Integration.WindowsFormsHost
            {
                Child = grid
            };
            MainGrid.Children.Add(wfh);


            sheet = grid.CurrentWorksheet;
            // Edit, paste and range-change handlers write user changes back to Global.pilotage;
            // the scale handler only stores the zoom.
            sheet.AfterCellEdit += (s, e) => { after_cell_edit(s, e); };
            sheet.AfterPaste += (s, e) => { after_paste(s, e); };
            sheet.ColumnsWidthChanged += (s, e) => { column_width_changed(s, e); };
            sheet.RangeDataChanged += (s, e) => { data_deleted(s, e); };
            sheet.Scaled += (s, e) => { scaled(s, e); };
            grid.SetSettings(WorkbookSettings.View_ShowSheetTabControl, true);
            set_design();
            show_matrice();
            init = false;
        }

        /// <summary>
        /// Reset clears the sheet, so both set_design and show_matrice must run again, layout first
        /// and data second. Called after edit mode changes and after RAZ.
        /// </summary>
        public void Refresh()
        {
            sheet.Reset();
            set_design();
            show_matrice();
            init = false;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            RAZ();
        }

        private void razLbl_Click(object sender, EventArgs e)
        {
            RAZ();
        }

        public void set_design()
        {
            init = true;
            // The zoom comes from Global.pilotage, where scaled stores it, so the user's zoom
            // survives each Refresh.
            sheet.ScaleFactor = Global.pilotage.zoom_matrice;
            sheet.SetSettings(WorksheetSettings.View_EnableCellContextMenu, Global.mwd.editMode);

            // With no Cote or no Correcteur there is no matrix to lay out, so only zoom and
            // context menu are set.
            if (Global.pilotage.Get_contexte_cote().Count() == 0 || Global.pilotage.Get_contexte_correcteur().Count() == 0)
                return;
            sheet.SelectionForwardDirection = SelectionForwardDirection.Down;
            sheet.SetSettings(WorksheetSettings.View_ShowColumnDepartment, false);
            grid.SetSettings(WorkbookSettings.View_ShowSheetTabControl, false);
            // Keeps row 0 and columns 0 and 1 (Id and name) in view while scrolling.
            sheet.FreezeToCell(1, 2, FreezeArea.LeftTop);
            sheet.ColumnHeaders[0].Width = 30;
            sheet.ColumnHeaders[1].Width = 200;

            // Every cell starts in text format; show_matrice later switches formula cells to a
            // number format.
            sheet.SetRangeDataFormat(RangePosition.EntireRange, CellDataFormatFlag.Text, null);
            List<int> current_position;
            int d;
            // Stored widths are applied by index, and entries past the current column count are
            // skipped: five stored widths on a four-column sheet set columns 0 to 3 and ignore the
            // fifth.
            current_position = Global.pilotage.Get_taille_colonne_matriceX();
            d = 0;
            foreach (int w in current_position)
            {
                if (d < sheet.ColumnCount)
                    sheet.ColumnHeaders[d].Width = (ushort)w;
                d++;
            }
            // Row heights follow the same index rule, read from the matriceY list.
            current_position = Global.pilotage.Get_taille_colonne_matriceY();
            d = 0;
            foreach (int w in current_position)
            {
                if (d < sheet.RowCount)
                    sheet.RowHeaders[d].Height = (ushort)w;
                d++;
            }
            sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.InsideHorizontal | BorderPositions.InsideVertical,
                           new RangeBorderStyle { Color = Global.black, Style = BorderLineStyle.Solid });
            // A count of -1 stretches the range to the last row or column, so this font and
            // centring cover the whole sheet.
            sheet.SetRangeStyles(0, 0, -1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign,

                FontName = Global.police,
                HAlign = ReoGridHorAlign.Center
            });
            sheet.SetRangeStyles(0, 0, 1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.HorizontalAlign | PlainStyleFlag.Bold,
                BackColor = Global.lapis_lazull,
                TextColor = Global.white,
                Bold = false,
                HAlign = ReoGridHorAlign.Center
            });
            // With a column count of 1 only column 0 (the Ids) gets this colour; column 1 names
            // are coloured one by one by update_color_correcteur in show_matrice.
            sheet.SetRangeStyles(0, 0, -1, 1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.Bold,
                BackColor = Global.bleu_tiffany,
                TextColor = Global.white,
                Bold = false,
            });
            sheet.SetSettings(WorksheetSettings.Edit_EnableAutoFilter, false);
            // Runs after the stored heights, so every row ends at 30 times the window scale; with
            // a scale of 1.5 each row is 45 high.
            sheet.SetRowsHeight(0, sheet.RowCount, (ushort)(30 * (Global.mwd.getScale())));
            init = false;
        }
        /// <summary>
        /// Colours a header cell by its diagnostic: cote_OK and correcteur_OK get the header colour,
        /// every other cause gets red.
        /// </summary>
        public void update_color_correcteur(int i, int j, Cause_erreur erreur)
        {
            // A cause matching none of the listed cases leaves the cell's style as it was.
            switch (erreur)
            {
                case Cause_erreur.correcteur_OK:
                case Cause_erreur.cote_OK:
                    sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.Bold,
                        BackColor = Global.lapis_lazull,
                        TextColor = Global.white,
                        Bold = false,
                    });
                    break;
                case Cause_erreur.correcteur_vide:
                case Cause_erreur.correcteur_colineaire:
                case Cause_erreur.correcteur_local_vide:
                case Cause_erreur.trop_correcteurs:
                case Cause_erreur.cote_vide:
                case Cause_erreur.cote_local_vide:
                    sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.Bold,
                        BackColor = Global.rouge_capuche,
                        TextColor = Global.white,
                        Bold = false,
                    });
                    break;
            }

        }
        /// <summary>
        /// Colours an inner value cell by sign: positive orange, negative the header blue, zero
        /// white. NaN fails both comparisons and falls through to white.
        /// </summary>
        public void update_color(int i, int j, double value)
        {
            if (value > 0)
            {
                sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.Bold,
                    BackColor = Global.orange,
                    Bold = false,
                });

            }
            else if (value < 0)
            {
                sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.Bold,
                    BackColor = Global.lapis_lazull,
                    Bold = false,
                });
            }
            else
            {
                sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.Bold,
                    BackColor = Global.white,
                    Bold = false,
                });

            }
        }
        /// <summary>
        /// Gives one cell the framboise background with white text; nothing in this file calls it.
        /// </summary>
        public void change_background_color(int i, int j)
        {
            sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.Bold,
                BackColor = Global.framboise,
                TextColor = Global.white,
                Bold = false,
            });
        }
        void after_paste(object s, RangeEventArgs e)
        {
            // Walks the pasted range row by row, sends each cell to update_data, and redraws the
            // whole matrix once at the end.
            for (int i = e.Range.StartPos.Row;i <= e.Range.EndPos.Row; i++)
            {
                for (int j = e.Range.StartPos.Col;j <= e.Range.EndPos.Col; j++)
                {
                    CellPosition pos = new CellPosition(i, j);
                    // Pasted formulas are stored with their evaluated display text as the value,
                    // so the value and the formula stay in sync. An empty cell comes as "".
                    string cell_data = Convert.ToString(sheet[i, j]);
                    if(sheet.GetCellFormula(pos) !=null)
                    {
                        cell_data = sheet.GetCell(pos).DisplayText;
                    }
                    // The formula is passed as returned; update_data treats a null or empty
                    // formula as a plain value.
                    update_data(i, j, cell_data, sheet.GetCellFormula(pos));

                }
            }
            show_matrice();
        }        
        /// <summary>
        /// Cells holding something go through update_data; cleared cells go to delete_data, which
        /// only resets inner cells. The grid is then redrawn from the model.
        /// </summary>
        void data_deleted(object s, RangeEventArgs e)
        {
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++)
            {
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++)
                {
                    // A paste raises this event too: a filled cell is written as typed, only a
                    // cleared one is reset.
                    if (sheet[i, j] != null) update_data(i, j, sheet[i, j].ToString(), sheet.GetCellFormula(new CellPosition(i, j)));
                    else delete_data(i, j);
                }
            }
            show_matrice();
        }
        void scaled(object s, EventArgs e)
        {
            // Saved in Global.pilotage so the next set_design restores this zoom.
            Global.pilotage.zoom_matrice = sheet.ScaleFactor;
        }
        /// <summary>
        /// Turns one edited cell into model data: an empty edit becomes "0", and text starting with
        /// '=' is put into the cell as a formula whose evaluated text becomes the value. Example:
        /// typing =1+2 stores formula "1+2" and the displayed value 3.
        /// </summary>
        void after_cell_edit(object s, CellAfterEditEventArgs e)
        {
            string formula = "";
            string data = Convert.ToString(e.NewData);
            // An empty edit on a header cell also goes through update_data and renames that Cote
            // or Correcteur to "0".
            if (data.Length == 0)
            {
                update_data(e.Cell.Row, e.Cell.Column, "0", "");
                show_matrice();
                return;
            }
            // Indexing the first character is reached only after the empty case has returned.
            if (data.ToCharArray()[0] == '=')
            {
                formula = e.NewData.ToString().Substring(1);
                CellPosition current_cell = new CellPosition(e.Cell.Row, e.Cell.Column);
                Cell c = sheet.GetCell(current_cell);
                c.Formula = formula;
                data = c.DisplayText;
            }
            update_data(e.Cell.Row, e.Cell.Column, data, formula);
            show_matrice();
        }
        /// <summary>
        /// Maps a grid cell to the model: column 0 on rows after 0 renames Cote i-1, row 0 on
        /// columns after 1 renames Correcteur j-2, and inner cells set the value for that pair.
        /// Example: cell (3, 4) updates Cote 2 with Correcteur 2. Column 1 and cells (0,0) and
        /// (0,1) change nothing.
        /// </summary>
        void update_data(int i, int j, string s, string formula)
        {
            if (j == 0 & i > 0)
            {
                Cote current = Global.pilotage.Get_contexte_cote(i - 1);
                current.Nom = s;
                // The name is shown in column 1, so that cell is rewritten even when the edit was
                // made in column 0.
                sheet[i, 1] = show_nom(current);
            }
            if (i == 0 & j > 1)
            {
                Correcteur current = Global.pilotage.Get_contexte_correcteur(j - 2);
                current.Nom = s;
                sheet[0, j] = show_nom(current);
            }
            if (i > 0 & j > 1)
            {
                double current_double;
                Cote to_update_cote = Global.pilotage.Get_contexte_cote(i - 1);
                Correcteur to_update_correcteur = Global.pilotage.Get_contexte_correcteur(j - 2);
                // The value is always read from the string s; the formula is kept only when it is
                // non-empty. When PointVirgule returns false the model is left unchanged.
                if (formula != null && formula != "")
                {
                    if (Global.PointVirgule(s, out current_double))
                    {
                        Global.pilotage.UpdateMatrice(to_update_cote, to_update_correcteur, current_double, formula);

                    }

                }
                else
                {
                    if (Global.PointVirgule(s, out current_double))
                    {
                        Global.pilotage.UpdateMatrice(to_update_cote, to_update_correcteur, current_double, "");

                    }

                }

                // Both headers are rewritten because their bracketed counts come from
                // Global.pilotage and may change with the new value.
                sheet[i, 1] = show_nom(to_update_cote);
                sheet[0, j] = show_nom(to_update_correcteur);
            }
        }
        /// <summary>
        /// Resets an inner cell to 0 with no formula; a cleared header cell changes nothing in the
        /// model, so the next show_matrice writes its name back.
        /// </summary>
        void delete_data(int i, int j)
        {
            if (i > 0 & j > 1)
            {
                Cote to_update_cote = Global.pilotage.Get_contexte_cote(i - 1);
                Correcteur to_update_correcteur = Global.pilotage.Get_contexte_correcteur(j - 2);
                Global.pilotage.UpdateMatrice(to_update_cote, to_update_correcteur, 0, "");

                sheet[i, 1] = show_nom(to_update_cote);
                sheet[0, j] = show_nom(to_update_correcteur);
            }
        }
        /// <summary>
        /// Stores every column width and every row height, in index order, in Global.pilotage;
        /// set_design reads them back by the same index.
        /// </summary>
        void column_width_changed(object s, ColumnsWidthChangedEventArgs ex)
        {
            if (init)
                return;
            List<int> current_position = new List<int>();

            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                int width = sheet.GetColumnWidth(i);
                current_position.Add(width);
            }
            Global.pilotage.Ajuste_taille_colonne_matriceX(current_position);
            current_position = new List<int>();
            for (int i = 0; i < sheet.RowCount; i++)
            {
                int width = sheet.GetRowHeight(i);
                current_position.Add(width);
            }
            Global.pilotage.Ajuste_taille_colonne_matriceY(current_position);
        }
        /// <summary>
        /// Header text is the name followed by the count from Global.pilotage in brackets: a Cote
        /// named A with a count of 3 shows "A (3)".
        /// </summary>
        string show_nom(Cote c)
        {
            return c.Nom + " (" + Global.pilotage.Nb_correcteur(c).ToString() + ")";
        }
        string show_nom(Correcteur c)
        {
            return c.Nom + " (" + Global.pilotage.Nb_cote(c).ToString() + ")";
        }
        /// <summary>
        /// Sizes the sheet to one header row plus one row per Cote, and two leading columns plus
        /// one per Correcteur: 4 Cotes and 3 Correcteurs give 5 rows and 5 columns. It then fills
        /// the headers and every value cell from Global.pilotage.
        /// </summary>
        void show_matrice()
        {
            int i = 1;
            sheet.SetRows(Global.pilotage.Get_contexte_cote().Count + 1);
            sheet.SetCols(Global.pilotage.Get_contexte_correcteur().Count + 2);
            foreach (Cote current_contexte in Global.pilotage.Get_contexte_cote())
            {
                sheet[i, 0] = current_contexte.Id;
                sheet[i, 1] = show_nom(current_contexte);
                // The name cell is coloured by the diagnostic returned by Cote_sans_valeur for
                // this Cote.
                update_color_correcteur(i, 1, Global.pilotage.Cote_sans_valeur(current_contexte));
                i++;
            }
            i = 2;
            foreach (Correcteur current_contexte in Global.pilotage.Get_contexte_correcteur())
            {
                sheet[0, i] = show_nom(current_contexte);
                update_color_correcteur(0, i, Global.pilotage.Correcteur_sans_valeur(current_contexte));
                i++;
            }
            // cote and correcteur are zero-based model indexes; the value cell sits at (cote + 1,
            // correcteur + 2), past the header row and the two leading columns.
            int cote = 0;
            int correcteur = 0;
            foreach (Cote current_contexte_cote in Global.pilotage.Get_contexte_cote())
            {
                correcteur = 0;
                foreach (Correcteur current_contexte_correcteur in Global.pilotage.Get_contexte_correcteur())
                {
                    double current_donnee = Global.pilotage.Get_matrice_value(current_contexte_cote, current_contexte_correcteur);
                    String current_formule = Global.pilotage.Get_matrice_formula(current_contexte_cote, current_contexte_correcteur);
                    // A stored formula other than empty or "0" is put back into the cell, and its
                    // evaluated text decides the colour; otherwise the stored number is written
                    // and coloured.
                    if (current_formule != null && current_formule != "" && current_formule != "0")
                    {
                        sheet[cote + 1, correcteur + 2] = 0;
                        CellPosition current_cell = new CellPosition(cote + 1, correcteur + 2);
                        Cell c = sheet.GetCell(current_cell);
                        c.Formula = current_formule;
                        update_color(cote + 1, correcteur + 2, Global.PointVirgule(c.DisplayText));
                        // Only formula cells switch to a number format with four decimals and no
                        // thousands separator; other cells keep the text format set by set_design.
                        sheet.SetRangeDataFormat(cote + 1, correcteur + 2, 1, 1, CellDataFormatFlag.Number, new NumberDataFormatter.NumberFormatArgs() { DecimalPlaces = 4, UseSeparator = false });
                    }
                    else
                    {
                        sheet[cote + 1, correcteur + 2] = current_donnee;
                        update_color(cote + 1, correcteur + 2, current_donnee);
                    }
                    correcteur++;
                }
                cote++;
            }
        }
        /// <summary>
        /// Sets every Cote–Correcteur value to 0 with no formula, then Refresh rebuilds the grid
        /// from the cleared model; names are kept.
        /// </summary>
        public void RAZ()
        {
            foreach (Cote current_contexte_cote in Global.pilotage.Get_contexte_cote())
            {
                foreach (Correcteur current_contexte_correcteur in Global.pilotage.Get_contexte_correcteur())
                {
                    Global.pilotage.UpdateMatrice(current_contexte_cote, current_contexte_correcteur, 0, "");
                }
            }
            Refresh();
        }
    }
}
