/*
 * Decodes the 39-byte second layout of the cell group setup reply into the cell group setup schema
 * held by IDataCache. The byte layout matches the 38-byte form from offset 8 to 37, and one extra
 * byte at 38 carries the setup version. Parse rejects null or wrongly sized buffers, does nothing
 * while DisableRefresh is set, and otherwise updates all fields inside the schema's lock. The
 * shunt idle limits are copied from the cached shunt setup, and several bypass tuning values are
 * fixed constants.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

using System;
using Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgCellGroupSetup_02
{
    internal const MsgTypes MsgType = MsgTypes.CellGroupSetupInfo_02;
    internal const int MsgLength = 39;
    
    public static void Parse(byte[] buffer, IDataCache data)
    {
        // The null and length checks come before the DisableRefresh test, so a bad buffer is
        // reported even when refresh is disabled.
        if (buffer is null)
        {
            throw new ArgumentNullException();
        }
        
        // 39 bytes: the float at 34 ends at 37, and byte 38 holds the version.
        if (buffer.Length == MsgLength)
        {
            CellGroupSetupSchema setup = data.CellGroupSetup;
            
            // Returning here leaves the earlier values untouched and throws no error.
            if (setup.DisableRefresh)
            {
                return;
            }
            
            // Every write below happens under the schema's lock object, so code taking the same
            // lock never sees a half-applied update.
            lock (setup.thisLock)
            {
                setup.BattTypeID = (BattTypes)buffer[8];
                
                byte resv_9 = buffer[9];
                
                setup.FirstNodeID = buffer[10];
                setup.LastNodeID = buffer[11];

                // These four voltages are two-byte fields from 12 to 19. The amp limit follows at
                // 20–21.
                setup.NomCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                setup.LoCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                setup.HiCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                setup.BypassVoltLevel = MsgConverter.ToVoltFromMilli(buffer, 18);

                setup.BypassAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 20);
                // Temperatures take one byte each, at 22, 23 and 24.
                setup.BypassTempLimit = MsgConverter.ToCelcius(buffer, 22);
                setup.LoCellTemp = MsgConverter.ToCelcius(buffer, 23);
                setup.HiCellTemp = MsgConverter.ToCelcius(buffer, 24);

                // Any nonzero byte reads as true.
                setup.DiffNomCellsInSeries = BitConverter.ToBoolean(buffer,25);
                setup.NomCellsInSeries = buffer[26];

                setup.AllowEntireRange = BitConverter.ToBoolean(buffer, 27);
                setup.EntireFirstNodeID = buffer[28];
                setup.EntireLastNodeID = buffer[29];

                // Byte 30 is a single flag, which is mapped to a BypassExtraModes value further
                // down.
                bool bypExtraIdleShunt = BitConverter.ToBoolean(buffer, 30);

                // Bytes 31–32, read in the machine's byte order.
                setup.BypassExtraInterval = BitConverter.ToUInt16(buffer, 31);

                setup.CellMonTypeID = (CellMonTypes)buffer[33];
                // Bytes 34–37 hold a float converted to decimal, and NaN or infinity makes the
                // cast throw OverflowException.
                setup.BypassImpedance = (decimal)BitConverter.ToSingle(buffer, 34);

                // This depends on NomCellVolt being assigned first.
                setup.BypassLoVoltCutout = setup.NomCellVolt; // DEPRECATED: Cutout same as nominal
                // Example: flag byte 0 gives None, and 1 or any other nonzero value gives
                // IdleShunt.
                setup.BypassExtraMode = bypExtraIdleShunt ? BypassExtraModes.IdleShunt : BypassExtraModes.None;
                // These limits mirror whatever shunt setup is cached at parse time.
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
                // The local time is stamped while still holding the lock.
                setup.CollectRxTime = DateTime.Now;
                // This byte is the only content that sets this layout apart from the 38-byte one.
                // As a single byte, it limits versions to 0–255.
                setup.SetupVers = buffer[38];
            }                
        }
        else
        {
            // Any length other than 39 throws here.
            throw new ArgumentOutOfRangeException();
        }
    }
}
