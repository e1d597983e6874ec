/*
 * Pairs a double with a validity flag; the parameterless constructor and Set_not_valid clear both,
 * while any set marks the value valid.
 */
namespace pilotage_inertiel
{
    public class Valeur
    {
        public double value;
        public bool valid;
        public string valueString { get
            {
                // Invalid values render as an empty string, so ToString shows nothing rather than
                // 0.
                if (valid)
                    return value.ToString();
                return "";
            }
            set {
                double v;
                // A failed parse leaves v at 0 and still marks the value valid, so "abc" yields a
                // valid 0.
                double.TryParse(value, out v);
                Set_value(v);
            }
     }
        public Valeur(double _value) { value = _value; valid = true; }
        public Valeur() { valid = false; value=0; }
        public override string ToString()
        {
            return valueString;
        }
        public double Get_value()
        {
            return value;
        }
        public void Set_value(double _value)
        {
            value = _value;
            valid = true;
        }
        public void Set_not_valid()
        {
            value = 0;
            valid = false;
        }


    }
}
