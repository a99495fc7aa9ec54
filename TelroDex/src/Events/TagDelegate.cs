/*
 * Delegate types taking zero to four arguments, used as EventCenter handler signatures.
 */
namespace TelroDex.Events
{
    public delegate void MSG();
    public delegate void MSG<T>(T arg1);
    public delegate void MSG<T, K>(T arg1, K arg2);
    public delegate void MSG<T, K, W>(T arg1, K arg2, W arg3);
    public delegate void MSG<T, K, W, G>(T arg1, K arg2, W arg3, G arg4);
}
