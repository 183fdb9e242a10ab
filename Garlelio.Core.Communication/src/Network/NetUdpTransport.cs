/*
 * Wraps two UDP sockets for local datagram exchange: one bound to LocalAddress:rxPort for
 * receiving, and one sending to RemoteAddress on the same port number. Open must run InitRx,
 * InitTx and Start in that order, because InitRx creates the remote endpoint that InitTx first
 * sends to. Reception is a self-rearming BeginReceive loop that raises ReceivePacket for each
 * datagram not sent from this instance's own transmit port. The loop ends when the continueRx flag
 * is cleared or the socket is disposed.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Garlelio.Core.Communication.Network
{
    /// <summary>
    /// This class holds the Udp clients and End Points 
    /// for receiving and sending Udp packets.
    /// It offers methods and events for Sending and Receiving.
    /// </summary>
    public class NetUdpTransport : IDisposable
    {
        private UdpClient rxClient;
        private UdpClient txClient;
        private IPEndPoint rxLocalEP;
        private IPEndPoint rxRemoteEP;
        private IPEndPoint txLocalEP;
        private IPEndPoint txRemoteEP;
        /// <summary>
        /// Controls whether the receive loop re-arms itself, and is also what IsOpen reports.
        /// </summary>
        private bool continueRx = true;


        public IPAddress LocalAddress { get; set; }
        public IPAddress RemoteAddress { get; set; }


        public int rxPort { get; set; }
        public int txPort { get; private set; }
        
        public bool BroadcastLoopback { get; set; }


        /// <summary>
        /// Address sharing is turned off exclusive use, so other sockets can bind the same port.
        /// The receive socket and the send target both use rxPort.
        /// </summary>
        private void InitRx()
        {
            rxLocalEP = new IPEndPoint(LocalAddress, rxPort);
            txRemoteEP = new IPEndPoint(RemoteAddress, rxPort);

            rxClient = new UdpClient();
            rxClient.ExclusiveAddressUse = false;
            rxClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
            rxClient.ExclusiveAddressUse = false;
            rxClient.Client.Bind(rxLocalEP);
        }

        /// <summary>
        /// The initial 8-byte zero send makes the OS assign a local port, and that port is then
        /// recorded as txPort.
        /// </summary>
        private void InitTx()
        {
            int length = 8;
            var writeBuffer = new byte[length];

            txClient = new UdpClient();
            txClient.MulticastLoopback = false;
            txClient.Send(writeBuffer, length, txRemoteEP);    // Include to avoid negotiation error.  
            txLocalEP = (IPEndPoint)txClient.Client.LocalEndPoint;
            txPort = txLocalEP.Port;
        }

        public string GetHostIP()
        {
            return LocalIPAddress();
        }


        /// <summary>
        /// Returns the first IPv4 address of this host, or an empty string if it has none.
        /// </summary>
        private string LocalIPAddress()
        {
            string ip = string.Empty;
            var host = Dns.GetHostEntry(GetHostName());
            foreach (var addr in host.AddressList)
            {
                if (addr.AddressFamily == AddressFamily.InterNetwork)
                {
                    ip = addr.ToString();
                    break;
                }
            }

            return ip;
        }

        public string GetHostName()
        {
            return Dns.GetHostName();
        }

        public bool GetIsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }


        public ushort GetHostPort()
        {
            // Returns the remote port, which InitRx set to rxPort.
            return (ushort)txRemoteEP.Port;
        }

        public delegate void ReceivePacketHandler(byte[] buffer, IPAddress address);

        public event ReceivePacketHandler ReceivePacket;

        public bool IsOpen
        {
            get { return continueRx; }
        }

        /// <summary>
        /// Any failure in the three steps is rethrown to the caller.
        /// </summary>
        public void Open()
        {
            try
            {
                InitRx();
                InitTx();
                Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Stop()
        {
            // Only clears the flag. A receive already pending still completes once and raises its
            // event, and then the loop does not re-arm.
            continueRx = false;
        }

        public void Start()
        {
            continueRx = true;
            InitReceivePayload(null);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                byte[] input = rxClient.EndReceive(ar, ref rxRemoteEP);
                // Drops datagrams whose source port equals txPort, so this instance's own sends
                // that loop back are ignored.
                if (txPort != rxRemoteEP.Port && ReceivePacket != null)
                {
                    ReceivePacket(input, rxRemoteEP.Address);
                }
            }
            catch (ObjectDisposedException)
            {
                // After Dispose closes the socket, the pending receive fails here and the loop
                // ends for good.
                continueRx = false;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Re-arms in finally, so a failed or filtered datagram still leads to the next
                // receive while continueRx is true.
                InitReceivePayload(ar.AsyncState);
            }
        }

        private void InitReceivePayload(object state)
        {
            try
            {
                if (continueRx)
                {
                    rxClient.BeginReceive(new AsyncCallback(ReceiveCallback), state);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(byte[] buffer)
        {
            txClient.Send(buffer, buffer.Length, txRemoteEP);
        }

        ~NetUdpTransport()
        {
            Dispose();
        }

        /// <summary>
        /// Each socket is closed in its own try block, so a failure on one still lets the other
        /// close. The finalizer also calls this.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (rxClient != null)
                {
                    rxClient.Close();
                }
            }
            catch
            {
            }

            try
            {
                if (txClient != null)
                {
                    txClient.Close();
                }
            }
            catch
            {
            }
        }

        public void ReloadConnection()
        {
            // The existing endpoint objects are changed in place, so any code holding them sees
            // the new address and port. The receive socket is then disconnected and connected to
            // the updated local endpoint.
            rxLocalEP.Address = LocalAddress;
            rxLocalEP.Port = rxPort;

            txRemoteEP.Address = RemoteAddress;
            txRemoteEP.Port = rxPort;

            rxClient.Client.Disconnect(true);
            rxClient.Client.Connect(rxLocalEP);
        }
    }
}
