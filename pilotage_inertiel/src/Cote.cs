namespace pilotage_inertiel
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Une cote : cible, intervalle de tolérance It (tolérance Cible ± It/2), mesures, écarts et historique.
  /// </summary>
  public class Cote
  {
    // Dernier id attribué.
    private static int compteur_id;

    public int Id { get; set; }

    public String Nom { get; set; }

    public double Cible { get; set; }

    public double It { get; set; }

    public double Cp { get; set; }

    public double Filtre_beta { get; set; }

    public String Moyen_mesure { get; set; }

    public String Frequence_controle { get; set; }

    public Mesure mesure;

    public List<M_CT> Controle_historique { get; }

    private Type_cote type = Type_cote.type1;

    private double ecart;

    private double ecart_filtre;

    private double ecart_apres_correction;

    private double ecart_apres_origine;

    // Vrai quand le filtre alpha ou beta a jugé l'écart non significatif.
    private bool ecart_filtre_nul;

    public Cote(String nom)
    {
      compteur_id++;
      this.Id = compteur_id;
      this.Nom = nom;
      this.Cible = 0;
      this.It = 1;
      this.Cp = 2;
      this.Filtre_beta = 0.33;
      this.Moyen_mesure = "";
      this.Frequence_controle = "";
      this.mesure = new Mesure();
      this.Controle_historique = new List<M_CT>();
    }

    public static void Initialise_id()
    {
      compteur_id = 0;
    }

    public void ForceID(int id)
    {
      this.Id = id;
      compteur_id = Math.Max(compteur_id, id);
    }

    public void SetCp(double cp)
    {
      this.Cp = cp;
    }

    public String Get_type_string()
    {
      return this.type.ToString();
    }

    #region mesure

    public void Add_repetition()
    {
      this.mesure.Add_repetition();
    }

    public void Update_mesure(int i, double value)
    {
      this.mesure.Update_value(i, value);
    }

    public void Effacer_mesure()
    {
      this.mesure.Clear();
    }

    public void Clear_mesure()
    {
      this.mesure.Clear();
    }

    public int Get_nb_mesure_valide()
    {
      return this.mesure.Get_nb_mesure();
    }

    /// <summary>
    /// Moyenne des mesures valides, 0 sans mesure valide.
    /// </summary>
    public double Get_moyenne()
    {
      List<double> valeurs = this.mesure.Get_valeurs_valides();
      if (valeurs.Count == 0)
      {
        return 0;
      }
      return valeurs.Average();
    }

    #endregion

    #region ecart

    public void Set_ecart(double value)
    {
      this.ecart = value;
    }

    public double Get_ecart()
    {
      return this.ecart;
    }

    /// <summary>
    /// L'écart n'est valide qu'avec au moins une mesure valide.
    /// </summary>
    public bool Get_ecart_valid()
    {
      return this.mesure.Get_nb_mesure() > 0;
    }

    public void Set_ecart_filtre(double value)
    {
      this.ecart_filtre = value;
    }

    public double Get_ecart_filtre()
    {
      if (this.ecart_filtre_nul)
      {
        return 0;
      }
      return this.ecart_filtre;
    }

    /// <summary>
    /// Écart filtré pondéré par le nombre de mesures : (Cible − moyenne) · nb / (nb + 1), nul sans
    /// mesure et tendant vers l'écart complet quand le nombre de mesures augmente.
    /// </summary>
    public void Calculate_ecart_filtre(double moyenne, int nb)
    {
      this.ecart_filtre = (this.Cible - moyenne) * nb / (nb + 1.0);
    }

    /// <summary>
    /// Le filtre alpha ou beta a jugé l'écart non significatif : l'écart filtré devient nul, aucune
    /// correction n'est demandée pour du bruit.
    /// </summary>
    public void Filtre_alpha_beta()
    {
      this.ecart_filtre_nul = true;
    }

    public void Initialise_filtre_alpha_beta()
    {
      this.ecart_filtre_nul = false;
    }

    public void Set_ecart_apres_correction(double value)
    {
      this.ecart_apres_correction = value;
    }

    public double Get_ecart_apres_correction()
    {
      return this.ecart_apres_correction;
    }

    public void Set_ecart_apres_origine(double value)
    {
      this.ecart_apres_origine = value;
    }

    public double Get_ecart_apres_origine()
    {
      return this.ecart_apres_origine;
    }

    #endregion

    #region historique

    public List<M_CT> Get_historique()
    {
      return this.Controle_historique;
    }

    public void Add_historique(M_CT m_ct)
    {
      this.Controle_historique.Add(m_ct);
    }

    /// <summary>
    /// Enregistre les mesures valides courantes comme une entrée de l'historique.
    /// </summary>
    public void Add_historique(DateTime date, String contexte, int id)
    {
      this.Add_historique(new M_CT(this.mesure.Get_valeurs_valides(), date, contexte, id));
    }

    public void Effacer_historique()
    {
      this.Controle_historique.Clear();
    }

    #endregion
  }
}
