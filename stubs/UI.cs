// A plain stand-in for Unity's UI and event types, not Unity itself: only what the game's scripts call.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
