using unvell.ReoGrid.Data;

namespace RenraRel
{
    class Fonctions_Generales
    {

    }
}
