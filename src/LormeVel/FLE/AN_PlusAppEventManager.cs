/*
 * Declares a handler delegate that takes a CEvent and returns nothing.
 */
namespace LormeVel.FLE
{
    public delegate void DataEventHandlerFunction(CEvent e);
}
