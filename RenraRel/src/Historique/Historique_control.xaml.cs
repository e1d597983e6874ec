/*
 * Page for the recorded history, from which the user can export it or clear it. The constructor
 * takes one snapshot from Global.pilotage.Export_ixsato into list_caract, so an export writes what
 * existed when the page was built. After clearing, show_historique builds a new page, which takes
 * a fresh snapshot. Exports go to a fixed .eli2 file in the user's application data folder, which
 * is then opened with its associated program.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RenraRel.Historique
{
    /// <summary>
    /// Logique d'interaction pour Historique_control.xaml
    /// </summary>
    public partial class Historique_control : UserControl
    {
        /// <summary>
        /// Built once in the constructor and never refreshed while the page lives.
        /// </summary>
        List<EnregistrementIxsato.Caracteristique> list_caract;

        public Historique_control()
        {
            InitializeComponent();
            list_caract = Global.pilotage.Export_ixsato();
        }

        public void export_ixsato()
        {
            // The same path is used on every export, so each export overwrites the previous file.
            String filename = System.Windows.Forms.Application.UserAppDataPath + "/historique.eli2";
            EnregistrementIxsato.EnregistrerIxsato.Enregistrer_ixsato(filename, list_caract);
            // Opens the file through the shell, which uses the program associated with .eli2.
            System.Diagnostics.Process.Start(filename);
        }

        private void export_Click(object sender, RoutedEventArgs e)
        {
            export_ixsato();
        }

        private void raz_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Etes-vous sûr de effacer l'historique ?", "Ellisetting", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.No)
            {
                // The page is rebuilt after clearing, because list_caract still holds the old
                // entries.
                Global.pilotage.Effacer_historique();
                Global.mwd.show_historique();
            }
        }
    }
}
