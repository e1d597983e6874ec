
/*
 * Declares an empty class with no fields or methods in the RenraRel namespace.
 */
namespace RenraRel
{
    class Fonctions_Generales
    {

    }
}
