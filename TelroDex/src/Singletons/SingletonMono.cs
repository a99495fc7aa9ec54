/*
 * A MonoBehaviour singleton. Instance creates a GameObject named after T with T attached when no
 * live instance is recorded, and Awake records whichever instance wakes, including one placed in a
 * scene. Subclasses that override Awake must call the base version to keep this.
 */
using UnityEngine;

namespace TelroDex.Singletons
{
    /// <summary>
    /// 单例基类（继承Mono）
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
    {
        /// <summary>
        /// 唯一对象
        /// </summary>
        private static T instance;

        /// <summary>
        /// 锁
        /// </summary>
        private static object S_objectlock = new object();

        /// <summary>
        /// 返回实例
        /// </summary>
        public static T Instance
        {
            get
            {
                // Unity's overloaded equality makes a destroyed instance count as null, so a new
                // one is created.
                if (instance == null)
                {
                    //加锁处理
                    lock (S_objectlock)
                    {
                        // AddComponent runs Awake during the call, so the field is already set
                        // before this assignment stores the same object.
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        public virtual void Awake()
        {
            // A later Awake replaces the stored reference with the newest instance.
            instance = this as T;
        }

        protected SingletonMono() { }
    }
}
