using System;
using System.Windows;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {

            {
                // Element 0 of GetCommandLineArgs is the program itself, so only a count of
                // exactly two is taken as one file path; any other count leaves Global.file unset.
                try
                {
                    //si un argument (le fichier sélectionné par l'utilisateur) est envoyé en paramètre de ligne de commande
                    if (Environment.GetCommandLineArgs().Length == 2)
                    {
                        //on retiendra ce fichier
                        Global.file = Environment.GetCommandLineArgs()[1];
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Erreur lors du chargement: " + ex.Message);
                }



            }



        }
    }

}
