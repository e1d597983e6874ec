namespace pilotage_inertiel
{
  /// <summary>
  /// Une cote et la caractéristique qui l'exporte.
  /// </summary>
  public class Cote_caracteristique
  {
    public Cote cote;

    public EnregistrementIxsato.Caracteristique caracteristique;

    public Cote_caracteristique(Cote _cote, EnregistrementIxsato.Caracteristique _caracteristique)
    {
      this.cote = _cote;
      this.caracteristique = _caracteristique;
    }
  }
}
