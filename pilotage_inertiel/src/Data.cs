/*
 * Groups one Pilotage with a list of Contexte objects; both fields start null.
 */
using System.Collections.Generic;

namespace pilotage_inertiel
 {
    public class Data
    {
        public Pilotage pilotage;
        public List<Contexte> list_contexte;

        public Data()
        {
        }
    }
}
