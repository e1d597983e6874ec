/*
 * Holds the state shared across the application: the current Pilotage document and the main
 * window, which the static file commands (new, open, save, save as) replace or update. Each
 * command reads or writes Global.pilotage through pilotage_inertiel.General, then asks mwd to show
 * a page and rebuilds the window title from getTitle plus the file path. mwd must be set before
 * any command runs, which the MainWindow constructor does. The class also parses decimals typed
 * with a comma or a point and defines the theme colours as ReoGrid colours.
 */
using System;
using Microsoft.Win32;

namespace RenraRel
{
    class Global
    {
        /// <summary>
        /// The current document, read by every page; nouveau replaces it with a new instance,
        /// discarding unsaved content.
        /// </summary>
        public static pilotage_inertiel.Pilotage pilotage;
        /// <summary>
        /// The main window, assigned in its own constructor; the file commands call back into it to
        /// switch pages and set the title.
        /// </summary>
        public static MainWindow mwd;

        /// <summary>
        /// Trims the text, turns commas into points and parses with the invariant culture, so "3,5"
        /// and " 3.5 " both give 3.5 and "1,234" gives 1.234, not 1234. On failure it returns
        /// double.MaxValue instead of throwing, so callers must test for that value.
        /// </summary>
        public static double PointVirgule(string a)
        {
            double val;
            if (double.TryParse(a.Trim().Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val))
            {
                return val;
            }
            return double.MaxValue;
        }

        /// <summary>
        /// Same normalisation, but success comes back as the return value and the number through
        /// value, which TryParse sets to 0 on failure.
        /// </summary>
        public static bool PointVirgule(string a, out double value)
        {
            return double.TryParse(a.Trim().Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        public static String getTitle()
        {
            return "Ellisetting " + version;
        }

        public static void nouveau()
        {
            // Any answer other than No goes ahead, and the current document is dropped without
            // being saved.
            if (System.Windows.MessageBox.Show("Etes-vous sûr de vouloir lancer un nouveau fichier ?", "Ellisetting", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.No)
            {
                pilotage = new pilotage_inertiel.Pilotage();
                // The new document has no file yet, so Enregistrer asks for a path.
                pilotage_inertiel.General.current_file = "";
                mwd.show_cote();
                mwd.Title = getTitle() + " - ";
            }
        }

        /// <summary>
        /// Lists only .pil2 files; cancelling the dialog does nothing.
        /// </summary>
        public static void ouvrir()
        {
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Filter = "Fichiers Ellisetting pilotage|*.pil2"
            };
            if (dialog.ShowDialog() == true)
                ouvrir(dialog.FileName);
        }

        public static void ouvrir(String filename)
        {
            // Reuses the existing Pilotage when there is one and hands it to ReadFile. Read errors
            // are not caught here, unlike in sauver_sous.
            if (pilotage == null)
                pilotage = new pilotage_inertiel.Pilotage();
            pilotage_inertiel.General.ReadFile(filename, pilotage);
            mwd.show_pilotage();
            mwd.Title = getTitle() + " - " + filename;
        }

        public static void sauver()
        {
            // A false result from writing to the current file opens the save-as dialog instead.
            if (!pilotage_inertiel.General.WriteFile(pilotage))
            {
                sauver_sous();
            }
        }

        public static void sauver_sous()
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = "Fichiers Ellisetting Pilotage|*.pil2"
            };
            if (sfd.ShowDialog() == true)
            {
                // A failed write is reported and leaves the title unchanged.
                try
                {
                    pilotage_inertiel.General.WriteFile(sfd.FileName, pilotage);
                    mwd.Title = getTitle() + " - " + sfd.FileName;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Error: " + ex.Message, "Error");
                }
            }
        }

        public static void update_contexte()
        {

        }

        /// <summary>
        /// Pour récupérer le fichier passé en paramètre
        /// </summary>
        public static String file = "";

        //------------------------------------------------------------------------------
        // Les couleurs du thème
        //------------------------------------------------------------------------------
        public static String police = "Corbel";
        /// <summary>
        /// The first three colours use the RGB overload; the rest pass alpha first, where 255 is
        /// opaque and transparent uses 0.
        /// </summary>
        public static unvell.ReoGrid.Graphics.SolidColor rouge_capuche = unvell.ReoGrid.Graphics.SolidColor.FromArgb(254, 89, 81);
        public static unvell.ReoGrid.Graphics.SolidColor lapis_lazull = unvell.ReoGrid.Graphics.SolidColor.FromArgb(39, 104, 160);
        public static unvell.ReoGrid.Graphics.SolidColor bleu_tiffany = unvell.ReoGrid.Graphics.SolidColor.FromArgb(40, 40, 40);
        public static unvell.ReoGrid.Graphics.SolidColor vert_tilleul = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 178, 212, 74);
        public static unvell.ReoGrid.Graphics.SolidColor bouton_or = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 252, 220, 18);
        public static unvell.ReoGrid.Graphics.SolidColor orange = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 252, 172, 25);
        public static unvell.ReoGrid.Graphics.SolidColor corali = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 241, 78, 35);
        public static unvell.ReoGrid.Graphics.SolidColor framboise = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 205, 10, 20);
        public static unvell.ReoGrid.Graphics.SolidColor byzantium = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 82, 39, 86);
        public static unvell.ReoGrid.Graphics.SolidColor gray_ellipse = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 240, 240, 240);
        public static unvell.ReoGrid.Graphics.SolidColor transparent = unvell.ReoGrid.Graphics.SolidColor.FromArgb(0, 255, 255, 255);
        public static unvell.ReoGrid.Graphics.SolidColor white = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 255, 255, 255);
        public static unvell.ReoGrid.Graphics.SolidColor black = unvell.ReoGrid.Graphics.SolidColor.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// Appended to the window title by getTitle.
        /// </summary>
        public static String version = "1.05";
    }
}
