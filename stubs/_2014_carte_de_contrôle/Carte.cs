// Stand-in for the maker's control-chart control (not available): a plain control that keeps the
// data it is given. Members the program calls.
using System.Collections.Generic;
using System.Windows.Forms;

namespace _2014_carte_de_contrôle
{
    public class Carte : UserControl
    {
        public enum Typ_Tol { synchronisation }

        public class Mes_pieces
        {
            public Meta.Numerics.Statistics.Sample x;
        }

        public class Donnees
        {
            public string intitule;
            public double IMax;
            public Typ_Tol type_tolérance;
            public bool pas_de_carte_inertielle;
            public double LIS, LSS, cible;
            public double risqueBeta;
            public List<Mes_pieces> ech = new List<Mes_pieces>();
        }

        public bool showAxis = true;

        public Donnees don = new Donnees();

        /// <summary>Prepares the chart from don; this stand-in draws no chart.</summary>
        public void init_simple()
        {
        }
    }
}
