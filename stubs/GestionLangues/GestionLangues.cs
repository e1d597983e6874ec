// Stand-in for the maker's language library (not available): only the members the parts call.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace GestionLangues
{
    public enum langues { francais, anglais }

    public class GestionLangues
    {
        // The chosen language is kept in a file of the user's application data.
        private static string fichier => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GestionLangues", "langue.txt");

        /// <summary>
        /// The text of a key in the current language. This stand-in holds no translation table, so
        /// the key is its own text.
        /// </summary>
        public static string getString(string key)
        {
            return key;
        }

        /// <summary>The saved language (French when none is saved), set as the thread's UI culture.</summary>
        public static langues lit_langue()
        {
            langues langue = langues.francais;
            if (File.Exists(fichier) && File.ReadAllText(fichier).Trim() == langues.anglais.ToString())
                langue = langues.anglais;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(langue == langues.francais ? "fr" : "en");
            return langue;
        }

        /// <summary>Saves the language and sets it as the thread's UI culture.</summary>
        public static void enregistre_langue(langues langue)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fichier));
            File.WriteAllText(fichier, langue.ToString());
            lit_langue();
        }

        /// <summary>
        /// Applies the text of each control, by its name, and of the controls it holds; layout and
        /// visibility stay as they are.
        /// </summary>
        public static void applyResources(ComponentResourceManager resources, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                string text = resources.GetString(control.Name + ".Text");
                if (text != null)
                    control.Text = text;
                applyResources(resources, control.Controls);
            }
        }
    }
}
