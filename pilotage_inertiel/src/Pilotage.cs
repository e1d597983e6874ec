/*
 * Holds dimensions (Cote), correctors (Correcteur), a sparse list of coefficients linking them,
 * and named contexts that each carry their own subset of both plus per-context import settings.
 * Structural edits are refused while the pilot is locked, are mirrored into every context, and are
 * followed by ReorderID, which renumbers ids from 1 in list order. Imported measurements feed each
 * dimension's mean. Update_ecart turns target minus mean into raw and filtered deviations, then
 * solves the It-weighted coefficient system for corrections in two passes: first the group chosen
 * by origine_first, then the other group on what the first leaves. Update_correction multiplies
 * the corrections back through the unweighted matrix to get each dimension's residual and raises
 * ecartChanged. The history and export methods snapshot measurements per control and flatten them
 * into columns.
 */
namespace pilotage_inertiel
{
  using MathNet.Numerics.LinearAlgebra;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// The getters return the live internal lists. Callers that add or remove entries through them
  /// bypass the lock test, the mirroring into contexts and the id renumbering done by the Add_ and
  /// Delete_ methods.
  /// </summary>
  public class Pilotage
  {
    public String nom;

    /// <summary>
    /// Column-width lists, one per grid. They are stored and returned by reference exactly as
    /// given; the Ajuste_ setters ignore null and keep the previous list.
    /// </summary>
    private List<int> taille_colonne_cote;

    private List<int> taille_colonne_correcteur;

    private List<int> taille_colonne_matriceX;

    private List<int> taille_colonne_matriceY;

    private List<int> taille_colonne_pilotage;

    private List<int> taille_colonne_pilotage_correcteur;

    /// <summary>
    /// When true, the add, delete, move, resize, import-setting and matrix-update methods return
    /// without changing anything. Verrouille_pilotage sets it, and Deverrouille_pilotage clears it
    /// only when the password matches.
    /// </summary>
    public bool verrouille;

    /// <summary>
    /// Global ordered list of dimensions. Its order gives the row index in
    /// Calculate_correcteur_first and Update_correction, and gives ids after ReorderID.
    /// </summary>
    private List<Cote> cote_list;

    private List<Cote> cote_list2;

    /// <summary>
    /// Global ordered list of correctors. Its order gives the column index of the full matrix and
    /// the index of the correction vector in Update_correction.
    /// </summary>
    private List<Correcteur> correcteur_list;

    /// <summary>
    /// Contexts in the order they were added. Delete_current_contexte never removes the last one
    /// and falls back to the first.
    /// </summary>
    private List<Contexte> contexte_list;

    /// <summary>
    /// Read and written only while no context is current; otherwise each context keeps its own file
    /// name.
    /// </summary>
    public String import_file_name = "";

    public String password = "";

    public bool export_csv;

    public bool export_xlsx;

    public String export_xls_file = @"C:\Garsator_reglage.xls";

    public String export_csv_file = @"C:\Garsator_reglage.cvs";

    public String export_dir = @"C:\";

    public String export_nom_fichier = "Garsator_reglage";

    public String export_Machine = "";

    public String export_piece = "";

    public String export_programme = "";

    public String export_commentaire1 = "";

    public String export_commentaire2 = "";

    public String export_excel_exemple = "";

    /// <summary>
    /// Display scale factors. The constructor and Clear reset them to 1.0.
    /// </summary>
    public float zoom_cote { get; set; }

    public float zoom_correcteur { get; set; }

    public float zoom_matrice { get; set; }

    public float zoom_pilotage_cote { get; set; }

    public float zoom_pilotage_correcteur { get; set; }

    public int precision_format = 4;

    /// <summary>
    /// Controls whether the origin-group correctors keep their solved value. When it is false,
    /// whichever pass handles the Origine correctors skips storing them, so they keep the 0 set at
    /// the start of Calculate_correcteur. This holds in both passes and for either value of
    /// origine_first.
    /// </summary>
    public bool correction_origine = true;

    /// <summary>
    /// True: active Origine correctors are solved first, then active non-origin ones on the
    /// remaining deviation. False: the two groups swap order.
    /// </summary>
    public bool origine_first = true;

    private Contexte current_contexte;

    /// <summary>
    /// When set, Update_ecart_avec_filtre asks each dimension to compute its filtered deviation
    /// from mean and measurement count, instead of using plain target minus mean.
    /// </summary>
    public bool ponderation_reglage;

    /// <summary>
    /// Enables the alpha-beta filter for dimensions whose deviation lies inside the 3·borne/√n band
    /// computed in Update_ecart_avec_filtre.
    /// </summary>
    public bool filtrage_ecart;

    /// <summary>
    /// When set, any correction whose magnitude is below its corrector's Correction_min is zeroed.
    /// In the second pass that corrector is also dropped and the system is solved again.
    /// </summary>
    public bool supprimer_petite_correction;

    /// <summary>
    /// Enables the alpha-beta filter for dimensions whose deviation lies under the normal-quantile
    /// threshold computed from each dimension's Filtre_beta.
    /// </summary>
    public bool filtrage_beta;

    public bool correction_complete;

    /// <summary>
    /// Gains one entry per Add_historique. Export_ixsato matches each dimension's history to these
    /// entries by id.
    /// </summary>
    public List<Controle_historique> controle_historique;

    /// <summary>
    /// Separators passed to General.ImportFile, in the order ; , tab. Change_list_split rebuilds
    /// it, and Import_file calls that first; Get_nb_mesure_complete passes it as it stands.
    /// </summary>
    private char[] list_split;

    /// <summary>
    /// The three separator flags all start true, so by default Change_list_split includes
    /// semicolon, comma and tab.
    /// </summary>
    public bool split_point_virgule { get; set; }

    public bool split_virgule { get; set; }

    public bool split_tabulation { get; set; }

    /// <summary>
    /// Coefficient entries keyed by dimension and corrector objects, not positions. A pair with no
    /// entry reads as 0 in Get_matrice_value and createMatrixFromCoefficent.
    /// </summary>
    public List<CoefficientMatrice> matrice_list;

    /// <summary>
    /// Creates context C_0 and makes it current before any dimension exists. The field list_split
    /// stays null until Change_list_split runs.
    /// </summary>
    public Pilotage()
    {
      this.nom = "";
      split_point_virgule = true;
      split_virgule = true;
      split_tabulation = true;
      this.cote_list = new List<Cote>();
      this.cote_list2 = new List<Cote>();
      this.correcteur_list = new List<Correcteur>();
      this.contexte_list = new List<Contexte>();
      this.matrice_list = new List<CoefficientMatrice>();
      this.taille_colonne_cote = new List<int>();
      this.taille_colonne_correcteur = new List<int>();
      this.taille_colonne_matriceX = new List<int>();
      this.taille_colonne_matriceY = new List<int>();
      this.taille_colonne_pilotage = new List<int>();
      this.taille_colonne_pilotage_correcteur = new List<int>();
      zoom_cote = 1.0f;
      zoom_correcteur = 1.0f;
      zoom_matrice = 1.0f;
      zoom_pilotage_cote = 1.0f;
      zoom_pilotage_correcteur = 1.0f;

      controle_historique = new List<Controle_historique>();

      // The lists are still empty at this point, so C_0 starts with no dimensions or correctors
      // and receives them later as they are added.
      this.Add_contexte();
      this.Change_contexte(contexte_list[0]);

      Cote.Initialise_id();
      Correcteur.Initialise_id();

      // Subscribing these no-op handlers keeps both events non-null. Calculate_correcteur and
      // Update_correction invoke them directly.
      this.correcteurChanged += (e) => { this.CorrecteurChanged(e); };

      this.ecartChanged += (e) => { this.EcartChanged(e); };
    }

