// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent (listeners added in code).
// It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        /// <summary>
        /// Calls each listener in turn; an exception is logged and the next listener still runs.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        // For Instantiate: each listener is pointed at the counterparts of its target and of the
        // objects that its closure captured.
        internal UnityEvent Clone(Func<object, object> map)
        {
            var clone = new UnityEvent();
            foreach (UnityAction call in calls)
            {
                object target = call.Target, mapped = map(target);
                if (ReferenceEquals(mapped, target) && target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
                {
                    mapped = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                    foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        f.SetValue(mapped, map(f.GetValue(target)));
                    }
                }
                clone.calls.Add(ReferenceEquals(mapped, target) ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method));
            }
            return clone;
        }
    }
}
