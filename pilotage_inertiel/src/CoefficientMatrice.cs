/*
 * Holds one coefficient linking a Cote to a Correcteur, as a number plus a formula string;
 * searching_coefficient tells whether this entry belongs to a given pair.
 */
namespace pilotage_inertiel
{
  using System;

  /// <summary>
  /// Coefficient de la matrice : effet du correcteur sur la cote.
  /// </summary>
  public class CoefficientMatrice
  {
    public Cote cote;

    public Correcteur correcteur;

    public double value;

    public String formula;

    public CoefficientMatrice(Cote _cote, Correcteur _correcteur, double _value, String _formula)
    {
      this.cote = _cote;
      this.correcteur = _correcteur;
      this.value = _value;
      this.formula = _formula;
    }

    public bool searching_coefficient(Cote _cote, Correcteur _correcteur)
    {
      // Both must match under ==, so the same cote with another correcteur gives false.
      return this.cote == _cote && this.correcteur == _correcteur;
    }
  }
}