    /// <summary>
    /// Resets content and options but leaves no context and current_contexte null. It keeps
    /// verrouille, password, the export settings, the split flags and import_file_name. Afterwards
    /// Get_contexte_cote(int) recreates a listed C_0, whereas Get_current_contexte makes an
    /// unlisted one.
    /// </summary>
    public void Clear()
    {
      this.nom = "";
      this.cote_list = new List<Cote>();
      this.correcteur_list = new List<Correcteur>();
      this.contexte_list = new List<Contexte>();
      this.matrice_list = new List<CoefficientMatrice>();
      this.ponderation_reglage = false;
      this.filtrage_ecart = false;
      this.supprimer_petite_correction = false;
      this.filtrage_beta = false;
      this.correction_complete = false;
      this.current_contexte = null;
      this.taille_colonne_cote = new List<int>();
      this.taille_colonne_correcteur = new List<int>();
      this.taille_colonne_matriceX = new List<int>();
      this.taille_colonne_matriceY = new List<int>();
      this.taille_colonne_pilotage = new List<int>();
      this.taille_colonne_pilotage_correcteur = new List<int>();
      zoom_cote = 1.0f;
      zoom_correcteur = 1.0f;
      zoom_matrice = 1.0f;
      zoom_pilotage_cote = 1.0f;
      zoom_pilotage_correcteur = 1.0f;
      this.controle_historique = new List<Controle_historique>();
    }

    /// <summary>
    /// Ids become position plus one in each global list, so after any insert, delete or move an id
    /// may name a different item. Example: deleting the second of three dimensions turns ids 1,2,3
    /// into 1,2, and the former third now has id 2.
    /// </summary>
    public void ReorderID()
    {
      int id = 1;
      foreach (var c in Get_all_cote())
      {
        c.Id = id++;
      }
      id = 1;
      foreach (var c in Get_all_correcteur())
      {
        c.Id = id++;
      }
    }

    public event CorrecteurChangedEventHandler correcteurChanged;

    public event EcartChangedEventHandler ecartChanged;

    private void CorrecteurChanged(CorrecteurChangedEventArgs e)
    {
    }

    private void EcartChanged(EcartChangedEventArgs e)
    {
    }

    public void Ajuste_taille_colonne_cote(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_cote = list;
    }

    public void Ajuste_taille_colonne_correcteur(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_correcteur = list;
    }

    public void Ajuste_taille_colonne_matriceX(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_matriceX = list;
    }

    public void Ajuste_taille_colonne_matriceY(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_matriceY = list;
    }

    public void Ajuste_taille_colonne_pilotage(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_pilotage = list;
    }

    public void Ajuste_taille_colonne_pilotage_correcteur(List<int> list)
    {
      if (list == null)
      {
        return;
      }
      this.taille_colonne_pilotage_correcteur = list;
    }

    public List<int> Get_taille_colonne_cote()
    {
      return this.taille_colonne_cote;
    }

    public List<int> Get_taille_colonne_correcteur()
    {
      return this.taille_colonne_correcteur;
    }

    public List<int> Get_taille_colonne_matriceX()
    {
      return this.taille_colonne_matriceX;
    }

    public List<int> Get_taille_colonne_matriceY()
    {
      return this.taille_colonne_matriceY;
    }

    public List<int> Get_taille_colonne_pilotage()
    {
      return this.taille_colonne_pilotage;
    }

    public List<int> Get_taille_colonne_pilotage_correcteur()
    {
      return this.taille_colonne_pilotage_correcteur;
    }

    public bool Deverrouille_pilotage(String pass)
    {
      if (this.password == pass)
      {
        this.verrouille = false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Locks only when both entries are equal, and stores that value as the new password. A
    /// mismatch leaves both the lock and the password unchanged.
    /// </summary>
    public bool Verrouille_pilotage(String pass, String pass2)
    {
      if (pass == pass2)
      {
        this.verrouille = true;
        this.password = pass;
        return true;
      }
      return false;
    }

    public bool Est_verrouille()
    {
      return this.verrouille;
    }

    /// <summary>
    /// Replaces the password without touching the lock state.
    /// </summary>
    public void Set_password(String _password)
    {
      this.password = _password;
    }

    public String Get_password()
    {
      return this.password;
    }

    /// <summary>
    /// The new context is named C_n, where n is the count before adding. Example: after deleting
    /// C_1 from C_0..C_2, the next one is another C_2, and Get_contexte(String) then returns the
    /// first match.
    /// </summary>
    public void Add_contexte()
    {
      if (verrouille == true)
      {
        return;
      }
      Add_contexte(new Contexte("C_" + contexte_list.Count.ToString()));
    }

    /// <summary>
    /// Copies every global dimension and corrector into the added context, so it starts with all of
    /// them. Add_contexte_empty adds a context without copying.
    /// </summary>
    public void Add_contexte(Contexte c)
    {
      if (verrouille == true)
      {
        return;
      }
      this.contexte_list.Add(c);
      foreach (Cote cote in this.cote_list)
      {
        c.Add_cote(cote, this);
      }

      foreach (Correcteur corr in this.correcteur_list)
      {
        c.Add_correcteur(corr, this);
      }
    }

    public void Add_contexte_empty(Contexte c)
    {
      if (verrouille == true)
      {
        return;
      }
      this.contexte_list.Add(c);
    }

    public Contexte Get_contexte(int n)
    {
      if (n >= 0 & n < this.contexte_list.Count)
      {
        return this.contexte_list[n];
      }
      return null;
    }

    public Contexte Get_contexte(String nom)
    {
      foreach (Contexte c in this.contexte_list)
      {
        if (c.nom == nom)
        {
          return c;
        }
      }
      return null;
    }

    /// <summary>
    /// If none is current, a new C_0 context, not added to the list, becomes the current one.
    /// </summary>
    public Contexte Get_current_contexte()
    {
      if (this.current_contexte == null)
      {
        this.current_contexte = new Contexte("C_0");
      }
      return this.current_contexte;
    }

    public List<Contexte> Get_all_contexte()
    {
      return this.contexte_list;
    }

    /// <summary>
    /// Accepts any context, including one not in the list or null. There is no lock test, so
    /// switching still works while locked.
    /// </summary>
    public void Change_contexte(Contexte c)
    {
      this.current_contexte = c;
    }

    /// <summary>
    /// Refuses to delete the only remaining context. If the current context is not in the list,
    /// Remove does nothing, yet current still moves to the first listed context.
    /// </summary>
    public void Delete_current_contexte()
    {
      if (verrouille == true)
      {
        return;
      }
      if (this.current_contexte == null)
      {
        return;
      }
      if (this.contexte_list.Count == 1)
      {
        return;
      }
      this.contexte_list.Remove(this.current_contexte);
      if (this.contexte_list.Count > 0)
      {
        this.current_contexte = this.contexte_list[0];
      }
      else
      {
        this.current_contexte = null;
      }
    }

    /// <summary>
    /// Returns cote_OK as soon as a nonzero coefficient exists for the dimension and the dimension
    /// belongs to the current context (or to the global list when no context is current). Otherwise
    /// it returns cote_vide, including when all of the dimension's entries hold 0.
    /// </summary>
    public Cause_erreur Cote_sans_valeur(Cote cote)
    {
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.cote == cote & m.value != 0 & Get_contexte_cote().Contains(cote))
        {
          return Cause_erreur.cote_OK;
        }
      }
      return Cause_erreur.cote_vide;
    }

