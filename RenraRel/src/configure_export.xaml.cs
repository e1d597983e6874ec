/*
 * Edits the export settings stored on Global.pilotage from a WPF control. Every property reads and
 * writes one export field directly, so the control keeps no copy of its own. The folder and
 * base-name setters, and the folder button, recompute both output paths through
 * creation_nom_fichier. The other references and comments are stored as given. Checkbox handlers
 * set the xlsx and csv flags, and two buttons open Windows Forms dialogs to pick the destination
 * folder and the sample spreadsheet.
 */
using System.Windows.Controls;


namespace RenraRel
{
	/// <summary>
	/// Logique d'interaction pour configure_export.xaml
	/// </summary>
	public partial class Configure_export : UserControl
	{
        /// <summary>
        /// The checkboxes, template text and destination folder are filled from Global.pilotage after
        /// InitializeComponent. Setting IsChecked fires the Checked handlers, which write back the
        /// same value.
        /// </summary>
        public Configure_export()
        {
			// DataContext is set before InitializeComponent, so any binding created while the XAML
			// loads already resolves against this control's properties.
			this.DataContext = this;
            InitializeComponent();
            xls.IsChecked = Global.pilotage.export_xlsx;
            csv.IsChecked = Global.pilotage.export_csv;
            excel_exemple_txt.Text = Global.pilotage.export_excel_exemple;
            repertoire_destination_txt.Text = Global.pilotage.export_dir;
        }

        /// <summary>
        /// Checked and Unchecked each assign the flag outright rather than toggling it, so a
        /// repeated event leaves the same value.
        /// </summary>
        private void xls_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            Global.pilotage.export_xlsx = true;
        }

        private void xls_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            Global.pilotage.export_xlsx = false;
        }

        private void csv_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            Global.pilotage.export_csv = true;
        }

        private void csv_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            Global.pilotage.export_csv = false;
        }

        /// <summary>
        /// Both output paths are rebuilt from the folder and base name. Changing either one must
        /// call this, which is why both setters do. The spreadsheet path always ends in ".xls".
        /// </summary>
        void creation_nom_fichier()
        {
            // Example: folder C:\out and base name lot1 give C:\out\lot1.xls and C:\out\lot1.csv.
            // An empty base name gives C:\out\.xls.
            Global.pilotage.export_xls_file = Global.pilotage.export_dir + "\\" + Global.pilotage.export_nom_fichier + ".xls";
            Global.pilotage.export_csv_file = Global.pilotage.export_dir + "\\" + Global.pilotage.export_nom_fichier + ".csv";
        }

        private void repertoire_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 =new System.Windows.Forms.FolderBrowserDialog();
            // Paths change only on OK. Cancelling leaves the folder, both file paths and the text
            // box as they were.
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
            // The property setter already calls creation_nom_fichier, so the next call repeats it.
            repertoire_destination = folderBrowserDialog1.SelectedPath;
                creation_nom_fichier();
            // The box is filled from Global.pilotage, which after the setter holds the selected
            // path.
            repertoire_destination_txt.Text = Global.pilotage.export_dir;
            }
        }

        /// <summary>
        /// Reads and writes go straight to Global.pilotage, so a change made elsewhere to
        /// export_dir shows on the next get.
        /// </summary>
        public string repertoire_destination
        {
            get
            {
                return Global.pilotage.export_dir;
            }
            set
            {
                Global.pilotage.export_dir = value;
                creation_nom_fichier();
            }
        }

        /// <summary>
        /// Like the folder, the base name feeds both output paths, so its setter recomputes them.
        /// </summary>
        public string nom_fichier
        {
            get
            {
                return Global.pilotage.export_nom_fichier;
            }
            set
            {
                Global.pilotage.export_nom_fichier = value;
                creation_nom_fichier();
            }
        }

        /// <summary>
        /// This property and the machine, program and comment properties below only store their
        /// value. Unlike the folder and name, they trigger no path recomputation.
        /// </summary>
        public string reference_piece
        {
            get
            {
                return Global.pilotage.export_piece;
            }
            set
            {
                Global.pilotage.export_piece = value;
            }

        }

        public string reference_machine
        {
            get
            {
               return Global.pilotage.export_Machine;
            }
            set
            {
                Global.pilotage.export_Machine = value;
            }
        }

        public string reference_programme
        {
            get
            {
                return Global.pilotage.export_programme;
            }
            set
            {
                Global.pilotage.export_programme = value;
            }
        }

        public string commentaire1
        {
            get
            {
                return Global.pilotage.export_commentaire1;
            }
            set
            {
                Global.pilotage.export_commentaire1 = value;
            }
        }

        public string commentaire2
        {
            get
            {
                return Global.pilotage.export_commentaire2;
            }
            set
            {
                Global.pilotage.export_commentaire2 = value;
            }
        }

        /// <summary>
        /// excel_Click writes the same field without going through this setter, so it refreshes its
        /// text box itself.
        /// </summary>
        public string excel_exemple
        {
            get
            {
                return Global.pilotage.export_excel_exemple;
            }
            set
            {
                Global.pilotage.export_excel_exemple = value;
            }
        }

        private void excel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            string s;
            // Only an OK result stores a new sample path. Cancelling keeps the previous one.
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // FileName already holds the full path. InitialDirectory is normally empty here
                // unless set, so the concatenation only works while it stays empty.
                s = openFileDialog1.InitialDirectory + openFileDialog1.FileName;
                Global.pilotage.export_excel_exemple = s;
                excel_exemple_txt.Text = Global.pilotage.export_excel_exemple;
            }
        }
    }
}
