/*
 * Declares the handler signature for change notifications carrying an EcartChangedEventArgs.
 */
namespace pilotage_inertiel
{ 
   public delegate void EcartChangedEventHandler(EcartChangedEventArgs e);


}
