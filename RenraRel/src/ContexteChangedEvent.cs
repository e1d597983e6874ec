/*
 * Declares the handler signature for context-change notifications, taking only event arguments.
 */
namespace RenraRel
{
    public delegate void ContexteChangedEventHandler(ContexteChangedEventArgs e);
}
