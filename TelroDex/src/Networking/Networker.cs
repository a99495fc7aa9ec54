/*
 * A blocking TCP client. The constructor connects and starts a background thread that reads the
 * stream in fixed blocks of size bytes. Each full block goes to the callback on that thread. Send
 * writes raw bytes on the caller's thread. Dispose closes the socket first so the blocked read
 * returns or throws, then aborts the thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TelroDex.Networking
{
    /// <summary>
    /// 一个基本的网络通信器
    /// </summary>
    public class Networker
    {
        private Socket socket;
        private Action<byte[]> callback;
        private Thread receiver;
        /// <summary>
        /// The constructor always overwrites this default with its size argument.
        /// </summary>
        private int size = 1024;
        /// <summary>
        /// 创建一个客户端网络通信器
        /// </summary>
        /// <param name="IpAddress">服务器Ip地址</param>
        /// <param name="port">对应端口</param>
        /// <param name="size">接收数据的包大小</param>
        /// <param name="callback">接收完数据包后的回调事件</param>
        public Networker(string IpAddress, ushort port, int size, Action<byte[]> callback)
        {
            this.callback = callback;
            this.size = size;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(IpAddress), port);
                socket.Connect(endPoint);
                // The thread is marked background so it does not keep the process alive on exit.
                receiver = new Thread(Received);
                receiver.IsBackground = true;
                receiver.Start();
            }
            catch
            {
                // Any failure while creating the socket, parsing the address, connecting or
                // starting the thread closes the socket and rethrows as XError01.
                if (socket != null) socket.Close();
                throw Expections.XError01;
            }

        }
        /// <summary>
        /// 销毁当前网络通信器
        /// </summary>
        public void Dispose()
        {
            // Closing the socket first unblocks the pending Receive in the thread.
            SafeClose(socket);
            receiver.Abort();
            socket = null;
        }
        /// <summary>
        /// 接收数据
        /// </summary>
        private void Received()
        {
            while (true)
            {
                try
                {
                    byte[] bytesBuffer = new byte[size];
                    int received = 0;
                    // Receive can return fewer bytes than asked for, so reads add up until the
                    // block is full. With size 1024, reads of 600 and 424 make one block.
                    while (received < size)
                    {
                        int count = socket.Receive(bytesBuffer, received, size - received, SocketFlags.None);
                        if (count == 0)
                        {
                            // A zero-byte read means the remote side closed, so the thread ends
                            // and any partial block is dropped.
                            return;
                        }
                        received += count;
                    }
                    // The callback runs on the receiver thread, not on Unity's main thread.
                    callback(bytesBuffer);
                }
                catch (SocketException)
                {
                    // A SocketException, such as the one raised when Dispose closes the socket,
                    // ends the loop.
                    break;
                }
                catch { }
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public void Send(byte[] data)
        {
            try
            {
                socket.Send(data);
            }
            catch
            {
                // A failed send is only logged; the caller gets no error.
                UnityEngine.Debug.Log("数据发送失败");
            }

        }
        /// <summary>
        /// 关闭跟远程的所有连接
        /// </summary>
        private void SafeClose(Socket socket)
        {
            if (socket == null)
            {
                return;
            }
            //如果未连接的socket客户端执行Shutdown操作，此时会抛出错误。因此，为了稳妥起见，需要进行一次判断。
            //此时只释放socket
            if (!socket.Connected)
            {
                socket.Close();
                return;
            }
            //向所有客户端发送通知
            //函数调用完此语句后客户端和服务器端的连接就断开了并且会发送一个 0.此时客户端和服务器端的 Receive 函数就不再卡主了而是继续执行从而退出死循环最终退出线程
            try
            {
                //以及发送接受在内的端口关闭变为不能接收或不能发送
                socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {

            }
            //杀死tcp连接并释放socket内存
            //和 socket 服务器端调用 socket.Close() 是一样的结果
            try
            {
                socket.Close();
            }
            catch
            {
            }
        }
    }
}
