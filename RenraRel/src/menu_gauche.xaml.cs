/*
 * A left-hand menu control whose buttons each pass their click on to shared static state in
 * Global: opening goes through Global.ouvrir, and every other button asks the object held in
 * Global.mwd to show one view. The control keeps no state of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour menu_gauche.xaml
    /// </summary>
    public partial class MenuGauche : UserControl
    {
        public MenuGauche()
        {

            // InitializeComponent builds the controls from the XAML and connects the click
            // handlers, so no button can raise them before it runs.
            InitializeComponent();

        }

        private void Ouvrir_Click(object sender, RoutedEventArgs e)
        {
            Global.ouvrir();
        }

        private void Cotes_Click(object sender, RoutedEventArgs e)
        {
            // Global.mwd must be assigned before any of these buttons is clicked, or the call
            // throws NullReferenceException.
            Global.mwd.show_cote();
        }

        private void Correcteurs_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_correcteur();
        }

        private void Matrice_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_matrice();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_pilotage();
        }

        private void exportation_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_configure_export();
        }

        private void importation_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_configure_import();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_historique();
        }

        private void carte_controle_btn_Click(object sender, RoutedEventArgs e)
        {
            Global.mwd.show_carte_controle();
        }
    }
}
