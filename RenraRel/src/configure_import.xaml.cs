/*
 * Hosts the import configuration grid and the dimension editor, binds them to Global.pilotage and
 * gives each child references to the other and to this control so they can call back. Button
 * handlers forward to configure_grid and then refresh both children; setMessage shows the
 * instruction area and cancel hides it.
 */
using System.Windows.Controls;
using pilotage_inertiel;

namespace RenraRel
{
	/// <summary>
	/// Logique d'interaction pour configure_import.xaml
	/// </summary>
	public partial class Configure_import : UserControl
	{
		public Configure_import()
		{
			this.InitializeComponent();
            this.DataContext = Global.pilotage;
            // These references are set after InitializeComponent, since the named child controls
            // exist only from then on.
            configure_cote.icf = this;
            configure_grid.cic = configure_cote;
            configure_grid.ci = this;
            // Clearing the text and then hiding the area leaves it empty and hidden until
            // setMessage is next called.
            setMessage("");
            cancel();
		}
        
        public void Refresh()
        {
            configure_grid.Refresh();
            configure_cote.Refresh();
        }

        public void Refresh_cote()
        {
            configure_cote.Refresh();
        }

        public void update_import_coefficient(Cote c)
        {
            configure_grid.update_import_coefficient(c); 
        }

        public void setMessage(string s)
        {
            consigneSP.Visibility = System.Windows.Visibility.Visible;
            consigne.Text = s;
        }

        public void cancel()
        {
            consigneSP.Visibility = System.Windows.Visibility.Hidden;
        }

        private void importer_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            configure_grid.import_file();
            Refresh();
        }

        private void configurer_Click(object sender, System.Windows.RoutedEventArgs e)
        {            
            configure_grid.configure_import();          
        }
        
        private void decaler_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            configure_grid.decaler_ligne();
            Refresh();
        }

        private void annuler_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            configure_grid.cancel();
            Refresh();
        }

        private void suivant_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            configure_grid.suivant();
            Refresh();
        }
	}
}
