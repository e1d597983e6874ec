/*
 * Main window that registers itself and a new Pilotage in Global, checks a licence, and then hosts
 * the pages in main_page. Each show_ method puts a new control instance into main_page and
 * refreshes the top menu, so a page keeps no state between visits. If the licence check fails, the
 * menus and page area are hidden and the window closes. Otherwise Global.file, when it is not
 * empty, is opened at startup.
 */
using El_protect;
using RenraRel.Historique;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Media;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public bool editMode;

        public MainWindow()
        {
            // Set before InitializeComponent and before any page is built, because page
            // constructors such as Historique_control's read Global.pilotage.
            Global.pilotage = new pilotage_inertiel.Pilotage();
            Global.mwd = this;

            InitializeComponent();

            EllipseProtect protect = new EllipseProtect();
            protect.software = "ELLISETTING";

            if (ValideLicenceForCyvomex())
            {
                if (Global.file != "")
                {
                    Global.ouvrir(Global.file);
                }
            }
            else
            {
                menu_gauche.Visibility = Visibility.Hidden;
                menu_haut.Visibility = Visibility.Hidden;
                main_page.Visibility = Visibility.Hidden;
                MessageBox.Show("Licence invalide", "Ellisetting");
                this.Close();
            }
        }

        /// <summary>
        /// Takes only the first active, non-loopback adapter in enumeration order and compares its
        /// address with a fixed value. It also requires the current time to be before a fixed
        /// cutoff. With no such adapter the address is null and the check fails.
        /// PhysicalAddress.ToString gives hex digits without separators, the same form as the
        /// stored value.
        /// </summary>
        private bool ValideLicenceForCyvomex()
        {
            string macaddr_Tormetor = "1866DA29EF1D";
            DateTime maxDate = new DateTime(2023, 9, 1);

            string macAddresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault();

            return macaddr_Tormetor.Equals(macAddresses) && DateTime.Compare(DateTime.Now, maxDate) < 0;

        }

        /// <summary>
        /// Runs after the constructor, so the page it shows replaces any page set up there.
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            show_cote();
        }

        private void ouvrir()
        {

        }

        public void refresh()
        {
            menu_haut.refresh();
        }

        public void show_cote()
        {
            main_page.Content = new Cote_control();
            refresh();
        }

        public void show_cote_reogrid()
        {
            main_page.Content = new Cote_reogrid();
            refresh();
        }

        public void show_correcteur()
        {
            main_page.Content = new Correcteur_control();
            refresh();
        }

        public void show_matrice()
        {
            main_page.Content = new Matrice_control();
            refresh();
        }

        public void show_pilotage()
        {
            main_page.Content = new Pilotage();
            refresh();
        }

        public void show_configure_export()
        {
            main_page.Content = new Configure_export();
            refresh();
        }

        public void show_configure_import()
        {
            main_page.Content = new Configure_import();
            refresh();
        }

        public void show_historique()
        {
            main_page.Content = new Historique_control();
            refresh();
        }

        public void show_carte_controle()
        {
            main_page.Content = new Carte_controle_control();
            refresh();
        }
        
        private void MenuGauche_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the size in device-independent units; multiply it by getScale to get device
        /// pixels.
        /// </summary>
        public double getWidth()
        {
            return main_page.ActualWidth;
        }

        public double getHeight()
        {
            return main_page.ActualHeight;
        }

        /// <summary>
        /// M11 is the horizontal DPI scale, for example 1.5 at 144 DPI. Before the window has a
        /// presentation source, 1.0 is returned.
        /// </summary>
        public double getScale()
        {
            PresentationSource source = PresentationSource.FromVisual(this);
            if (source != null)
            {
                return source.CompositionTarget.TransformToDevice.M11;
            }
            return 1.0d;
        }
    }
}
