using System;
using System.Collections.Generic;
using System.Linq;

namespace EnregistrementIxsato
{
    /// <summary>
    /// Classe représentant une caractéristique du capteur
    /// </summary>
    public class Caracteristique
    {
        /// <summary>
        /// Nom de la caractéristique
        /// </summary>
        public string Nom { get; set; }
        /// <summary>
        /// Valeur cible
        /// </summary>
        public double Cible { get; set; }
        /// <summary>
        /// Largeur de la colonne dans le tableur
        /// </summary>
        public int Largeur_colonne { get; set; }
        /// <summary>
        /// Nombre de ligne d'entete dans le tableur
        /// </summary>
        public int Nb_ligne { get; set; }
        /// <summary>
        /// Nombre de repetition a effectuer
        /// </summary>
        public int Nb_repetition { get; set; }
        /// <summary>
        /// Nombre d'echantillon. C'est la valeur qui doit etre utilisee
        /// </summary>
        public int Nb_echantillon { get; set; }
        /// <summary>
        /// Ecart type ?
        /// </summary>
        public double Ecart_type_ct { get; set; }
        /// <summary>
        /// Tolérance inertielle
        /// </summary>
        public double Tolerance_inertiel { get; set; }
        /// <summary>
        /// Tolérance minimale
        /// </summary>
        public double Tolerance_min { get; set; }
        /// <summary>
        /// Tolerance maximale
        /// </summary>
        public double Tolerance_max { get; set; }
        /// <summary>
        /// Type de valeur, quantitative ou qualitative
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Entete ? Indique si il y a un comme un sous titre pour afficher la caractéristique
        /// </summary>
        public string Entete { get; set; }


        /// <summary>
        /// gestionnaire de la valeur des echantillons
        /// </summary>
        private List<Echantillon> values;

        // -------------------   CONSTRUCTEUR --------------------- //
        /// <summary>
        /// Constructeur
        /// </summary>
        public Caracteristique()
        {
            // Every field gets its default here, so the sample list is never null and Add can be
            // called right after construction.
            Initialise();
        }
        /// <summary>
        /// Constructeur avec nom de caracteristique en parametre
        /// </summary>
        /// <param name="_nom">nom de la caractéristique</param>
        public Caracteristique(string _nom)
        {
            // Initialise runs first, then the name is set, so the name given here is not replaced
            // by a default.
            Initialise();
            Nom = _nom;
        }

