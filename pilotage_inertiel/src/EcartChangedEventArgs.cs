/*
 * Event argument type deriving from EventArgs that carries no extra data.
 */
namespace pilotage_inertiel
{
    public class EcartChangedEventArgs : System.EventArgs
    {
    }
}