    /// <summary>
    /// Counts nonzero entries for the dimension, one per entry, and only if the dimension is in the
    /// current context. It does not check whether each corrector is in that context. It expects
    /// current_contexte to be set.
    /// </summary>
    public int Nb_correcteur(Cote cote)
    {
      int nb = 0;
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.cote == cote & m.value != 0 & current_contexte.Contains_cote(m.cote))
        {
          nb++;
        }
      }
      return nb;
    }

    /// <summary>
    /// Mirror of Nb_correcteur: counts nonzero entries for the corrector when the corrector belongs
    /// to the current context.
    /// </summary>
    public int Nb_cote(Correcteur corr)
    {
      int nb = 0;
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.correcteur == corr & m.value != 0 & current_contexte.Contains_correcteur(m.correcteur))
        {
          nb++;
        }
      }
      return nb;
    }

    public void Add_cote(System.String name)
    {
      if (verrouille == true)
      {
        return;
      }
      Cote cote = new Cote(name);
      this.Add_cote(cote);
    }

    /// <summary>
    /// Only grows the list: a smaller or equal nb changes nothing. Each new dimension is named
    /// cote_ followed by its index and is pushed into every context.
    /// </summary>
    public void Set_nb_cote(System.Int32 nb)
    {
      if (verrouille == true)
      {
        return;
      }
      if (nb > this.cote_list.Count)
      {
        for (int i = this.cote_list.Count; i < nb; i++)
        {
          Add_cote();
        }
      }
    }

    public void Add_cote()
    {
      if (verrouille == true)
      {
        return;
      }
      Add_cote("cote_" + this.cote_list.Count.ToString());
    }

    /// <summary>
    /// The name uses the current count, not the index. Returns null when locked, so callers must
    /// handle a null dimension.
    /// </summary>
    public Cote Add_cote_atIndex(int index)
    {
      if (verrouille == true)
      {
        return null;
      }
      Cote cote = new Cote("cote_" + this.cote_list.Count.ToString());
      Add_cote(cote, index);
      return cote;
    }

    public void Add_cote(Cote c)
    {
      if (verrouille == true)
      {
        return;
      }
      Add_cote(c, -1);
    }

    /// <summary>
    /// A negative or out-of-range index appends. Example: index 5 with three dimensions makes the
    /// new one the fourth. Every context then receives it, and ids are renumbered.
    /// </summary>
    public void Add_cote(Cote c, int index)
    {
      if (verrouille == true)
      {
        return;
      }
      if (index < 0)
      {
        this.cote_list.Add(c);
      }
      else
      {
        if (index > -1 & index < this.cote_list.Count)
        {
          this.cote_list.Insert(index, c);
        }
        else
        {
          this.cote_list.Add(c);
        }
      }
      foreach (Contexte contexte in this.contexte_list)
      {
        contexte.Add_cote(c, this);
      }
      ReorderID();
    }

    /// <summary>
    /// Always appends, and hands the dimension to each context through Add_cote_simple instead of
    /// Add_cote.
    /// </summary>
    public void Add_cote_simple(Cote cote)
    {
      if (verrouille == true)
      {
        return;
      }
      this.cote_list.Add(cote);
      foreach (Contexte contexte in this.contexte_list)
      {
        contexte.Add_cote_simple(cote, this);
      }
      ReorderID();
    }

    public Cote Get_cote(int i)
    {
      if (i < 0 || i > this.cote_list.Count - 1)
      {
        return null;
      }
      return cote_list.ElementAt(i);
    }

    public Cote Get_cote(String nom)
    {
      foreach (Cote c in this.cote_list)
      {
        if (c.Nom == nom)
        {
          return c;
        }
      }
      return null;
    }

    public Cote Get_cote_by_id(int id)
    {
      foreach (Cote c in this.cote_list)
      {
        if (c.Id == id)
        {
          return c;
        }
      }
      return null;
    }

    public List<Cote> Get_all_cote()
    {
      return cote_list;
    }

    public Cote get_all_cote(int i)
    {
      if (i < 0 || i > this.Get_all_cote().Count - 1)
      {
        return null;
      }
      return this.Get_all_cote().ElementAt(i);
    }

    /// <summary>
    /// Gives the current context's dimensions when one is current, else the global list. Deviation,
    /// filtering and correction work only on this list.
    /// </summary>
    public List<Cote> Get_contexte_cote()
    {
      if (this.current_contexte == null)
      {
        return this.cote_list;
      }
      else
      {
        return current_contexte.get_all_cote();
      }
    }

    /// <summary>
    /// Creates and selects a context when none is current; if the pilot is locked, Add_contexte adds
    /// nothing, current stays null and the dimension is taken from the global list.
    /// </summary>
    public Cote Get_contexte_cote(int i)
    {
      if (this.current_contexte == null)
      {
        this.Add_contexte();
        this.current_contexte = Get_contexte(0);
      }
      if (i > -1 & i < this.Get_contexte_cote().Count)
      {
        return this.Get_contexte_cote()[i];
      }
      return null;
    }

    /// <summary>
    /// An out-of-range index deletes nothing but still renumbers ids.
    /// </summary>
    public void Delete_cote(int i)
    {
      if (verrouille == true)
      {
        return;
      }
      if (i >= 0 & i < this.cote_list.Count)
      {
        Cote c = this.cote_list[i];
        this.Delete_cote(c);
      }
      ReorderID();
    }

    /// <summary>
    /// Removes the dimension from the contexts, then its coefficients, then the global list, so no
    /// coefficient entry keeps pointing at the removed dimension.
    /// </summary>
    public void Delete_cote(Cote c)
    {
      if (verrouille == true)
      {
        return;
      }
      foreach (Contexte contexte in this.contexte_list)
      {
        contexte.Remove_cote(c, this);
      }
      this.matrice_list.RemoveAll(_c => _c.cote == c);
      this.cote_list.Remove(c);
      ReorderID();
    }

    /// <summary>
    /// Removes the last dimension as Delete_cote(Cote) does, from the contexts and coefficients too.
    /// </summary>
    public void Delete_cote()
    {
      if (verrouille == true)
      {
        return;
      }
      if (this.cote_list.Count > 0)
      {
        this.Delete_cote(this.cote_list[this.cote_list.Count - 1]);
      }
    }

    /// <summary>
    /// Swaps the dimension with the one above it; index 0 or an out-of-range index does nothing.
    /// Coefficients are keyed by the dimension object, so they follow it without any row change.
    /// Each context is told to move it too.
    /// </summary>
    public void Monter_cote_atIndex(int index)
    {
      if (index > 0 & index < this.cote_list.Count)
      {
        if (verrouille == true)
        {
          return;
        }
        Cote c = this.cote_list[index];
        this.cote_list.Remove(c);
        this.cote_list.Insert(index - 1, c);
        ModifierLigneMatrice(index, index - 1);
        foreach (Contexte contexte in this.contexte_list)
        {
          contexte.Monter_cote(c, this);
        }
        ReorderID();
      }
    }

    /// <summary>
    /// Swaps the dimension with the one below it. Only indexes 0 to Count-2 act; for example, with
    /// three dimensions only 0 and 1 move.
    /// </summary>
    public void Descendre_cote_atIndex(int index)
    {
      if (index > -1 & index < this.cote_list.Count - 1)
      {
        if (verrouille == true)
        {
          return;
        }
        Cote c = this.cote_list[index];
        this.cote_list.Remove(c);
        this.cote_list.Insert(index + 1, c);
        ModifierLigneMatrice(index, index + 1);
        foreach (Contexte contexte in this.contexte_list)
        {
          contexte.Descendre_cote(c, this);
        }
        ReorderID();
      }
    }

    /// <summary>
    /// Same as Monter_cote_atIndex for correctors. Coefficients follow the corrector object, and
    /// each context moves it as well.
    /// </summary>
    public void Monter_correcteur_atIndex(int index)
    {
      if (index > 0 & index < this.correcteur_list.Count)
      {
        if (verrouille == true)
        {
          return;
        }
        Correcteur c = this.correcteur_list[index];
        this.correcteur_list.Remove(c);
        this.correcteur_list.Insert(index - 1, c);
        ModifierColonneMatrice(index, index - 1);
        foreach (Contexte contexte in this.contexte_list)
        {
          contexte.Monter_correcteur(c, this);
        }
        ReorderID();
      }
    }

    /// <summary>
    /// Moves a corrector one place down. The last index is ignored, because nothing lies below it.
    /// </summary>
    public void Descendre_correcteur_atIndex(int index)
    {
      if (index > -1 & index < this.correcteur_list.Count - 1)
      {
        if (verrouille == true)
        {
          return;
        }
        Correcteur c = this.correcteur_list[index];
        this.correcteur_list.Remove(c);
        this.correcteur_list.Insert(index + 1, c);
        ModifierColonneMatrice(index, index + 1);
        foreach (Contexte contexte in this.contexte_list)
        {
          contexte.Descendre_correcteur(c, this);
        }
        ReorderID();
      }
    }

    public void ModifierLigneMatrice(int index, int newIndex)
    {
    }

    public void ModifierColonneMatrice(int index, int newIndex)
    {
    }

    /// <summary>
    /// Checks the corrector against the correctors of its own group, taken from its Origine flag.
    /// </summary>
    public Cause_erreur Correcteur_sans_valeur(Correcteur corr)
    {
      return Correcteur_sans_valeur(corr, corr.Origine);
    }

    /// <summary>
    /// Classifies a corrector for the UI, against the current context's dimensions.
    /// </summary>
    public Cause_erreur Correcteur_sans_valeur(Correcteur corr, bool origine)
    {
      List<Cote> cote_local = Get_contexte_cote();

      List<Correcteur> correcteur_local = new List<Correcteur>();

      bool sans_valeur = true;

      // Any entry counts as a value here, even one holding 0. This differs from Cote_sans_valeur,
      // which needs a nonzero value.
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.correcteur == corr)
        {
          sans_valeur = false;
        }
      }
      if (sans_valeur == true)
      {
        return Cause_erreur.correcteur_vide;
      }

      // Only correctors of the same group (Origine equal to origine) from the current context are
      // compared. Actif is not considered.
      foreach (Correcteur c in Get_contexte_correcteur())
      {
        if (origine == c.Origine)
        {
          correcteur_local.Add(c);
        }
      }

      if (cote_local.Count == 0)
      {
        return Cause_erreur.cote_local_vide;
      }
      else
      {
        if (correcteur_local.Count == 0)
        {
          return Cause_erreur.correcteur_OK;
        }
        else
        {
          // More columns than rows cannot all be independent. Example: 4 correctors on 3
          // dimensions give a rank of at most 3.
          if (correcteur_local.Count > cote_local.Count)
          {
            return Cause_erreur.trop_correcteurs;
          }
          else
          {
            // Rank is taken on the It-weighted matrix, built the same way as in the solve.
            Matrix<double> matrice_cote_correcteur = createMatrixFromCoefficent(cote_local, correcteur_local, true);
            int rang = matrice_cote_correcteur.Rank();

            // If the rank does not drop when the corrector is removed, its column lies in the span
            // of the others. Example: columns (1,0) and (2,0) have rank 1 together, and still rank
            // 1 without the second, so the second is collinear.
            if (correcteur_local.IndexOf(corr) > -1)
            {
              try
              {
                correcteur_local.Remove(corr);
                if (createMatrixFromCoefficent(cote_local, correcteur_local, true).Rank() >= rang)
                {
                  return Cause_erreur.correcteur_colineaire;
                }
                return Cause_erreur.correcteur_OK;
              }
              catch (Exception e)
              {
                return Cause_erreur.correcteur_OK;
              }
            }
            else
            {
              // A corrector that has coefficients but is not in the current context's group list
              // is reported OK.
              return Cause_erreur.correcteur_OK;
            }
          }
        }
      }
    }

    public void Add_correcteur(System.String name)
    {
      if (verrouille == true)
      {
        return;
      }
      Correcteur correcteur = new Correcteur(name);
      this.Add_correcteur(correcteur);
    }

    /// <summary>
    /// Only grows the list. New correctors are named C followed by their index;
    /// Add_correcteur_atIndex uses the prefix corr_ instead.
    /// </summary>
    public void Set_nb_correcteur(System.Int32 nb)
    {
      if (verrouille == true)
      {
        return;
      }
      if (nb > this.correcteur_list.Count)
      {
        for (int i = this.correcteur_list.Count; i < nb; i++)
        {
          Add_correcteur();
        }
      }
      ReorderID();
    }

    public void Add_correcteur()
    {
      if (verrouille == true)
      {
        return;
      }
      Add_correcteur("C" + this.correcteur_list.Count.ToString());
    }

    public void Add_correcteur_atIndex(int index)
    {
      if (verrouille == true)
      {
        return;
      }
      Add_correcteur(new Correcteur("corr_" + this.correcteur_list.Count.ToString()), index);
    }

    public void Add_correcteur(Correcteur c)
    {
      if (verrouille == true)
      {
        return;
      }
      Add_correcteur(c, -1);
    }

    /// <summary>
    /// Any index past the last position appends, including index == Count. Every context receives
    /// the corrector, then ids are renumbered.
    /// </summary>
    public void Add_correcteur(Correcteur c, int index)
    {
      if (verrouille == true)
      {
        return;
      }
      if (index < 0 || index > this.correcteur_list.Count - 1)
      {
        this.correcteur_list.Add(c);
      }
      else
      {
        this.correcteur_list.Insert(index, c);
      }
      foreach (Contexte contexte in this.contexte_list)
      {
        contexte.Add_correcteur(c, this);
      }
      ReorderID();
    }

    public Correcteur Get_correcteur(String nom)
    {
      foreach (Correcteur c in this.correcteur_list)
      {
        if (c.Nom == nom)
        {
          return c;
        }
      }
      return null;
    }

    public Correcteur Get_correcteur_by_id(int id)
    {
      foreach (Correcteur c in this.correcteur_list)
      {
        if (c.Id == id)
        {
          return c;
        }
      }
      return null;
    }

    public List<Correcteur> Get_all_correcteur()
    {
      return correcteur_list;
    }

    /// <summary>
    /// An out-of-range index makes ElementAt throw, and the catch turns that into null.
    /// </summary>
    public Correcteur Get_all_correcteur(int i)
    {
      try
      {
        return this.Get_all_correcteur().ElementAt(i);
      }
      catch (Exception e)
      {
        return null;
      }
    }

    /// <summary>
    /// Gives the current context's correctors when one is current, else the global list.
    /// </summary>
    public List<Correcteur> Get_contexte_correcteur()
    {
      if (this.current_contexte == null)
      {
        return this.correcteur_list;
      }
      else
      {
        return this.current_contexte.Get_all_correcteur();
      }
    }

    public Correcteur Get_contexte_correcteur(int j)
    {
      if (j < 0 || j > this.Get_contexte_correcteur().Count - 1)
      {
        return null;
      }
      return this.Get_contexte_correcteur().ElementAt(j);
    }

    public void Delete_correcteur(int i)
    {
      if (verrouille == true)
      {
        return;
      }
      if (i >= 0 & i < this.correcteur_list.Count)
      {
        Correcteur c = this.correcteur_list[i];
        this.Delete_correcteur(c);
      }
      ReorderID();
    }

    /// <summary>
    /// Like Delete_cote(), this removes the last corrector from contexts and matrice_list too.
    /// </summary>
    public void Delete_correcteur()
    {
      if (verrouille == true)
      {
        return;
      }
      if (this.correcteur_list.Count > 0)
      {
        this.Delete_correcteur(this.correcteur_list[this.correcteur_list.Count - 1]);
      }
    }

    /// <summary>
    /// Removes the corrector in the same order as Delete_cote(Cote): contexts, then coefficients,
    /// then the global list.
    /// </summary>
    public void Delete_correcteur(Correcteur c)
    {
      if (verrouille == true)
      {
        return;
      }
      foreach (Contexte contexte in this.contexte_list)
      {
        contexte.Remove_correcteur(c, this);
      }
      this.matrice_list.RemoveAll(_c => _c.correcteur == c);
      this.correcteur_list.Remove(c);
      ReorderID();
    }

    /// <summary>
    /// With a context current, the name is stored in that context, so each context imports its own
    /// file.
    /// </summary>
    public void Set_import_filename(String filename)
    {
      if (verrouille == true)
      {
        return;
      }
      if (this.current_contexte == null)
      {
        this.import_file_name = filename;
      }
      else
      {
        this.current_contexte.Set_import_filename(filename);
      }
    }

    /// <summary>
    /// Records which row and column of the imported table hold this dimension's measure in the
    /// current context; Import_file reads them back. Does nothing without a current context.
    /// </summary>
    public void Set_import_coefficent(Cote c, int importRow, int importCol)
    {
      if (verrouille == true)
      {
        return;
      }
      if (this.current_contexte == null)
      {
        return;
      }
      this.current_contexte.Update_import_coefficent(c, importRow, importCol);
    }

    public String Get_import_coefficent_address(Cote c)
    {

      return current_contexte.Get_import_coefficent_address(c);
    }

    /// <summary>
    /// Returns -1 without a current context. Import_file treats -1 as no mapping and skips the
    /// dimension.
    /// </summary>
    public int Get_import_coefficent_row(Cote c)
    {
      if (this.current_contexte == null)
      {
        return -1;
      }
      return this.current_contexte.Get_import_coefficent_row(c);
    }

    public int Get_import_coefficent_col(Cote c)
    {
      if (this.current_contexte == null)
      {
        return -1;
      }
      return this.current_contexte.Get_import_coefficent_col(c);
    }

    public String Get_import_filename()
    {
      if (this.current_contexte == null)
      {
        return this.import_file_name;
      }
      else
      {
        return this.current_contexte.Get_import_filename();
      }
    }

    /// <summary>
    /// Updates value and formula on every entry matched by searching_coefficient. It adds an entry
    /// only for a nonzero value. So setting 0 on a missing pair stores nothing, while setting 0 on
    /// an existing pair keeps an entry holding 0.
    /// </summary>
    public void UpdateMatrice(Cote _cote, Correcteur _corr, double value, String formula)
    {
      if (verrouille == true)
      {
        return;
      }

      bool maj = false;
      foreach (CoefficientMatrice cm in this.matrice_list)
      {
        if (cm.searching_coefficient(_cote, _corr))
        {
          cm.value = value;
          cm.formula = formula;
          maj = true;
        }
      }
      if (maj == false & value != 0)
      {
        this.matrice_list.Add(new CoefficientMatrice(_cote, _corr, value, formula));
      }
    }

    /// <summary>
    /// Takes global row and column positions. Unlike UpdateMatrice, it leaves an existing entry's
    /// formula untouched, and it adds an entry even when the value is 0.
    /// </summary>
    public void UpdateMatriceValue(int i, int j, double value, String formula)
    {
      if (verrouille == true)
      {
        return;
      }

      if (i < 0 || i > this.cote_list.Count - 1 || j < 0 || j > this.correcteur_list.Count - 1)
      {
        return;
      }
      Cote _cote = cote_list.ElementAt(i);
      Correcteur _corr = correcteur_list.ElementAt(j);
      if (i < 0 || j < 0)
      {
        return;
      }

      bool maj = false;
      foreach (CoefficientMatrice cm in this.matrice_list)
      {
        if (cm.searching_coefficient(_cote, _corr))
        {
          cm.value = value;
          maj = true;
        }
      }
      if (maj == false)
      {
        this.matrice_list.Add(new CoefficientMatrice(_cote, _corr, value, formula));
      }
    }

    /// <summary>
    /// Builds a dense matrix with rows for dimensions and columns for correctors, in the order of
    /// the given lists. Missing pairs stay 0, entries outside either list are skipped, and if
    /// several entries hit one cell the last one wins. With ponderation, each value is divided by
    /// its dimension's It; example: 0.5 with It 0.2 gives 2.5.
    /// </summary>
    public Matrix<double> createMatrixFromCoefficent(List<Cote> cote_local, List<Correcteur> correcteur_local, bool ponderation)
    {
      Matrix<double> matrice = Matrix<double>.Build.Dense(cote_local.Count, correcteur_local.Count);
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (cote_local.Contains(m.cote))
        {
          int i = cote_local.IndexOf(m.cote);
          if (correcteur_local.Contains(m.correcteur))
          {
            int j = correcteur_local.IndexOf(m.correcteur);
            if (ponderation == true)
            {
              matrice[i, j] = m.value / m.cote.It;
            }
            else
            {
              matrice[i, j] = m.value;
            }
          }
        }
      }

      return matrice;
    }

    /// <summary>
    /// Returns the first matching entry's value, or 0 when no entry exists, matching the matrix
    /// default.
    /// </summary>
    public double Get_matrice_value(Cote cote, Correcteur correcteur)
    {
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.cote == cote & m.correcteur == correcteur)
        {
          return m.value;
        }
      }
      return 0;
    }

    /// <summary>
    /// Returns "0" when no entry exists, consistent with the value default of 0.
    /// </summary>
    public String Get_matrice_formula(Cote cote, Correcteur correcteur)
    {
      foreach (CoefficientMatrice m in matrice_list)
      {
        if (m.cote == cote & m.correcteur == correcteur)
        {
          return m.formula;
        }
      }
      return "0";
    }



    /// <summary>
    /// Entry point of the computation. It resets each context dimension's alpha-beta filter state,
    /// recomputes deviations, then solves corrections. The bool result comes from
    /// Calculate_correcteur.
    /// </summary>
    public bool Update_ecart()
    {
      foreach (var c in Get_contexte_cote())
      {
        c.Initialise_filtre_alpha_beta();
      }
      return Update_ecart_avec_filtre();
    }

    private bool Update_ecart_avec_filtre()
    {
      foreach (Cote c in this.Get_contexte_cote())
      {
        // The raw deviation is target minus mean. The filtered deviation starts equal to it and is
        // replaced in the steps below.
        c.Set_ecart(c.Cible - c.Get_moyenne());
        c.Set_ecart_filtre(c.Cible - c.Get_moyenne());

        // Example: It 0.6 and Cp 1.2 give borne 0.6/1.2/6 = 0.0833 and ecarttype_cible 0.1.
        double borne = c.It / c.Cp / 6.0;
        double ecarttype_cible = c.It / 6.0;

        if (ponderation_reglage)
        {
          c.Calculate_ecart_filtre(c.Get_moyenne(), c.mesure.Get_nb_mesure());
        }
        else
        {
          // With no measurements the filtered deviation is 0, so an unmeasured dimension requests
          // no correction unless the weighting branch above ran.
          if (c.mesure.Get_nb_mesure() > 0)
          {
            c.Set_ecart_filtre(c.Cible - c.Get_moyenne());
          }
          else
          {
            c.Set_ecart_filtre(0);
          }
        }

        // The filter applies only when the raw deviation is inside 3·borne/√n. Example: borne
        // 0.0833 and n 4 give 0.125, so deviation 0.1 is filtered and 0.2 is not. With no
        // measurements the filter runs unconditionally.
        if (filtrage_ecart)
        {
          double nb_mesure = c.mesure.Get_nb_mesure();
          double bornes = 0.0;
          if (nb_mesure > 0)
          {
            bornes = 3 * borne / Math.Sqrt(nb_mesure);
            if (Math.Abs(c.Get_ecart()) < bornes)
            {
              c.Filtre_alpha_beta();
            }
          }
          else
          {
            c.Filtre_alpha_beta();
          }
        }

        // beta is the standard normal quantile at 1 − Filtre_beta; Filtre_beta 0.05 gives about
        // 1.645. Example: σ 0.1, borne 0.06, n 4 give √(0.01−0.0036) + 1.645·0.03 ≈ 0.08 + 0.049 =
        // 0.129. When borne exceeds ecarttype_cible the root is NaN, the comparison is false, and
        // no filtering happens.
        if (filtrage_beta)
        {
          double nb_mesure = c.mesure.Get_nb_mesure();
          double beta = new Accord.Statistics.Distributions.Univariate.NormalDistribution(0, 1).InverseDistributionFunction(1 - c.Filtre_beta);
          if (nb_mesure > 0)
          {
            double beta_valeur = Math.Sqrt(ecarttype_cible * ecarttype_cible - borne * borne) + beta * borne / Math.Sqrt(nb_mesure);
            if (Math.Abs(c.Get_ecart()) < beta_valeur)
            {
              c.Filtre_alpha_beta();
            }
          }
        }
      }
      // Corrections are solved only after every context dimension has its filtered deviation.
      return Calculate_correcteur();
    }

    /// <summary>
    /// Copies the context lists because the second-pass pruning removes correctors from its list
    /// argument. Working on copies leaves the context's own lists intact.
    /// </summary>
    private bool Calculate_correcteur()
    {
      List<Cote> cote_local = new List<Cote>();

      List<Correcteur> correcteur_local = new List<Correcteur>();

      foreach (Cote c in this.Get_contexte_cote())
      {
        cote_local.Add(c);
      }

      foreach (Correcteur c in this.Get_contexte_correcteur())
      {
        correcteur_local.Add(c);
      }

      return this.Calculate_correcteur(cote_local, correcteur_local);
    }

    /// <summary>
    /// Checks only the shape: there must be at least as many dimensions as correctors. Rank is not
    /// tested here, so a rank-deficient matrix still goes to Solve.
    /// </summary>
    private bool Matrice_inversible(List<Cote> _cote_local, List<Correcteur> _correcteur_local)
    {
      if (_cote_local.Count < _correcteur_local.Count)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// First pass. It solves for the active correctors of the group chosen by origine_first and may
    /// store their corrections. It then records, on every global dimension, the deviation those
    /// corrections produce as ecart_apres_origine, which the second pass subtracts. It returns
    /// false when that group has no active corrector or there are no dimensions.
    /// </summary>
    private bool Calculate_correcteur_first(List<Cote> _cote_local, List<Correcteur> _correcteur_local)
    {
      List<Cote> cote_local = new List<Cote>();

      List<Correcteur> correcteur_local = new List<Correcteur>();

      foreach (Cote c in _cote_local)
      {
        cote_local.Add(c);
      }

      bool correcteur_origine = false;
      foreach (Correcteur c in _correcteur_local)
      {
        if (this.origine_first)
        {
          if (c.Actif == true && c.Origine == true)
          {
            correcteur_local.Add(c);
            correcteur_origine = true;
          }
        }
        else
        {
          if (c.Actif == true && c.Origine == false)
          {
            correcteur_local.Add(c);
            correcteur_origine = true;
          }
        }
      }

      if (correcteur_origine == false)
      {
        return false;
      }

      if (this.cote_list.Count == 0)
      {
        return false;
      }



      // Each entry is the filtered deviation divided by It, matching the weighted matrix. A
      // dimension whose deviation is not valid contributes 0/It = 0. Global dimensions outside the
      // local list are ignored.
      Vector<double> delta_cote = Vector<double>.Build.Dense(cote_local.Count);
      for (int j = 0; j < this.cote_list.Count; j++)
      {
        double e = this.cote_list[j].Get_ecart_filtre();
        if (cote_local.Contains(this.cote_list[j]))
        {
          int index = cote_local.IndexOf(this.cote_list[j]);
          if (this.cote_list[j].Get_ecart_valid())
          {
            delta_cote[index] = e;
          }
          delta_cote[index] = delta_cote[index] / this.cote_list[j].It;
        }
      }

      // Example: one dimension with weighted coefficient 2 and weighted deviation 0.4 gives a
      // correction of 0.2 for that corrector.
      Vector<double> correction_local_origine = this.createMatrixFromCoefficent(cote_local, correcteur_local, true).Solve(delta_cote);
      for (int i = 0; i < correcteur_local.Count; i++)
      {
        // When origine_first is true, this group is the Origine one and is stored only if
        // correction_origine is on. When origine_first is false, the group is the non-origin one
        // and is always stored.
        if (this.correction_origine)
        {
          if (origine_first)
          {
            if (origine_first)
            {
              double value_correcteur_local_origine = correction_local_origine[i];
              if (this.correcteur_list.Contains(correcteur_local[i]))
              {
                int index = this.correcteur_list.IndexOf(correcteur_local[i]);
                this.correcteur_list[index].Correction = value_correcteur_local_origine;
              }
            }
          }
        }
        if (!origine_first)
        {
          double value_correcteur_local_origine = correction_local_origine[i];
          if (this.correcteur_list.Contains(correcteur_local[i]))
          {
            int index = this.correcteur_list.IndexOf(correcteur_local[i]);
            this.correcteur_list[index].Correction = value_correcteur_local_origine;
          }
        }
      }
      // Corrections below Correction_min are zeroed when supprimer_petite_correction is on. This
      // pass does not solve again after zeroing.
      int sc = 0;
      foreach (Correcteur c in this.correcteur_list)
      {
        if (correcteur_local.Contains(c))
        {
          double cor = c.Correction;
          Double value_min = c.Correction_min;
          if (Math.Abs(cor) < value_min)
          {
            if (supprimer_petite_correction == true)
            {
              c.Correction = 0;
              correcteur_local.Remove(c);
              sc++;
            }
          }
        }
      }


      // Reprendre le calcul des écarts sans les coefficients de l'origine
      Vector<double> correcteur2 = Vector<double>.Build.Dense(correcteur_list.Count);
      // Every global corrector feeds this product. The second group still holds 0 from the reset
      // in Calculate_correcteur, so the result is the effect of the first group alone.
      for (int i = 0; i < correcteur_list.Count; i++)
      {
        correcteur2[i] = this.correcteur_list[i].Correction;
      }
      Vector<double> res = this.createMatrixFromCoefficent(this.cote_list, this.correcteur_list, false).Multiply(correcteur2);
      for (int i = 0; i < this.cote_list.Count; i++)
      {
        this.cote_list[i].Set_ecart_apres_origine(res[i]);
      }
      return true;

    }

    private bool Calculate_correcteur(List<Cote> _cote_local, List<Correcteur> _correcteur_local)
    {
      // With no correctors in the context: every correction is 0, each residual equals the raw
      // deviation, listeners are notified, and the method reports success.
      if (_correcteur_local.Count == 0)
      {
        for (int i = 0; i < this.correcteur_list.Count; i++)
        {
          this.correcteur_list[i].Correction = 0;
        }
        for (int i = 0; i < this.cote_list.Count; i++)
        {
          this.cote_list[i].Set_ecart_apres_correction(this.cote_list[i].Get_ecart());
        }
        this.Update_correction();
        this.correcteurChanged(new CorrecteurChangedEventArgs());
        return true;

      }

      List<Cote> cote_local = new List<Cote>();

      List<Correcteur> correcteur_local = new List<Correcteur>();

      bool correcteur_origine = false;

      // Clearing corrections and ecart_apres_origine first ensures that values from a previous run
      // cannot leak into either pass.
      foreach (Correcteur c in this.correcteur_list)
      {
        c.Correction = 0;
      }
      foreach (Cote c in this.cote_list)
      {
        c.Set_ecart_apres_origine(0);
      }
      this.Calculate_correcteur_first(_cote_local, _correcteur_local);

      foreach (Cote c in _cote_local)
      {
        cote_local.Add(c);
      }

      correcteur_origine = false;
      // Picks the opposite group from the first pass, again only active correctors.
      foreach (Correcteur c in _correcteur_local)
      {
        if (this.origine_first)
        {
          if (c.Actif == true && c.Origine == false)
          {
            correcteur_local.Add(c);
            correcteur_origine = true;
          }
        }
        else
        {
          if (c.Actif == true && c.Origine == true)
          {
            correcteur_local.Add(c);
            correcteur_origine = true;
          }
        }
      }

      // Returns false without writing residuals when this group has more correctors than there are
      // local dimensions.
      if (Matrice_inversible(cote_local, correcteur_local) == false)
      {
        return false;
      }

      // Without an active corrector in this group, residuals become the raw deviations and false
      // is returned. No event is raised, even if the first pass stored corrections.
      if (correcteur_origine == false)
      {
        for (int i = 0; i < this.cote_list.Count; i++)
        {
          this.cote_list[i].Set_ecart_apres_correction(this.cote_list[i].Get_ecart());
        }

        return false;
      }

      if (this.cote_list.Count == 0)
      {
        return false;
      }

      // The target is the filtered deviation minus what the first group already corrects, weighted
      // by It. Example: filtered 0.30, ecart_apres_origine 0.10 and It 0.4 give 0.5.
      Vector<double> delta_cote = Vector<double>.Build.Dense(cote_local.Count);
      for (int j = 0; j < this.cote_list.Count; j++)
      {
        double ecart = this.cote_list[j].Get_ecart_filtre();
        ecart -= this.cote_list[j].Get_ecart_apres_origine();
        if (cote_local.Contains(this.cote_list[j]))
        {
          int index = cote_local.IndexOf(this.cote_list[j]);
          if (this.cote_list[j].Get_ecart_valid())
          {
            delta_cote[index] = ecart;
          }
          delta_cote[index] = delta_cote[index] / this.cote_list[j].It;
        }
      }

      Vector<double> correction_local_origine = this.createMatrixFromCoefficent(cote_local, correcteur_local, true).Solve(delta_cote);
      // Mirror of the first pass. With origine_first true this non-origin group is always stored;
      // with it false this is the Origine group, stored only when correction_origine is on.
      for (int i = 0; i < correcteur_local.Count; i++)
      {
        if (this.correction_origine)
        {

          if (!origine_first)
          {
            double value_correcteur_local_origine = correction_local_origine[i];
            if (this.correcteur_list.Contains(correcteur_local[i]))
            {
              int index = this.correcteur_list.IndexOf(correcteur_local[i]);
              this.correcteur_list[index].Correction = value_correcteur_local_origine;
            }
          }
        }
        if (origine_first)
        {
          double value_correcteur_local_origine = correction_local_origine[i];
          if (this.correcteur_list.Contains(correcteur_local[i]))
          {
            int index = this.correcteur_list.IndexOf(correcteur_local[i]);
            this.correcteur_list[index].Correction = value_correcteur_local_origine;
          }
        }
      }
      int sc = 0;
      bool sans_nan = true;
      // A NaN correction makes the method return false, but it stays stored on the corrector.
      foreach (Correcteur c in this.correcteur_list)
      {
        if (correcteur_local.Contains(c))
        {
          double cor = c.Correction;
          if (Double.IsNaN(cor))
          {
            sans_nan = false;
          }
          double value_min = c.Correction_min;
          if (Math.Abs(cor) < value_min)
          {
            if (supprimer_petite_correction == true)
            {
              c.Correction = 0;
              // Removing from _correcteur_local while iterating correcteur_list is allowed because
              // a different list is enumerated.
              _correcteur_local.Remove(c);
              sc++;
            }
          }
        }
      }

      // Relance du calcul si des petites corrections supprimer
      if (sc > 0)
      {
        // Resolves with the correctors it was given, less the dropped ones, so the others take over
        // their share; the dropped ones keep Correction = 0 because they are no longer in the list.
        return this.Calculate_correcteur(cote_local, _correcteur_local);
      }

      // Reached only when no correction was pruned in this round. Each recursive round drops at
      // least one corrector, so the chain of solves ends.
      this.Update_correction();
      this.correcteurChanged(new CorrecteurChangedEventArgs());
      return sans_nan;
    }
    /// <summary>
    /// The residual of each global dimension is its raw deviation minus the effect of all
    /// corrections through the unweighted matrix. Example: raw 0.30, coefficients (1, 0.5) and
    /// corrections (0.2, 0.1) give 0.30 − 0.25 = 0.05. With no correctors it returns without
    /// raising ecartChanged.
    /// </summary>
    public void Update_correction()
    {

      if (this.correcteur_list.Count == 0)
      {
        return;
      }

      // Reprendre le calcul des écarts
      Vector<double> correcteur2 = Vector<double>.Build.Dense(correcteur_list.Count);
      for (int i = 0; i < correcteur_list.Count; i++)
      {
        correcteur2[i] = this.correcteur_list[i].Correction;
      }
      Vector<double> res = this.createMatrixFromCoefficent(this.cote_list, this.correcteur_list, false).Multiply(correcteur2);
      for (int i = 0; i < this.cote_list.Count; i++)
      {
        this.cote_list[i].Set_ecart_apres_correction((this.cote_list[i].Get_ecart()-res[i]));
      }
      this.ecartChanged(new EcartChangedEventArgs());
    }
    #region historique

    /// <summary>
    /// Snapshots every global dimension's measures under a new control's date, id and the current
    /// context name, then clears the measures. If no context is current, Get_current_contexte
    /// creates an unlisted C_0 and its name is recorded.
    /// </summary>
    public void Add_historique()
    {
      Controle_historique ch = new Controle_historique(this.Get_current_contexte().nom);
      this.controle_historique.Add(ch);
      foreach (Cote c in this.Get_all_cote())
      {
        c.Add_historique(ch.date, this.Get_current_contexte().nom, ch.id);
      }
      Effacer_controle();
    }

    /// <summary>
    /// Clears the control list, each dimension's history and the current measures, leaving nothing
    /// for the exports.
    /// </summary>
    public void Effacer_historique()
    {
      this.controle_historique = new List<Controle_historique>();
      foreach (Cote c in this.Get_all_cote())
      {
        c.Effacer_historique();
      }
      Effacer_controle();
    }

    public void Effacer_controle()
    {
      foreach (Cote c in this.Get_all_cote())
      {
        c.Effacer_mesure();
      }
    }

    #endregion

    #region mesure

    /// <summary>
    /// Mesure.nb_repetition is static, so the repetition count is shared by every pilot instance.
    /// </summary>
    public int Get_nb_repetition()
    {
      return Mesure.nb_repetition;
    }

    /// <summary>
    /// Returns the largest valid-measure count over all global dimensions, not the smallest.
    /// </summary>
    public int Get_nb_repetition_valide()
    {
      int rep = 0;
      foreach (Cote c in this.Get_all_cote())
      {
        rep = Math.Max(rep, c.Get_nb_mesure_valide());
      }
      return rep;
    }

    /// <summary>
    /// Raises the shared repetition count, then gives each global dimension its extra slot.
    /// </summary>
    public void Add_repetition()
    {
      Mesure.nb_repetition++;
      foreach (Cote c in this.Get_all_cote())
      {
        c.Add_repetition();
      }
    }

    /// <summary>
    /// Imports the current context's file with the separators as they stand and discards the table.
    /// Any failure, including no current context, is swallowed.
    /// </summary>
    public void Get_nb_mesure_complete()
    {
      try
      {
        General.ImportFile(current_contexte.Get_import_filename(), list_split);
      }
      catch (Exception e)
      {
      }

    }

    public void Clear_mesure()
    {
      foreach (Cote c in this.Get_all_cote())
      {
        c.Clear_mesure();
      }
    }

    /// <summary>
    /// Separators are added in the order ; , tab. With all three flags off the array is empty.
    /// </summary>
    public void Change_list_split()
    {
      List<char> list = new List<char>();
      if (this.split_point_virgule == true)
      {
        list.Add(';');
      }
      if (this.split_virgule == true)
      {
        list.Add(',');
      }
      if (this.split_tabulation == true)
      {
        list.Add('\t');
      }
      this.list_split = new char[list.Count];
      int i = 0;
      foreach (char c in list)
      {
        list_split[i] = c;
        i++;
      }
    }

    /// <summary>
    /// When the largest valid count already equals the repetition count, a repetition is added
    /// first. New values then go to index nb_rep_valide. Example: 3 repetitions all filled leads to
    /// a 4th slot, and values land at index 3.
    /// </summary>
    public List<String[]> Import_file(string filename)
    {
      try
      {
        this.Change_list_split();
        int nb_rep_valide = this.Get_nb_repetition_valide();
        if (nb_rep_valide == Mesure.nb_repetition)
        {
          this.Add_repetition();
        }
        List<String[]> tableau = General.ImportFile(filename, list_split);
        foreach (Cote c in Get_contexte_cote())
        {
          try
          {
            // Each dimension's cell comes from the current context's mapping. Unmapped dimensions
            // (-1) are skipped, and a failure on one cell is swallowed so the other dimensions
            // still update.
            int rowRef = current_contexte.Get_import_coefficent_row(c);
            int colRef = current_contexte.Get_import_coefficent_col(c);
            if (rowRef > -1 & colRef > -1)
            {
              double newvalue = General.PointVirgule(tableau[current_contexte.Get_import_coefficent_row(c)][current_contexte.Get_import_coefficent_col(c)]);
              c.Update_mesure(nb_rep_valide, newvalue);
            }
          }
          catch (Exception e)
          {
          }
        }
        // Returns the whole table even if some dimensions failed. On an outer failure an empty
        // list is returned, and a repetition added above is kept.
        return tableau;
      }
      catch (Exception e)
      {
      }
      return new List<String[]>();
    }

    public Mesure Get_mesure(Cote c)
    {
      return c.mesure;
    }
    #endregion
    #region export

    /// <summary>
    /// Builds columns Date and Contexte, then one per global dimension with tolerance bounds at
    /// target ± It/2. Example: target 10 and It 0.2 give 9.9 to 10.1. For each control, a dimension
    /// receives the value lists of its history entries with that control id, or an empty string, so
    /// its rows stay aligned with the Date column.
    /// </summary>
    public List<EnregistrementIxsato.Caracteristique> Export_ixsato()
    {
      List<EnregistrementIxsato.Caracteristique> caracteristique_list = new List<EnregistrementIxsato.Caracteristique>();
      EnregistrementIxsato.Caracteristique date = new EnregistrementIxsato.Caracteristique();
      date.Nom = "Date";
      EnregistrementIxsato.Caracteristique contexte = new EnregistrementIxsato.Caracteristique();
      contexte.Nom = "Contexte";

      List<Cote_caracteristique> cote_caracteristique_list = new List<Cote_caracteristique>();
      foreach (Cote c in Get_all_cote())
      {
        EnregistrementIxsato.Caracteristique caracteristique = new EnregistrementIxsato.Caracteristique();
        caracteristique.Tolerance_min = c.Cible - c.It / 2.0;
        caracteristique.Tolerance_max = c.Cible + c.It / 2.0;
        caracteristique.Nom = c.Nom;
        caracteristique.Cible = c.Cible;
        cote_caracteristique_list.Add(new Cote_caracteristique(c, caracteristique));
      }
      foreach (var controle in this.controle_historique)
      {
        date.Add(controle.date.ToLongDateString() + " - " + controle.date.ToShortTimeString());
        contexte.Add(controle.contexte);
        foreach (var cote_caracteristique in cote_caracteristique_list)
        {
          EnregistrementIxsato.Caracteristique caracteristique = cote_caracteristique.caracteristique;
          int nb_repetition = 0;
          foreach (var h in cote_caracteristique.cote.Get_historique())
          {
            int id2 = h.id;
            int id1 = controle.id;
            if (id1 == id2)
            {
              caracteristique.Add(h.value_list);
              nb_repetition++;
            }
          }
          // The empty string holds the row for a dimension with no history under this control.
          if (nb_repetition == 0)
          {
            caracteristique.Add("");
          }
        }
      }

      caracteristique_list.Add(date);
      caracteristique_list.Add(contexte);
      foreach (var cote_caracteristique in cote_caracteristique_list)
      {
        caracteristique_list.Add(cote_caracteristique.caracteristique);
      }
      return caracteristique_list;
    }

    /// <summary>
    /// Lists dates without time and appends each dimension's whole history in order, without
    /// matching by control id. Rows line up with Date only when each dimension has exactly one
    /// history entry per control.
    /// </summary>
    public List<EnregistrementIxsato.Caracteristique> Export_ixsato2()
    {
      List<EnregistrementIxsato.Caracteristique> caracteristique_list = new List<EnregistrementIxsato.Caracteristique>();
      EnregistrementIxsato.Caracteristique date = new EnregistrementIxsato.Caracteristique();
      date.Nom = "Date";
      EnregistrementIxsato.Caracteristique contexte = new EnregistrementIxsato.Caracteristique();
      contexte.Nom = "Contexte";

      foreach (var controle in this.controle_historique)
      {
        date.Add(controle.date.ToLongDateString());
        contexte.Add(controle.contexte);
      }

      caracteristique_list.Add(date);
      caracteristique_list.Add(contexte);
      foreach (Cote c in Get_all_cote())
      {
        EnregistrementIxsato.Caracteristique caracteristique = new EnregistrementIxsato.Caracteristique();
        caracteristique.Tolerance_min = c.Cible - c.It / 2.0;
        caracteristique.Tolerance_max = c.Cible + c.It / 2.0;
        caracteristique.Nom = c.Nom;
        caracteristique.Cible = c.Cible;
        caracteristique_list.Add(caracteristique);
        foreach (var h in c.Get_historique())
        {
          caracteristique.Add(h.value_list);
        }
      }
      return caracteristique_list;
    }
    #endregion

  }
}
