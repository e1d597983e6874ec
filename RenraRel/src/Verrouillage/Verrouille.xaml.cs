/*
 * Lock dialog: it sends both typed passwords to Global.pilotage.Verrouille_pilotage and closes
 * only when that call returns true. Otherwise it reports that the passwords differ and stays open.
 */
using System.Windows;

namespace RenraRel.Verrouillage
{
    /// <summary>
    /// Logique d'interaction pour Verrouille.xaml
    /// </summary>
    public partial class Verrouille : Window
    {
        public Verrouille()
        {
            InitializeComponent();
            
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.pilotage.Verrouille_pilotage(pass1.Text, pass2.Text))
            {
                info.Text = "Les mots de passes ne correspondent pas";
                return;
            }
            Close();
        }
    }
}
