// Stand-in for UnityEngine.Events (the Unity engine is not here): the game never adds a listener, so Invoke calls none.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        public void Invoke() { }
    }
}
