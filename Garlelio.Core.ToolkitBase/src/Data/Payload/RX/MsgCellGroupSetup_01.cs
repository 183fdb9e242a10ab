/*
 * Decodes the 38-byte first layout of the cell group setup reply into the cell group setup schema
 * held by IDataCache. Parse checks the buffer, returns early if the cache has refresh disabled,
 * and then writes every field under the schema's lock, reading payload bytes from offset 8. Fields
 * this layout does not carry get fixed values or are copied from the cached shunt setup, so that
 * shunt setup should already be cached for those two limits to mean anything. SetupVers is set to
 * 0 for this layout.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

using System;
using Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgCellGroupSetup_01
{
    internal const MsgTypes MsgType = MsgTypes.CellGroupSetupInfo_01;
    internal const int MsgLength = 38;
    
    /// <summary>
    /// Both input checks run before the DisableRefresh test, so a null or wrongly sized buffer
    /// throws even while refresh is disabled.
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer is null)
        {
            throw new ArgumentNullException();
        }

        // Only the exact length is accepted. The last field read is the 4-byte float at 34, which
        // ends at byte 37, the final byte of a 38-byte buffer.
        if (buffer.Length == MsgLength)
        {
            CellGroupSetupSchema setup = data.CellGroupSetup;
            
            // With refresh disabled, the cached values are kept and the message is dropped without
            // an error.
            if (setup.DisableRefresh)
            {
                return;
            }

            // All writes happen inside one lock on the schema's own lock object, so code taking
            // the same lock sees either the old set or the complete new one.
            lock (setup.thisLock)
            {
                setup.BattTypeID = (BattTypes)buffer[8];
                
                byte resv_9 = buffer[9];
                
                setup.FirstNodeID = buffer[10];
                setup.LastNodeID = buffer[11];

                // Voltage fields sit two bytes apart from offset 12, and the amp limit follows at
                // 20. The three temperatures at 22–24 take one byte each.
                setup.NomCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                setup.LoCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                setup.HiCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                setup.BypassVoltLevel = MsgConverter.ToVoltFromMilli(buffer, 18);

                setup.BypassAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 20);
                setup.BypassTempLimit = MsgConverter.ToCelcius(buffer, 22);
                setup.LoCellTemp = MsgConverter.ToCelcius(buffer, 23);
                setup.HiCellTemp = MsgConverter.ToCelcius(buffer, 24);

                // BitConverter.ToBoolean returns true for any nonzero byte, so 0x00 is false and
                // both 0x01 and 0xFF are true.
                setup.DiffNomCellsInSeries = BitConverter.ToBoolean(buffer,25);
                setup.NomCellsInSeries = buffer[26];

                setup.AllowEntireRange = BitConverter.ToBoolean(buffer, 27);
                setup.EntireFirstNodeID = buffer[28];
                setup.EntireLastNodeID = buffer[29];

                bool bypExtraIdleShunt = BitConverter.ToBoolean(buffer, 30);

                // Reads bytes 31–32 in the machine's byte order.
                setup.BypassExtraInterval = BitConverter.ToUInt16(buffer, 31);

                setup.CellMonTypeID = (CellMonTypes)buffer[33];
                // The float at 34–37 is widened to decimal. A NaN or out-of-range float makes this
                // cast throw OverflowException.
                setup.BypassImpedance = (decimal)BitConverter.ToSingle(buffer, 34);
                setup.SetupVers = 0;
                // This must stay after the NomCellVolt assignment above, because it copies the
                // value just decoded.
                setup.BypassLoVoltCutout = setup.NomCellVolt; // DEPRECATED: Cutout same as nominal
                // Example: byte 30 = 0 gives None, and any nonzero byte gives IdleShunt. No other
                // mode can come from this layout.
                setup.BypassExtraMode = bypExtraIdleShunt ? BypassExtraModes.IdleShunt : BypassExtraModes.None;
                // Both shunt idle limits come from the shunt setup cached at this moment, not from
                // the buffer.
                setup.BypassShuntChargeLimit = data.ShuntSetup.ChargeIdle;
                setup.BypassShuntDischgLimit = data.ShuntSetup.DischgIdle;
                setup.BypassShuntSocLo = 85; // Workaround until Update 40/41 TX/RX
                setup.BypassCellVoltBanding = 0.10M; // Workaround until Update 40/41 TX/RX (Deprecating)
                setup.BypassCellVoltDiff = 0.01M; // Workaround until Update 40/41 TX/RX (Deprecating)
                setup.BypassStableInterval = 6000; // Workaround until Update 40/41 TX/RX
                setup.BypassExtraAmpLimit = 0.8M; // Workaround until Update 40/41 TX/RX
                setup.LoIgnoreTemp = -40; // Workaround until Update 40/41 TX/RX
                setup.PreloadInitRange = false; // Prototype flag (No longer used)
                setup.ReducedBalTime = false; // Prototype flag (No longer used)
                // The local receive time is stamped inside the lock, together with the values.
                setup.CollectRxTime = DateTime.Now;
            }                
        }
        else
        {
            // Any other length ends up here, including the 39- and 40-byte layouts handled by
            // MsgCellGroupSetup_02 and _03.
            throw new ArgumentOutOfRangeException();
        }
    }
}
