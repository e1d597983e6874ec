/*
 * Top menu bar: the file buttons call Global's new, open, save and save-as routines, and the lock
 * check box opens a lock or unlock dialog, then resets the box from Global.pilotage.verrouille.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour MenuHaut.xaml
    /// </summary>
    public partial class MenuHaut : UserControl
    {
        /// <summary>
        /// Set while refresh writes IsChecked, so the Checked and Unchecked handlers ignore that
        /// change and open no dialog.
        /// </summary>
        private bool auto_checked;

        public MenuHaut()
        {
            InitializeComponent();
            refresh();
            this.DataContext = Global.mwd;
            auto_checked = false;
        }
        public void refresh()
        {
            auto_checked = true;
            verrouille.IsChecked = Global.pilotage.verrouille;
            auto_checked = false;
        }   

        private void Nouveau_Click(object sender, RoutedEventArgs e)
        {
            Global.nouveau();
        }

        private void Ouvrir_Click(object sender, RoutedEventArgs e)
        {
            Global.ouvrir();
        }

        private void Enregistrer_Click(object sender, RoutedEventArgs e)
        {
            Global.sauver();
        }

        private void Enregistrer_sous_Click(object sender, RoutedEventArgs e)
        {
            Global.sauver_sous();
        }

        private void verrouille_Unchecked(object sender, RoutedEventArgs e)
        {
            if (auto_checked)
                return;
            Verrouillage.Deverrouille deverrouille = new Verrouillage.Deverrouille();
            deverrouille.ShowDialog();
            // Whatever the dialog did, the box is reset from the stored lock state, so the tick
            // always matches Global.pilotage.verrouille.
            refresh();
        }

        private void verrouille_Checked(object sender, RoutedEventArgs e)
        {
            if (auto_checked)
                return;
            Verrouillage.Verrouille verrouille = new Verrouillage.Verrouille();
            verrouille.ShowDialog();
            refresh();
        }
    }
}
