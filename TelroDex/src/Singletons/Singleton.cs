/*
 * Lazily creates one shared instance of T per closed generic type, using double-checked locking so
 * threads racing on first access get the same object.
 */
namespace TelroDex.Singletons
{
    /// <summary>
    /// 单例基类（非继承Mono）
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T S_Singleton = default(T);
        private static object S_objectlock = new object();

        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static T Instance
        {
            get
            {
                // This check skips the lock once the instance exists.
                if (S_Singleton == null)
                {
                    lock (S_objectlock)
                    {
                        // The second check inside the lock stops a thread that waited on the lock
                        // from creating a second instance.
                        if (S_Singleton == null)
                            S_Singleton = new T();
                    }
                }
                return S_Singleton;
            }
        }

        /// <summary>
        /// 限制其他人使用
        /// </summary>
        protected Singleton() { }
    }
}
