/*
 * Shows the model's cotes in a WinForms ReoGrid hosted inside this WPF control: row 0 holds
 * headers and row i holds cote i-1. Columns 0–7 show the cote's fields, and each column from 8 on
 * is a checkbox column for one contexte. Sheet events (edit, paste, data change, undo/redo) write
 * cells back into `Global.pilotage` through `update_data`, `delete_data` and
 * `update_contexte_data`. Each write is skipped while the model is locked, and the sheet is then
 * redrawn from the model. `set_design` rebuilds layout and styles, `show_cote` refills values, and
 * `Refresh` runs both after a `Reset`. Column widths and zoom are stored in the model and read
 * back by `set_design`.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using unvell.ReoGrid;
using System.Windows.Forms.Integration;
using unvell.ReoGrid.CellTypes;
using unvell.ReoGrid.Rendering;
using pilotage_inertiel;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour cote_reogrid.xaml
    /// </summary>
    public partial class Cote_reogrid : System.Windows.Controls.UserControl
    {
        private System.Windows.Forms.ContextMenuStrip cmsDefault;
        private System.Windows.Forms.ContextMenuStrip cmsContexte;
        private ReoGridControl grid;
        Worksheet sheet;
        /// <summary>
        /// True while `set_design` runs, so the width changes it makes itself are not saved back as
        /// user choices.
        /// </summary>
        bool init;
        /// <summary>
        /// Top row and row count of the last selection, used by add/remove. The row is also
        /// restored as focus after a redesign.
        /// </summary>
        int focus_row;
        int focus_rows;
        /// <summary>
        /// Column of the last focus or selection. When it is 8 or more, `focus_col - 8` picks the
        /// contexte for the select-all menu.
        /// </summary>
        int focus_col;

        /// <summary>
        /// Must be assigned before `Refresh` is called, because `Refresh` ends by calling
        /// `cc.refresh_simple()`.
        /// </summary>
        public Cote_control cc { get; set; }


        public Cote_reogrid()
        {
            InitializeComponent();
            grid = new ReoGridControl();
            // The WinForms grid needs a WindowsFormsHost to sit inside the WPF MainGrid.
            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);

            // This menu acts on cotes and serves columns 0–7. `change_contexte_menu` swaps in
            // cmsContexte for the checkbox columns.
            cmsDefault = new System.Windows.Forms.ContextMenuStrip();
            cmsDefault.Items.Add("Ajouter une cote", null, ajouterUneCoteToolStripMenuItem_Click_1);
            cmsDefault.Items.Add("Supprimer une cote", null, supprimerUneCoteToolStripMenuItem_Click_1);
            cmsDefault.Items.Add("Monter", null, monterToolStripMenuItem_Click_1);
            cmsDefault.Items.Add("Descendre", null, descendreToolStripMenuItem_Click_1);

            cmsContexte = new System.Windows.Forms.ContextMenuStrip();
            cmsContexte.Items.Add("Tout Selectionner", null, selectionner_tout_contexte);
            cmsContexte.Items.Add("Tout Deselectionner", null, deselectionner_tout_contexte);

            grid.ContextMenuStrip = cmsDefault;

            sheet = grid.CurrentWorksheet;


            // The handlers are hooked before `set_design`/`show_cote` fill the sheet, so the
            // initial fill also raises these events.
            sheet.AfterCellEdit += (s, e) => after_cell_edit(s, e);
            sheet.AfterPaste += (s, e) => after_paste(s, e);
            sheet.SelectionRangeChanged += (s, e) => after_selection_range(s, e);
            sheet.ColumnsWidthChanged += (s, e) => column_width_changed(s, e);
            sheet.RangeDataChanged += (s, e) => data_deleted(s, e);
            sheet.Scaled += (s, e) => scaled(s, e);
            sheet.FocusPosChanged += (s, e) => focus_pos_changed(s, e);

            set_design();
            show_cote();
        }

        public void Refresh()
        {
            // Reset clears cells and styles, so the design must be reapplied before the values are
            // written again.
            sheet.Reset();
            set_design();
            show_cote();
            cc.refresh_simple();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ajouter_cote();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            rm_cote();
        }

        private void undo_Click(object sender, EventArgs e)
        {
            undo();
        }

        private void redo_Click(object sender, EventArgs e)
        {
            redo();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            save_design();
        }

        public void set_design()
        {
            init = true;
            // If the focused row index is not below the cote count, focus goes back to the origin
            // before the rows are resized.
            if (sheet.FocusPos.Row > Global.pilotage.Get_all_cote().Count - 1) sheet.FocusPos = default(ReoGridPos);
            sheet.ScaleFactor = Global.pilotage.zoom_cote;
            sheet.SetSettings(WorksheetSettings.Edit_AutoFormatCell, true);
            sheet.EnableSettings(WorksheetSettings.Edit_AutoFormatCell);
            sheet.SelectionForwardDirection = SelectionForwardDirection.Right;
            sheet.SetSettings(WorksheetSettings.Edit_AllowEmptyContentToFormattedCell, Global.mwd.editMode);
            sheet.SetSettings(WorksheetSettings.Edit_ChangeTabToFirstColumnWhenReachLast, Global.mwd.editMode);
            sheet.SetSettings(WorksheetSettings.Edit_AutoFormatCell, false);
            grid.SetSettings(WorkbookSettings.View_ShowSheetTabControl, false);
            // There are 8 fixed columns plus one per contexte. Rows are cotes plus the header row,
            // resized only when the count differs.
            sheet.SetCols(8 + Global.pilotage.Get_all_contexte().Count);
            if (sheet.RowCount != Global.pilotage.Get_all_cote().Count + 1)
                sheet.SetRows(Global.pilotage.Get_all_cote().Count + 1);
            sheet.SetRowsHeight(0, sheet.RowCount, (ushort)(30d * Global.mwd.getScale()));
            // Every cell is plain text, so typed values reach `update_data` as strings and are
            // parsed there.
            sheet.SetRangeDataFormat(RangePosition.EntireRange, unvell.ReoGrid.DataFormat.CellDataFormatFlag.Text, null);
            // Scrolls about 15 rows past the focus, clamped to the last row, so the focused row
            // stays in view.
            sheet.ScrollToCell(Math.Min(sheet.FocusPos.Row + 15, sheet.RowCount - 1), 0);
            // Freezes the header row and the Id/Nom columns, but only when at least one cote row
            // exists.
            if (sheet.RowCount > 1) sheet.FreezeToCell(1, 2, FreezeArea.LeftTop);
            double scale = (double)Global.mwd.getWidth();
            // The width scale is window width / 1200 × UI scale, never below 1. A 2400 width at
            // scale 1.25 gives 2.5, so column 1 becomes 500.
            scale = (scale / 1200d) * Global.mwd.getScale();
            scale = Math.Max(scale, 1d);
            sheet.ColumnHeaders[0].Width = (ushort)(40d * scale);
            sheet.ColumnHeaders[1].Width = (ushort)(200d * scale);
            sheet.ColumnHeaders[3].Width = (ushort)(150d * scale);
            sheet.ColumnHeaders[5].Width = (ushort)(150d * scale);
            sheet.ColumnHeaders[6].Width = (ushort)(200d * scale);
            sheet.ColumnHeaders[7].Width = (ushort)(200d * scale);
            // Saved widths override these defaults column by column. Saved entries beyond the
            // current column count are ignored, so a removed contexte leaves no error.
            List<int> all_largeur = Global.pilotage.Get_taille_colonne_cote();
            int c = 0;
            foreach (int w in all_largeur)
            {
                if (c < sheet.ColumnCount)
                    sheet.ColumnHeaders[c].Width = (ushort)w;
                c++;
            }


            // Vertical and outer borders are hidden, and only horizontal lines separate the rows.
            sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.Outside | BorderPositions.InsideVertical, new RangeBorderStyle()
            {
                Color = Global.transparent,
                Style = BorderLineStyle.None
            });
            sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.InsideHorizontal, new RangeBorderStyle()
            {
                Color = Global.black,
                Style = BorderLineStyle.Solid
            });
            sheet.SetRangeStyles(0, 1, -1, -1, new WorksheetRangeStyle()
            {
                Flag = PlainStyleFlag.HorizontalAlign,
                HAlign = ReoGridHorAlign.Center
            });
            sheet.SetRangeStyles(0, 0, 1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextWrap,
                HAlign = ReoGridHorAlign.Center,
                TextWrapMode = TextWrapMode.BreakAll
            });
            // The header row is blue with white text across all columns. The next calls make the
            // fixed headers read-only and turn the contexte headers red.
            sheet.SetRangeStyles(0, 0, 1, 8 + Global.pilotage.Get_all_contexte().Count, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold | PlainStyleFlag.FontName,
                BackColor = Global.bleu_tiffany,
                TextColor = Global.white,
                Bold = false,
                FontName = "Corbel"
            });
            sheet.Ranges[0, 0, 1, 8].IsReadonly = true;
            sheet.SetRangeStyles(0, 8, 1, -1, new WorksheetRangeStyle()
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold,
                BackColor = Global.rouge_capuche,
                TextColor = Global.white,
                Bold = false,
            });
            // Rows alternate gray (even) and white (odd). Each row is recoloured across all
            // columns, then column 0 is left-aligned.
            for (int i = 1; i < sheet.RowCount; i++)
            {
                if (i%2==0)
                {
                    sheet.SetRangeStyles(i, 0, 1, -1, new WorksheetRangeStyle()
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign,
                        BackColor = Global.gray_ellipse,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Center
                    });
                    sheet.SetRangeStyles(i, 0, 1, 1, new WorksheetRangeStyle()
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign,
                        BackColor = Global.gray_ellipse,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Left
                    });
                }
                else
                {
                    sheet.SetRangeStyles(i, 0, 1, -1, new WorksheetRangeStyle()
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign,
                        BackColor = Global.white,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Center
                    });
                    sheet.SetRangeStyles(i, 0, 1, 1, new WorksheetRangeStyle()
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign,
                        BackColor = Global.white,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Left
                    });
                }
            }
            sheet.SetSettings(WorksheetSettings.Behavior_AllowEditCell, false);
            // Cleared before `findFocus`, so width changes from here on count as user changes
            // again.
            init = false;
            findFocus(focus_row);
            grid.Refresh();
        }

        /// <summary>
        /// Clamps the row to the last sheet row by stepping down one row per recursive call. For
        /// example, row 12 with RowCount 10 recurses to 11, then 10, then 9, and sets focus there.
        /// </summary>
        public void findFocus(int row)
        {
            while (row > sheet.RowCount - 1)
            {
                findFocus(row - 1);
                return;
            }
            sheet.FocusPos = new CellPosition(row, 0);
        }


        private void scaled(object s, EventArgs e)
        {
            // Kept in the model so `set_design` can reapply this zoom after each rebuild.
            Global.pilotage.zoom_cote = sheet.ScaleFactor;
        }
        void after_cell_edit(object s, unvell.ReoGrid.Events.CellAfterEditEventArgs e)
        {
            update_data(e.Cell.Row, e.Cell.Column, Convert.ToString(e.NewData));
            // Redrawing from the model puts back the stored value when an input was rejected, such
            // as a non-positive tolerance.
            show_cote();
        }

        void after_paste(object s, unvell.ReoGrid.Events.RangeEventArgs e)
        {
            // Every cell in the pasted range is pushed back into the model through the same rules
            // as a single edit; an empty cell comes as "".
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++)
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++)
                    update_data(i, j, Convert.ToString(sheet[i, j]));
            show_cote();
        }
        void column_width_changed(object s, unvell.ReoGrid.Events.ColumnsWidthChangedEventArgs ex)
        {
            if (init) return;
            // Each user resize stores the full width list right away.
            save_design();
        }
        /// <summary>
        /// Writes one cell's text into the model. Row 0 only renames contexte columns. Rows 1+ map
        /// to cote i-1, and column 0 (Id) has no case, so it is ignored.
        /// </summary>
        private void update_data(int i, int j, string s)
        {
            if (Global.pilotage.Est_verrouille())
                return;
            double x;
            if (i == 0)
            {
                if (j >= 8)
                {
                    Contexte contexte = Global.pilotage.Get_contexte(j - 8);
                    if (contexte != null)
                    {
                        contexte.Set_name(s);
                        sheet.FocusPos = new unvell.ReoGrid.ReoGridPos(0, j);
                    }
                }
                return;
            }
            Cote c = Global.pilotage.get_all_cote(i - 1);
            switch (j)
            {
                case 1: { c.Nom = s; break; }
                // `Global.PointVirgule` reports success and gives the parsed number in x. Input it
                // does not accept leaves the field unchanged.
                case 2: { if (Global.PointVirgule(s, out x)) c.Cible = x; break; }
                // Tolerance, Cp and beta must be strictly positive, so 0 or a negative number is
                // dropped.
                case 3: { if (Global.PointVirgule(s, out x) && x > 0) c.It = x; break; }
                case 4: { if (Global.PointVirgule(s, out x) && x > 0) c.SetCp(x); break; }
                case 5: { if (Global.PointVirgule(s, out x) && x > 0) c.Filtre_beta = x; break; }
                case 6: { c.Moyen_mesure = s; break; }
                case 7: { c.Frequence_controle = s; break; }
            }
        }
        /// <summary>
        /// Resets a cleared cell to its default. For column 1 it returns the cote and leaves the
        /// field as is. Row 0 and a locked model return null.
        /// </summary>
        private Cote delete_data(int i, int j)
        {
            if (Global.pilotage.Est_verrouille())
                return null;
            if (i == 0)
                return null;
            Cote c = Global.pilotage.get_all_cote(i - 1);
            switch (j)
            {
                case 1: { return c; }
                case 2: { c.Cible = 0; break; }
                // The defaults are Cible 0, It 1, Cp 2 and beta 0.33. It 1 and Cp 2 keep the > 0
                // rule that `update_data` enforces.
                case 3: { c.It = 1; break; }
                case 4: { c.SetCp(2); break; }
                case 5: { c.Filtre_beta = 0.33d; break; }
                case 6: { c.Moyen_mesure = ""; break; }
                case 7: { c.Frequence_controle = ""; break; }
            }
            return null;
        }

        void after_selection_range(object s, unvell.ReoGrid.Events.RangeEventArgs e)
        {
            // Stored for `ajouter_cote`/`rm_cote`, which act on every row of the selection.
            focus_row = e.Range.Row;
            focus_rows = e.Range.Rows;
            change_contexte_menu(e.Range.Col);
        }
        void focus_pos_changed(object s, unvell.ReoGrid.Events.CellPosEventArgs e)
        {
            change_contexte_menu(e.Position.Col);
        }
        void change_contexte_menu(int pos)
        {
            focus_col = pos;
            // Columns 8 and up are contexte checkbox columns, so they get the select/deselect-all
            // menu.
            if (pos > 7) grid.ContextMenuStrip = cmsContexte;
            else grid.ContextMenuStrip = cmsDefault;
        }

        /// <summary>
        /// Runs on any range data change, a paste included: a cleared cell is reset, a filled one
        /// is written to the model as typed. Refresh then redraws the sheet from the model.
        /// </summary>
        void data_deleted(object s, unvell.ReoGrid.Events.RangeEventArgs e)
        {
            List<Cote> l = new List<Cote>();
            for (int i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++)
                for (int j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++)
                {
                    // A non-null cell goes through the edit path. Only a null cell is treated as
                    // cleared and reset to its default.
                    if (sheet[i, j] != null) { update_data(i, j, sheet[i, j].ToString()); continue; }
                    Cote c = delete_data(i, j);
                    if (c != null) l.Add(c);
                }
            // A full `Refresh` rebuilds the whole sheet, checkboxes and styles included, from the
            // updated model.
            Refresh();
        }


        public void undo()
        {
            // The undo only changes sheet cells, so `refresh_data` copies them into the model.
            grid.Undo();
            refresh_data();
        }
        public void redo()
        {
            grid.Redo();
            refresh_data();
        }
        /// <summary>
        /// After undo or redo, copies every cell back into the model, an empty one as "". Row 0
        /// goes to update_data, which keeps it to contexte names.
        /// </summary>
        public void refresh_data()
        {
            for (int i = 0; i < sheet.RowCount; i++)
            {
                for (int j = 0; j < sheet.ColumnCount; j++)
                {
                    if (j < 8)
                    {
                        update_data(i, j, Convert.ToString(sheet[i, j]));
                    }
                    else
                    {
                        // A contexte cell is cast to bool. Header row 0 holds the contexte name,
                        // so the cast throws and that cell is skipped, as is any other non-bool
                        // cell.
                        try
                        {
                            object test = sheet[i, j];
                            update_contexte_data(i, j, (bool)test);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }
        private void update_contexte_data(CheckBoxCell checkbox)
        {
            if (Global.pilotage.Est_verrouille()) return;
            update_contexte_data(checkbox.Cell.Row, checkbox.Cell.Column, checkbox.Checked);
        }
        /// <summary>
        /// Row i maps to cote i-1 and column j to contexte j-8. A checked box adds the cote to that
        /// contexte and an unchecked one removes it.
        /// </summary>
        private void update_contexte_data(int i, int j, bool isChecked)
        {
            if (Global.pilotage.Est_verrouille()) return;
            Cote cote = Global.pilotage.get_all_cote(i - 1);
            int id_T = j - 8;
            Contexte T = Global.pilotage.Get_contexte(id_T);
            if (isChecked)
            {
                T.Add_cote(cote, Global.pilotage);
            }
            else
            {
                T.Remove_cote(cote, Global.pilotage);
            }
        }
        private void show_cote()
        {
            // Header labels for the fixed columns. The contexte headers are written by
            // `show_contexte`.
            sheet[0, 1] = "NOM";
            sheet[0, 2] = "CIBLE";
            sheet[0, 3] = "TOLÉRANCE";
            sheet[0, 4] = "CP";
            sheet[0, 5] = "FILTRE BÉTA";
            sheet[0, 6] = "MOYEN MESURE";
            sheet[0, 7] = "COMMENTAIRE";
            int i = 1;
            foreach (Cote c in Global.pilotage.Get_all_cote())
            {
                // Cotes beyond the sheet's last row are not written. This happens when the row
                // count was not updated to match the model.
                if (i < sheet.RowCount)
                {
                    sheet[i, 0] = c.Id;
                    sheet[i, 1] = c.Nom;
                    sheet[i, 2] = c.Cible;
                    sheet[i, 3] = c.It;
                    sheet[i, 4] = c.Cp;
                    sheet[i, 5] = c.Filtre_beta;
                    sheet[i, 6] = c.Moyen_mesure;
                    sheet[i, 7] = c.Frequence_controle;
                    i++;
                }
            }
            show_contexte();
        }
        private void show_contexte()
        {
            int j = 8;
            List<Cote> all_cote = Global.pilotage.Get_all_cote();
            foreach (Contexte t in Global.pilotage.Get_all_contexte())
            {
                int i = 1;
                // The header text is the contexte's string form.
                sheet[0, j] = t + "";
                foreach (Cote c in Global.pilotage.Get_all_cote())
                {
                    if (i < sheet.RowCount)
                    {
                        // A new checkbox is created per cell on every redraw, each with its own
                        // handler that writes changes straight to the model.
                        CheckBoxCell checkbox = new CheckBoxCell();
                        sheet[i, j] = checkbox;
                        float s = 30f;
                        // Centres a 30×30 box in the cell: the offset is half the cell size minus
                        // half the box size on each axis.
                        checkbox.ContentBounds = new unvell.ReoGrid.Graphics.Rectangle((checkbox.Bounds.Size.Width / 2f - s / 2f), (checkbox.Bounds.Size.Height / 2f - s / 2f), s, s);
                        checkbox.CheckChanged += (o, e) =>
                        {
                            update_contexte_data(checkbox);
                        };
                        checkbox.IsChecked = t.Contains_cote(c);
                        // The cell data mirrors the checkbox as a bool, so `refresh_data` can read
                        // it after undo/redo.
                        sheet.GetCell(i, j).Data = checkbox.IsChecked;
                        i++;
                    }
                }
                j++;
            }

        }

        public void set_nb_cote(int nb)
        {
            Global.pilotage.Set_nb_cote(nb);
            Refresh();
        }
        public void ajouter_cote()
        {
            // Adds one cote per selected row at model index row-1. A selection of rows 3–4 inserts
            // at indices 2 and 3.
            for (int row = focus_row; row < focus_row + focus_rows; row++)
            {
                Cote newcote = Global.pilotage.Add_cote_atIndex(row - 1);
            }
            Refresh();
        }
        public void rm_cote()
        {
            // The cote objects are gathered first and then deleted. Deleting by index inside the
            // loop would shift the indices of the later selected rows.
            List<Cote> lc = new List<Cote>();
            for (int row = focus_row; row < focus_row + focus_rows; row++)
            {
                // Row 0 is the header and maps to no cote.
                if (row > 0)
                    lc.Add(Global.pilotage.get_all_cote(row - 1));
            }
            foreach (Cote c in lc)
            {
                Global.pilotage.Delete_cote(c);
            }
            Refresh();
        }
        public void save_design()
        {
            List<int> all_largeur = new List<int>();
            // Stores widths for all columns, contexte columns included, in the order `set_design`
            // reads them back.
            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                int l = sheet.GetColumnWidth(i);
                all_largeur.Add(l);
            }
            Global.pilotage.Ajuste_taille_colonne_cote(all_largeur);
        }

        private void ajouterUneCoteToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            ajouter_cote();
        }
        private void supprimerUneCoteToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            rm_cote();
        }
        private void monterToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Moves the cote on the focused row, which is model index row-1, then redraws.
            Global.pilotage.Monter_cote_atIndex(sheet.FocusPos.Row - 1);
            Refresh();
        }

        private void descendreToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            Global.pilotage.Descendre_cote_atIndex(sheet.FocusPos.Row - 1);
            Refresh();
        }

        private void selectionner_tout_contexte(object sender, EventArgs e)
        {
            // The contexte is the one under the last focused column, since `focus_col - 8` gives
            // its index.
            Global.pilotage.Get_contexte(focus_col - 8).Add_all_cote(Global.pilotage);
            Refresh();
        }
        private void deselectionner_tout_contexte(object sender, EventArgs e)
        {
            Global.pilotage.Get_contexte(focus_col - 8).Remove_all_cote(Global.pilotage);
            Refresh();
        }

        private void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Re-running the design recomputes the width-based scale for the new size.
            set_design();
        }
    }
}
