/*
 * Declares a disposable UDP service contract with setup, connection, transmit and watchdog
 * operations.
 */
using System;

namespace Garlelio.Core.Communication.Network.Interfaces
{
    public interface INetUdpService : IDisposable
    {
        /// <summary>
        /// Setting this property replaces the whole callback rather than adding another handler to
        /// it.
        /// </summary>
        NetUdpMessageReceivedDelegate MessageReceived { get; set; }
        ushort SystemID { get; }
        void Init();
        void TransmitSlip(byte[] buffer);
        void TransmitSlipFooter(byte[] buffer);
        void Connect();
        void Close();
        void Watchdog();
        void cmdTx_Unregister();
    }
}
