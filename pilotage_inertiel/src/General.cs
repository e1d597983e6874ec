/*
 * Saves a Pilotage to a semicolon-separated text file and rebuilds it from one, with helpers for
 * paths, line counts, delimited imports and decimal parsing. Each saved line is a record tagged by
 * its first field, and ReadFile dispatches on that tag to fill a cleared Pilotage. WriteFile emits
 * cotes and correcteurs before the context, history and matrix lines that refer to them. ReadFile
 * needs that order because those lines look objects up as they arrive. Both methods set the shared
 * static current_file once they complete. Numeric fields are read through PointVirgule, which
 * accepts '.' or ',' decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace pilotage_inertiel
{
    /// <summary>
    /// Every member is static, so current_file is one value for the whole process, shared by every
    /// save and read.
    /// </summary>
    public class General
    {
        // Nom du dernier fichier de pilotage lu ou enregistré.
        public static string current_file;

        // Obtenir le nom du fichier dans le chemin
        public static string GetFileName(string Path)
        {
            // FileInfo.Name is the last path component with its extension, so "C:\data\ligne.txt"
            // gives "ligne.txt"; the file does not have to exist, but an empty or malformed path
            // makes the constructor throw.
            FileInfo fileInfo = new FileInfo(Path);
            return fileInfo.Name;
        }

        //Obtenir le chemin dans le chemin du fichier
        public static string GetPathName(string Path)
        {
            // Returns everything before the last separator, so "C:\data\ligne.txt" gives
            // "C:\data"; a root path or a null argument gives null.
            return System.IO.Path.GetDirectoryName(Path);
        }

        /// <summary>
        /// Enregistre le pilotage dans le dernier nom de fichier
        /// </summary>
        /// <param name="pilotage"></param>
        /// <returns></returns>
        public static bool WriteFile(Pilotage pilotage)
        {
            // A null current_file passes this test; the StreamWriter constructor then throws on
            // the null name and the catch below returns false. Only an empty string is rejected
            // without touching the disk.
            if (current_file != "")
            {
                try
                {
                    // Any exception from the save, such as a missing directory or denied access,
                    // becomes false. current_file keeps its old value because it is only assigned
                    // after the last record is written.
                    WriteFile(current_file, pilotage);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Enregistre le pilotage dans le fichier dont le nom est passé en paramètre.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pilotage"></param>
        public static void WriteFile(string filename, Pilotage pilotage)
        {
            // Fields are written as is with no quoting, so text values such as the password, names
            // or descriptions must not contain ';' or ReadFile will find later fields at shifted
            // indexes.
            string sep = ";";
            // Curseur attente.
            Cursor.Current = Cursors.WaitCursor;
            // append is false, so an existing file is overwritten rather than extended.
            using (StreamWriter SW = new StreamWriter(filename, false))
            {
                string line = "";

                // ReadFile accepts the VERSION record but does not use the number, so the layout
                // is recognised only by tags and field counts.
                SW.WriteLine("VERSION" + sep + "1.1");
                // Every record body starts with the separator before its first value, so a saved
                // line reads TAG;;v1;v2 and ReadFile finds v1 at index 2, with index 1 always
                // empty.
                line = "";
                line = line + sep + pilotage.export_csv;
                line = line + sep + pilotage.export_xlsx;
                // Booleans are concatenated through ToString, giving "True" or "False", which is
                // the text ReadFile compares against.
                line = line + sep + pilotage.Est_verrouille();
                line = line + sep + pilotage.password;
                line = line + sep + pilotage.export_xls_file;
                line = line + sep + pilotage.export_csv_file;
                // precision_format goes out as an integer; ReadFile replaces any value above 10 by
                // 4.
                line = line + sep + pilotage.precision_format;
                line = line + sep + pilotage.export_piece;
                line = line + sep + pilotage.export_Machine;
                line = line + sep + pilotage.export_programme;
                line = line + sep + pilotage.export_commentaire1;
                line = line + sep + pilotage.export_commentaire2;
                // ENTETE carries twelve values at indexes 2 to 13. ReadFile reads them in groups
                // guarded by the field count, so a shorter header still loads its first groups.
                SW.WriteLine("ENTETE" + sep + line);

                line = "";
                line = line + sep + pilotage.split_point_virgule;
                line = line + sep + pilotage.split_virgule;
                line = line + sep + pilotage.split_tabulation;
                // IMPORT holds the three split flags at indexes 2, 3 and 4, which ReadFile loads
                // only when all three are present.
                SW.WriteLine("IMPORT" + sep + line);

                line = "";
                line = line + sep + pilotage.export_dir;
                line = line + sep + pilotage.export_nom_fichier;
                line = line + sep + pilotage.import_file_name;
                line = line + sep + pilotage.nom;
                // REPERTOIRE puts export_dir, export_nom_fichier, import_file_name and nom at
                // indexes 2 to 5. ReadFile reads them without a length check, so all four must be
                // present.
                SW.WriteLine("REPERTOIRE" + sep + line);

                // Liste des controles historique.
                foreach (Controle_historique controle in pilotage.controle_historique)
                {
                    line = "";
                    line = line + sep + controle.id;
                    line = line + sep + controle.contexte;
                    // One CHN line per global history entry, with its numeric id at index 2 and
                    // its context name at index 3.
                    SW.WriteLine("CHN" + sep + line);
                }

                foreach (Cote cote in pilotage.Get_all_cote())
                {
                    line = "";
                    line = line + sep + cote.Nom;
                    line = line + sep + cote.Cible;
                    line = line + sep + cote.It;
                    line = line + sep + cote.Get_type_string();
                    line = line + sep + cote.Cp;
                    line = line + sep + cote.Moyen_mesure;
                    line = line + sep + cote.Frequence_controle;
                    line = line + sep + cote.Filtre_beta;
                    line = line + sep + cote.Id;
                    // X layout: Nom 2, Cible 3, It 4, type 5, Cp 6, Moyen_mesure 7,
                    // Frequence_controle 8, Filtre_beta 9, Id 10, eleven fields in all. ReadFile
                    // needs more than ten fields to restore Filtre_beta and the Id.
                    SW.WriteLine("X" + sep + line);

                    // Each history entry of the cote follows its X line, so ReadFile can already
                    // find the cote by Id when it meets the XHNID line.
                    foreach (M_CT m_ct in cote.Controle_historique)
                    {
                        line = "";
                        line = line + sep + cote.Id;
                        line = line + sep + m_ct.id;
                        line = line + sep + m_ct.contexte;
                        foreach (double value in m_ct.value_list)
                        {
                            // Doubles are written in the current culture, so a French culture
                            // writes 1,5. The ';' separator keeps that comma inside one field, and
                            // PointVirgule reads either form back.
                            line = line + sep + value;
                        }
                        line = line + sep + m_ct.id;
                        // XHNID layout: cote Id, entry id, context, the values, then the entry id
                        // again. For cote 3, entry 7, context A and values 1.5 and 2.5 in an
                        // English culture, the line is XHNID;;3;7;A;1.5;2.5;7. ReadFile takes the
                        // values from index 5 up to the field before the last.
                        SW.WriteLine("XHNID" + sep + line);
                    }
                }

                foreach (Correcteur correcteur in pilotage.Get_all_correcteur())
                {
                    line = "";
                    line = line + sep + correcteur.Nom;
                    line = line + sep + correcteur.Correction_min;
                    // The maximum is written through Get_correction_max and read back through
                    // Set_correction_max, as is the cumulated maximum at index 7.
                    line = line + sep + correcteur.Get_correction_max();
                    line = line + sep + correcteur.Correction_cumulee;
                    line = line + sep + correcteur.Description;
                    line = line + sep + correcteur.Get_correction_cumulee_max();
                    line = line + sep + correcteur.Id;
                    line = line + sep + correcteur.Origine;
                    // Y layout: Nom 2, Correction_min 3, correction max 4, Correction_cumulee 5,
                    // Description 6, cumulated max 7, Id 8, Origine 9, ten fields in all. ReadFile
                    // restores each trailing group only when its field is present.
                    SW.WriteLine("Y" + sep + line);

                    foreach (M_CT m_ct in correcteur.correction_cumulee_historique)
                    {
                        line = "";
                        line = line + sep + correcteur.Id;
                        line = line + sep + m_ct.id;
                        line = line + sep + m_ct.contexte;
                        foreach (double value in m_ct.value_list)
                        {
                            line = line + sep + value;
                        }
                        line = line + sep + m_ct.id;
                        // YHNID mirrors XHNID, keyed by the correcteur Id and built from its
                        // cumulated correction history.
                        SW.WriteLine("YHNID" + sep + line);
                    }
                }

                // Context records come after every X and Y line because their CXID and CYID lines
                // resolve cotes and correcteurs by Id during the read.
                foreach (Contexte context in pilotage.Get_all_contexte())
                {
                    line = "";
                    line = line + sep + context.nom;
                    line = line + sep + context.Get_import_filename();

                    // C holds the context name at index 2 and its import file name at index 3.
                    SW.WriteLine("C" + sep + line);
                    foreach (Cote cote in context.get_all_cote())
                    {
                        line = "";
                        line = line + sep + context.nom;
                        line = line + sep + cote.Id;
                        // CXID carries the context name, the cote Id and the cote's import row and
                        // column coefficients at indexes 2 to 5. ReadFile applies the coefficients
                        // only when both are present.
                        line = line + sep + context.Get_import_coefficent_row(cote);
                        line = line + sep + context.Get_import_coefficent_col(cote);

                        SW.WriteLine("CXID" + sep + line);
                    }

                    foreach (Correcteur correcteur in context.Get_all_correcteur())
                        {
                        line = "";
                        line = line + sep + context.nom;
                        line = line + sep + correcteur.Id;
                        
                        // CYID links a correcteur to a context through the context name at index 2
                        // and the correcteur Id at index 3.
                        SW.WriteLine("CYID" + sep + line);
                        }
                    }

                // The five column-width records list integers after the empty field, for example
                // COLCOT;;120;80;60. ReadFile keeps every field that parses as an int, so the tag
                // and the empty field drop out.
                line = "";
                foreach (int entier in pilotage.Get_taille_colonne_cote())
                {
                    line = line + sep + entier;
                }
                SW.WriteLine("COLCOT" + sep + line);

                line = "";
                foreach (int entier in pilotage.Get_taille_colonne_correcteur())
                {
                    line = line + sep + entier;
                }
                SW.WriteLine("COLCOR" + sep + line);

                line = "";
                foreach (int entier in pilotage.Get_taille_colonne_matriceX())
                {
                    line = line + sep + entier;
                }
                SW.WriteLine("COLMATX" + sep + line);

                line = "";
                foreach (int entier in pilotage.Get_taille_colonne_matriceY())
                {
                    line = line + sep + entier;
                }
                SW.WriteLine("COLMATY" + sep + line);

                line = "";
                foreach (int entier in pilotage.Get_taille_colonne_pilotage())
                {
                    line = line + sep + entier;
                }
                SW.WriteLine("COLPIL" + sep + line);

                line = "";
                line = line + sep + pilotage.ponderation_reglage;
                // PR, FE, SPC, FB and CC store one boolean each. ReadFile only ever sets them to
                // true, so a saved False leaves the field as it stands after Clear.
                SW.WriteLine("PR" + sep + line);

                line = "";
                line = line + sep + pilotage.filtrage_ecart;
                SW.WriteLine("FE" + sep + line);

                line = "";
                // CO is the one flag that ReadFile assigns straight from the comparison, so a
                // saved False is restored as false.
                line = line + sep + pilotage.correction_origine;
                SW.WriteLine("CO" + sep + line);

                line = "";
                line = line + sep + pilotage.supprimer_petite_correction;
                SW.WriteLine("SPC" + sep + line);

                line = "";
                line = line + sep + pilotage.filtrage_beta;
                SW.WriteLine("FB" + sep + line);

                line = "";
                line = line + sep + pilotage.correction_complete;
                SW.WriteLine("CC" + sep + line);

                line = "";
                // EE stores a string that ReadFile copies back unchanged from index 2.
                line = line + sep + pilotage.export_excel_exemple;
                SW.WriteLine("EE" + sep + line);

                // One M line per cote in Get_all_cote order, each with one value per correcteur in
                // Get_all_correcteur order. ReadFile rebuilds the matrix from line position and
                // field position, so both orders must match the X and Y lines written above.
                foreach (Cote cote in pilotage.Get_all_cote())
                {
                    line = "";
                    foreach (Correcteur correcteur in pilotage.Get_all_correcteur())
                    {
                        // A cote and correcteur pair with no coefficient in matrice_list is
                        // written as 0.
                        double value = 0;
                        foreach (CoefficientMatrice matrice in pilotage.matrice_list)
                        {
                            // The loop does not stop at a match, so when several coefficients
                            // match the same pair, the last one in matrice_list is the one
                            // written.
                            if (matrice.searching_coefficient(cote, correcteur)) value = matrice.value;
                        }
                        line = line + sep + value;
                    }
                    SW.WriteLine("M" + sep + line);
                }
                // Set inside the using block after the last record, so a save that throws earlier
                // leaves the previous name in place.
                current_file = filename;
            }
            // Curseur normal
            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// Lecture du fichier de pilotage.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="pilotage"></param>
        public static void ReadFile(string filename, Pilotage pilotage)
        {
            string line = string.Empty;
            string[] values;

            int line_number = 0;

            // The pilotage is cleared first, so the file replaces what it held rather than merging
            // with it; anything the file omits keeps whatever Clear left.
            pilotage.Clear();

            // The lock flag read from ENTETE is held in this local and applied only after the last
            // record, so the pilotage stays unlocked while records are added to it.
            bool verrouille = false;
            pilotage.verrouille = false;

            // Both Initialise_id calls run before the first Cote or Correcteur of this read is
            // built. X and Y lines that carry a stored id then replace the assigned one through
            // ForceID.
            Cote.Initialise_id();
            Correcteur.Initialise_id();

            // Lecture
            using (StreamReader inputreader = new StreamReader(filename))
            {
                // Reads until ReadLine returns null at end of file; a null line skips the body and
                // ends the loop.
                do
                {
                    line = inputreader.ReadLine();
                    if (line != null)
                    {
                        // Fields are split on ';' only; index 1 is the empty field the writer
                        // leaves after every tag.
                        values = line.Split(';');

                        if (line != null)
                        {
                            // A line whose tag matches no case, including an empty line that
                            // splits to a single empty field, is skipped without error.
                            switch (values[0])
                            {
                                // VERSION, Version du fichier
                                case "VERSION":
                                    break;
                                // ENTETE, paramétrage export.
                                case "ENTETE":
                                    // Each group of header values is read only when the line is
                                    // long enough, so a header holding just the export flags still
                                    // loads them and leaves the rest untouched.
                                    if (values.Count() > 3)
                                    {
                                        pilotage.export_csv = (values[2] == "True");
                                        pilotage.export_xlsx = (values[3] == "True");
                                    }
                                    if (values.Count() > 5)
                                    {
                                        // Kept in the local verrouille, not on the pilotage, until
                                        // the end of the read.
                                        verrouille = (values[4] == "True");
                                        pilotage.password = values[5];
                                    }
                                    if (values.Count() > 7)
                                    {
                                        pilotage.export_xls_file = values[6];
                                        pilotage.export_csv_file = values[7];
                                    }
                                    if (values.Count() > 8)
                                    {
                                        // The precision goes through PointVirgule and an int cast;
                                        // a value above 10, such as 12, falls back to 4.
                                        pilotage.precision_format = (int)PointVirgule(values[8]);
                                        if (pilotage.precision_format > 10)
                                            pilotage.precision_format = 4;
                                    }
                                    // The five text fields at indexes 9 to 13 load only when the
                                    // full fourteen-field header is present.
                                    if (values.Count() > 13)
                                    {
                                        pilotage.export_piece = values[9];
                                        pilotage.export_Machine = values[10];
                                        pilotage.export_programme = values[11];
                                        pilotage.export_commentaire1 = values[12];
                                        pilotage.export_commentaire2 = values[13];
                                    }
                                    break;

                                // REPERTOIRE, chemin des fichiers.
                                case "REPERTOIRE":
                                    // No field count is checked here, so a REPERTOIRE line with
                                    // fewer than six fields throws and the exception leaves
                                    // ReadFile.
                                    pilotage.export_dir = values[2];
                                    pilotage.export_nom_fichier = values[3];
                                    pilotage.import_file_name = values[4];
                                    pilotage.nom = values[5];
                                    break;

                                // IMPORT, paramétrage import.
                                case "IMPORT":
                                    // All three split flags are read together, and only when
                                    // indexes 2 to 4 exist.
                                    if (values.Count() > 4)
                                    {
                                        pilotage.split_point_virgule = (values[2] == "True");
                                        pilotage.split_virgule = (values[3] == "True");
                                        pilotage.split_tabulation = (values[4] == "True");
                                    }
                                    break;

                                // CH, ligne du controle historique.
                                case "CH":
                                    // WriteFile never writes CH. When a CH line is present, its
                                    // date at index 2 is read with DateTime.Parse, which throws on
                                    // an unreadable date and ends the whole read.
                                    values = line.Split(';');
                                    if (values.Count() > 3)
                                    {
                                        String contexte = values[3];

                                        DateTime date = DateTime.Parse(values[2]);
                                        pilotage.controle_historique.Add(new Controle_historique(date, contexte));

                                        // nb_controle is a shared static maximum: with three
                                        // entries loaded and nb_controle at 2 it becomes 3, and it
                                        // never decreases here.
                                        if (Controle_historique.nb_controle < pilotage.controle_historique.Count)
                                            Controle_historique.nb_controle = pilotage.controle_historique.Count;
                                    }
                                    break;

                                // CHN, ligne du controle historique.
                                case "CHN":
                                    values = line.Split(';');
                                    if (values.Count() > 3)
                                    {
                                        String contexte = values[3];
                                        // An unreadable id leaves result at 0, so the entry is
                                        // added with id 0 rather than rejected.
                                        double.TryParse(values[2], out double result);
                                        int id = (int)result;
                                        pilotage.controle_historique.Add(new Controle_historique(contexte, id));
                                        if (Controle_historique.nb_controle < pilotage.controle_historique.Count)
                                            Controle_historique.nb_controle = pilotage.controle_historique.Count;
                                    }
                                    break;

                                // X, ligne d'une cote.
                                case "X":
                                    values = line.Split(';');
                                    // At least nine fields are needed for a cote; shorter X lines
                                    // are ignored.
                                    if (values.Count() > 8)
                                    {

                                        // PointVirgule returns double.MaxValue for an unreadable
                                        // number, so a bad Cible, It or Cp loads as that value
                                        // instead of failing.
                                        Cote cote = new Cote(values[2])
                                        {
                                            Cible = PointVirgule(values[3]),
                                            It = PointVirgule(values[4]),
                                            Cp = PointVirgule(values[6]),
                                            Moyen_mesure = values[7],
                                            Frequence_controle = values[8]
                                        };
                                        // The cote is added before Filtre_beta and its stored Id
                                        // are applied.
                                        pilotage.Add_cote(cote);
                                        // Both optional fields share the same test, so Filtre_beta
                                        // at index 9 is restored only when index 10 also exists.
                                        if (values.Count() > 10)
                                            cote.Filtre_beta = PointVirgule(values[9]);
                                        if (values.Count() > 10)
                                        {
                                            // An Id that does not parse as an int leaves the id
                                            // the cote received on creation.
                                            bool parse = int.TryParse(values[10], out int id);
                                            if (parse)
                                                cote.ForceID(id);
                                        }
                                    }
                                    break;

                                // XH, Ligne d'une valeur de l'historique de la cote a une date.
                                case "XH":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        // XH finds the cote by the name at index 2, and a line
                                        // naming no loaded cote is dropped.
                                        String id = values[2];
                                        Cote cote = pilotage.Get_cote(id);
                                        if (cote != null)
                                        {
                                            // A date that TryParse cannot read becomes
                                            // DateTime.MinValue rather than an error.
                                            DateTime.TryParse(values[3], out DateTime date);

                                            string context = values[4];

                                            // The entry id is the last field, and the values run
                                            // from index 5 to the field before it: for
                                            // XH;;A;d;ctx;1;2;9 the values are 1 and 2 and the id
                                            // is 9.
                                            double.TryParse(values[values.Count() - 1], out double id_controle);
                                            List<double> value_liste = new List<double>();
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                // Each value goes through PointVirgule, so an
                                                // unreadable one is stored as double.MaxValue rather
                                                // than dropped.
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, date, context, (int)id_controle);
                                            cote.Add_historique(m_ct);

                                            // The maximum is compared with this cote's own history
                                            // length, so nb_controle ends as the longest history
                                            // count met during the read.
                                            if (Controle_historique.nb_controle < cote.Controle_historique.Count)
                                                Controle_historique.nb_controle = cote.Controle_historique.Count;

                                        }
                                    }
                                    break;

                                // XHN, Ligne d'une valeur de l'historique de la cote sans date.
                                case "XHN":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        String id = values[2];
                                        Cote cote = pilotage.Get_cote(id);
                                        if (cote != null)
                                        {
                                            string context = values[4];

                                            // XHN has no date; the entry id comes from index 3
                                            // instead of the last field, and the last field is
                                            // still excluded from the values.
                                            double.TryParse(values[3], out double id_controle);
                                            List<double> value_liste = new List<double>();
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, context, (int)id_controle);
                                            cote.Add_historique(m_ct);

                                            if (Controle_historique.nb_controle < cote.Controle_historique.Count)
                                                Controle_historique.nb_controle = cote.Controle_historique.Count;

                                        }
                                    }
                                    break;

                                // XHNID, Ligne d'une valeur de l'historique de la cote sans date.
                                case "XHNID":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        // XHNID resolves the cote by the integer Id at index 2
                                        // rather than by name; a non-numeric id, or an id with no
                                        // loaded cote, drops the line.
                                        bool id_read = int.TryParse(values[2], out int id);
                                        Cote cote = id_read ? pilotage.Get_cote_by_id(id) : null;
                                        if ((id_read) && (cote != null))
                                        {
                                            string context = values[4];

                                            // This layout matches what WriteFile produces, so the
                                            // trailing duplicate id is left out by the loop bound
                                            // below.
                                            double.TryParse(values[3], out double id_controle);
                                            List<double> value_liste = new List<double>();
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, context, (int)id_controle);
                                            cote.Add_historique(m_ct);

                                            if (Controle_historique.nb_controle < cote.Controle_historique.Count)
                                                Controle_historique.nb_controle = cote.Controle_historique.Count;

                                        }
                                    }
                                    break;

                                // Y, ligne d'un correcteur.
                                case "Y":
                                    values = line.Split(';');
                                    if (values.Count() > 5)
                                    {
                                        // At least six fields are needed; the name and
                                        // Correction_min go in through the constructor and its
                                        // initialiser, and the maximum through Set_correction_max.
                                        Correcteur correcteur = new Correcteur(values[2])
                                        {
                                            Correction_min = PointVirgule(values[3])
                                        };
                                        correcteur.Set_correction_max(PointVirgule(values[4]));
                                        // Seven or more fields mean the layout with the cumulated
                                        // correction at index 5 and the description at 6. Exactly
                                        // six fields are read as the short layout, where index 5
                                        // is the description.
                                        if (values.Count() > 6)
                                        {
                                            correcteur.Correction_cumulee = PointVirgule(values[5]);
                                            correcteur.Description = values[6];
                                            // Maximum de la correction cumulée pour les correcteurs maxi et mini Tournage
                                            if (values.Count() > 7)
                                            {
                                                // The cumulated maximum at index 7 needs at least
                                                // eight fields, the Id at index 8 needs nine, and
                                                // Origine at index 9 needs ten.
                                                correcteur.Set_correction_cumulee_max(PointVirgule(values[7]));
                                            }
                                            if (values.Count() > 8)
                                            {
                                                bool parse = int.TryParse(values[8], out int id);
                                                if (parse)
                                                    correcteur.ForceID(id);
                                            }
                                            if (values.Count() > 9)
                                            {
                                                // Origine is compared case-insensitively with
                                                // "true", so both "True" and "true" set it.
                                                correcteur.Origine = (values[9].ToLower() == "true");
                                            }
                                        }
                                        else
                                        {
                                            // Old fichier correcteur mini tournage
                                            correcteur.Description = values[5];
                                        }
                                        // The correcteur is added only after every field has been
                                        // applied, whereas cotes are added before their optional
                                        // fields.
                                        pilotage.Add_correcteur(correcteur);
                                    }
                                    break;

                                // YH, Ligne d'une valeur de l'historique du correcteur a une date.
                                case "YH":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        String nom = values[2];
                                        // YH and YHN look the correcteur up by name; an unknown
                                        // name drops the line.
                                        Correcteur correcteur = pilotage.Get_correcteur(nom);
                                        if (correcteur != null)
                                        {
                                            // Unlike XH, the date here goes through
                                            // DateTime.Parse, so an unreadable date throws and
                                            // ends the read.
                                            DateTime date = DateTime.Parse(values[3]);
                                            double.TryParse(values[values.Count() - 1], out double id_controle);

                                            List<double> value_liste = new List<double>();
                                            string context = values[4];
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, date, context, (int)id_controle);
                                            correcteur.Add_historique(m_ct);
                                        }
                                    }
                                    break;

                                // YHN, Ligne d'une valeur de l'historique du correcteur sans date.
                                case "YHN":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        String nom = values[2];
                                        Correcteur correcteur = pilotage.Get_correcteur(nom);
                                        if (correcteur != null)
                                        {
                                            // As in XHN, the entry id sits at index 3 and the last
                                            // field is excluded from the values.
                                            double.TryParse(values[3], out double id_controle);

                                            List<double> value_liste = new List<double>();
                                            string context = values[4];
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, context, (int)id_controle);
                                            correcteur.Add_historique(m_ct);
                                        }
                                    }
                                    break;

                                // YHNID, Ligne d'une valeur de l'historique du correcteur sans date.
                                case "YHNID":
                                    values = line.Split(';');
                                    if (values.Count() > 4)
                                    {
                                        // YHNID resolves the correcteur by integer Id, matching
                                        // the lines WriteFile produces after each Y record.
                                        bool id_read = int.TryParse(values[2], out int id);
                                        Correcteur correcteur = id_read ? pilotage.Get_correcteur_by_id(id) : null;
                                        if ((id_read) && (correcteur != null))
                                        {
                                            double.TryParse(values[3], out double id_controle);

                                            List<double> value_liste = new List<double>();
                                            string context = values[4];
                                            for (int index = 5; index < values.Count() - 1; index++)
                                            {
                                                value_liste.Add(PointVirgule(values[index]));
                                            }

                                            M_CT m_ct = new M_CT(value_liste, context, (int)id_controle);
                                            correcteur.Add_historique(m_ct);
                                        }
                                    }
                                    break;

                                // M, ligne de la valeur dans la matrice.
                                case "M":
                                    values = line.Split(';');
                                    // line_number counts only M lines, so the Nth M line in the
                                    // file becomes matrix row N-1, in the cote order the X lines
                                    // created.
                                    int count = values.Count();
                                    // Fields from index 2 onwards are the columns, so M;;0.5;1
                                    // gives column 0 the value 0.5 and column 1 the value 1.
                                    for (int i = 0; i < count - 2; i++)
                                    {
                                        // A field may carry a warning after '@': 0.5@w stores 0.5
                                        // with warning w, and a field without '@' stores an empty
                                        // warning.
                                        string[] list = values[i + 2].Split('@');
                                        string warning = "";
                                        if (list.Length > 1)
                                            warning = list[1];
                                        // An unreadable value reaches UpdateMatriceValue as
                                        // double.MaxValue.
                                        pilotage.UpdateMatriceValue(line_number, i, PointVirgule(list[0]),warning);
                                    }
                                    // Incremented after the whole line, so an M line with no value
                                    // fields still advances the row.
                                    line_number++;
                                    break;

                                // C, ligne du context.
                                case "C":
                                    values = line.Split(';');
                                    // C needs at least three fields; the import file name at index
                                    // 3 is optional.
                                    Contexte nouveau_contexte = new Contexte(values[2]);
                                    if (values.Count() > 3)
                                    {
                                        nouveau_contexte.Set_import_filename(values[3]);
                                    }
                                    // The context must exist before its CXID and CYID lines, which
                                    // look it up by name through Get_contexte.
                                    pilotage.Add_contexte_empty(nouveau_contexte);
                                    nouveau_contexte.Clear();
                                    break;

                                // CX, ligne des cotes dans le context.
                                case "CX":
                                    values = line.Split(';');
                                    // CX resolves both the context and the cote by name, whereas
                                    // CXID resolves the cote by Id.
                                    Contexte context_cote = pilotage.Get_contexte(values[2]);
                                    Cote cote_ctx = pilotage.Get_cote(values[3]);
                                    context_cote.Add_cote(cote_ctx, pilotage);
                                    // Any exception from reading or applying the coefficients is
                                    // swallowed, so the cote stays in the context even when its
                                    // coefficients are unreadable.
                                    try
                                    {
                                        if (values.Count() > 5)
                                            context_cote.Update_import_coefficent(cote_ctx, (int)PointVirgule(values[4]), (int)PointVirgule(values[5]));

                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;

                                // CY, ligne des correcteur dans le context.
                                case "CY":
                                    values = line.Split(';');
                                    Contexte context_correcteur = pilotage.Get_contexte(values[2]);
                                    Correcteur correcteur_ctx = pilotage.Get_correcteur(values[3]);
                                    // CY resolves the correcteur by name and hands the result to
                                    // the context together with the pilotage.
                                    context_correcteur.Add_correcteur(correcteur_ctx, pilotage);
                                    break;

                                // CXID, ligne des cotes dans le context.
                                case "CXID":
                                    values = line.Split(';');
                                    Contexte context_cote_nom = pilotage.Get_contexte(values[2]);
                                    // A non-numeric cote id skips the whole line, so nothing is
                                    // added to the context.
                                    bool read_id_cote = int.TryParse(values[3], out int id_cote);
                                    if (read_id_cote)
                                    {
                                        Cote cote_id_ctx = pilotage.Get_cote_by_id(id_cote);
                                        context_cote_nom.Add_cote(cote_id_ctx, pilotage);
                                        // Coefficients are applied only when indexes 4 and 5 both
                                        // exist, and a failure while applying them is swallowed
                                        // after the cote has already been added.
                                        try
                                        {
                                            if (values.Count() > 5)
                                                context_cote_nom.Update_import_coefficent(cote_id_ctx, (int)PointVirgule(values[4]), (int)PointVirgule(values[5]));

                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    break;

                                // CYID, ligne des correcteur dans le context.
                                case "CYID":
                                    values = line.Split(';');
                                    Contexte context_correcteur_nom = pilotage.Get_contexte(values[2]);
                                    // A non-numeric correcteur id skips the line; a numeric id is
                                    // passed on to Add_correcteur whatever Get_correcteur_by_id
                                    // returns.
                                    bool id_read_corr = int.TryParse(values[3], out int id_cor);
                                    if (id_read_corr)
                                    {
                                        Correcteur correcteur_id_ctx = pilotage.Get_correcteur_by_id(id_cor);
                                        context_correcteur_nom.Add_correcteur(correcteur_id_ctx, pilotage);
                                    }

                                    break;

                                // PR, ligne de configuration globale pondération de régle.
                                case "PR":
                                    values = line.Split(';');
                                    // Only "True" changes the flag; any other text leaves it as it
                                    // was after Clear.
                                    if (values[2] == "True")
                                    {
                                        pilotage.ponderation_reglage = true;
                                    }
                                    break;

                                // FE, ligne de configuration globale filtrage écart.
                                case "FE":
                                    values = line.Split(';');
                                    if (values[2] == "True")
                                    {
                                        pilotage.filtrage_ecart = true;
                                    }
                                    break;

                                // CO, ligne de configuration globale correction origine.
                                case "CO":
                                    values = line.Split(';');
                                    // CO is assigned in both directions, so a saved False
                                    // explicitly turns correction_origine off.
                                    pilotage.correction_origine = values[2] == "True";
                                    break;

                                // SPC, ligne de configuration globale supprimer petite correction.
                                case "SPC":
                                    values = line.Split(';');
                                    if (values[2] == "True")
                                    {
                                        pilotage.supprimer_petite_correction = true;
                                    }
                                    break;

                                // FB, ligne de configuration globale filtrage beta.
                                case "FB":
                                    values = line.Split(';');
                                    if (values[2] == "True")
                                    {
                                        pilotage.filtrage_beta = true;
                                    }
                                    break;


                                // CC, ligne de configuration globale correction complete.
                                case "CC":
                                    values = line.Split(';');
                                    if (values[2] == "True")
                                    {
                                        pilotage.correction_complete = true;
                                    }
                                    break;

                                // EE, ligne de configuration globale export excel exemple.
                                case "EE":
                                    values = line.Split(';');
                                    // EE is copied as text from index 2 without a length check.
                                    pilotage.export_excel_exemple = values[2];
                                    break;

                                // COLCOT, ligne de configuration globale largeur de colonne des cotes.
                                case "COLCOT":
                                    values = line.Split(';');

                                    // Every field that parses as an int is kept in order; the tag
                                    // and the empty field do not parse, so COLCOT;;120;80 yields
                                    // 120 and 80.
                                    List<int> largeur_cote_colonne = new List<int>();
                                    foreach (String value in values)
                                    {
                                        if (int.TryParse(value, out int n))
                                        {
                                            largeur_cote_colonne.Add(n);
                                        }
                                    }
                                    // A line holding no integers passes an empty list to
                                    // Ajuste_taille_colonne_cote.
                                    pilotage.Ajuste_taille_colonne_cote(largeur_cote_colonne);
                                    break;

                                // COLCOR, ligne de configuration globale largeur des des colonnes des correcteurs.
                                case "COLCOR":
                                    values = line.Split(';');

                                    List<int> largeur_correcteur_colonne = new List<int>();
                                    foreach (String value in values)
                                    {
                                        if (int.TryParse(value, out int n))
                                        {
                                            largeur_correcteur_colonne.Add(n);
                                        }
                                    }
                                    // Same parsing as COLCOT, applied to the correcteur column
                                    // widths.
                                    pilotage.Ajuste_taille_colonne_correcteur(largeur_correcteur_colonne);

                                    break;
                                // COLMATX, ligne de configuration globale largeur des des colonnes de la matrice des correcteurs sur les cotes.
                                case "COLMATX":
                                    values = line.Split(';');

                                    List<int> largeur_matX_colonne = new List<int>();
                                    foreach (String value in values)
                                    {
                                        if (int.TryParse(value, out int n))
                                        {
                                            largeur_matX_colonne.Add(n);
                                        }
                                    }
                                    // Same parsing, for the widths saved by COLMATX.
                                    pilotage.Ajuste_taille_colonne_matriceX(largeur_matX_colonne);

                                    break;

                                // COLMATY, ligne de configuration globale largeur des des colonnes de la matrice des correcteurs sur correcteurs.
                                case "COLMATY":
                                    values = line.Split(';');

                                    List<int> largeur_matY_colonne = new List<int>();
                                    foreach (String value in values)
                                    {
                                        if (int.TryParse(value, out int n))
                                        {
                                            largeur_matY_colonne.Add(n);
                                        }
                                    }
                                    // Same parsing, for the widths saved by COLMATY.
                                    pilotage.Ajuste_taille_colonne_matriceY(largeur_matY_colonne);

                                    break;
                                // COLPIL, ligne de configuration globale largeur des des colonnes du pilotage.
                                case "COLPIL":
                                    values = line.Split(';');

                                    List<int> largeur_colonne = new List<int>();
                                    foreach (String value in values)
                                    {
                                        if (int.TryParse(value, out int n))
                                        {
                                            largeur_colonne.Add(n);
                                        }
                                    }
                                    // Same parsing, for the widths saved by COLPIL.
                                    pilotage.Ajuste_taille_colonne_pilotage(largeur_colonne);
                                    break;
                            }
                        }
                    }
                }
                while (line != null);
            }
            // After all records are in, the first context becomes the active one; a file with no C
            // line skips this call.
            if (pilotage.Get_all_contexte().Count > 0)
                pilotage.Change_contexte(pilotage.Get_all_contexte()[0]);
            // The lock read from ENTETE is applied only now, after every record has been added.
            pilotage.verrouille = verrouille;
            // current_file is set only when the whole file has been read; an exception from any
            // case above leaves the previous name.
            current_file = filename;
        }

        /// <summary>
        /// Retourne le nombre de ligne du fichier.
        /// </summary>
        /// <param name="Fname">Le nom du fichier.</param>
        /// <returns></returns>
        public static int NbrLine(string Fname)
        {
            // Counts lines by incrementing before each ReadLine call, then removes the extra count
            // for the final null read.
            int NbrLines = 0;

            //Lecture du fichier.
            using (StreamReader inputreader = new StreamReader(Fname))
            {
                do
                {
                    NbrLines = NbrLines + 1;
                }
                while (inputreader.ReadLine() != null);
                inputreader.Close();
            }
            // For a two-line file the counter reaches 3 when ReadLine returns null, so 2 is
            // returned; an empty file returns 0.
            return (NbrLines - 1);
        }

        /// <summary>
        /// Import d'un fichier CSV
        /// </summary>
        /// <param name="filename">Le nom du fichier à lire.</param>
        /// <returns>La list des valeurs lus.</returns>
        public static List<string[]> ImportFile(string filename, char[] list_split)
        {
            string line;
            List<string[]> value_list = new List<string[]>();
            string[] values;

            // Any exception while opening or reading, such as a missing file, makes the method
            // return null instead of a list.
            try
            {
                line = string.Empty;
                value_list = new List<string[]>();

                // A null file name returns an empty list without opening anything, so callers must
                // handle both a null and an empty result.
                if (filename != null)
                {
                    //Lecture du fichier.
                    using (StreamReader inputreader = new StreamReader(filename))
                    {
                        // ReadLine returns null at end of file, which ends the loop without adding
                        // a row.
                        do
                        {
                            // Lit une ligne.
                            line = inputreader.ReadLine();

                            if (line != null)
                            {
                                // Splits on any of the characters in list_split, so passing ';'
                                // and ',' splits on either; an empty line adds a one-element array
                                // holding an empty string.
                                values = line.Split(list_split);
                                value_list.Add(values);
                            }

                        } while (line != null);
                    }
                }
                // Rows keep file order, and each row keeps its own field count; rows are not
                // padded to a common width.
                return value_list;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Transforme un pseudo numérique en nombre selon le séparateur décimal courant.
        /// </summary>
        /// <param name="a">Le nombre au format pseudo numérique.</param>
        /// <returns>Le nombre, ou double.MaxValue s'il n'est pas lisible.</returns>
        public static double PointVirgule(String a)
        {
            // The decimal separator of the current thread culture, for example ',' in French and
            // '.' in English.
            string fr_separator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Both '.' and ',' are turned into the culture separator, so "1.5" and "1,5" both read
            // as 1.5 in any culture. A number with a thousands separator, such as "1,234.5", ends
            // up with two separators and fails.
            a = a.Replace(".", fr_separator);
            a = a.Replace(",", fr_separator);
            a = a.Trim();
            // An unreadable string returns double.MaxValue rather than throwing; a null argument
            // has already thrown at the first Replace.
            if (!double.TryParse(a, out double result)) return double.MaxValue;
            return result;
        }

    }
}
