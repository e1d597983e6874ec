/*
 * Unlock dialog: it passes the typed password to Global.pilotage.Deverrouille_pilotage and closes
 * only when that call accepts it. Otherwise it shows a mismatch message and stays open.
 */
using System.Windows;

namespace RenraRel.Verrouillage
{
    /// <summary>
    /// Logique d'interaction pour Deverrouille.xaml
    /// </summary>
    public partial class Deverrouille : Window
    {
        public Deverrouille()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.pilotage.Deverrouille_pilotage(pass1.Text))
            {
                info.Text = "Le mot de passe ne correspond pas";
                return;
            }
            Close();
        }
    }
}
