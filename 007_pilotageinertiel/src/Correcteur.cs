namespace pilotage_inertiel
{
    public delegate void CorrecteurChangedEventHandler(CorrecteurChangedEventArgs e);

    /// <summary>
    /// Correction-check results: correcteur_OK and cote_OK mean success, the rest name the cause.
    /// </summary>
    public enum Cause_erreur { correcteur_OK, correcteur_vide, correcteur_colineaire, correcteur_local_vide, trop_correcteurs, cote_OK, cote_vide, cote_local_vide };
}
