namespace pilotage_inertiel
{
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Mesures d'une cote : une case (Valeur) par répétition, valide une fois saisie ou importée.
  /// </summary>
  public class Mesure
  {
    // Nombre de répétitions commun à toutes les cotes, jamais inférieur à 1.
    public static int nb_repetition = 1;

    private List<Valeur> valeurs;

    public Mesure()
    {
      this.valeurs = new List<Valeur>();
      for (int i = 0; i < nb_repetition; i++)
      {
        this.Add_repetition();
      }
    }

    public void Add_repetition()
    {
      this.valeurs.Add(new Valeur());
    }

    /// <summary>
    /// Nombre de mesures valides.
    /// </summary>
    public int Get_nb_mesure()
    {
      return this.valeurs.Count(v => v.valid);
    }

    /// <summary>
    /// Faux pour une case invalide ou qui n'existe pas.
    /// </summary>
    public bool Valide(int i)
    {
      return i >= 0 && i < this.valeurs.Count && this.valeurs[i].valid;
    }

    public double Get_valeur(int i)
    {
      return this.valeurs[i].Get_value();
    }

    /// <summary>
    /// double.MaxValue, que PointVirgule rend pour un texte qui n'est pas un nombre, rend la case
    /// invalide.
    /// </summary>
    public void Update_value(int i, double value)
    {
      if (value == double.MaxValue)
      {
        this.valeurs[i].Set_not_valid();
        return;
      }
      this.valeurs[i].Set_value(value);
    }

    public void Update_value_invalid(int i)
    {
      this.valeurs[i].Set_not_valid();
    }

    /// <summary>
    /// Rend toutes les mesures invalides ; le nombre de cases est conservé.
    /// </summary>
    public void Clear()
    {
      foreach (Valeur v in this.valeurs)
      {
        v.Set_not_valid();
      }
    }

    public List<double> Get_valeurs_valides()
    {
      return this.valeurs.Where(v => v.valid).Select(v => v.Get_value()).ToList();
    }
  }
}
