/*
 * Shows the cotes of the current context in a read-only ReoGrid sheet hosted through a
 * WindowsFormsHost, one row each under a header row, with the value read from the import file and
 * the address of its import coefficient. Filling the sheet first clears the measures and imports
 * the stored import file again, so the "Valeur lue" column reflects that file. Clicking a value
 * cell or a row's RAZ button passes that row's cote to icf.update_import_coefficient, so icf must
 * be assigned before the user can click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using unvell.ReoGrid.CellTypes;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour Configure_import_cote.xaml
    /// </summary>
    public partial class Configure_import_cote : UserControl
    {
        /// <summary>
        /// Public so the hosting code can reach the ReoGrid control itself.
        /// </summary>
        public unvell.ReoGrid.ReoGridControl grid;
        public Configure_import icf { get; set; }
        unvell.ReoGrid.Worksheet sheet;
        public string filename = "";

        public Configure_import_cote()
        {
            InitializeComponent();

            grid = new unvell.ReoGrid.ReoGridControl();

            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);

            // Every style and value below goes to this first worksheet; no other sheet is created.
            sheet = grid.CurrentWorksheet;

            // Added once here, not in Refresh, because Reset clears the cells but keeps the same
            // sheet object.
            sheet.CellMouseUp+=((s,e)=>CellMouseUp(s,e));

            set_design();
            show_cote();
        }

        public void Refresh()
        {
            // Reset comes first so set_design can size rows for the current count of cotes before
            // show_cote fills them.
            sheet.Reset();
            set_design();
            show_cote();
        }

        public void set_design() //adaptation au thème
        {
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowHeaders, false);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.Edit_Readonly, false);
            grid.SetSettings(unvell.ReoGrid.WorkbookSettings.View_ShowSheetTabControl, false);
            sheet.SetCols(6);
            // One row per cote of the context, as show_cote fills them, plus header row 0.
            sheet.SetRows(Global.pilotage.Get_contexte_cote().Count+1);
            sheet.ColumnHeaders[0].Width = 30;
            sheet.ColumnHeaders[1].Width = 200;
            sheet.ColumnHeaders[2].Width = 70;
            sheet.ColumnHeaders[3].Width = 70;
            sheet.ColumnHeaders[4].Width = 75;
            // The style applies to row 0 across all columns (-1 means up to the last column), i.e.
            // the header.
            sheet.SetRangeStyles(0, 0, 1, -1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold, BackColor = Global.bleu_tiffany, TextColor = Global.white, Bold = false });
            // Marks the whole sheet read-only, so the cells only answer clicks and RAZ buttons.
            sheet.Ranges[0, 0, -1, -1].IsReadonly = true;

            sheet.SetRangeBorders(0, 0, -1, -1, unvell.ReoGrid.BorderPositions.All, new unvell.ReoGrid.RangeBorderStyle() { Color = Global.black, Style = unvell.ReoGrid.BorderLineStyle.Solid });

           // Gives the "Valeur lue" column (3) of the data rows a grey background, marking the
           // cells that can be clicked.
           sheet.SetRangeStyles(1, 3, -1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold | unvell.ReoGrid.PlainStyleFlag.HorizontalAlign, BackColor = Global.gray_ellipse, TextColor = Global.black, Bold = false,HAlign= unvell.ReoGrid.ReoGridHorAlign.Center });
            sheet.SetRangeStyles(0,0,-1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign , HAlign = unvell.ReoGrid.ReoGridHorAlign.Center });
            sheet.SetRangeStyles(1, 2, -1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign, HAlign= unvell.ReoGrid.ReoGridHorAlign.Center });
            sheet.SetRangeStyles(1, 5, -1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign, HAlign = unvell.ReoGrid.ReoGridHorAlign.Center });
            
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowCellErrorIndicator, false);
            sheet.SetRowsHeight(0, sheet.RowCount, 30);
        }

        void show_cote()
        {
            // The measures are cleared and the file imported again so each cote's measure holds
            // only that file's values.
            Global.pilotage.Clear_mesure();
            Global.pilotage.Import_file(Global.pilotage.Get_import_filename());
            sheet[0, 0] = "";
            sheet[0, 1] = "Nom";
            sheet[0, 2] = "Cible";
            sheet[0, 3] = "Valeur lue";
            sheet[0, 5] = "Adresse";
            int i = 0;
            foreach (pilotage_inertiel.Cote c in Global.pilotage.Get_contexte_cote())
            {
                sheet[i + 1, 0] = c.Id;
                sheet[i + 1, 1] = c.Nom;
                sheet[i + 1, 2] = c.Cible;
                // Shows the first value of the cote's measure.
                sheet[i + 1, 3] = c.mesure.Get_valeur(0);
                ButtonCell button = new ButtonCell("RAZ");
                sheet[i + 1, 4] = button;
                // The lambda captures this iteration's c, so each button resets its own cote.
                button.Click += ((s, e) => raz(c));
                sheet[i + 1, 5] = Global.pilotage.Get_import_coefficent_address(c);
                i++;
            }
        }
        void CellMouseUp(object sender, unvell.ReoGrid.Events.CellMouseEventArgs e)
        {
            // Only clicks on the value column of a data row react; the header row 0 is ignored.
            if (e.Cell.Column == 3 & e.Cell.Row > 0)
            {
                // Row minus one gives the cote's index, as show_cote wrote cote i on row i+1, e.g.
                // row 3 is cote 2.
                pilotage_inertiel.Cote cc = Global.pilotage.Get_contexte_cote(e.Cell.Row-1);
                icf.update_import_coefficient(cc);
            }
        }

        void raz(pilotage_inertiel.Cote c)
        {

            icf.update_import_coefficient(c);
        }
    }
}
