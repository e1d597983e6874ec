/*
 * Embeds a Windows Forms panel in this WPF control, sizing it from Global.mwd's width, height and
 * scale.
 */
using System.Windows.Forms.Integration;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour Carte_controle_control.xaml
    /// </summary>
    public partial class Carte_controle_control : System.Windows.Controls.UserControl
    {
        public Carte_controle_control()
        {
            // Must run first, since it creates MainGrid from the XAML.
            InitializeComponent();

            double  scale = Global.mwd.getScale();
            // The casts truncate the width and height to whole numbers.
            Carte_controle_view one = new Carte_controle_view((int)Global.mwd.getWidth(), (int)Global.mwd.getHeight(), scale);

            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = one.flp;

            MainGrid.Children.Add(host);
        }
    }
}
