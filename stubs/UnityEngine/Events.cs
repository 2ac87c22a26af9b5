// Stand-in for the Unity engine (not rebuilt): UnityEvent and UnityAction. Listeners added from outside the game's
// callbacks (scene builders, host set-up) play the part of the inspector's persistent calls: Instantiate copies
// them, retargeted to the clone; listeners added by the game at run time are not copied (as in Unity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class Listener
        {
            public Delegate Call;
            public bool Persistent;
        }

        readonly List<Listener> _listeners = new List<Listener>();

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                _listeners.Add(new Listener { Call = call, Persistent = Engine.BuilderDepth > 0 || Engine.CallbackDepth == 0 });
            }
        }

        protected void InvokeAll(object[] args)
        {
            Engine.CallbackDepth++;
            try
            {
                foreach (var l in _listeners.ToList())
                {
                    l.Call.DynamicInvoke(args);
                }
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                Engine.CallbackDepth--;
            }
        }

        internal void CopyPersistentFrom(UnityEventBase src, Dictionary<Object, Object> map)
        {
            foreach (var l in src._listeners.Where(x => x.Persistent))
            {
                var call = l.Call;
                var target = call.Target as Object;
                Object mapped;
                if ((object)target != null && map != null && map.TryGetValue(target, out mapped))
                {
                    call = Delegate.CreateDelegate(call.GetType(), mapped, call.Method);
                }
                _listeners.Add(new Listener { Call = call, Persistent = true });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { InvokeAll(null); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}
