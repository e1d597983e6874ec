namespace pilotage_inertiel
{
  using System;

  /// <summary>
  /// Un contrôle enregistré dans l'historique ; son id relie les valeurs des cotes (M_CT) au contrôle.
  /// </summary>
  public class Controle_historique
  {
    // Dernier id attribué.
    public static int nb_controle;

    public int id;

    public String contexte;

    public DateTime date;

    public Controle_historique(String _contexte) : this(DateTime.Now, _contexte)
    {
    }

    public Controle_historique(DateTime _date, String _contexte)
    {
      nb_controle++;
      this.id = nb_controle;
      this.date = _date;
      this.contexte = _contexte;
    }

    public Controle_historique(String _contexte, int _id)
    {
      this.contexte = _contexte;
      this.id = _id;
    }
  }
}
