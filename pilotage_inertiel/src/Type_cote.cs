/*
 * Defines Type_cote with two members fixed to the integer values 0 and 1.
 */
namespace pilotage_inertiel
{
    public enum Type_cote { type1 = 0, type2 = 1 }

}
