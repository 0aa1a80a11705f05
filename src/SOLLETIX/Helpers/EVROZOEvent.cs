/*
 * Empty base type for every event placed in the EventContainer lists.
 */
namespace SOLLETIX.Helpers
{
    public class EVROZOEvent
    {
        public EVROZOEvent()
        {
            
        }
    }
}
