/*
 * Shows the correction list held by Global.pilotage in an embedded ReoGrid sheet and writes user
 * edits back to it. Row 0 is a header and row i shows correction i-1; columns 0 to 6 hold id,
 * name, description, minimum, maximum, cumulated value and origin mark, column 7 a reset button,
 * and each column from 8 on one context as checkboxes. Adding, removing, moving or resetting rows
 * ends in Refresh, which resets the sheet, restyles it with set_design and refills it with
 * show_correcteur and show_contexte. Sheet events send edits, pastes and clears through
 * update_data or delete_data, and the tracked selection picks which context menu is shown and
 * which rows the menu actions use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Shapes;
using unvell.ReoGrid;
using unvell.ReoGrid.Events;
using unvell.ReoGrid.DataFormat;
using unvell.ReoGrid.CellTypes;
using pilotage_inertiel;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour Correcteur_reogrid.xaml
    /// </summary>
    public partial class Correcteur_reogrid : UserControl
    {

        /// <summary>
        /// Raised by update_data after a context is renamed from the header row; the constructor
        /// subscribes a handler, so that invocation never meets a null delegate.
        /// </summary>
        public event ContexteChangedEventHandler contexteChanged;
        public void ContexteChanged(ContexteChangedEventArgs e) {
        }

        /// <summary>
        /// cmsDefault serves columns 0 to 7 and cmsContexte the context columns from 8 on;
        /// change_contexte_menu swaps them as the focus moves.
        /// </summary>
        private ContextMenuStrip cmsDefault;
        private ContextMenuStrip cmsContexte;

        /// <summary>
        /// Owner control called at the end of every Refresh, so it must be set before the first
        /// Refresh call.
        /// </summary>
        public Correcteur_control cc { get; set; }

        private ReoGridControl grid;
        private Worksheet sheet;
        /// <summary>
        /// True while set_design runs, so column_width_changed does not save the widths set_design
        /// applies itself.
        /// </summary>
        private bool init;

        /// <summary>
        /// First selected row and number of selected rows, used by add_correcteur and
        /// rm_correcteur; focus_col is the last focused column, used by the context select-all
        /// actions. They start on row 1, the first correction row.
        /// </summary>
        private int focus_row = 1;
        private int focus_rows = 1;
        private int focus_col = 1;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Correcteur_reogrid()
        {
            // initialize component
            InitializeComponent();

            // Event contexte changer
            contexteChanged +=
                delegate (ContexteChangedEventArgs e) {
                    ContexteChanged(e);
                };

            // init ReoGrid component
            this.grid = new ReoGridControl();
            // The ReoGrid control is a Windows Forms control, so it is hosted inside the WPF grid.
            var host = new WindowsFormsHost();
            host.Child = grid;
            this.MainGrid.Children.Add(host);

            cmsDefault = new ContextMenuStrip();
            cmsDefault.Items.Add("Ajouter un correcteur", null, ajouterUnCorrecteurToolStripMenuItem_Click_1 );
            cmsDefault.Items.Add("Supprimer un correcteur", null, supprimerUnCorrecteurToolStripMenuItem_Click_1 );
            cmsDefault.Items.Add("Monter", null, monterToolStripMenuItem_Click_1 );
            cmsDefault.Items.Add("Descendre", null, descendreToolStripMenuItem_Click_1 );

            cmsContexte = new ContextMenuStrip();
            cmsContexte.Items.Add("Selectionner", null, selectionner_tout_contexte);
            cmsContexte.Items.Add("Deselectionner", null, deselectionner_tout_contexte);

            // The default menu is attached first; change_contexte_menu replaces it when a context
            // column gets focus.
            grid.ContextMenuStrip = cmsDefault;
            this.sheet = this.grid.CurrentWorksheet;
            this.sheet.AfterCellEdit += (s, e) => after_cell_edit(s, e);
            this.sheet.AfterPaste += (s, e) => after_paste(s, e);
            this.sheet.SelectionRangeChanged += (s, e) => after_selection_range(s, e);
            this.sheet.ColumnsWidthChanged += (s, e) => column_width_changed(s, e);
            this.sheet.RangeDataChanged += (s, e) => data_deleted(s, e);
            this.sheet.AfterRangeMove += (s, e) => after_range_move(s, e);
            this.sheet.Scaled += (s, e) => scaled(s, e);
            this.sheet.FocusPosChanged += (s, e) => focus_pos_changed(s, e);

            // Row and column headers are only shown in edit mode; set_design applies the same rule
            // on every redraw.
            this.sheet.SetSettings(WorksheetSettings.View_ShowHeaders, Global.mwd.editMode);

            set_design();
            // The constructor fills the sheet directly rather than through Refresh, because
            // Refresh calls cc, which the owner can only set after construction.
            show_correcteur();
        }
        #endregion constructor

        public void Refresh() {
            sheet.Reset();
            set_design();
            show_correcteur();
            // Scrolls 15 rows past the focus, clamped to the last row: with focus on row 10 of 30
            // rows it scrolls to row 25, with focus on row 20 to row 29.
            sheet.ScrollToCell(Math.Min(sheet.FocusPos.Row + 15, sheet.RowCount-1), 0);
            cc.refresh_simple();
        }

        #region Button
        private void button1_Click(object sender, EventArgs e)
        {
            add_correcteur();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            rm_correcteur();
        }
        #endregion Button

        public void set_design()
        {
            init = true;
            // Focus rows above Count - 1 return to the origin; with three corrections, rows 3 and
            // up are reset.
            if (sheet.FocusPos.Row > Global.pilotage.Get_all_correcteur().Count - 1) {
                sheet.FocusPos = new ReoGridPos();
            }
            // Restores the zoom that the scaled handler stores on each user zoom.
            sheet.ScaleFactor = Global.pilotage.zoom_correcteur;
            sheet.SetSettings(WorksheetSettings.View_ShowRowHeader, Global.mwd.editMode);
            sheet.SetSettings(WorksheetSettings.View_ShowColumnHeader, Global.mwd.editMode);
            sheet.SelectionForwardDirection = SelectionForwardDirection.Right;
            this.sheet.SetSettings(WorksheetSettings.Edit_AllowInsertColumn, false);
            this.grid.SetSettings(WorkbookSettings.View_ShowSheetTabControl, false);
            this.sheet.SetColumnsWidth(0, 2, 120);

            // Eight fixed columns plus one per context, and one header row plus one row per
            // correction.
            this.sheet.SetCols(8 + Global.pilotage.Get_all_contexte().Count);
            this.sheet.SetRows(Global.pilotage.Get_all_correcteur().Count + 1);
            if (this.sheet.RowCount > 1)
            {
                // Freezes the header row and the id and name columns; skipped when there is no
                // correction row.
                sheet.FreezeToCell(1, 2, FreezeArea.LeftTop);
            }
            this.sheet.SetRangeDataFormat(RangePosition.EntireRange, CellDataFormatFlag.Text, null);

            // define column header width
            double k = Global.mwd.getWidth();
            // Scales the default widths to the window: a width of 1800 at scale 1 gives k = 1.5,
            // so the description column becomes 600.
            k = k / 1200 * Global.mwd.getScale();
            sheet.ColumnHeaders[0].Width = (ushort)(30 * k);    //id
            sheet.ColumnHeaders[1].Width = (ushort)(100 * k);    //nom
            sheet.ColumnHeaders[2].Width = (ushort)(400 * k);    //description
            sheet.ColumnHeaders[3].Width = (ushort)(100 * k);    //cmin
            sheet.ColumnHeaders[4].Width = (ushort)(100 * k);    //cmax
            sheet.ColumnHeaders[5].Width = (ushort)(100 * k);    //cumul
            sheet.ColumnHeaders[6].Width = (ushort)(150 * k);    //origine
            k = Math.Max(k, 1);
            // Widths saved by save_design then override the defaults column by column, by
            // position.
            List<int> l = Global.pilotage.Get_taille_colonne_correcteur();
            int i = 0;
            foreach (int j in l)
            {
                // Saved widths for columns that no longer exist, such as after a context was
                // removed, are skipped.
                if (i < sheet.ColumnCount)
                {
                    sheet.ColumnHeaders[i].Width = (ushort)j;
                }
                i++;
            }
            this.sheet.SetRangeStyles(0, 0, -1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextWrap,
                HAlign = ReoGridHorAlign.Center
            });

            // Outer and vertical borders are hidden and only horizontal lines between rows are
            // drawn.
            this.sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.Outside
                | BorderPositions.InsideVertical, new RangeBorderStyle
                {
                    Color = Global.transparent,
                    Style = BorderLineStyle.None
                });

            this.sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.InsideHorizontal
                , new RangeBorderStyle
                {
                    Color = Global.black,
                    Style = BorderLineStyle.Solid
                });

            // Header row styling for the whole row; the next call recolours the context headers
            // from column 8 on.
            this.sheet.SetRangeStyles(0, 0, 1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold | PlainStyleFlag.FontName,
                BackColor = Global.lapis_lazull,
                TextColor = Global.white,
                Bold = false,
                FontName = Global.police,
            });

            this.sheet.SetRangeStyles(0, 8, 1, -1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold,
                BackColor = Global.rouge_capuche,
                TextColor = Global.white,
                Bold = false,
            });

            // Stripes data rows: even rows get the gray background, odd rows white;
            // change_background_color_white repeats this rule for one cell.
            for (int row = 1; row < this.sheet.RowCount; row++)
            {
                if (row % 2 == 0)
                {
                    this.sheet.SetRangeStyles(row, 0, 1, -1, new WorksheetRangeStyle
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextColor,
                        BackColor = Global.gray_ellipse,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Center,
                        TextColor = Global.black,
                    });
                }
                else
                {
                    this.sheet.SetRangeStyles(row, 0, 1, -1, new WorksheetRangeStyle
                    {
                        Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextColor,
                        BackColor = Global.white,
                        FontName = Global.police,
                        HAlign = ReoGridHorAlign.Center,
                        TextColor = Global.black,
                    });
                }
            }
            // Makes header cells 0 to 5 read-only; context names in the header from column 8 stay
            // editable, which lets update_data rename contexts.
            sheet.Ranges[0, 0, 1, 6].IsReadonly = true;
            this.sheet.SetRowsHeight(0, sheet.RowCount, (ushort)(30 * Global.mwd.getScale()));
            sheet.SetSettings(WorksheetSettings.Edit_AutoFormatCell, false);
            init = false;
            // Focus goes back to the remembered first selected row, clamped to the sheet by
            // findFocus.
            findFocus(focus_row);
        }

        public void findFocus(int row) {
            // Steps down one row at a time until the row fits: with focus_row 5 and a RowCount of
            // 3 it recurses to 4, then 3, then 2, and focuses cell (2, 0).
            while (row > sheet.RowCount-1) {
                findFocus(row-1);
                return;
            }
            sheet.FocusPos = new CellPosition(row, 0);
        }

        public void change_background_color(int i, int j) {
            // Marks a single cell, used by show_correcteur on the maximum column when the
            // cumulated correction exceeds its limit.
            this.sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold,
                BackColor = Global.framboise,
                TextColor = Global.white,
                Bold = false,
            });
        }

        public void change_background_color_white(int i, int j) {
            // Restores the row's stripe colour, using the same even or odd rule as set_design.
            if (i % 2 == 0)
            {
                this.sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextColor,
                    BackColor = Global.gray_ellipse,
                    FontName = Global.police,
                    HAlign = ReoGridHorAlign.Center,
                    TextColor = Global.black,
                });
            }
            else
            {
                this.sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.FontName | PlainStyleFlag.HorizontalAlign | PlainStyleFlag.TextColor,
                    BackColor = Global.white,
                    FontName = Global.police,
                    HAlign = ReoGridHorAlign.Center,
                    TextColor = Global.black,
                });
            }
        }

        /// <summary>
        /// after user edit a cell
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void after_cell_edit(object s, CellAfterEditEventArgs e)
        {
            this.update_data(e.Cell.Row, e.Cell.Column, Convert.ToString(e.NewData));
            // Redraws from the model so cells show the stored values, which differ from the typed
            // text when a number could not be parsed.
            this.show_correcteur();
        }

        private void scaled(object s, EventArgs e) {
            // Stored so set_design can restore the zoom after each Refresh.
            Global.pilotage.zoom_correcteur = this.sheet.ScaleFactor;
        }

        /// <summary>
        /// after user paste cells
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void after_paste(object s, RangeEventArgs e)
        {
            // A paste is processed cell by cell through the same path as a single edit, so a
            // pasted block onto the header row renames contexts; an empty cell comes as "".
            int i = (e.Range).StartPos.Row;
            for (; i <= e.Range.EndPos.Row; i++)
            {
                for (int j = (e.Range).StartPos.Col; j <= e.Range.EndPos.Col; j++)
                {
                    this.update_data(i, j, Convert.ToString(this.sheet[i, j]));
                }
            }
            this.show_correcteur();
        }

        /// <summary>
        /// after user move cells
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void after_range_move(object s, CopyOrMoveRangeEventArgs e)
        {
            RangePosition from = e.FromRange;
            RangePosition to = e.ToRange;
        }

        private void update_data(int i, int j, string s)
        {
            // While pilotage reports a lock, every edit is ignored; the following redraw puts the
            // stored values back.
            if (Global.pilotage.Est_verrouille()) {
                return;
            }
            // In the header row only context columns rename their context (column 8 is context 0);
            // fixed header cells and out-of-range contexts are ignored.
            if (i == 0)
            {
                int offset = 8;
                if (j >= offset)
                {
                    Contexte c = Global.pilotage.Get_contexte(j - offset);
                    if (c != null)
                    {
                        c.Set_name(s);
                        contexteChanged(new ContexteChangedEventArgs());
                    }
                }
                return;
            }
            // Row i shows correction i-1. Columns 0 and 7 and the context columns have no case, so
            // text typed there is not stored.
            Correcteur correcteur = Global.pilotage.Get_all_correcteur(i - 1);
            switch (j)
            {
                case 1:
                    correcteur.Nom = s;
                    break;
                case 2:
                    correcteur.Description = s;
                    break;
                case 3:
                    double f;
                    // Text that Global.PointVirgule cannot read as a number leaves the stored
                    // value unchanged.
                    if (Global.PointVirgule(s, out f))
                    {
                        correcteur.Correction_min = f;
                    }
                    break;
                case 4:
                    double h;
                    if (Global.PointVirgule(s, out h))
                    {
                        correcteur.Set_correction_max(h);
                    }
                    break;
                case 5:
                    double g;
                    if (Global.PointVirgule(s, out g))
                    {
                        correcteur.Set_correction_cumulee_max(g);
                    }
                    break;
                case 6:
                    // Only "x" or "X" sets the origin flag; any other text, including empty,
                    // clears it.
                    if (s == "x" || s == "X") {
                        correcteur.Origine = true;
                        break;
                    }
                    correcteur.Origine = false;
                    break;
            }
        }

        private Correcteur delete_data(int i, int j)
        {
            // Applies defaults to a cleared cell; like update_data it does nothing while locked or
            // on the header row.
            if (Global.pilotage.Est_verrouille()) {
                return null;
            }
            if (i > 0)
            {
                Correcteur correcteur = Global.pilotage.Get_all_correcteur(i - 1);
                switch (j)
                {
                    case 1:
                        // Clearing the name is not applied; the correction is returned to the
                        // caller instead.
                        return correcteur;
                    case 2:
                        correcteur.Description = "";
                        break;
                    case 3:
                        // Defaults for cleared cells: minimum 0, maximum 1, cumulated maximum 1.
                        correcteur.Correction_min = 0;
                        break;
                    case 4:
                        correcteur.Set_correction_max(1);
                        break;
                    case 5:
                        correcteur.Set_correction_cumulee_max(1);
                        break;
                    case 6:
                        correcteur.Origine = false;
                        break;
                }
            }
            return null;
        }

        private void after_selection_range(object s, RangeEventArgs e) {
            // Records the selection so the menu actions work on every selected row.
            focus_row = e.Range.Row;
            focus_rows = e.Range.Rows;
            change_contexte_menu(e.Range.Col);
        }

        private void focus_pos_changed(object s, CellPosEventArgs e)
        {
            change_contexte_menu(e.Position.Col);
        }

        private void change_contexte_menu(int pos) {
            focus_col = pos;
            //contexte columns -> contexte menu strip
            if (pos>7)
            {
                this.grid.ContextMenuStrip = cmsContexte;
            }
            else {
                this.grid.ContextMenuStrip = cmsDefault;
            }
        }

        private void data_deleted(object s, RangeEventArgs e) {
            List<Correcteur> l = new List<Correcteur>();
            // Every cell of the changed range is checked: a cell with data is stored as in
            // update_data, an empty one is reset through delete_data.
            for (int i = (e.Range).StartPos.Row; i <= e.Range.EndPos.Row; i++)
            {
                for (int j = (e.Range).StartPos.Col; j <= e.Range.EndPos.Col; j++)
                {
                    // A paste raises this event too: a filled cell is written as typed, only a
                    // cleared one is reset.
                    if (this.sheet[i, j] != null) { this.update_data(i, j, this.sheet[i, j].ToString()); continue; }
                    Correcteur correcteur = this.delete_data(i, j);
                    if (correcteur != null) {
                        l.Add(correcteur);
                    }
                }
            }
            // Rebuilds the whole sheet so formatting and values match the model after the change.
            Refresh();
        }

        /// <summary>
        /// column width has changed, save data
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ex"></param>
        private void column_width_changed(object s, ColumnsWidthChangedEventArgs ex) {
            // Ignores width changes made by set_design itself.
            if (init) {
                return;
            }
            this.save_design();
        }

        /// <summary>
        /// a case a cocher a ete modifiee, update data
        /// </summary>
        /// <param name="checkbox"></param>
        private void update_contexte_data(CheckBoxCell checkbox)
        {
            // Forwards a checkbox change with its cell position and new state.
            update_contexte_data(checkbox.Cell.Row, checkbox.Cell.Column, checkbox.Checked);
        }

        private void update_contexte_data(int i, int j, bool isChecked)
        {
            if (Global.pilotage.Est_verrouille()) {
                return;
            }
            // Row i maps to correction i-1 and column j to context j-8, matching the layout of
            // show_contexte.
            Correcteur correcteur = Global.pilotage.Get_all_correcteur(i-1);
            Contexte contexte = Global.pilotage.Get_contexte(j - 8);
            // Moves the focus to the toggled row when it is more than 15 rows away, so the scroll
            // done by the next Refresh stays near that row.
            if (Math.Abs(sheet.FocusPos.Row - i) > 15)
            {
                sheet.FocusPos = new ReoGridPos(i, 0);
            }
            // A checked box adds the correction to the context, an unchecked one removes it.
            if (isChecked)
            {
                contexte.Add_correcteur(correcteur,Global.pilotage);
                return;
            }
            contexte.Remove_correcteur(correcteur,Global.pilotage);
        }

        private void raz(Correcteur c) {
            c.Raz();
            Refresh();
        }

        /// <summary>
        /// Writes the fixed headers, then one row per correction; corrections beyond the current
        /// row count are skipped until set_design resizes the sheet.
        /// </summary>
        private void show_correcteur()
        {
            sheet[0, 1] = "NOM";
            sheet[0, 2] = "DESCRIPTION";
            sheet[0, 3] = "C_MIN";
            sheet[0, 4] = "C_MAX";
            sheet[0, 5] = "CUMUL";
            sheet[0, 6] = "ORIGINE";
            int i = 1;
            foreach (Correcteur correcteur in Global.pilotage.Get_all_correcteur())
            {
                if (i < sheet.RowCount)
                {
                    sheet[i, 0] = correcteur.Id;
                    sheet[i, 1] = correcteur.Nom;
                    sheet[i, 2] = correcteur.Description;
                    sheet[i, 3] = correcteur.Correction_min;
                    sheet[i, 4] = correcteur.Get_correction_max();
                    // The cumulated value is shown rounded to four decimals: 0.123456 is displayed
                    // as 0.1235.
                    sheet[i, 5] = Math.Round(correcteur.Correction_cumulee,4);
                    if (correcteur.Origine)
                    {
                        sheet[i, 6] = "x";
                    }
                    else {
                        sheet[i, 6] = "";
                    }

                    // The maximum column turns red when the cumulated correction exceeds the
                    // cumulated maximum, and otherwise gets its stripe colour back.
                    if (correcteur.Correction_cumulee > correcteur.Get_correction_cumulee_max()) {
                        change_background_color(i, 4);
                    }
                    else
                    {
                        change_background_color_white(i, 4);
                    }

                    ButtonCell bouton_raz = new ButtonCell("RAZ");
                    sheet[i, 7] = bouton_raz;
                    // Each foreach iteration has its own variable, so every button resets the
                    // correction of its own row.
                    bouton_raz.Click += (s, e) => raz(correcteur);

                    i++;
                }
            }
            show_contexte();
        }

        private void show_contexte()
        {
            // Context columns start at 8, in the order returned by Get_all_contexte; each gets its
            // name in the header and one checkbox per correction row.
            int i = 8;
            List<Correcteur> lc = Global.pilotage.Get_all_correcteur();
            foreach (Contexte c in Global.pilotage.Get_all_contexte())
            {
                int j = 1;
                sheet[0, i] = c.ToString();
                foreach (Correcteur correcteur in lc)
                {
                    if (j < sheet.RowCount)
                    {
                        var checkbox = new CheckBoxCell();
                        this.sheet[j, i] = checkbox;
                        float size = 30;
                        // Centres a 30-unit square in the cell: a 120 by 30 cell gives the box an
                        // origin of (45, 0).
                        checkbox.ContentBounds = new unvell.ReoGrid.Graphics.Rectangle(
                            checkbox.Bounds.Size.Width / 2 - size / 2,
                            checkbox.Bounds.Size.Height / 2 - size / 2, size, size);

                        checkbox.CheckChanged += (s, e) => update_contexte_data(checkbox);
                        checkbox.IsChecked = c.Contains_correcteur(correcteur);
                        // The cell data also carries the checked state, so the cell value matches
                        // the box.
                        sheet.GetCell(j, i).Data = checkbox.IsChecked;
                        j++;
                    }
                }
                i++;
            }
        }

        public void set_nb_correcteur(int nb) {
            Global.pilotage.Set_nb_correcteur(nb);
            Refresh();
        }

        public void add_correcteur() {
            // Inserts one correction per selected row at that row's index: with rows 3 and 4
            // selected, insertions happen at indices 2 and 3.
            for (int i = focus_row; i < focus_row+focus_rows; i++)
            {
                Global.pilotage.Add_correcteur_atIndex(i-1);
            }
            Refresh();
        }

        public void rm_correcteur()
        {
            // Corrections are collected first and then deleted, so deleting does not shift the
            // indices still to be read. Header row 0 is skipped.
            List<Correcteur> correcteurs = new List<Correcteur>();
            for (int i = focus_row; i < focus_row+focus_rows; i++)
            {
                if (i > 0)
                    correcteurs.Add(Global.pilotage.Get_all_correcteur(i - 1));
            }
            foreach (Correcteur correcteur in correcteurs)
            {
                Global.pilotage.Delete_correcteur(correcteur);
            }
            Refresh();
        }

        public void save_design()
        {
            // Collects the current width of every column, by position, for set_design to restore
            // on the next redraw.
            List<int> l = new List<int>();
            for (int i = 0; i < this.sheet.ColumnCount; i++)
            {
                int h = this.sheet.GetColumnWidth(i);
                l.Add(h);
            }
            Global.pilotage.Ajuste_taille_colonne_correcteur(l);
        }

        // add
        private void ajouterUnCorrecteurToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            add_correcteur();
        }

        // delete
        private void supprimerUnCorrecteurToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            rm_correcteur();
        }

        // monter
        private void monterToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Moves the focused row's correction one place up in the model; Refresh then redraws
            // the list in its new order.
            Global.pilotage.Monter_correcteur_atIndex(sheet.FocusPos.Row - 1);
            Refresh();
        }

        // descendre
        private void descendreToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            Global.pilotage.Descendre_correcteur_atIndex(sheet.FocusPos.Row - 1);
            Refresh();
        }

        // selectionner tout
        private void selectionner_tout_contexte(object sender, EventArgs e)
        {
            // focus_col is a context column here, because this menu is only attached when the
            // focus is on a column above 7.
            Global.pilotage.Get_contexte(focus_col-8).Add_all_correcteur(Global.pilotage);
            Refresh();
        }

        // deselectionner tout
        private void deselectionner_tout_contexte(object sender, EventArgs e)
        {
            Global.pilotage.Get_contexte(focus_col-8).Remove_all_correcteur(Global.pilotage);
            Refresh();
        }

        private void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Column widths depend on the window width, so a resize reruns the layout.
            this.set_design();
        }
    }
}
