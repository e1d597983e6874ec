/*
 * Shows the stored characteristics in a read-only spreadsheet hosted in WPF, and can export them
 * to a file that is then opened. The constructor places a ReoGrid control in MainGrid through a
 * WindowsFormsHost, takes the list from Global.pilotage once, hooks the edit and paste events,
 * then styles and fills the sheet. Each characteristic fills a block of Nb_repetition adjacent
 * columns. Row 0 holds its name, and each later row holds one sample's values.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using EnregistrementIxsato;
using unvell.ReoGrid;
using System.Windows.Forms.Integration;
using unvell.ReoGrid.Events;
using System;
using System.Diagnostics;


namespace RenraRel.Historique
{

    /// <summary>
    /// Logique d'interaction pour Historique_reogrid.xaml
    /// </summary>
    public partial class Historique_reogrid : UserControl
    {
        private ReoGridControl grid;
        private unvell.ReoGrid.Worksheet sheet;
        /// <summary>
        /// Read once in the constructor, so Refresh redraws this same list rather than fetching a
        /// new export.
        /// </summary>
        private List<Caracteristique> list_caract;
        public Historique_reogrid()
        {

            InitializeComponent();
            grid = new ReoGridControl();
            var host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);
            sheet = grid.CurrentWorksheet;
            list_caract = Global.pilotage.Export_ixsato();
            // Both handlers pass the changed cells to update_data and then redraw the whole sheet.
            sheet.AfterCellEdit += (s, e) => { after_cell_edit(s, e); };
            sheet.AfterPaste += (s, e) => { after_paste(s, e); };
            set_design();
            sheet.SetSettings(WorksheetSettings.Edit_Readonly, false);
            show_historique();
            Refresh();
        }

        public void Refresh()
        {
            // Reset clears the sheet, so the styling is applied again before show_historique
            // refills it.
            sheet.Reset();
            set_design();
            show_historique();
        }


        private void toolStripButton1_Click(object sender, System.EventArgs e)
        {
            export_ixsato();

        }

        private void razLbl_Click(object sender, System.EventArgs e)
        {
            export_ixsato();
        }


        public void set_design()
        {
            sheet.SelectionForwardDirection = SelectionForwardDirection.Down;
            sheet.SetSettings(WorksheetSettings.Edit_Readonly, false);
            sheet.SetSettings(WorksheetSettings.Edit_AllowSelection, false);
            grid.SetSettings(WorkbookSettings.View_ShowFormulaTip, false);

            sheet.SetColumnsWidth(0, 2, 120);

            // Col and row headers
            sheet.SetRangeStyles(0, 0, 1, -1,
            new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.BackColor | PlainStyleFlag.TextColor | PlainStyleFlag.FontStyleBold | PlainStyleFlag.FontName,
                BackColor = Global.lapis_lazull,
                TextColor = Global.white,
                Bold = false,
                FontName = Global.police,
            });
            // Sets the font on every cell. The call above also gives header row 0 the lapis_lazull
            // background and white text across all its columns.
            sheet.SetRangeStyles(0, 0, -1, -1,
            new WorksheetRangeStyle
            {
                Flag = PlainStyleFlag.FontName,
                FontName = Global.police,
            });
            sheet.SetColumnsWidth(0, 1, 250);
            // RowCount is read at this moment, so only the rows that exist now get the 30-pixel
            // height.
            sheet.SetRowsHeight(0, sheet.RowCount, 30);
        }

        /// <summary>
        /// Lorsqu'une cellule est modifiée
        /// </summary>
        private void after_cell_edit(object s, CellAfterEditEventArgs e)
        {
            update_data(e.Cell.Row, e.Cell.Column, Convert.ToString(e.NewData)); //mise à jour des datas
            show_historique();
        }

        private void after_paste(object s, RangeEventArgs e)
        {
            // Both bounds are inclusive. Each value is read back from the sheet after the paste.
            for (var i = e.Range.StartPos.Row; i <= e.Range.EndPos.Row; i++)
                for (var j = e.Range.StartPos.Col; j <= e.Range.EndPos.Col; j++)
                    update_data(i, j, Convert.ToString(sheet[i, j]));
            show_historique();
        }

        private void update_data(int i, int j, string s)
        {
           
        }

        private void show_historique()
        {

            // Columns are the sum of the repetitions and rows are the largest sample count. For
            // example, characteristics with 3 and 2 repetitions and with 5 and 8 samples give 5
            // columns and 9 rows.
            int nb_colonnes = 0;
            int nb_lignes = 0;
            foreach (Caracteristique caract in list_caract)
            {
                nb_colonnes+= caract.Nb_repetition;
                nb_lignes = System.Math.Max(nb_lignes, caract.Nb_echantillon);
            }
            sheet.SetCols(nb_colonnes);
            sheet.SetRows(nb_lignes+1); //+1 pour la ligne des noms

            int col = 0;
            foreach (Caracteristique caract in list_caract)
            {
                sheet[0,col] = caract.Nom;
                sheet.GetCell(0,col).IsReadOnly = true;
                int row = 1;
                // Each sample takes one row, and its values run rightwards from the block's first
                // column.
                foreach (Echantillon echans in caract.getEchantillons())
                {
                    int offset = 0;
                    foreach (string mesure in echans.GetValues())
                    {
                        sheet[row,col+offset] = mesure;
                        sheet.GetCell(row, col + offset).IsReadOnly = true;
                        offset++;
                    }
                    row++;
                }
                // The next characteristic starts after the full block, even when a sample gave
                // fewer values.
                col += caract.Nb_repetition;
            }
        }
        

        public void export_ixsato()
        {
            // The file goes to the per-user application data folder under a fixed name, so each
            // export replaces the last. Process.Start then opens it with the program associated
            // with its extension.
            string nom_fichier = System.Windows.Forms.Application.UserAppDataPath + "/historique.eli2";
            EnregistrerIxsato.Enregistrer_ixsato(nom_fichier, list_caract);
            Process.Start(nom_fichier);

        }
    }
}
