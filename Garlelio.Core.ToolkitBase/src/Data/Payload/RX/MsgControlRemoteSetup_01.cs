/*
 * Copies a 44-byte remote setup message into the cache's ControlRemoteSetup schema as eighteen
 * unsigned 16-bit values, nine for charge and nine for discharge, starting at offset 8. The update
 * is skipped entirely while the schema's DisableRefresh is set, leaving earlier values and the
 * timestamp unchanged. The version and template fields are set to fixed values rather than read
 * from the message.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlRemoteSetup_01 class. </summary>
    public class MsgControlRemoteSetup_01
    {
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
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // The eighteen 2-byte fields span offsets 8 through 43, so exactly 44 bytes are
            // needed. There is no try/catch here, so a null data throws NullReferenceException
            // unwrapped.
            if (buffer.Length == 44)
            {
                var remote = data.ControlRemoteSetup;
                // Checked before taking the lock; when refresh is disabled nothing is written, not
                // even CollectRxTime.
                if (remote.DisableRefresh)
                {
                    return;
                }
                lock (remote.thisLock)
                {
                    // ToUInt16 reads two bytes in the platform's byte order, which is
                    // little-endian on the usual .NET hosts. For example, bytes 0x10 0x27 at
                    // offset 8 give 10000.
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

                    // The 44 bytes are fully consumed by the eighteen fields, so SetupVers is
                    // fixed at 0. The 45-byte second version reads it from offset 44.
                    remote.SetupVers = 0;
                    // The template is set to HighLimpPower whatever the message contains.
                    remote.RemoteTemplate = RemoteTemplateOptions.HighLimpPower;

                    remote.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
