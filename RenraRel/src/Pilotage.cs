/*
 * A WPF user control that edits the settings of the current pilotage context and exports its
 * correcteurs. It uses itself as DataContext and fills its cote, correcteur and context lists from
 * Global.pilotage when it is built. Each checkbox handler writes one flag back to Global.pilotage
 * and then calls Update_ecart. refresh reloads the context list view, the flags and the two child
 * views. Validating checks every correcteur with Est_acceptable and asks for confirmation if any
 * fails; unless the user cancels, it exports to xlsx and/or csv and adds a history entry, and
 * Global.sauver runs afterwards either way.
 */
using pilotage_inertiel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using forms = System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour Pilotage.xaml
    /// </summary>
    public partial class Pilotage : UserControl
    {
        /// <summary>
        /// Filled once in the constructor from Global.pilotage and exposed as public properties, so
        /// bindings on this control's DataContext can reach them.
        /// </summary>
        public List<Cote> cote_list { get; set; }
        public List<Correcteur> correcteur_list { get; set; }
        public List<Contexte> contexte_list { get; set; }

        /// <summary>
        /// Reads and writes the display precision stored in Global.pilotage. Negative values are
        /// ignored, so setting -1 keeps the previous value. Any value of 0 or more is stored, and
        /// both child views then re-round their display.
        /// </summary>
        public int nb_chiffre
        {
            get
            {
                return Global.pilotage.precision_format;
            }
            set
            {
                if (value >=0)
                {
                    Global.pilotage.precision_format = value;
                    this.precisionFormat();
                }
            }
        }
       

        public Pilotage()
        {
            // The lists are filled before InitializeComponent, so they already exist when the XAML
            // elements are created.
            this.DataContext = this;

            cote_list = Global.pilotage.Get_contexte_cote();
            correcteur_list = Global.pilotage.Get_contexte_correcteur();
            contexte_list = Global.pilotage.Get_all_contexte();

            InitializeComponent();

            // refresh runs after InitializeComponent because it uses named elements (cbx,
            // pilotage_correcteur, pilotage_cote) that exist only once InitializeComponent has
            // run.
            refresh();

            edit_mode.IsChecked = Global.mwd.editMode;
        }

        private void cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is cast to Contexte. Change_contexte switches Global.pilotage to
            // it, and refresh then shows that context's flags and child views.
            Contexte cntxt = (Contexte)((ComboBox)sender).SelectedItem;
            Global.pilotage.Change_contexte(cntxt);
            refresh();
        }

        private void refresh()
        {
            // Refreshing the default view lets the combo box pick up changes made to contexte_list
            // outside the binding.
            CollectionViewSource.GetDefaultView(contexte_list).Refresh(); //remplis la liste déroulante
            this.refresh_simple();
            pilotage_correcteur.Refresh();
            pilotage_cote.Refresh();
        }

        /// <summary>
        /// Unlike refresh, this leaves the context list view and the two child views untouched; it
        /// only copies the current context and the four flags from Global.pilotage onto the
        /// controls.
        /// </summary>
        public void refresh_simple() //refresh sans avoir à changer les dynamicProperty
        {
            cbx.SelectedItem = Global.pilotage.Get_current_contexte();
            ponderation_reglage.IsChecked = Global.pilotage.ponderation_reglage;
            supprimer_petite_correction.IsChecked = Global.pilotage.supprimer_petite_correction;
            filtre_alpha.IsChecked = Global.pilotage.origine_first;
            filtre_beta.IsChecked = Global.pilotage.correction_origine;
        }



        //event button

        private void precisionFormat()
        {
            pilotage_correcteur.precisionFormat();  // gestion de l'arrondi de l'affichage
            pilotage_cote.precisionFormat();
        }

        /// <summary>
        /// These two generic handlers call Update_ecart without changing any flag, so a checkbox
        /// using them only triggers a recomputation.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.Update_ecart();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.Update_ecart();
        }

        /// <summary>
        /// Each Checked/Unchecked pair below copies one checkbox into a Global.pilotage flag before
        /// calling Update_ecart, so the new value is already set when Update_ecart runs.
        /// </summary>
        private void supprimer_petite_correction_Checked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.supprimer_petite_correction = true;
            Global.pilotage.Update_ecart();
        }

        private void supprimer_petite_correction_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.supprimer_petite_correction = false;
            Global.pilotage.Update_ecart();
        }

        private void ponderation_reglage_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.ponderation_reglage = false;
            Global.pilotage.Update_ecart();
        }

        private void ponderation_reglage_Checked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.ponderation_reglage = true;
            Global.pilotage.Update_ecart();
        }

        private void filtre_alpha_Checked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.origine_first = true;
            Global.pilotage.Update_ecart();
        }

        private void filtre_alpha_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.origine_first = false;
            Global.pilotage.Update_ecart();
        }

        private void filtre_beta_Checked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.correction_origine = true;
            Global.pilotage.Update_ecart();
        }

        private void filtre_beta_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.pilotage.correction_origine = false;
            Global.pilotage.Update_ecart();
        }

        private void importation_Click(object sender, RoutedEventArgs e)
        {
            import_mesure();
        }

        /// <summary>
        /// Importing requires a current context; with none, only the message is shown. Update_ecart
        /// at the end runs in every case, including when the dialog is cancelled or the import
        /// throws.
        /// </summary>
        private void import_mesure()
        {
            if (Global.pilotage.Get_current_contexte() == null)
            {
                MessageBox.Show("Impossible d'importer un fichier dans un contexte vide. Choisissez un contexte.");
            }
            else
            {
                // The initial folder is taken from the path returned by Get_import_filename.
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                try
                {
                    // GetDirectoryName throws on an empty or invalid stored path, which only loses
                    // the starting folder: the dialog still opens.
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(Global.pilotage.Get_import_filename()); //dossier d'ouverture du fileDialog.
                }
                catch (Exception)
                { }
                try
                {
                    if (dlg.ShowDialog() == true)
                    {
                        // Import_file gives an empty table when the file cannot be read.
                        if (Global.pilotage.Import_file(dlg.FileName).Count == 0)
                            MessageBox.Show("Impossible de lire le fichier " + dlg.FileName);
                        // refresh runs only when a file was chosen, and it runs even if the
                        // imported table came back empty.
                        refresh();
                    }
                }
                catch (Exception ex)
                {
                    // ex.Source holds the name of the application or object that raised the
                    // exception.
                    MessageBox.Show("Error: " + ex.Message + " Line: " + ex.Source, "Error");
                }
            }
            Global.pilotage.Update_ecart();
        }

        private void valider_Click(object sender, RoutedEventArgs e)
        {
            // valider_reglage can end without exporting if the user cancels, but Global.sauver and
            // refresh run regardless.
            valider_reglage();
            Global.sauver();
            refresh();
        }

        /// <summary>
        /// Every correcteur is checked even after one fails; ok only records whether any failed.
        /// With an empty list, ok stays true and reglageOK runs directly.
        /// </summary>
        public void valider_reglage()
        {
            bool ok = true;
            foreach (var el in Global.pilotage.Get_contexte_correcteur())
            {
                if (!el.Est_acceptable())
                {
                    ok = false;
                }
            }

            if (ok)
            {
                reglageOK();
            }
            else
            {
                // The WinForms message box is used here for its OK/Cancel buttons. Only OK
                // continues; Cancel, or closing the box, leaves nothing exported.
                string message = "Un ou plusieurs correcteurs a dépassé sa correction maximale, souhaitez-vous poursuivre ?";
                string title = "";
                forms.MessageBoxButtons buttons = forms.MessageBoxButtons.OKCancel;
                forms.DialogResult result = forms.MessageBox.Show(message, title, buttons);
                if (result == forms.DialogResult.OK)
                {
                    this.reglageOK();
                }
            }
        }

        /// <summary>
        /// The history entry is added whether or not export_data exported anything, because its
        /// return value is ignored here.
        /// </summary>
        public void reglageOK()
        {
            export_data();

            Global.pilotage.Add_historique();
            refresh();
        }

        /// <summary>
        /// Builds a ReoGrid worksheet with a header row and one row per correcteur, with
        /// corrections rounded to 4 decimals (0.123456 becomes 0.1235). It then runs each export
        /// whose flag is set and whose file name is not empty. It returns true when at least one
        /// export branch ran. An exception thrown by either export is shown, and the result keeps
        /// the value set so far.
        /// </summary>
        public bool export_data()
        {
            bool exporte = false;


            var grid = new unvell.ReoGrid.ReoGridControl
            {
                LeadHeaderContextMenuStrip = null,
                RowHeaderContextMenuStrip = null,
                Script = null,
                SheetTabContextMenuStrip = null,
                SheetTabNewButtonVisible = true,
                SheetTabWidth = 400,
                Size = new System.Drawing.Size(843, 598),
                TabIndex = 0,
                Dock = forms.DockStyle.Fill,
            }.CurrentWorksheet;

            grid.SetCols(3); //nom //correction //description
            // There is one row per correcteur plus row 0 for the headers, which is why row starts
            // at 1.
            grid.SetRows(Global.pilotage.Get_contexte_correcteur().Count + 1);

            int row = 1;
            grid[0, 0] = "Correcteur";
            grid[0, 1] = "Correction";
            grid[0, 2] = "Description";


            foreach (Correcteur correct in Global.pilotage.Get_contexte_correcteur())
            {
                grid[row, 0] = correct.Nom;
                grid[row, 1] = Math.Round(correct.Correction, 4);  //on accepte 4 décimales.
                grid[row, 2] = correct.Description;
                row++;
            }


            try
            {
                // Both exports can run in one call, xlsx first.
                if (Global.pilotage.export_xlsx && Global.pilotage.export_xls_file != "")
                {
                    excel();
                    exporte = true;
                }
                if (Global.pilotage.export_csv && Global.pilotage.export_csv_file != "")
                {
                    csv();
                    exporte = true;
                }
            }
            catch (Exception e)
            {
                forms.MessageBox.Show(e.Message);
            }
            return exporte;
        }


        private void excel()
        {
            try
            {
                // Excel is started visible and left open for the user; this method does not save
                // the workbook.
                Excel.Application excel = new Excel.Application
                {
                    Visible = true
                };

                Microsoft.Office.Interop.Excel._Workbook workbook;
                // With no template path, a blank workbook gets one extra sheet. Otherwise
                // Workbooks.Add creates a new workbook based on the template file.
                if (Global.pilotage.export_excel_exemple == "")
                {
                    workbook = excel.Workbooks.Add(Type.Missing);
                    workbook.Worksheets.Add();
                }
                else
                {
                    workbook = excel.Workbooks.Add(Global.pilotage.export_excel_exemple);  
                }

                // Cells are 1-based. Rows 1 to 5 hold labels in column A and values in column B,
                // row 7 holds the headers, and data starts at row 8.
                Microsoft.Office.Interop.Excel._Worksheet worksheet = workbook.ActiveSheet;


                worksheet.Cells[1, 1] = "Reference pièce";
                worksheet.Cells[2, 1] = "Reférence machine";
                worksheet.Cells[3, 1] = "Reférence programme";
                worksheet.Cells[4, 1] = "Commentaire 1";
                worksheet.Cells[5, 1] = "Commentaire 2";
                worksheet.get_Range("A1", "A5").Font.Bold = true;

                worksheet.Cells[1, 2] = Global.pilotage.export_piece;
                worksheet.Cells[2, 2] = Global.pilotage.export_Machine;
                worksheet.Cells[3, 2] = Global.pilotage.export_programme;
                worksheet.Cells[4, 2] = Global.pilotage.export_commentaire1;
                worksheet.Cells[5, 2] = Global.pilotage.export_commentaire2;



                worksheet.Cells[7, 1] = "Correcteur";
                worksheet.Cells[7, 2] = "Correction";
                worksheet.Cells[7, 3] = "Description";
                worksheet.get_Range("A7", "D7").Font.Bold = true;
                worksheet.get_Range("A7", "D7").VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;

                int cpt = 0;
                // The values go into one 2D array that is written with a single Value2 assignment
                // rather than cell by cell. With 3 correcteurs, cpt ends at 3 and the target range
                // is A8:C10.
                string[,] content = new string[Global.pilotage.Get_contexte_correcteur().Count,3];
                foreach (Correcteur correct in Global.pilotage.Get_contexte_correcteur())
                {
                    content[cpt, 0] = correct.Nom;
                    // The rounded correction is converted with ToString, so it uses the current
                    // culture's decimal separator.
                    content[cpt, 1] = Math.Round(correct.Correction,4).ToString();  //on accepte 4 décimales.
                    content[cpt, 2] = correct.Description;
                    cpt++;
                }
                worksheet.get_Range("A8","C" + (7+cpt)).Value2 = content;




                // AutoFit sizes columns A to D to their content, including the labels in column A.
                worksheet.get_Range("A1", "D1").EntireColumn.AutoFit();
                excel.Visible = true;
                excel.UserControl = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " +  ex.Message + " Line: " + ex.Source, "Error");
            }




        }

        private void csv()
        {
            StreamWriter writer = null;
            try
            {
                // The five header values are joined by addLineCSV onto the first line. Their order
                // is machine, piece, programme, comments, whereas the Excel sheet lists the piece
                // first.
                var titleRows = new List<string>();


                titleRows.Add(Global.pilotage.export_Machine);
                titleRows.Add(Global.pilotage.export_piece);
                titleRows.Add(Global.pilotage.export_programme);
                titleRows.Add(Global.pilotage.export_commentaire1);
                titleRows.Add(Global.pilotage.export_commentaire2);
                


                // The file is overwritten each time; the finally block closes it even when a write
                // throws.
                writer = new StreamWriter(Global.pilotage.export_csv_file);
                writer.WriteLine(addLineCSV(titleRows));
                writer.WriteLine(""); //on saute une ligne.

                foreach (Correcteur correct in Global.pilotage.Get_contexte_correcteur())
                {
                    bool ok = true;
                    // With supprimer_petite_correction set, only corrections exactly equal to 0
                    // are left out; a correction of 0.0001 is still written.
                    if (Global.pilotage.supprimer_petite_correction && correct.Correction == 0)
                    {
                        ok = false;
                    }

                    if (ok)
                    {
                        // Math.Round throws for a negative number of digits, so a negative
                        // precision is first reset to 0 in Global.pilotage itself.
                        if (Global.pilotage.precision_format < 0)
                        {
                            Global.pilotage.precision_format = 0; //On l'a édité à cause d'une erreur quand nb_chiffre is <0. Hors l'arrondi se fait ailleurs.
                        }
                        // Each line is name;value. For example, with precision 2 a correction of
                        // 1.236 is written as Nom;1.24, using the current culture's decimal
                        // separator.
                        writer.WriteLine(correct.Nom + ";" + Math.Round(correct.Correction, Global.pilotage.precision_format).ToString());
                    }
                }

                writer.Close();
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message + " Line: " + ex.Source, "Error");
            }
            finally
            {
                if (writer != null) writer.Close();
                Console.WriteLine("Executing finally block.");
            }
        }

        /// <summary>
        /// Appends ";" after each non-empty value, so ["M1", "", "P2"] gives "M1;P2;". An empty
        /// list, or a list of only empty strings, gives "". A null entry is not equal to "", so it
        /// adds just ";".
        /// </summary>
        public string addLineCSV(List<string> list)
        {
            string toReturn = "";
            foreach (var el in list)
            {
                if (el != "")                       //si champ vide, pas de séparateur
                {
                    toReturn += el + ";";
                }
            }
            return toReturn;
        }

        private void effacer_Click(object sender, RoutedEventArgs e)
        {
            // After Effacer_controle, refresh reloads the flags and child views from
            // Global.pilotage.
            Global.pilotage.Effacer_controle();
            refresh();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void edit_mode_Checked(object sender, RoutedEventArgs e)
        {
            // editMode is stored on Global.mwd, not on this control. refresh follows so the child
            // views are redrawn after the change.
            Global.mwd.editMode = true;
            refresh();
        }

        private void edit_mode_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.mwd.editMode = false;
            refresh();
        }
    }
}
