namespace TelroDex.Networking
{
    public class NetPackage
    {
        public NetPackage(byte[] data, string OpCode)
        {
            this.data = data;
            this.OpCode = OpCode;
        }

        public byte[] data { get; private set; }

        public int Length => data.Length;

        public string OpCode { get; private set; }
    }
}