        // -------------------   FONCTION PUBLIQUE --------------------- //
        /// <summary>
        /// Initialise l'objet
        /// </summary>
        public void Initialise()
        {
            this.Largeur_colonne = 70;
            this.Type = "Quantitative";
            this.Entete = "False";
            this.values = new List<Echantillon>();

            Nb_ligne = 1;
            Nb_repetition = 1;
            // double.MaxValue is used as the "not set" value for tolerances and target; the writer
            // prints it as is in the column definitions.
            Tolerance_inertiel = double.MaxValue;
            Tolerance_min = double.MaxValue;
            Tolerance_max = double.MaxValue;
            Cible = double.MaxValue;
        }
        /// <summary>
        /// Ajoute les echanitillons dont les valeurs ont été entrée de façon manuelles
        /// </summary>
        /// <param name="sample"></param>
        public void Valeurs(List<string> sample)
        {
            // Manual entry resets the repetition count to 1 and replaces all earlier samples, one
            // single-value sample per string.
            Nb_repetition = 1;
            this.values = new List<Echantillon>();
            foreach(string s in sample)
            {
                this.values.Add(new Echantillon(s));
            }
            // Nb_echantillon always follows the size of the list, because the writer uses it to
            // size the table.
            this.Nb_echantillon = values.Count;
        }
        /// <summary>
        /// Renvoi la liste des echantillons
        /// </summary>
        /// <returns></returns>
        public List<Echantillon> getEchantillons()
        {
            return this.values;
        }
        /// <summary>
        /// Ajout un echantillon
        /// </summary>
        /// <param name="ech"></param>
        public void Add(Echantillon ech)
        {
            // Nb_repetition only grows: it is the widest sample seen so far, and the writer gives
            // the characteristic that many columns. Adding a sample of 3 values after one of 5
            // leaves it at 5.
            Nb_repetition = Math.Max(ech.GetSize(), Nb_repetition);
            this.values.Add(ech);
            this.Nb_echantillon = values.Count;
        }
        /// <summary>
        /// Ajoute un echantillon
        /// </summary>
        /// <param name="values"></param>
        public void Add(string values)
        {
            this.Add(new Echantillon(values));
        }
        /// <summary>
        /// Ajoute un echantillon
        /// </summary>
        /// <param name="values">Liste de string qui représentent les differentes valeurs de l'echantillon</param>
        public void Add(List<string> values)
        {
            this.Add(new Echantillon(values));
        }
        /// <summary>
        /// Ajoute un echantillon
        /// </summary>
        /// <param name="values">Liste de double</param>
        public void Add(List<double> values)
        {
            this.Add(new Echantillon(values));
        }
        /// <summary>
        /// Retourne la valeur de l'echantillon k à l'indice i
        /// </summary>
        /// <param name="k"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public string Get(int k, int i)
        {
            // Out-of-range indices give an empty string, so the writer can ask for rows past the
            // last sample of a shorter characteristic without bounds checks.
            if (k < 0) return "";
            if (k < this.values.Count) return this.values.ElementAt(k).Get(i);
            return "";
            
        }
        /// <summary>
        /// Génère des caractéristiques avec des échantillons aléatoires
        /// </summary>
        /// <returns></returns>
        public static List<Caracteristique> Generer_echantillons_aleatoire()
        {
            List<Caracteristique> caracteristiques = new List<Caracteristique>();

            // premier cas
            Caracteristique carac1 = new Caracteristique("X1");
            // Each block below builds one test characteristic: nb_sample samples of nb_val integer
            // values each.
            int nb_val = 2;
            int nb_sample = 50;
            carac1.Tolerance_min = 0.0;
            carac1.Tolerance_max = 10;
            // One Random is shared by all five blocks, so the characteristics do not repeat the
            // same sequence when built in quick succession.
            Random rnd = new Random();
            for (int i=0;i<nb_sample;i++)
            {
                Echantillon sample = new Echantillon();
                for (int j = 0; j < nb_val; j++)
                {
                    // Random.Next excludes its upper bound, so values here run from 0 to 9 and
                    // never reach Tolerance_max.
                    sample.Add((rnd.Next((Int32)carac1.Tolerance_min, (Int32)carac1.Tolerance_max)).ToString());
                }
                carac1.Add(sample);
            }
            caracteristiques.Add(carac1);

            Caracteristique carac2 = new Caracteristique("Caract2");
            // This characteristic has 500 single-value samples from -10 to 9, so it takes one
            // column and 500 rows.
            nb_val = 1;
            nb_sample = 500;
            carac2.Tolerance_min = -10.0;
            carac2.Tolerance_max = 10;
            for (int i = 0; i < nb_sample; i++)
            {
                Echantillon sample = new Echantillon();
                for (int j = 0; j < nb_val; j++)
                {
                    sample.Add((rnd.Next((Int32)carac2.Tolerance_min, (Int32)carac2.Tolerance_max)).ToString());
                }
                carac2.Add(sample);
            }
            caracteristiques.Add(carac2);



            Caracteristique carac3 = new Caracteristique("X3");
            nb_val = 5;
            // 2500 samples of 5 values make this the longest characteristic, so it fixes the table
            // at 2500 data rows plus the header.
            nb_sample = 2500;
            carac3.Tolerance_min = -10.0;
            carac3.Tolerance_max = 10;
            for(int i=0;i<nb_sample;i++)
            {
                Echantillon sample = new Echantillon();
                for (int j = 0; j < nb_val; j++)
                {
                    sample.Add((rnd.Next((Int32)carac3.Tolerance_min, (Int32)carac3.Tolerance_max)).ToString());
                }
                carac3.Add(sample);
            }
            caracteristiques.Add(carac3);

            // X4
            Caracteristique carac4 = new Caracteristique("X4");
            nb_val = 1;
            nb_sample = 1000;
            // With one value per sample, values run from -100 to 99.
            carac4.Tolerance_min = -100.0;
            carac4.Tolerance_max = 100.0;
            for (int i = 0; i < nb_sample; i++)
            {
                Echantillon sample = new Echantillon();
                for (int j = 0; j < nb_val; j++)
                {
                    sample.Add((rnd.Next((Int32)carac4.Tolerance_min, (Int32)carac4.Tolerance_max)).ToString());
                }
                carac4.Add(sample);
            }
            caracteristiques.Add(carac4);

            Caracteristique carac5 = new Caracteristique("Y");
            nb_val = 5;
            nb_sample = 1000;
            carac5.Tolerance_min = -10;
            carac5.Tolerance_max = 10;
            for (int i = 0; i < nb_sample; i++)
            {
                Echantillon sample = new Echantillon();
                for (int j = 0; j < nb_val; j++)
                {
                    sample.Add((rnd.Next((Int32)carac5.Tolerance_min, (Int32)carac5.Tolerance_max)).ToString());
                }
                carac5.Add(sample);
            }
            caracteristiques.Add(carac5);

            return caracteristiques;
        }
    }
}
