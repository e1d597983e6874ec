namespace pilotage_inertiel
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Une entrée d'historique : les valeurs d'une cote (ou d'un correcteur) lors d'un contrôle.
  /// </summary>
  public class M_CT
  {
    public int id;

    public String contexte;

    public List<double> value_list;

    public DateTime date;

    public M_CT(List<double> _value_list, DateTime _date, String _contexte, int _id)
    {
      this.value_list = _value_list;
      this.date = _date;
      this.contexte = _contexte;
      this.id = _id;
    }

    public M_CT(List<double> _value_list, String _contexte, int _id) : this(_value_list, default(DateTime), _contexte, _id)
    {
    }
  }
}
