// Stand-in for UniSWF's event object (pumpkin.events; UniSWF is not here): what a frame script receives.
namespace pumpkin.events
{
    public class CEvent
    {
        public readonly object currentTarget;
        public CEvent(object currentTarget) { this.currentTarget = currentTarget; }
    }
}
