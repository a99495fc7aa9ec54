/*
 * Marker interfaces for types that wrap a Unity object, create a T, or support dispose, init and
 * reset.
 */
namespace TelroDex
{
    internal interface IObject
    {
        UnityEngine.Object obj { get; set; }
    }

    internal interface ICreate<T>
    {
        T Create();
    }

    internal interface IDispose
    {
        void Dispose();
    }

    internal interface IInit
    {
        void Init();
    }

    internal interface IReset
    {
        void Reset();
    }
}
