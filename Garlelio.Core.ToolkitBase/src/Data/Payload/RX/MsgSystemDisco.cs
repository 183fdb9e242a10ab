/*
 * Decodes the system discovery message in two ways. ParseDisco gets the discovery record for the
 * system ID at offset 4 from DataParser.CollectDisco, fills in its identity and version text, and
 * returns it; it accepts 50- or 76-byte buffers. Parse, for 50-byte buffers only, instead spreads
 * the same message over the cache's live schemas: setup, system status, the four control schemas,
 * cell stats, cell group and shunt status. Each schema is written under its own lock and stamped
 * with one shared receive time.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{

    /// <summary>
    /// System discovery message coming from BMS Controller at 0.5 Hz
    /// Parses bytes array of length 50 bytes &
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgSystemDisco
    {
        internal const MsgTypes MsgType = MsgTypes.SystemDiscoInfo; // RX message type id
        internal const int MsgLength = 50;
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            return MsgSystemDisco.ParseDisco(buffer, data, rxTime);
        }
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            DiscoSystemSchema disRecord = null;
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // Both sizes pass here, and only offsets up to 19 are read, which fit in either size.
            if (buffer.Length == MsgLength || buffer.Length == 76)
            {
                var SUID = BitConverter.ToUInt16(buffer, 4);
                disRecord = DataParser.CollectDisco(data, SUID);
                lock (disRecord.thisLock)
                {
                    disRecord.SysCode = MsgConverter.ToCleanString(buffer, 8, 8);
                    disRecord.FirmwareVers = BitConverter.ToUInt16(buffer, 16);
                    disRecord.HardwareVers = BitConverter.ToUInt16(buffer, 18);
                    // The version text puts the second byte first: bytes 16 and 17 holding 5 and 2
                    // give "2.5", while FirmwareVers holds both bytes as one number (0x0205, or
                    // 517, on a little-endian host).
                    disRecord.FwVersText = String.Format("{1}.{0}", buffer[16], buffer[17]);
                    disRecord.HwVersText = String.Format("{1}.{0}", buffer[18], buffer[19]);
                    // BuildNo and HwBatchNo are not set by this method, so the text uses whatever
                    // the record already holds; with BuildNo 13 the firmware text "2.5" becomes
                    // "2.5.13", and a zero leaves it unchanged.
                    disRecord.FwBuildText = disRecord.BuildNo == 0 ? disRecord.FwVersText : String.Format("{0}.{1}", disRecord.FwVersText, disRecord.BuildNo);
                    disRecord.HwBatchText = disRecord.HwBatchNo == 0 ? disRecord.HwVersText : String.Format("{0}.{1}", disRecord.HwVersText, disRecord.HwBatchNo);
                    disRecord.HubID = BitConverter.ToUInt16(buffer, 6);
                    disRecord.CollectRxTime = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            return disRecord;
        }
        /// <summary>
        /// Accepts only the 50-byte form; the receive time is taken after the length check and
        /// shared by every schema this call updates.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                DateTime rxTime = DateTime.Now;
                // view in system setup schema
                SystemSetupSchema setup = data.SystemSetup;
                lock (setup.thisLock)
                {
                    setup.SysCode = MsgConverter.ToCleanString(buffer, 8, 8);
                    setup.FirmwareVers = BitConverter.ToUInt16(buffer, 16);
                    setup.HardwareVers = BitConverter.ToUInt16(buffer, 18);
                    // SystemID comes from offset 4, the same bytes that ParseDisco uses as the
                    // discovery key.
                    setup.SystemID = BitConverter.ToUInt16(buffer, 4);
                    setup.HubID = BitConverter.ToUInt16(buffer, 6);
                    setup.CollectRxMisc = rxTime;
                }
                // SystemStatusSchema
                SystemStatusSchema sts = data.SystemStatus;
                lock (sts.thisLock)
                {
                    sts.DeviceTime = MsgConverter.ToDateTime(buffer, 20);
                    // Single bytes are cast straight to enums with no range check, so a value
                    // outside the enum is kept as a raw number.
                    sts.OpState = (SysOpStates)buffer[24];
                    sts.AuthMode = (SysAuthModes)buffer[25];
                    sts.CollectRxMisc = rxTime;
                }
                // ControlCriticalStatusSchema
                ControlCriticalStatusSchema cri = data.ControlCriticalStatus;
                lock (cri.thisLock)
                {
                    // BitConverter.ToBoolean treats any nonzero byte as true.
                    cri.IsBattOkState = BitConverter.ToBoolean(buffer, 26);
                    cri.CollectRxMisc = rxTime;
                }
                // ControlChargeStatusSchema
                ControlChargeStatusSchema chg = data.ControlChargeStatus;
                lock (chg.thisLock)
                {
                    chg.PowerRateState = (PlcPowerRates)buffer[27];
                    chg.CollectRxMisc = rxTime;
                }
                // ControlDischargeStatusSchema
                ControlDischargeStatusSchema dis = data.ControlDischargeStatus;
                lock (dis.thisLock)
                {
                    dis.PowerRateState = (PlcPowerRates)buffer[28];
                    dis.CollectRxMisc = rxTime;
                }
                // ControlThermalStatusSchema
                ControlThermalStatusSchema thm = data.ControlThermalStatus;
                lock (thm.thisLock)
                {
                    thm.IsOnStateHeat = BitConverter.ToBoolean(buffer, 29);
                    thm.IsOnStateCool = BitConverter.ToBoolean(buffer, 30);
                    thm.CollectRxMisc = rxTime;
                }
                // CellStatsSchema
                CellStatsSchema celSta = data.LiveCellStats;
                lock (celSta.thisLock)
                {
                    celSta.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 31);
                    celSta.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 33);
                    celSta.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 35);
                    celSta.AvgCellTemp = MsgConverter.ToCelcius(buffer, 37);
                    celSta.NumOfCellsActive = buffer[38];
                    celSta.CollectRxMisc = rxTime;
                }
                // CellGroupStatusSchema
                CellGroupStatusSchema cg = data.CellGroupStatus;
                lock (cg.thisLock)
                {
                    cg.RxOpStatus_USN = buffer[39];
                    cg.PollerMode = (CmuPollerModes)buffer[40];
                    cg.CollectRxMisc = rxTime;
                }
                // ShuntStatusSchema
                ShuntStatusSchema shu = data.ShuntStatus;
                lock (shu.thisLock)
                {
                    shu.SoC = MsgConverter.ToSoc(buffer, 41);
                    shu.Volt = MsgConverter.ToShuntVolt(buffer, 42, data);
                    // The four-byte float is widened to decimal and divided by 1000, so a raw
                    // 12500.0 becomes 12.5.
                    shu.Amp = (decimal)(BitConverter.ToSingle(buffer, 44)) / 1000;
                    shu.Status = (ShuntStatuses)buffer[48];
                    // Byte 49 is the last byte of the 50-byte message.
                    shu.RxCmdTicks = buffer[49];
                    shu.CollectRxMisc = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
