using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;


namespace RenraRel
{
	/// <summary>
	/// Logique d'interaction pour Configure_import_grid.xaml
	/// </summary>
	public partial class Configure_import_grid : UserControl
	{
		/// <summary>
		/// Shows the imported file and walks cote_list front to back. Each click stores the clicked
		/// cell as the current cote's import address, then moves to the next cote. An empty list
		/// ends through ci.cancel.
		/// </summary>
		unvell.ReoGrid.ReoGridControl grid;
        unvell.ReoGrid.Worksheet sheet;
        List<pilotage_inertiel.Cote> cote_list;
        pilotage_inertiel.Cote cote_en_cours;
        public Configure_import ci { get; set; }
        public Configure_import_cote cic { get; set; }

        public Configure_import_grid()
        {
            InitializeComponent();

           grid = new unvell.ReoGrid.ReoGridControl();
            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);

            sheet = grid.CurrentWorksheet;
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.Behavior_MouseWheelToZoom, false);
            sheet.CellMouseUp+=((s,e)=>CellMouseUp(s,e));

            // Loads the last saved file at start-up. If that read returns null, the sheet stays
            // empty and cote_list is not built.
            import_file(Global.pilotage.Get_import_filename());
            Refresh();
        }

		public void Refresh()
        {
            set_design();
        }

		public void set_design() //adaptation au thème
		{
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.Edit_Readonly, false);
            grid.SetSettings(unvell.ReoGrid.WorkbookSettings.View_ShowSheetTabControl, false);
		
			sheet.SetColumnsWidth(0, 2, 120);
			sheet.SetRowsHeight(0,sheet.RowCount,30);
		}

        void CellMouseUp(object sender, unvell.ReoGrid.Events.CellMouseEventArgs e) //au clic sur la grille on indique la position du coefficient d'importation dans la case qui a été cliquée
        {
            // Clicks do nothing while no cote is waiting, as after the list runs out.
            if(cote_en_cours!=null & e.Cell!=null)
            {
                // The old cell is cleared before Set_import_coefficent overwrites its coordinates,
                // which are lost after that.
                set_white(Global.pilotage.Get_import_coefficent_row(cote_en_cours), Global.pilotage.Get_import_coefficent_col(cote_en_cours));
                Global.pilotage.Set_import_coefficent(cote_en_cours, e.Cell.Row, e.Cell.Column);
                set_background_color(e.Cell.Row, e.Cell.Column);
                // Removing the assigned cote lets get_import_information take the next one at
                // index 0.
                cote_list.Remove(cote_en_cours);
                ci.Refresh_cote();
                get_import_information();
            }
        }
        void set_white(int i,int j)
        {
            // Stored coordinates may lie outside the loaded file, e.g. after loading a smaller
            // file. Such cells are skipped.
            if (i >= 0 & j >= 0 & i < sheet.RowCount & j < sheet.ColumnCount)
            {
                sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold, BackColor = Global.transparent, TextColor = Global.black, Bold = false });
            }
        }
        void set_background_color(int i, int j)
        {
            if(i>=0 & j>=0 & i<sheet.RowCount & j < sheet.ColumnCount)
            {
                sheet.SetRangeStyles(i, j, 1, 1, new unvell.ReoGrid.WorksheetRangeStyle() { Flag = unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold, BackColor = Global.framboise, TextColor = Global.white, Bold = false });
            }
        }

        /// <summary>
        /// Emptying the list sends get_import_information to its end branch, which calls ci.cancel.
        /// </summary>
        public void cancel()
        {
            cote_list.Clear();
            get_import_information();
        }

        public void suivant()
        {
            // Skips the current cote without assigning it; its stored address stays as it was.
            cote_list.Remove(cote_en_cours);
            get_import_information();
        }

        public void get_import_information()
        {
            if (cote_list.Count>0) //si il reste des cotes
            {
                cote_en_cours = cote_list[0];
                string st = "       Veuillez cliquer sur la case contenant les mesures de " + cote_en_cours.Nom + " Cible: " + cote_en_cours.Cible.ToString() + " IT: " + cote_en_cours.It.ToString();
                ci.setMessage(st);
            }
            else  //S'il n'y a plus de cotes 
            {
                cote_en_cours = null;
                ci.cancel();
            }
        }

        public void import_file() //permet de choisir l'import ( grace à une openfiledialog) et de mettre en place le start
        {
            if (Global.pilotage.Get_current_contexte() == null)
            {
                MessageBox.Show("Impossible d'importer un fichier dans un contexte vide. Choisissez un contexte.");
                return;
            }
            Microsoft.Win32.OpenFileDialog openfile = new Microsoft.Win32.OpenFileDialog();
            // A cancelled dialog leaves file, sheet and list unchanged.
            if (openfile.ShowDialog() == true)
            {
                import_file(openfile.FileName);
            }
        }

        void import_file(string filename)
        {
            // The sheet is cleared before reading, so a failed import (null) leaves it empty and
            // keeps the previous file name.
            sheet.Reset(); //on réinitialise le spreadsheet au possible 
            List<string[]> import=Global.pilotage.Import_file(filename);
            if (import==null)
            {
                return;
            }
            Global.pilotage.Set_import_filename(filename);

            sheet.SetRows(import.Count);
            // Fixed 100 columns: values past the 100th in a row are dropped, e.g. a 120-value line
            // shows only its first 100.
            sheet.SetCols(100);
            int i = 0;
            foreach (string[] ss in import)
            {
                int j = 0;
                foreach (string s in ss)
                {
                    if (j < 100 ) //na pas dépasser le nombre de col
                    {
                        sheet[i, j] = s; //on envoie 100 premiere colonne dans le spreadsheet
                        j++;
                    }
                }
                i++;
            }
            // Reset cleared the highlights, so rebuilding the list re-colours every stored
            // address.
            get_cote_list();
        }

        void get_cote_list()
        {
            // A new list, so removals never touch the context's own list.
            cote_list = new List<pilotage_inertiel.Cote>();
            foreach (pilotage_inertiel.Cote c in Global.pilotage.Get_contexte_cote()) //on récupère la liste des cotes du contexte et on colore la case de leur coef d'importation
            {
                cote_list.Add(c);
            }
            foreach (pilotage_inertiel.Cote c in cote_list)
            {
                set_background_color(Global.pilotage.Get_import_coefficent_row(c), Global.pilotage.Get_import_coefficent_col(c));
            }
        }

        public void configure_import() //methode utilisé pour initialiser la partie importation ou on souhaite configurer tous les imports
        {
            get_cote_list();
            get_import_information();
        }

        public void update_import_coefficient(pilotage_inertiel.Cote c) //reconfigure le coef d'importation d'une seule côte
        {
            // A one-item queue: once this cote is assigned or skipped, the session ends.
            cote_list = new List<pilotage_inertiel.Cote>();
            cote_list.Add(c);
            get_import_information();
        }

		private void configureBTN_Click(object sender, EventArgs e)
		{
			configure_import();
		}

        private void insererOuSupprimerDesLignesToolStripMenuItem_Click(object sender, EventArgs e)
        {


            decaler_ligne();
			
        }

        public void decaler_ligne()
        {
            unvell.ReoGrid.RangePosition selection = sheet.SelectionRange;
            // The selection becomes a start plus an extra count: rows 4 to 6 give l_c = 4, l_n =
            // 2.
            int l_c = selection.Row;
            int l_n = selection.Rows - 1;
            int c_c = selection.Col;
            int c_n = selection.Cols - 1;

            Configure_import_decalage cid = new Configure_import_decalage(l_c, l_n, c_c, c_n);
            cid.ShowDialog();
            ci.Refresh();
            // The grid is rebuilt from the saved file after the dialog, which also restores the
            // highlights; the cotes still to configure are kept, not the whole context.
            List<pilotage_inertiel.Cote> restant = cote_list;
            import_file(Global.pilotage.Get_import_filename());
            cote_list = restant;


        }
	}
}
