using UnityEngine;

public enum EventID
{
    OnClickTouchScreen,
}

namespace NorroTec
{
    /// <summary>
    /// Posts the game's events. Nothing in this program listens to them, so a post is only logged.
    /// </summary>
    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void PostEvent(EventID id, object param)
        {
            Debug.Log("Event: " + id);
        }
    }
}
