using System;
using System.Collections.Generic;

namespace pilotage_inertiel
{
    public delegate void CorrecteurChangedEventHandler(CorrecteurChangedEventArgs e);

    /// <summary>
    /// Correction-check results: correcteur_OK and cote_OK mean success, the rest name the cause.
    /// </summary>
    public enum Cause_erreur { correcteur_OK, correcteur_vide, correcteur_colineaire, correcteur_local_vide, trop_correcteurs, cote_OK, cote_vide, cote_local_vide };

    /// <summary>
    /// Un correcteur de la machine : la correction calculée, ses bornes et son cumul.
    /// </summary>
    public class Correcteur
    {
        // Dernier id attribué.
        private static int compteur_id;

        public int Id { get; set; }

        public string Nom { get; set; }

        public string Description { get; set; }

        public double Correction_min { get; set; }

        public double Correction_cumulee { get; set; }

        public bool Origine { get; set; }

        // Seuls les correcteurs actifs sont calculés.
        public bool Actif { get; set; }

        public double Correction { get; set; }

        public List<M_CT> correction_cumulee_historique;

        private double correction_max;

        private double correction_cumulee_max;

        public Correcteur(string nom)
        {
            compteur_id++;
            this.Id = compteur_id;
            this.Nom = nom;
            this.Description = "";
            this.Correction_min = 0;
            this.correction_max = 1;
            this.correction_cumulee_max = 1;
            this.Origine = false;
            this.Actif = true;
            this.Correction = 0;
            this.Correction_cumulee = 0;
            this.correction_cumulee_historique = new List<M_CT>();
        }

        public static void Initialise_id()
        {
            compteur_id = 0;
        }

        public void ForceID(int id)
        {
            this.Id = id;
            compteur_id = Math.Max(compteur_id, id);
        }

        public double Get_correction_max()
        {
            return this.correction_max;
        }

        public void Set_correction_max(double value)
        {
            this.correction_max = value;
        }

        public double Get_correction_cumulee_max()
        {
            return this.correction_cumulee_max;
        }

        public void Set_correction_cumulee_max(double value)
        {
            this.correction_cumulee_max = value;
        }

        /// <summary>
        /// Ajoute une entrée à l'historique sans toucher à la correction cumulée.
        /// </summary>
        public void Add_historique(M_CT m_ct)
        {
            this.correction_cumulee_historique.Add(m_ct);
        }

        /// <summary>
        /// Faux quand la correction dépasse en valeur absolue la correction maximale.
        /// </summary>
        public bool Est_acceptable()
        {
            return Math.Abs(this.Correction) <= this.correction_max;
        }

        /// <summary>
        /// Remise à zéro de la correction cumulée.
        /// </summary>
        public void Raz()
        {
            this.Correction_cumulee = 0;
        }
    }
}
