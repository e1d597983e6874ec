namespace pilotage_inertiel
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Un contexte de pilotage : les cotes et correcteurs retenus, le fichier d'import et la cellule
  /// où chaque cote est lue dans ce fichier.
  /// </summary>
  public class Contexte
  {
    public String nom;

    private List<Cote> cote_list;

    private List<Correcteur> correcteur_list;

    private String import_filename;

    // Cellule d'import de chaque cote : { ligne, colonne }, base 0.
    private Dictionary<Cote, int[]> import_coefficient;

    public Contexte(String _nom)
    {
      this.nom = _nom;
      this.cote_list = new List<Cote>();
      this.correcteur_list = new List<Correcteur>();
      this.import_coefficient = new Dictionary<Cote, int[]>();
    }

    public void Set_name(String _nom)
    {
      this.nom = _nom;
    }

    public override String ToString()
    {
      return this.nom;
    }

    /// <summary>
    /// Vide les listes ; le nom et le fichier d'import sont conservés.
    /// </summary>
    public void Clear()
    {
      this.cote_list.Clear();
      this.correcteur_list.Clear();
      this.import_coefficient.Clear();
    }

    /// <summary>
    /// Insère l'élément à sa place dans l'ordre de la liste globale du pilotage ; null et doublons
    /// sont ignorés.
    /// </summary>
    private static void Inserer<T>(List<T> local, List<T> global, T element) where T : class
    {
      if (element == null || local.Contains(element))
      {
        return;
      }
      int rang = global.IndexOf(element);
      int index = local.FindIndex(e => global.IndexOf(e) > rang);
      if (index < 0)
      {
        local.Add(element);
      }
      else
      {
        local.Insert(index, element);
      }
    }

    /// <summary>
    /// Remet la liste dans l'ordre de la liste globale du pilotage, après un déplacement dans
    /// celle-ci.
    /// </summary>
    private static void Ordonner<T>(List<T> local, List<T> global)
    {
      local.Sort((a, b) => global.IndexOf(a).CompareTo(global.IndexOf(b)));
    }

    #region cotes

    public List<Cote> get_all_cote()
    {
      return this.cote_list;
    }

    public Cote Get_cote(int i)
    {
      return this.cote_list[i];
    }

    public bool Contains_cote(Cote cote)
    {
      return this.cote_list.Contains(cote);
    }

    public void Add_cote(Cote cote, Pilotage pilotage)
    {
      Inserer(this.cote_list, pilotage.Get_all_cote(), cote);
    }

    public void Add_cote_simple(Cote cote, Pilotage pilotage)
    {
      this.cote_list.Add(cote);
    }

    public void Remove_cote(Cote cote, Pilotage pilotage)
    {
      this.cote_list.Remove(cote);
      this.import_coefficient.Remove(cote);
    }

    public void Add_all_cote(Pilotage pilotage)
    {
      foreach (Cote cote in pilotage.Get_all_cote())
      {
        this.Add_cote(cote, pilotage);
      }
    }

    public void Remove_all_cote(Pilotage pilotage)
    {
      this.cote_list.Clear();
      this.import_coefficient.Clear();
    }

    public void Monter_cote(Cote cote, Pilotage pilotage)
    {
      Ordonner(this.cote_list, pilotage.Get_all_cote());
    }

    public void Descendre_cote(Cote cote, Pilotage pilotage)
    {
      Ordonner(this.cote_list, pilotage.Get_all_cote());
    }

    #endregion

    #region correcteurs

    public List<Correcteur> Get_all_correcteur()
    {
      return this.correcteur_list;
    }

    public bool Contains_correcteur(Correcteur correcteur)
    {
      return this.correcteur_list.Contains(correcteur);
    }

    public void Add_correcteur(Correcteur correcteur, Pilotage pilotage)
    {
      Inserer(this.correcteur_list, pilotage.Get_all_correcteur(), correcteur);
    }

    public void Remove_correcteur(Correcteur correcteur, Pilotage pilotage)
    {
      this.correcteur_list.Remove(correcteur);
    }

    public void Add_all_correcteur(Pilotage pilotage)
    {
      foreach (Correcteur correcteur in pilotage.Get_all_correcteur())
      {
        this.Add_correcteur(correcteur, pilotage);
      }
    }

    public void Remove_all_correcteur(Pilotage pilotage)
    {
      this.correcteur_list.Clear();
    }

    public void Monter_correcteur(Correcteur correcteur, Pilotage pilotage)
    {
      Ordonner(this.correcteur_list, pilotage.Get_all_correcteur());
    }

    public void Descendre_correcteur(Correcteur correcteur, Pilotage pilotage)
    {
      Ordonner(this.correcteur_list, pilotage.Get_all_correcteur());
    }

    #endregion

    #region import

    public String Get_import_filename()
    {
      return this.import_filename;
    }

    public void Set_import_filename(String filename)
    {
      this.import_filename = filename;
    }

    public void Update_import_coefficent(Cote cote, int row, int col)
    {
      this.import_coefficient[cote] = new int[] { row, col };
    }

    /// <summary>
    /// Ligne de la cellule d'import (base 0 dans General.ImportFile), -1 si non définie.
    /// </summary>
    public int Get_import_coefficent_row(Cote cote)
    {
      int[] cellule;
      if (this.import_coefficient.TryGetValue(cote, out cellule))
      {
        return cellule[0];
      }
      return -1;
    }

    public int Get_import_coefficent_col(Cote cote)
    {
      int[] cellule;
      if (this.import_coefficient.TryGetValue(cote, out cellule))
      {
        return cellule[1];
      }
      return -1;
    }

    /// <summary>
    /// Adresse de la cellule d'import au format A1 (colonne 0, ligne 0 : "A1"), "" si non définie.
    /// </summary>
    public String Get_import_coefficent_address(Cote cote)
    {
      int row = this.Get_import_coefficent_row(cote);
      int col = this.Get_import_coefficent_col(cote);
      if (row < 0 || col < 0)
      {
        return "";
      }
      String lettres = "";
      for (int n = col + 1; n > 0; n = (n - 1) / 26)
      {
        lettres = (char)('A' + (n - 1) % 26) + lettres;
      }
      return lettres + (row + 1).ToString();
    }

    #endregion
  }
}
