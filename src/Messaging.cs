/*
 * Delegate type that takes no parameters and returns nothing.
 */
namespace Pelberia.Mobile
{
    public delegate void Messaging();
}
