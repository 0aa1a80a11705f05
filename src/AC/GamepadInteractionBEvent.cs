using SOLLETIX.Helpers;

namespace AC
{
    /// <summary>
    /// Posted for the gamepad's B interaction; it carries no data.
    /// </summary>
    public class GamepadInteractionBEvent : EVROZOEvent
    {
    }
}
