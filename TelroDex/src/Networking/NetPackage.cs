using System.Runtime.InteropServices;

namespace TelroDex.Networking
{
    /// <summary>
    /// Laid out for Serializer: data takes 1024 bytes, OpCode 32 (31 characters and the terminator)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class NetPackage
    {
        private NetPackage()
        {
        }

        public NetPackage(byte[] data, string OpCode)
        {
            this.data = data;
            this.OpCode = OpCode;
        }

        [field: MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] data { get; private set; }

        public int Length => data.Length;

        [field: MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string OpCode { get; private set; }
    }
}
