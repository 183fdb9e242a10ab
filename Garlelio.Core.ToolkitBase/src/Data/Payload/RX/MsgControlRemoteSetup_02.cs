using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlRemoteSetup_02 class. </summary>
    public class MsgControlRemoteSetup_02
    {
        /// <summary>
        /// Version 2 of the remote setup message. It is the version 1 layout with one version byte
        /// appended at index 44.
        /// </summary>
        internal const MsgTypes MsgType = MsgTypes.RemoteSetupInfo_02;
        /// <summary>
        /// The length is 45 bytes: the 44 bytes of version 1 plus the setup version byte.
        /// </summary>
        internal const int MsgLength = 45;
        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        public static void Parse(
            byte[] buffer, IDataCache data)
        {
            // This overload stamps the local receive time and then defers to the overload that
            // takes an explicit time.
            DateTime ticks = DateTime.Now;
            Parse(buffer, data, ticks);
        }
        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        /// <param name="rxTime">   The time. </param>
        public static void Parse(
            byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // Only an exact 45-byte payload is accepted, which keeps version 1 payloads out of
            // this parser.
            if (buffer.Length == MsgLength)
            {
                var remote = data.ControlRemoteSetup;
                // When refresh is disabled, the message is ignored, so the cached setup keeps any
                // values held locally.
                if (remote.DisableRefresh)
                {
                    return;
                }
                lock (remote.thisLock)
                {
                    // Offsets 8 to 43 are identical to version 1, so the two parsers must stay in
                    // step.
                    remote.Charge_NormVolt = BitConverter.ToUInt16(buffer, 8);
                    remote.Charge_NormAmp = BitConverter.ToUInt16(buffer, 10);
                    remote.Charge_NormVA = BitConverter.ToUInt16(buffer, 12);
                    remote.Charge_LimpVolt = BitConverter.ToUInt16(buffer, 14);
                    remote.Charge_LimpAmp = BitConverter.ToUInt16(buffer, 16);
                    remote.Charge_LimpVA = BitConverter.ToUInt16(buffer, 18);

                    remote.Charge_Scale16_volt = BitConverter.ToUInt16(buffer, 20);
                    remote.Charge_Scale16_amp = BitConverter.ToUInt16(buffer, 22);
                    remote.Charge_Scale16_va = BitConverter.ToUInt16(buffer, 24);


                    remote.Discharge_NormVolt = BitConverter.ToUInt16(buffer, 26);
                    remote.Discharge_NormAmp = BitConverter.ToUInt16(buffer, 28);
                    remote.Discharge_NormVA = BitConverter.ToUInt16(buffer, 30);
                    remote.Discharge_LimpVolt = BitConverter.ToUInt16(buffer, 32);
                    remote.Discharge_LimpAmp = BitConverter.ToUInt16(buffer, 34);
                    remote.Discharge_LimpVA = BitConverter.ToUInt16(buffer, 36);

                    remote.Discharge_Scale16_volt = BitConverter.ToUInt16(buffer, 38);
                    remote.Discharge_Scale16_amp = BitConverter.ToUInt16(buffer, 40);
                    remote.Discharge_Scale16_va = BitConverter.ToUInt16(buffer, 42);

                    remote.RemoteTemplate = RemoteTemplateOptions.HighLimpPower;

                    // The receive time comes from the caller, so a replayed or queued message can
                    // keep its original time.
                    remote.CollectRxTime = rxTime;
                    // The setup version is read from the appended byte rather than fixed at zero
                    // as in version 1.
                    remote.SetupVers = buffer[44];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
