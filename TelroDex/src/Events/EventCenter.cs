/*
 * A static, tag-keyed event bus. Callers register handlers under a string tag with Inject, remove
 * them with Outject, and fire them with Invoke. All of these share one static dictionary of
 * delegates. Handlers under the same tag are combined into one multicast delegate of the matching
 * MSG arity, so Invoke must use the same type arguments that were used to register. DelayInvoke is
 * the only part that needs the singleton instance, which it uses to run a frame-by-frame countdown
 * coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using TelroDex.Singletons;
using System.Collections;
using System;

namespace TelroDex.Events
{
    public class EventCenter:SingletonMono<EventCenter>
    {
        /// <summary>
        /// Holds one combined delegate per tag. Outject drops an entry once no handlers remain on
        /// it, so a present key normally means the tag has listeners.
        /// </summary>
        static Dictionary<string, Delegate> pool = new Dictionary<string, Delegate>();

        #region Inject
        /// <summary>
        /// In every Inject overload, if the tag already holds a delegate of another MSG type, the
        /// as-cast yields null and the new handler replaces the old one instead of combining with
        /// it. Adding the same handler twice makes it run twice.
        /// </summary>
        public static void Inject(string tag, MSG events)
        {
            if (!pool.ContainsKey(tag))
                pool.Add(tag, events);
            else
                pool[tag] = (pool[tag] as MSG) + events;
        }
        public static void Inject<T>(string tag, MSG<T> events)
        {
            if (!pool.ContainsKey(tag))
                pool.Add(tag, events);
            else
                pool[tag] = (pool[tag] as MSG<T>) + events;
        }
        public static void Inject<T, K>(string tag, MSG<T, K> events)
        {
            if (!pool.ContainsKey(tag))
                pool.Add(tag, events);
            else
                pool[tag] = (pool[tag] as MSG<T, K>) + events;
        }
        public static void Inject<T, K, W>(string tag, MSG<T, K, W> events)
        {
            if (!pool.ContainsKey(tag))
                pool.Add(tag, events);
            else
                pool[tag] = (pool[tag] as MSG<T, K, W>) + events;
        }
        public static void Inject<T, K, W, G>(string tag, MSG<T, K, W, G> events)
        {
            if (!pool.ContainsKey(tag))
                pool.Add(tag, events);
            else
                pool[tag] = (pool[tag] as MSG<T, K, W, G>) + events;
        }
        #endregion
        #region Outject
        public static void Outject()
        {
            // The keys are copied into a new list first because removing entries from a Dictionary
            // while enumerating its own keys throws.
            foreach (string i in new List<string>(pool.Keys))
            {
                pool.Remove(i);
            }
        }
        public static void Outject(string tag, MSG events = null)
        {
            if (!pool.ContainsKey(tag)) return;

            // A null handler removes the whole tag along with every listener on it. Only this
            // non-generic overload offers that.
            if(events == null)
            {
                pool.Remove(tag);
                return;
            }
            else
                pool[tag] = (pool[tag] as MSG) - events;

            // Subtraction removes the last-added occurrence of the handler. When nothing is left
            // the result is null and the tag is dropped, so later Invoke calls return early.
            if ((pool[tag] as MSG) == null || (pool[tag] as MSG).GetInvocationList().Length == 0)
                pool.Remove(tag);
        }
        public static void Outject<T>(string tag, MSG<T> events)
        {
            if (!pool.ContainsKey(tag)) return;

            // Subtracting a handler that was never registered leaves the stored delegate
            // unchanged.
            pool[tag] = (pool[tag] as MSG<T>) - events;

            if ((pool[tag] as MSG<T>) == null || (pool[tag] as MSG<T>).GetInvocationList().Length == 0)
                pool.Remove(tag);
        }
        public static void Outject<T, K>(string tag, MSG<T, K> events)
        {
            if (!pool.ContainsKey(tag)) return;

            pool[tag] = (pool[tag] as MSG<T, K>) - events;

            if ((pool[tag] as MSG<T, K>) == null || (pool[tag] as MSG<T, K>).GetInvocationList().Length == 0)
                pool.Remove(tag);
        }
        public static void Outject<T, K, W>(string tag, MSG<T, K, W> events)
        {
            if (!pool.ContainsKey(tag)) return;

            pool[tag] = (pool[tag] as MSG<T, K, W>) - events;

            if ((pool[tag] as MSG<T, K, W>) == null || (pool[tag] as MSG<T, K, W>).GetInvocationList().Length == 0)
                pool.Remove(tag);
        }
        public static void Outject<T, K, W, G>(string tag, MSG<T, K, W, G> events)
        {
            if (!pool.ContainsKey(tag)) return;

            pool[tag] = (pool[tag] as MSG<T, K, W, G>) - events;

            if ((pool[tag] as MSG<T, K, W, G>) == null || (pool[tag] as MSG<T, K, W, G>).GetInvocationList().Length == 0)
                pool.Remove(tag);
        }
        #endregion
        #region Invoke
        public static void Invoke(string tag)
        {
            // An unregistered tag is ignored, so firing an event that has no listeners does
            // nothing.
            if (!pool.ContainsKey(tag)) return;

            (pool[tag] as MSG).Invoke();
        }
        /// <summary>
        /// The handlers run synchronously, in registration order, each receiving the same
        /// arguments.
        /// </summary>
        public static void Invoke<T>(string tag, T arg1)
        {
            if (!pool.ContainsKey(tag)) return;

            (pool[tag] as MSG<T>).Invoke(arg1);
        }
        public static void Invoke<T, K>(string tag, T arg1, K arg2)
        {
            if (!pool.ContainsKey(tag)) return;

            (pool[tag] as MSG<T, K>).Invoke(arg1, arg2);
        }
        public static void Invoke<T, K, W>(string tag, T arg1, K arg2, W arg3)
        {
            if (!pool.ContainsKey(tag)) return;

            (pool[tag] as MSG<T, K, W>).Invoke(arg1, arg2, arg3);
        }
        public static void Invoke<T, K, W, G>(string tag, T arg1, K arg2, W arg3, G arg4)
        {
            if (!pool.ContainsKey(tag)) return;

            (pool[tag] as MSG<T, K, W, G>).Invoke(arg1, arg2, arg3, arg4);
        }
        #endregion
        #region DelayInvoke
        public static void DelayInvoke(Action action, float time, Action callback)
        {
            // The coroutine is hosted on the singleton's MonoBehaviour, so the countdown stops if
            // that GameObject is deactivated or destroyed.
            Instance.StartCoroutine(IEDelayInvoke(action, time, callback));
        }

        static IEnumerator IEDelayInvoke(Action action, float time, Action callback = null)
        {
            float timer = time;
            while (true)
            {
                // The countdown subtracts each frame's scaled deltaTime. For example, a time of
                // 0.5 at 60 fps finishes after about 30 frames.
                timer -= Time.deltaTime;
                // The check comes before the yield, so a time of zero or less fires in the same
                // frame the coroutine starts.
                if (timer <= 0) break;

                yield return null;
            }
            // action runs before callback, and either one may be null.
            action?.Invoke();
            callback?.Invoke();
        }
        #endregion
    }
}
