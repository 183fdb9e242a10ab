/*
 * Decodes a 33-byte expansion setup packet straight into the cache's ExpansionSetup record,
 * overwriting its template, relay, output, input and custom-feature settings under that record's
 * lock. When the record's DisableRefresh flag is set, a correctly sized packet is dropped and the
 * record keeps its current values. The two-argument Parse only supplies DateTime.Now as the
 * receive time.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgExpansionSetup
    {
        internal const MsgTypes MsgType = MsgTypes.ExpanSetupInfo;
        internal const int MsgLength = 33;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgExpansionSetup.Parse(buffer, data, rxTime);
        }

        /// <summary>
        /// A null buffer throws ArgumentNullException, and any length other than 33 throws
        /// ArgumentOutOfRangeException. The length check comes before DisableRefresh, so a
        /// wrong-length packet throws even while refresh is disabled.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
                throw new ArgumentNullException();

            if (buffer.Length == MsgExpansionSetup.MsgLength)
            {
                ExpansionSetupSchema liveData = data.ExpansionSetup;
                // DisableRefresh is read before the lock is taken, so its value can change between
                // this check and the writes below.
                if (liveData.DisableRefresh)
                    return;
                lock (liveData.thisLock)
                {
                    // Deserialize the packet for this Class.
                    liveData.ExtensionTemplate = (ExtensionTemplateOptions)buffer[9];
                    // The enum casts do not check the byte against defined members; an undefined
                    // value is stored as its number.
                    liveData.NeoPixelExtStatusMode = (NeoPixelExtStatusModes)buffer[10];
                    liveData.Relay1 = (RelayAssignments)buffer[11];
                    liveData.Relay2 = (RelayAssignments)buffer[12];
                    liveData.Relay3 = (RelayAssignments)buffer[13];
                    liveData.Relay4 = (RelayAssignments)buffer[14];
                    liveData.Output5 = (RelayAssignments)buffer[15];
                    liveData.Output6 = (RelayAssignments)buffer[16];
                    liveData.Output7 = (RelayAssignments)buffer[17];
                    liveData.Output8 = (RelayAssignments)buffer[18];
                    liveData.Output9 = (RelayAssignments)buffer[19];
                    liveData.Output10 = (RelayAssignments)buffer[20];
                    liveData.Input1 = (ExtensionInputOptions)buffer[21];
                    liveData.Input2 = (ExtensionInputOptions)buffer[22];
                    liveData.Input3 = (ExtensionInputOptions)buffer[23];
                    liveData.Input4 = (ExtensionInputOptions)buffer[24];
                    liveData.Input5 = (ExtensionInputOptions)buffer[25];
                    liveData.Input6 = (ExtensionInputOptions)buffer[26];
                    // Each AIN value comes from a single byte and is only widened to UInt16, so it
                    // ranges 0..255.
                    liveData.InputAIN1 = (UInt16)buffer[27];
                    liveData.InputAIN2 = (UInt16)buffer[28];
                    liveData.CustomFeature1 = BitConverter.ToUInt16(buffer, 29);
                    // Bytes 31..32 are the last two of the 33-byte buffer, so nothing follows this
                    // field.
                    liveData.CustomFeature2 = BitConverter.ToUInt16(buffer, 31);
                    liveData.CollectRxTime = rxTime;
                    // SetupVers comes from byte 8, the first byte read, even though it is assigned
                    // last. Inside the lock the assignment order does not matter to readers that
                    // take the same lock.
                    liveData.SetupVers = (byte)buffer[8];
                }
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
