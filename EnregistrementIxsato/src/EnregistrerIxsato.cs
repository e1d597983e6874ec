using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EnregistrementIxsato
{
    /// <summary>
    /// Permet d'enregistrer un fichier .IXSATO depuis une liste de caractéristique
    /// </summary>
    public class EnregistrerIxsato
    {
        // constante de séparation des valeurs
        private static string SEPARATOR_SEMICOLON = ";";

        // -----  FONCTION PUBLIQUE  -----  //
        /// <summary>
        /// Enregistre les données des caractéristiques dans un fichier .ixsato
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="val_list"></param>
        public static void Enregistrer_ixsato(string filename, List<Caracteristique> val_list)
        {
            double hauteur = 200;
            double longueur = 5000;
            string nom_projet = "Nom du projet";
            using (StreamWriter file = new StreamWriter(filename, false))
            {
                var texteContinu = new StringBuilder();
                // The VERSION line must come first; the other lines follow in this order: ENTETE,
                // the TABLEUR rows, then VARIABLES.
                file.WriteLine("VERSION" + SEPARATOR_SEMICOLON + "1.1");
                Ajouter(texteContinu, nom_projet);
                // The file path is written into the header as a field, so a semicolon in the path
                // would add an extra field.
                Ajouter(texteContinu, filename);
                Ajouter(texteContinu, hauteur);
                Ajouter(texteContinu, longueur);
                file.WriteLine("ENTETE" + texteContinu);

                // On additionne le nombre de repetition de chaque caractéristique
                int nb_colonnes = 0;
                // On recupere le nombre d'echantillons le plus élevé
                int max_sample = 0;
                foreach (Caracteristique carac in val_list)
                {
                    // Total column count: each characteristic takes Nb_repetition columns. Two
                    // characteristics with 2 and 5 repetitions give 7.
                    nb_colonnes += carac.Nb_repetition;
                    max_sample = Math.Max(carac.Nb_echantillon, max_sample);
                }
                StringBuilder variable = new StringBuilder();
                // The VARIABLES line starts with the total column count, followed by one group of
                // fields per column.
                Ajouter(variable, nb_colonnes);

                // Row 0 is the header row with the names, and row j (from 1 up) holds sample j-1.
                // Hence max_sample + 1 passes.
                for (int j = 0; j < max_sample + 1; j++)
                {
                    texteContinu = new StringBuilder();
                    foreach (Caracteristique carac in val_list)
                    {
                        for (int i = 0; i < carac.Nb_repetition; i++)
                        {
                            
                            string texte_cellule = "";

                            // ENTETE (1ere ligne)
                            if (j == 0)
                            {

                                if (i == 0)
                                {
                                    // Only the first column of a characteristic gets its full
                                    // definition; the extra repetition columns get blank
                                    // definitions so the column count still matches.
                                    Variable_entete(variable, carac);
                                    if (carac.Nom == null) carac.Nom = "";
                                    texte_cellule = carac.Nom;
                                }
                                else
                                {
                                    Variable_vide(variable, carac.Largeur_colonne);
                                }
                            }

                            if (j > 0)
                            {
                                // Characteristics with fewer samples than max_sample write empty
                                // cells in the remaining rows.
                                texte_cellule = carac.Get(j-1, i);
                            }
                            
                            
                            // Every cell is written, even empty ones, so the columns stay aligned
                            // across rows.
                            Ajouter(texteContinu, texte_cellule);
                        }
                    }
                    file.WriteLine("TABLEUR" + texteContinu);
                }
                file.WriteLine("VARIABLES" + variable);
            }
        }
        /// <summary>
        /// Enregistre une serie de valeurs non associées à une caractéristique
        /// Zone de texte vide dans les ixsato 
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="largeur_colonne"></param>
        private static void Variable_vide (StringBuilder chaine, int largeur_colonne)
        {
            // -99999 fills fields that have no value; the field order must match Variable_entete,
            // which writes the same number of fields.
            Ajouter(chaine, "nouvelle");
            Ajouter(chaine, "i");
            Ajouter(chaine, "-99999");
            Ajouter(chaine, largeur_colonne);
            Ajouter(chaine, 1);
            Ajouter(chaine, 1);
            Ajouter(chaine, "-99999");
            Ajouter(chaine, "-99999");
            Ajouter(chaine, "-99999");
            Ajouter(chaine, "-99999");
            Ajouter(chaine, "");
            Ajouter(chaine, "False");
            Ajouter(chaine, "False");
            Ajouter(chaine, "");
        }
        /// <summary>
        /// Enregistre la serie de valeur associée à une caractéristique
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="carac"></param>
        private static void Variable_entete(StringBuilder chaine, Caracteristique carac)
        {
            if (carac.Nom == null) carac.Nom = "";
            // Semicolons are removed from the name because they are the field separator; the
            // cleaned name is also stored back, so the header row shows it too.
            carac.Nom = carac.Nom.Replace(";", "");
            Ajouter(chaine, "nouvelle");
            Ajouter(chaine, carac.Nom);
            Ajouter(chaine, carac.Cible);
            Ajouter(chaine, carac.Largeur_colonne);
            Ajouter(chaine, carac.Nb_ligne);
            Ajouter(chaine, carac.Nb_repetition);
            // A positive Ecart_type_ct fills both this field and the next; when it is not set,
            // this field gets -99999 and the next gets Tolerance_inertiel.
            if (carac.Ecart_type_ct > 0) Ajouter(chaine, carac.Ecart_type_ct);
            else Ajouter(chaine, "-99999");
            if (carac.Ecart_type_ct > 0) Ajouter(chaine, carac.Ecart_type_ct);
            else Ajouter(chaine, carac.Tolerance_inertiel);
            Ajouter(chaine, carac.Tolerance_min);
            Ajouter(chaine, carac.Tolerance_max);
            Ajouter(chaine, carac.Type);
            // Entete is written twice so the field count matches the blank definition, which has
            // two flags.
            Ajouter(chaine, carac.Entete);
            Ajouter(chaine, carac.Entete);
            Ajouter(chaine, 4);
        }
        /// <summary>
        /// Ajoute une string
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="value"></param>
        private static void Ajouter(StringBuilder chaine, string value)
        {
            // The separator is written before each value, so every line built this way starts with
            // ";" right after its keyword, as in "ENTETE;...".
            chaine.Append(SEPARATOR_SEMICOLON);
            chaine.Append(value);
        }
        /// <summary>
        /// Ajoute un entier
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="value"></param>
        private static void Ajouter(StringBuilder chaine, int value)
        {
            chaine.Append(SEPARATOR_SEMICOLON);
            chaine.Append(value);
        }
        /// <summary>
        /// Ajoute un double
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="value"></param>
        private static void Ajouter(StringBuilder chaine, double value)
        {
            chaine.Append(SEPARATOR_SEMICOLON);
            // Doubles are written using the current culture, so a comma decimal separator is
            // possible; double.MaxValue is written in full.
            chaine.Append(value);
        }
    }
}
