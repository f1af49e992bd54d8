// Stand-in for the plug-in event object that DataEventHandlerFunction carries.
namespace LormeVel.FLE
{
    /// <summary>
    /// Event passed to DataEventHandlerFunction handlers.
    /// </summary>
    public class CEvent
    {
    }
}
