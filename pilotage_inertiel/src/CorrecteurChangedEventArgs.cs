/*
 * Event argument type deriving from EventArgs that adds no data of its own.
 */
namespace pilotage_inertiel
{
    public class CorrecteurChangedEventArgs : System.EventArgs
    {
    }
}
