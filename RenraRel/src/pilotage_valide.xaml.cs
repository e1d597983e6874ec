/*
 * A WPF window hosts a ReoGrid spreadsheet that lists the correctors returned by
 * Global.pilotage.Get_contexte_correcteur(), one per row under a header row, with name, rounded
 * value, an activity checkbox and description. Ticking a checkbox writes Correcteur.Actif and then
 * asks Global.pilotage to recompute the deviation through update_ecart. show_correcteur always
 * rebuilds the layout with set_design before filling cells, so the row count follows the current
 * number of correctors. The init flag is shared by these methods: while it is true, deviation
 * updates and column-width saving are skipped.
 */
using pilotage_inertiel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using unvell.ReoGrid;
using unvell.ReoGrid.Events;
using unvell.ReoGrid.DataFormat;
using unvell.ReoGrid.CellTypes;
using WindowsFormsControl = System.Windows.Forms.Control;
using System.Windows.Forms.Integration;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour pilotage_valide.xaml
    /// </summary>
    public partial class Pilotage_valide : Window
    {
        private ReoGridControl grid;
        private Worksheet sheet;
        /// <summary>
        /// Holds the column index (3) that after_selection_range treats as the checkbox column,
        /// despite the name.
        /// </summary>
        private int checkbox_correcteur_row;
        private int correcteur_start_col;
        /// <summary>
        /// While true, update_ecart does nothing and column_width_changed does not save widths.
        /// </summary>
        private bool init = false;

        public Pilotage_valide()
        {
            InitializeComponent();
            // ReoGrid is a Windows Forms control, so it is wrapped in a WindowsFormsHost before
            // being added to the WPF MainGrid.
            grid = new ReoGridControl();
            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);
            sheet = grid.CurrentWorksheet;

            // Released when the window closes, so a closed window is neither kept nor redrawn.
            CorrecteurChangedEventHandler handler = (e) => { CorrecteurChanged(e); };
            Global.pilotage.correcteurChanged += handler;
            Closed += (s, e) => { Global.pilotage.correcteurChanged -= handler; };
            // Cell auto-formatting and merging are allowed only in edit mode.
            sheet.SetSettings(WorksheetSettings.Edit_AutoFormatCell | WorksheetSettings.Edit_AllowMergeCells, Global.mwd.editMode);

            set_design();
            show_correcteur();
        }

        private void CorrecteurChanged(CorrecteurChangedEventArgs e)
        {
            show_correcteur();
        }

        /// <summary>
        /// Clears all cells and styles, rebuilds the layout and rows, then requests a deviation
        /// recomputation.
        /// </summary>
        public void Refresh()
        {
            init = true;
            sheet.Reset();
            set_design();
            show_correcteur();
            update_ecart();
            init = false;
        }


        public void set_design()
        {
            // Raises init for the duration of the layout; it is cleared again at the end of this
            // method.
            if (init == false)
            {
                init = true;

            }
            sheet.SetSettings(WorksheetSettings.Edit_AllowMoveRanges, true);
            sheet.SelectionForwardDirection = SelectionForwardDirection.Down;
            checkbox_correcteur_row = 3;
            correcteur_start_col = 0;


            sheet.SetSettings(WorksheetSettings.Edit_AutoFormatCell, Global.mwd.editMode);
            sheet.SetSettings(WorksheetSettings.Edit_AllowMergeCells, Global.mwd.editMode);
            sheet.SetSettings(WorksheetSettings.View_ShowHeaders, false);
            grid.SetSettings(WorkbookSettings.View_ShowSheetTabControl, false);

            // Four columns: name, value, checkbox, description.
            sheet.SetCols(4);

            sheet.ColumnHeaders[0].Width = 200;
            // The description column starts hidden at width 0; a saved width from the list below
            // can reveal it.
            sheet.ColumnHeaders[3].Width = 0;
            List<int> taille = Global.pilotage.Get_taille_colonne_pilotage_correcteur();
            // Saved widths are applied by position; entries beyond the fourth are ignored, and
            // missing ones leave the defaults set above.
            int i = 0; foreach (int x in taille) { if (i < sheet.ColumnCount) { sheet.ColumnHeaders[i].Width = (ushort)x; } i++; }

            // One header row plus one row per corrector, e.g. 5 correctors give 6 rows.
            sheet.SetRows(Global.pilotage.Get_contexte_correcteur().Count + 1);

            // Row 0 across all columns gets the header colours; the bold flag is set but Bold is
            // false.
            sheet.SetRangeStyles(0, 0, 1, -1,
                new WorksheetRangeStyle
                {
                    Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold,
                    BackColor = Global.lapis_lazull,
                    TextColor = Global.white,
                    Bold = false
                }); // couleur header
            sheet.SetRangeBorders(0, 0, -1, -1, BorderPositions.All, new RangeBorderStyle { Color = Global.black, Style = BorderLineStyle.Solid });
            // Corrector rows 1 to Count; column 2 is left out of the grey band because it holds the
            // checkbox.
            for (int i1 = 1; i1 <= Global.pilotage.Get_contexte_correcteur().Count; i1++)
            {
                if (i1 % 2 == 0)
                {
                sheet.SetRangeStyles(i1, 0, 1, 2, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextWrap, BackColor = Global.gray_ellipse, TextWrapMode = TextWrapMode.WordBreak });
                sheet.SetRangeStyles(i1, 3, 1, 1, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextWrap, BackColor = Global.gray_ellipse });
                }
            }
            // Every row, header included, is 30 pixels high.
            sheet.SetRowsHeight(0, sheet.RowCount, 30);

            precisionFormat();

            // Clears init once the layout is done, so a checkbox change recomputes the deviation and
            // a user's column resize is saved.
            init = false;
        }

        /// <summary>
        /// Marks a value cell out of range: raspberry background, white bold text.
        /// </summary>
        public void change_background_color(int i, int j)
        {
            sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold, BackColor = Global.framboise, TextColor = Global.white, Bold = true });
        }
        /// <summary>
        /// Restores a value cell to the row banding used in set_design: grey on even rows, white on
        /// odd rows.
        /// </summary>
        public void change_background_color_white(int i, int j)
        {
            if (i % 2 == 0)
            {
                sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold, BackColor = Global.gray_ellipse, TextColor = Global.black, Bold = false });
            }
            else
                sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold, BackColor = Global.white, TextColor = Global.black, Bold = false });
        }

        /// <summary>
        /// Sets a white background with black non-bold text whatever the row.
        /// </summary>
        public void change_background_color_yellow(int i, int j)
        {
            sheet.SetRangeStyles(i, j, 1, 1, new WorksheetRangeStyle { Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold, BackColor = Global.white, TextColor = Global.black, Bold = false });
        }

        void show_correcteur()
        {
            // Rebuilds styles and row count first, so a change in the number of correctors is
            // reflected before cells are written.
            set_design();

            sheet[0, correcteur_start_col] = "Correcteur".ToUpper();
            sheet[0, correcteur_start_col + 1] = "Valeur".ToUpper();

            sheet[0, correcteur_start_col + 3] = "Description".ToUpper();

            int i = 1;
            foreach (pilotage_inertiel.Correcteur c in Global.pilotage.Get_contexte_correcteur())
            {
                sheet[i, correcteur_start_col] = c.Nom;
                // Rounded to four decimals before display, e.g. 0.123456 becomes 0.1235;
                // precisionFormat may then show fewer digits.
                sheet[i, correcteur_start_col + 1] = Math.Round(c.Correction, 4);

                sheet[i, correcteur_start_col + 3] = c.Description;

                // Correctors that fail Est_acceptable get their value cell highlighted; the others
                // get the banded background.
                if (!c.Est_acceptable())
                {
                    change_background_color(i, correcteur_start_col + 1);
                }
                else change_background_color_white(i, correcteur_start_col + 1);


                CheckBoxCell checkbox = new unvell.ReoGrid.CellTypes.CheckBoxCell();
                // A new checkbox cell is created on each rebuild, each with its own handler bound
                // to its corrector.
                sheet[i, correcteur_start_col + 2] = checkbox;
                checkbox.Checked = c.Actif;
                checkbox.CheckChanged += (object s, EventArgs e) => { update_correcteur_data(checkbox, c); };
                // Stores the bool as cell data, which after_selection_range later reads back and
                // casts.
                sheet.GetCell(i, correcteur_start_col + 2).Data = checkbox.Checked;

                // A corrector with zero correction keeps its row and checkbox but shows blank
                // name, value and description.
                if (c.Correction == 0)
                {
                    sheet[i, correcteur_start_col] = "";
                    sheet[i, correcteur_start_col + 1] = "";
                    sheet[i, correcteur_start_col + 3] = "";
                    change_background_color_white(i, correcteur_start_col + 1);
                }
                i++;
            }

        }

        /// <summary>
        /// Called from a checkbox's CheckChanged; the deviation is recomputed only when init is
        /// false.
        /// </summary>
        public void update_correcteur_data(CheckBoxCell checkbox, pilotage_inertiel.Correcteur c)
        {
            c.Actif = checkbox.Checked;
            update_ecart();
        }

        private void after_selection_range(object s, RangeEventArgs e)
        {
            bool update = false;

            // Walks every cell of the selected range, so one selection can toggle several
            // correctors and triggers a single recomputation.
            for (int row = e.Range.StartPos.Row; row <= e.Range.EndPos.Row; row++)
                for (int col = e.Range.StartPos.Col; col <= e.Range.EndPos.Col; col++)
                {
                    // Row 0 is the header, so corrector row n maps to index n - 1 in
                    // Get_all_correcteur.
                    if (col == checkbox_correcteur_row && row > 0)
                    {
                        try
                        {
                            pilotage_inertiel.Correcteur c = Global.pilotage.Get_all_correcteur(row - 1);
                            object checkbox = sheet[row, col];
                            // Sets Actif to the inverse of the stored bool; a cell that is not a
                            // bool or an index out of range throws and is silently skipped.
                            c.Actif = !(bool)checkbox;
                            update = true;
                        }
                        catch (Exception)
                        { }
                    }
                }

            if (update)
            {
                update_ecart();
            }
        }


        private void update_ecart()
        {
            // Skipped while the layout is being built so that setting up checkboxes does not
            // trigger recomputation.
            if (init == false) Global.pilotage.Update_ecart();
        }


        private void column_width_changed(object s, ColumnsWidthChangedEventArgs ex)
        {
            // Widths set by set_design itself are not saved back.
            if (init == true) return;
            save_design();
        }


        private void show_ecart()
        {
        }

        /// <summary>
        /// Collects the current width of each column, in order, and stores them so set_design can
        /// restore them next time.
        /// </summary>
        public void save_design()
        {
            List<int> taille_colonne_pilotage = new List<int>();

            for (int col = 0; col < sheet.ColumnCount; col++)
            {
                int col_width = sheet.GetColumnWidth(col);
                taille_colonne_pilotage.Add(col_width);
            }
            Global.pilotage.Ajuste_taille_colonne_pilotage_correcteur(taille_colonne_pilotage);
        }

        public void precisionFormat()
        {
            // Applies number formatting with thousands separators from row 1 to the end of the
            // sheet, leaving the header row untouched; the decimal count comes from
            // Global.pilotage.precision_format.
            sheet.SetRangeDataFormat(1, 0, -1, -1, unvell.ReoGrid.DataFormat.CellDataFormatFlag.Number, new NumberDataFormatter.NumberFormatArgs() { DecimalPlaces = (short)Global.pilotage.precision_format, UseSeparator = true });
        }
    }
}
