/*
 * Ties a Networker to event dispatch. Connect opens the link once, and each received block is
 * unmarshaled into a NetPackage whose data is raised through EventCenter under its OpCode.
 */
using TelroDex.Events;

namespace TelroDex.Networking
{
    /// <summary>
    /// 网络通信处理器
    /// </summary>
    public class Processor
    {
        private string ip;
        private ushort port;
        private Networker nw;
        bool connected = false;
        /// <summary>
        /// 创建一个通信处理器
        /// </summary>
        public Processor(string ip, ushort port)
        {
            this.ip = ip;
            this.port = port;
        }

        public void Connect(int dataSize)
        {
            // Later calls are ignored once a connection object exists.
            if (connected) return;
            nw = new Networker(ip, port, dataSize, DePack);
            connected = true;
        }

        //解包数据包,并分发消息
        private void DePack(byte[] bytes)
        {
            // Runs on the receiver thread. The block size given to Connect must be at least the
            // marshaled size of NetPackage, or DeSerialize returns null.
            NetPackage pckt = Serializer.DeSerialize(bytes, typeof(NetPackage)) as NetPackage;
            EventCenter.Invoke(pckt.OpCode, pckt.data);
        }


    }
}
