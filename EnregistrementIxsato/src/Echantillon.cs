using System.Collections.Generic;
using System.Linq;

namespace EnregistrementIxsato
{
    /// <summary>
    /// Represente un échantillon
    /// </summary>
    public class Echantillon
    {
        /// <summary>
        /// Liste des valeurs de l'echantillon
        /// </summary>
        private List<string> values;

        /// <summary>
        /// Constructeur avec en parametre la liste des valeurs de l'echantillon
        /// </summary>
        /// <param name="_values"></param>
        public Echantillon(List<double> _values)
        {
            // Doubles are stored as text using the current culture, so the decimal separator
            // written to the file follows the machine settings.
            this.values = new List<string>();
            foreach(double d in _values)
            {
                this.values.Add(d.ToString());
            }
        }
        /// <summary>
        /// Constructeur avec en parametre la liste des valeurs de l'echantillon
        /// </summary>
        /// <param name="_values"></param>
        public Echantillon(List<string> _values)
        {
            // The list is kept as given, not copied, so later changes by the caller show up in
            // this sample.
            this.values = _values;
        }
        /// <summary>
        /// Constructeur avec la valeur entrée en parametre
        /// </summary>
        /// <param name="s">Valeur de l'echantillon</param>
        public Echantillon(string s)
        {
            this.values = new List<string>();
            this.values.Add(s);
        }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public Echantillon()
        {
            this.values = new List<string>();
        }
        
        /// <summary>
        /// Ajoute une valeur à l'echantillon
        /// </summary>
        /// <param name="value"></param>
        public  void Add(string value)
        {
            this.values.Add(value);
        }

        /// <summary>
        /// Retourne la valeur à l'indice i
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public string Get(int i)
        {
            // Missing indices give an empty string, so a sample shorter than the characteristic's
            // repetition count writes empty cells.
            if (i < 0) return  "";
            if (i < this.values.Count) return this.values.ElementAt(i);
            return "";
        }
        /// <summary>
        /// Retourne le nombre de valeur de l'echantillon
        /// </summary>
        /// <returns></returns>
        public int GetSize()
        {
            return this.values.Count;
        }
        /// <summary>
        /// Retourne la liste des valeurs de l'echantillon
        /// </summary>
        /// <returns></returns>
        public List<string> GetValues()
        {
            // The internal list itself is returned; changing it changes the sample.
            return this.values;
        }
    }
}
