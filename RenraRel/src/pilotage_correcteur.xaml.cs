/*
 * Shows the correctors of Global.pilotage in a ReoGrid worksheet hosted inside a WPF control, one
 * corrector per row under a header row, with name, value, active checkbox and description columns.
 * set_design lays out widths, colours, borders and number format, and show_correcteur fills the
 * cells; both run at construction, on resize, on the correcteurChanged event and in Refresh.
 * Edits, pastes and clears in the value column write back to the corrector's Correction, checkbox
 * changes write Actif, and both then ask Global.pilotage to recompute through update_ecart. Column
 * widths and zoom are saved back to Global.pilotage so the next set_design restores them, and the
 * init flag mutes these write-backs during Refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RenraRel {
    public partial class Pilotage_correcteur : UserControl {
        /// <summary>
        /// WinForms ReoGrid control, wrapped in a WindowsFormsHost in the constructor so it can sit
        /// inside the WPF MainGrid.
        /// </summary>
        unvell.ReoGrid.ReoGridControl grid;
        unvell.ReoGrid.Worksheet sheet;
        /// <summary>
        /// Used by after_selection_range as a column index: selecting cells in that column below
        /// the header toggles a corrector's Actif. set_design sets it to 3.
        /// </summary>
        int checkbox_correcteur_row;
        /// <summary>
        /// First column of the corrector block; show_correcteur places name, value, checkbox and
        /// description at offsets 0 to 3 from it.
        /// </summary>
        int correcteur_start_col;
        /// <summary>
        /// True only inside Refresh; while set, update_ecart and column_width_changed return at
        /// once, so rebuilding the sheet neither recomputes nor overwrites the saved widths.
        /// </summary>
        bool init;

        public Pilotage_correcteur() {
            InitializeComponent();

            grid = new unvell.ReoGrid.ReoGridControl();
            System.Windows.Forms.Integration.WindowsFormsHost windowsFormHost = new System.Windows.Forms.Integration.WindowsFormsHost();
            windowsFormHost.Child = grid;
            MainGrid.Children.Add(windowsFormHost);
            sheet = grid.CurrentWorksheet;
            sheet.AfterCellEdit += (s, e) => { after_cell_edit(s, e); };
            sheet.AfterPaste += (s, e) => { after_paste(s, e); };
            sheet.SelectionRangeChanged += (s, e) => { after_selection_range(s, e); };
            sheet.ColumnsWidthChanged += (s, e) => { column_width_changed(s, e); };
            sheet.RangeDataChanged += (s, e) => { data_deleted(s, e); };
            sheet.Scaled += (s, e) => { scaled(s, e); };
            // Any corrector change signalled by the pilotage rebuilds layout and content.
            Global.pilotage.correcteurChanged += (e) => { CorrecteurChanged(e); };
            // Row and column headers are shown only in edit mode.
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowHeaders, Global.mwd.editMode);
            set_design();
            show_correcteur();
        }


        private void CorrecteurChanged(pilotage_inertiel.CorrecteurChangedEventArgs e) {
            set_design();
            show_correcteur();
        }

        public void Refresh() {
            init = true;
            // Reset clears the sheet before set_design and show_correcteur rebuild it;
            // update_ecart at the end runs while init is still true, so it returns without calling
            // Global.pilotage.Update_ecart.
            sheet.Reset();
            set_design();
            show_correcteur();
            update_ecart();
            init = false;
        }

        public void set_design() {
            sheet.SelectionForwardDirection = unvell.ReoGrid.SelectionForwardDirection.Down;
            sheet.ScaleFactor = Global.pilotage.zoom_pilotage_correcteur;
            checkbox_correcteur_row = 3;
            correcteur_start_col = 0;
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowColumnHeader, Global.mwd.editMode);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowRowHeader, Global.mwd.editMode);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowGridLine, false);
            grid.SetSettings(unvell.ReoGrid.WorkbookSettings.View_ShowScrollEndSpacing, false);
            sheet.SetCols(4);

            // largeur colonnes

            double scale = Global.mwd.getWidth();
            // Width factor: window width relative to 1200, times the app scale, never below 1.
            // Example: width 1800 and scale 1.0 give 1.5, so column 0 becomes 300 and columns 1
            // and 2 become 105.
            scale /= 1200.0;
            scale *= Global.mwd.getScale();
            scale = Math.Max(scale, 1.0);

            sheet.ColumnHeaders[0].Width = (ushort)(200 * scale);
            sheet.ColumnHeaders[1].Width = (ushort)(70 * scale);
            sheet.ColumnHeaders[2].Width = (ushort)(70 * scale);
            sheet.ColumnHeaders[3].Width = (ushort)(200 * scale);
            // Saved widths, if any, replace the computed ones column by column; entries beyond the
            // sheet's four columns are ignored.
            List<int> larg_colonnes = Global.pilotage.Get_taille_colonne_pilotage_correcteur();
            int c = 0;
            foreach (int larg_col in larg_colonnes) {
                if (c < sheet.ColumnCount) {
                    sheet.ColumnHeaders[c].Width = (ushort)larg_col;
                }
                c++;
            }


            // lignes
            sheet.SetRows(Global.pilotage.Get_contexte_correcteur().Count + 1);

            // entete TEST
            sheet.SetRangeStyles(0, 0, 1, -1, new unvell.ReoGrid.WorksheetRangeStyle() {
                Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.Bold,
                BackColor = Global.lapis_lazull, TextColor = Global.white, Bold = false
            });

            // Toutes bordures 
            sheet.SetRangeBorders(0, 0, -1, -1, unvell.ReoGrid.BorderPositions.InsideHorizontal |
                unvell.ReoGrid.BorderPositions.OutsideHorizontal | unvell.ReoGrid.BorderPositions.OutsideVertical, new unvell.ReoGrid.RangeBorderStyle() {
                    Color = Global.black,
                    Style = unvell.ReoGrid.BorderLineStyle.Solid
                });


            // gray_ellipse couleur par ligne
            // Corrector rows 1 to Count; column 2 is left out of the grey band because it holds the
            // checkbox.
            for (int i = 1; i <= Global.pilotage.Get_contexte_correcteur().Count; i++) {
                // Even rows get the grey band in columns 0-1 and column 3;
                // change_background_color_white uses the same parity so restyled value cells match
                // the band.
                if (i % 2 == 0) {
                    sheet.SetRangeStyles((i), 0, 1, 2, new unvell.ReoGrid.WorksheetRangeStyle {
                        Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.TextWrapMode,
                        BackColor = Global.gray_ellipse, TextWrapMode = unvell.ReoGrid.TextWrapMode.WordBreak, TextColor = Global.black
                    });
                    sheet.SetRangeStyles((i), 3, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle {
                        Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.TextWrapMode,
                        BackColor = Global.gray_ellipse, TextColor = Global.black
                    });
                }
            }

            // Row height is 30 times the app scale, applied to the header row as well.
            sheet.SetRowsHeight(0, sheet.RowCount, (ushort)(30 * Global.mwd.getScale()));
            precisionFormat();
        }

        void make_readOnlyCells() {
            for (int i = 0; i < sheet.RowCount; i++) {
                for (int j = 0; j < 4; j++) {
                }
            }
        }

        /// <summary>
        /// Pushes each pasted cell through update_data, which acts only on value cells; a cell
        /// whose ToString throws, such as an empty one, is skipped. One update_ecart runs after the
        /// whole range.
        /// </summary>
        void after_paste(object s, unvell.ReoGrid.Events.RangeEventArgs e) {
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++) {
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++) {
                    try {
                        string value = sheet[i, j].ToString();
                        update_data(i, j, value);
                    } catch (Exception) {

                    }
                }
            }
            update_ecart();
        }

        void data_deleted(object s, unvell.ReoGrid.Events.RangeEventArgs e) {
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++) {
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++) {
                    try {
                        // A failure on one cell is swallowed so the other cleared cells are still
                        // processed. A paste raises this event too: a filled cell is written as
                        // typed, only a cleared one is reset.
                        if (sheet[i, j] != null) update_data(i, j, sheet[i, j].ToString());
                        else delete_data(i, j);
                    } catch (Exception) {

                    }
                }
            }
            update_ecart();
        }

        /// <summary>
        /// Marks a value cell with a framboise background and bold white text; show_correcteur uses
        /// it when the corrector is not acceptable.
        /// </summary>
        public void change_background_color(int i, int j) {
            sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle {
                Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.Bold,
                BackColor = Global.framboise, TextColor = Global.white, Bold = true
            });
        }

        /// <summary>
        /// Restores a cell's normal look: grey on even rows, white on odd, matching the band
        /// set_design paints.
        /// </summary>
        public void change_background_color_white(int i, int j) {
            if (i % 2 == 0) {
                sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle {
                    Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.Bold,
                    BackColor = Global.gray_ellipse, TextColor = Global.black, Bold = false
                });
            } else {
                sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle {
                    Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.Bold,
                    BackColor = Global.white, TextColor = Global.black, Bold = false
                });

            }
        }

        /// <summary>
        /// Sets a white background with plain black text, the same style as the odd-row branch of
        /// change_background_color_white.
        /// </summary>
        public void change_background_color_yellow(int i, int j) {
            sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle {
                Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.Bold,
                BackColor = Global.white, TextColor = Global.black, Bold = false
            });
        }

        void scaled(object s, EventArgs e) {
            // Stores the zoom so set_design reapplies it on the next rebuild.
            Global.pilotage.zoom_pilotage_correcteur = sheet.ScaleFactor;
        }

        void after_cell_edit(object s, unvell.ReoGrid.Events.CellAfterEditEventArgs e) {
            // The header row and the name column are not written back.
            if (e.Cell.Row == 0) {
                return;
            }
            if (e.Cell.Column == 0) {
                return;
            }
            update_data(e.Cell.Row, e.Cell.Column, Convert.ToString(e.NewData));
        }

        /// <summary>
        /// Writes a value typed or pasted into column 1 to the corrector at list index row - 1,
        /// since row 0 is the header. If PointVirgule fails to parse v, nothing changes.
        /// </summary>
        private void update_data(int row, int col, string v) {
            // 1 : Valeur
            if (col == 1 & row > 0) {
                pilotage_inertiel.Correcteur c = Global.pilotage.Get_contexte_correcteur(row - 1);
                double db;
                if (Global.PointVirgule(v, out db)) {
                    c.Correction = db;
                    Global.pilotage.Update_correction();

                    {
                        // Mirrors show_correcteur, which blanks the name of a zero corrector:
                        // entering 0 in row 3 sets corrector 2 to 0 and clears its name cell.
                        if (db != 0) {
                            sheet[row, 0] = c.Nom;
                        } else {
                            sheet[row, 0] = "";
                        }
                    }
                           
                }
             
            }
        }

        /// <summary>
        /// Clearing a value cell resets the corrector's Correction to 0 and blanks its name, the
        /// same result as typing 0 through update_data. Other columns are ignored.
        /// </summary>
        private void delete_data(int row, int col) {
            // 1 : Valeur
            if (col == 1 & row > 0) {
                pilotage_inertiel.Correcteur c = Global.pilotage.Get_contexte_correcteur(row - 1);
                c.Correction = 0;
                Global.pilotage.Update_correction();
                sheet[row, 0] = "";
            }
        }

        /// <summary>
        /// Fills rows 1 onward in list order from Get_contexte_correcteur; the column 2 header
        /// stays blank because that column holds checkboxes.
        /// </summary>
        void show_correcteur() {

            // titres
            sheet[0, correcteur_start_col] = "Correcteur".ToUpper();
            sheet[0, correcteur_start_col + 1] = "Valeur".ToUpper();
            sheet[0, correcteur_start_col + 3] = "Description".ToUpper();

            int i = 1;


            foreach (pilotage_inertiel.Correcteur c in Global.pilotage.Get_contexte_correcteur()) {
                sheet[i, correcteur_start_col] = c.Nom;
                // Rounded to four decimals before storing, e.g. 0.123456 becomes 0.1235.
                sheet[i, correcteur_start_col + 1] = Math.Round(c.Correction, 4);
                sheet[i, correcteur_start_col + 3] = c.Description;
                if (!c.Est_acceptable()) {
                    change_background_color(i, correcteur_start_col + 1);
                } else {
                    change_background_color_white(i, correcteur_start_col + 1);
                }
                {
                    // checkbox
                    unvell.ReoGrid.CellTypes.CheckBoxCell checkbox = new unvell.ReoGrid.CellTypes.CheckBoxCell();
                    // A new checkbox cell is made on every call; its handler captures this
                    // checkbox and corrector c, so toggling it writes straight to that corrector.
                    sheet[i, correcteur_start_col + 2] = checkbox;
                    checkbox.Checked = c.Actif;
                    checkbox.CheckChanged += (s, e) => { update_correcteur_data(checkbox, c); };
                    sheet.GetCell(i, correcteur_start_col + 2).Data = checkbox.Checked;

                    // Zero corrections keep their checkbox but show blank name, value and
                    // description, and lose any framboise marking.
                    if(c.Correction == 0) {
                        sheet[i, correcteur_start_col] = "";
                        sheet[i, correcteur_start_col + 1] = "";
                        sheet[i, correcteur_start_col + 3] = "";
                        change_background_color_white(i, correcteur_start_col + 1);
                    }
                }
                i++;
            }

        }

        /// <summary>
        /// Copies the checkbox state into Actif, then recomputes unless init is set.
        /// </summary>
        public void update_correcteur_data(unvell.ReoGrid.CellTypes.CheckBoxCell checkbox, pilotage_inertiel.Correcteur c) {
            c.Actif = checkbox.Checked;
            update_ecart();
        }

        /// <summary>
        /// Toggles Actif for each selected cell in column checkbox_correcteur_row below the header,
        /// looking the corrector up in Get_all_correcteur rather than the Get_contexte_correcteur
        /// list used for display. The new value is the negation of the cell's current bool; if the
        /// cell's value is not a bool or the lookup throws, that cell is skipped. update_ecart runs
        /// only if at least one toggle happened.
        /// </summary>
        void after_selection_range(object s, unvell.ReoGrid.Events.RangeEventArgs e) {
            bool by_ck = false;
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++) {
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++) {
                    if (j == checkbox_correcteur_row && i > 0) {
                        try {
                            pilotage_inertiel.Correcteur c = Global.pilotage.Get_all_correcteur(i - 1);

                            object so = sheet[i, j];
                            c.Actif = !(bool)so;
                            by_ck = true;
                        } catch (Exception) {

                        }
                    }

                }
            }

            if (by_ck) {
                update_ecart();
            }

        }

        /// <summary>
        /// Single gate to Global.pilotage.Update_ecart; skipped while init is set.
        /// </summary>
        private void update_ecart() {
            if (!init) {
                Global.pilotage.Update_ecart();
            }
        }

        void column_width_changed(object s, unvell.ReoGrid.Events.ColumnsWidthChangedEventArgs ex) {
            // Width changes during Refresh come from the rebuild, not the user, so they are not
            // saved.
            if (init)
                return;
            save_design();
        }

        void show_ecart() {
        }


        /// <summary>
        /// Records every column's current width; set_design reads these back through
        /// Get_taille_colonne_pilotage_correcteur.
        /// </summary>
        public void save_design() {
            List<int> larg_colonnes = new List<int>();
            for (int i = 0; i < sheet.ColumnCount; i++) {
                int larg_col = sheet.GetColumnWidth(i);
                larg_colonnes.Add(larg_col);
            }
            Global.pilotage.Ajuste_taille_colonne_pilotage_correcteur(larg_colonnes);
        }

        public void precisionFormat() {
            // Number format with precision_format decimal places and a thousands separator for
            // every column from row 1 down; the header row keeps its text.
            sheet.SetRangeDataFormat(1, 0, -1, -1, unvell.ReoGrid.DataFormat.CellDataFormatFlag.Number, new unvell.ReoGrid.DataFormat.NumberDataFormatter.NumberFormatArgs() {
                DecimalPlaces = (short)Global.pilotage.precision_format,
                UseSeparator = true
            });
        }

        private void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e) {
            // The width factor in set_design depends on the window width, so a resize redoes both
            // layout and content.
            set_design();
            show_correcteur();
        }

    }
}
