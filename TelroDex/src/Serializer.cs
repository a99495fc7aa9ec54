/*
 * Converts between objects and raw bytes using interop marshaling, so layout comes from
 * StructLayout and MarshalAs attributes. The byte length is Marshal.SizeOf of the type.
 */
using System;
using System.Runtime.InteropServices;

namespace TelroDex
{
    /// <summary>
    /// 序列化器
    /// </summary>
    public static class Serializer
    {
        public static byte[] Serialize<T>(T data)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            // The managed buffer is pinned so its address stays fixed while the structure is
            // written into it.
            var bufferPointer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            // false is passed because the fresh buffer holds no earlier structure whose contents
            // would need freeing.
            Marshal.StructureToPtr(data, bufferPointer.AddrOfPinnedObject(), false);
            bufferPointer.Free();
            return buffer;
        }


        public static object DeSerialize(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            // Input shorter than the marshaled size gives null, and bytes beyond that size are
            // ignored.
            if (size > bytes.Length)
            {
                return null;
            }
            // The bytes are copied into unmanaged memory, which is freed once the object has been
            // read from it.
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, buffer, size);
            object obj = Marshal.PtrToStructure(buffer, type);
            Marshal.FreeHGlobal(buffer);
            return obj;
        }
    }
}
