/*
 * Declares a handler delegate that takes no arguments and returns nothing.
 */
namespace LormeVel.FLE
{
    public delegate void EventHandlerFunction();
}
