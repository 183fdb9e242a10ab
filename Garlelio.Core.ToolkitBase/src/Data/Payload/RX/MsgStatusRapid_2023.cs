/*
 * Decodes fixed-length received status and discovery messages into the shared schema objects held
 * by an IDataCache. Each class's static Parse first rejects a null buffer, then requires an exact
 * length, and throws before writing anything if either check fails. It then takes a single
 * DateTime.Now stamp and fills groups of fields, each group under its own schema's thisLock.
 * Several schemas, such as ShuntStatus, SystemStatus and LiveCellStats, are written by more than
 * one message type, so the most recently parsed message supplies the shared fields. For discovery,
 * ParseDisco fills a per-system record found through DataParser.CollectDisco, while Parse writes
 * the same bytes into the cache's single setup and status schemas.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX {
    /// <summary>
    /// Parses the 48-byte rapid status message into cell statistics, cell group status and shunt
    /// status, in that order.
    /// </summary>
    public class MsgStatusRapid_01 {
        internal const MsgTypes MsgType = MsgTypes.StatusRapidInfo_01;
        /// <summary>
        /// The highest byte read is offset 47 (TxCmdTicks), so the exact-length check below keeps
        /// every indexed read inside the buffer.
        /// </summary>
        internal const int MsgLength = 48;
        public static void Parse(byte[] buffer, IDataCache data) {
            if (buffer == null) { throw new ArgumentNullException(); }
            // Equality, not a minimum, is required: a 47- or 49-byte buffer throws
            // ArgumentOutOfRangeException with no schema touched.
            if (buffer.Length == MsgStatusRapid_01.MsgLength) {
                // One timestamp is shared by all blocks so the CollectRxTime values written to the
                // different schemas match exactly.
                DateTime ts = DateTime.Now;
                {
                    // Each block locks only its own schema and releases it before the next, so no
                    // two schema locks are ever held together.
                    CellStatsSchema cs = data.LiveCellStats;
                    lock (cs.thisLock) {
                        // Voltage fields sit two bytes apart (8, 10, 28), while each temperature
                        // takes a single byte (14, 15, 30) because the next field follows at the
                        // very next offset.
                        cs.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 8);
                        cs.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 10);
                        // The _ID fields and the counts below are copied as raw bytes, so each
                        // ranges from 0 to 255.
                        cs.MinCellVolt_ID = buffer[12];
                        cs.MaxCellVolt_ID = buffer[13];
                        cs.MinCellTemp = MsgConverter.ToCelcius(buffer, 14);
                        cs.MaxCellTemp = MsgConverter.ToCelcius(buffer, 15);
                        cs.MinCellTemp_ID = buffer[16];
                        cs.MaxCellTemp_ID = buffer[17];
                        cs.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 18);
                        cs.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 20);
                        cs.MinBypassPWM_ID = buffer[22];
                        cs.MaxBypassPWM_ID = buffer[23];
                        cs.MinBypassTemp = MsgConverter.ToCelcius(buffer, 24);
                        cs.MaxBypassTemp = MsgConverter.ToCelcius(buffer, 25);
                        cs.MinBypassTemp_ID = buffer[26];
                        cs.MaxBypassTemp_ID = buffer[27];
                        cs.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 28);
                        cs.AvgCellTemp = MsgConverter.ToCelcius(buffer, 30);
                        cs.NumOfCellsAboveInitalPWM = buffer[31];
                        cs.NumOfCellsAboveFinalPWM = buffer[32];
                        cs.NumOfCellsInBypass = buffer[33];
                        cs.NumOfCellsOverdue = buffer[34];
                        cs.NumOfCellsActive = buffer[35];
                        cs.NumOfCells = buffer[36];
                        cs.CollectRxTime = ts;
                    }
                }


                {
                    // Only the three node and sequence bytes at 37 to 39 come from this message;
                    // other CellGroupStatus fields keep their earlier values.
                    CellGroupStatusSchema cg = data.CellGroupStatus;
                    lock (cg.thisLock) {
                        cg.TxOpStatus_NodeID = buffer[37];
                        cg.RxOpStatus_NodeID = buffer[38];
                        cg.RxOpStatus_USN = buffer[39];
                        cg.CollectRxTime = ts;
                    }
                }


                {
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        // Volt must be assigned before PowerVA below, which multiplies the stored
                        // Volt and Amp. ToShuntVolt also receives the cache, so its result can
                        // depend on cache contents as well as on the bytes.
                        ss.Volt = MsgConverter.ToShuntVolt(buffer, 40, data);
                        // The four bytes at 42 to 45 are read as a float in host byte order and
                        // divided by 1000, so a raw 2500.0 becomes 2.5. A NaN or infinite float
                        // makes Convert.ToDecimal throw OverflowException after the earlier blocks
                        // have already been written.
                        ss.Amp = Convert.ToDecimal(BitConverter.ToSingle(buffer, 42)) / 1000M;
                        ss.RxCmdTicks = buffer[46];
                        ss.TxCmdTicks = buffer[47];

                        #region Instance Duplicate
                        // Calculate from Volt/Amp
                        ss.PowerVA = ss.Volt * ss.Amp;

                        // Reads the clock again rather than using ts, so this stamp can be
                        // slightly later than the CollectRxTime values set above. PowerVA here is
                        // derived, for example 12.5 V × 2.5 A = 31.25.
                        ss.CollectRxTime1 = DateTime.Now;

                        #endregion

                    }
                }

            } else { throw new ArgumentOutOfRangeException(); }
        }

    }
    /// <summary>
    /// Same layout as MsgStatusRapid_01 up to offset 45, but 50 bytes long, with PowerVA sent as a
    /// float at 46 to 49 in place of the two tick bytes.
    /// </summary>
    public class MsgStatusRapid_02 {
        internal const MsgTypes MsgType = MsgTypes.StatusRapidInfo_02;
        /// <summary>
        /// The float read at offset 46 spans bytes 46 to 49, which is why the length must be
        /// exactly 50.
        /// </summary>
        internal const int MsgLength = 50;
        public static void Parse(byte[] buffer, IDataCache data) {
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgStatusRapid_02.MsgLength) {
                DateTime ts = DateTime.Now;
                {
                    CellStatsSchema cs = data.LiveCellStats;
                    lock (cs.thisLock) {
                        cs.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 8);
                        cs.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 10);
                        cs.MinCellVolt_ID = buffer[12];
                        cs.MaxCellVolt_ID = buffer[13];
                        cs.MinCellTemp = MsgConverter.ToCelcius(buffer, 14);
                        cs.MaxCellTemp = MsgConverter.ToCelcius(buffer, 15);
                        cs.MinCellTemp_ID = buffer[16];
                        cs.MaxCellTemp_ID = buffer[17];
                        cs.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 18);
                        cs.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 20);
                        cs.MinBypassPWM_ID = buffer[22];
                        cs.MaxBypassPWM_ID = buffer[23];
                        cs.MinBypassTemp = MsgConverter.ToCelcius(buffer, 24);
                        cs.MaxBypassTemp = MsgConverter.ToCelcius(buffer, 25);
                        cs.MinBypassTemp_ID = buffer[26];
                        cs.MaxBypassTemp_ID = buffer[27];
                        cs.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 28);
                        cs.AvgCellTemp = MsgConverter.ToCelcius(buffer, 30);
                        cs.NumOfCellsAboveInitalPWM = buffer[31];
                        cs.NumOfCellsAboveFinalPWM = buffer[32];
                        cs.NumOfCellsInBypass = buffer[33];
                        cs.NumOfCellsOverdue = buffer[34];
                        cs.NumOfCellsActive = buffer[35];
                        cs.NumOfCells = buffer[36];
                        cs.CollectRxTime = ts;
                    }
                }

                {
                    CellGroupStatusSchema cg = data.CellGroupStatus;
                    lock (cg.thisLock) {
                        cg.TxOpStatus_NodeID = buffer[37];
                        cg.RxOpStatus_NodeID = buffer[38];
                        cg.RxOpStatus_USN = buffer[39];
                        cg.CollectRxTime = ts;
                    }
                }





                {
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        // Unlike _01, RxCmdTicks and TxCmdTicks are not updated by this message
                        // and keep whatever value a previous message left.
                        ss.Volt = MsgConverter.ToShuntVolt(buffer, 40, data);
                        ss.Amp = Convert.ToDecimal(BitConverter.ToSingle(buffer, 42)) / 1000M;
                        // PowerVA is taken as sent, with no division by 1000, unlike Amp on the
                        // line above.
                        ss.PowerVA = Convert.ToDecimal(BitConverter.ToSingle(buffer, 46));

                        #region Instance Duplicate
                        // Uses the shared ts, so this stamp equals the cell and group
                        // CollectRxTime values.
                        ss.CollectRxTime1 = ts;
                        #endregion

                    }
                }

            } else { throw new ArgumentOutOfRangeException(); }
        }

    }
    /// <summary>
    /// Parses the 46-byte slow status message: system flags and setup version bytes into
    /// SystemStatus, then charge estimates into ShuntStatus.
    /// </summary>
    public class MsgStatusSlow_01 {
        internal const MsgTypes MsgType = MsgTypes.StatusSlowInfo_01;
        /// <summary>
        /// The last byte read is the boolean at offset 45.
        /// </summary>
        internal const int MsgLength = 46;
        public static void Parse(byte[] buffer, IDataCache data) {
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgStatusSlow_01.MsgLength) {
                DateTime ts = DateTime.Now;
                {
                    SystemStatusSchema ss = data.SystemStatus;
                    lock (ss.thisLock) {
                        // The start time is decoded from the four bytes at 8 to 11, since the next
                        // field starts at 12.
                        ss.StartupTime = MsgConverter.ToDateTime(buffer, 8);
                        // BitConverter.ToBoolean yields true for any nonzero byte, so 0x01 and
                        // 0xFF both read as true.
                        ss.ProcessControl = BitConverter.ToBoolean(buffer, 12);
                        ss.IsInitialStartup = BitConverter.ToBoolean(buffer, 13);
                        ss.IgnoreWhenCellsOverdue = BitConverter.ToBoolean(buffer, 14);
                        ss.IgnoreWhenShuntsOverdue = BitConverter.ToBoolean(buffer, 15);
                        ss.MonitoringEnabled = BitConverter.ToBoolean(buffer, 16);

                        // Bytes 17 to 27 each carry one setup version number, copied unchanged as
                        // 0 to 255.
                        ss.SetupVersSystem = buffer[17];
                        ss.SetupVersCellGroup = buffer[18];
                        ss.SetupVersShunt = buffer[19];   //Shunt param
                        ss.SetupVersExpansion = buffer[20];
                        ss.SetupVersCommsCh = buffer[21];
                        ss.SetupVersCritical = buffer[22];
                        ss.SetupVersCharge = buffer[23];
                        ss.SetupVersDischarge = buffer[24];
                        ss.SetupVersThermal = buffer[25];
                        ss.SetupVersRemote = buffer[26];
                        ss.SetupVersScheduler = buffer[27];
                        ss.CollectRxMisc = ts;
                    }
                    // Copies the freshly parsed start time into the lifetime metrics, so both
                    // schemas report the same value.
                    data.LifetimeMetrics.StartupTime = data.SystemStatus.StartupTime;
                }

                {
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        // Minute estimates are unsigned 16-bit values, so they cannot be negative
                        // and top out at 65535 minutes.
                        ss.EstDurationToFullmins = BitConverter.ToUInt16(buffer, 28);
                        ss.EstDurationToEmptymins = BitConverter.ToUInt16(buffer, 30);
                        // These mAh floats are converted to decimal with no scaling, unlike the
                        // shunt Amp in the rapid messages.
                        ss.RecentCharge_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, 32));
                        ss.RecentDischg_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, 36));
                        ss.RecentNett_mAh = Convert.ToDecimal(BitConverter.ToSingle(buffer, 40));
                        ss.HasShuntSocCountLo = BitConverter.ToBoolean(buffer, 44);
                        ss.HasShuntSocCountHi = BitConverter.ToBoolean(buffer, 45);

                        #region Instance Duplicate
                        ss.CollectRxTime2 = ts;
                        #endregion

                    }
                }

            } else { throw new ArgumentOutOfRangeException(); }
        }

    }
    /// <summary>
    /// Extends the MsgStatusSlow_01 layout to 66 bytes, adding quick-session record data, an
    /// accumulated net value and a nominal capacity.
    /// </summary>
    public class MsgStatusSlow_02 {
        internal const MsgTypes MsgType = MsgTypes.StatusSlowInfo_02;
        internal const int MsgLength = 66;
        public static void Parse(byte[] buffer, IDataCache data) {
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgStatusSlow_02.MsgLength) {
                DateTime ts = DateTime.Now;
                {
                    // Unlike Slow_01, CollectRxMisc is not stamped here; it is stamped in the
                    // second SystemStatus block after the quick-session fields are written.
                    SystemStatusSchema ss = data.SystemStatus;
                    lock (ss.thisLock) {
                        ss.StartupTime = MsgConverter.ToDateTime(buffer, 8);
                        ss.ProcessControl = BitConverter.ToBoolean(buffer, 12);
                        ss.IsInitialStartup = BitConverter.ToBoolean(buffer, 13);
                        ss.IgnoreWhenCellsOverdue = BitConverter.ToBoolean(buffer, 14);
                        ss.IgnoreWhenShuntsOverdue = BitConverter.ToBoolean(buffer, 15);
                        ss.MonitoringEnabled = BitConverter.ToBoolean(buffer, 16);

                        ss.SetupVersSystem = buffer[17];
                        ss.SetupVersCellGroup = buffer[18];
                        ss.SetupVersShunt = buffer[19];   //Shunt param
                        ss.SetupVersExpansion = buffer[20];
                        ss.SetupVersCommsCh = buffer[21];
                        ss.SetupVersCritical = buffer[22];
                        ss.SetupVersCharge = buffer[23];
                        ss.SetupVersDischarge = buffer[24];
                        ss.SetupVersThermal = buffer[25];
                        ss.SetupVersRemote = buffer[26];
                        ss.SetupVersScheduler = buffer[27];
                    }
                    data.LifetimeMetrics.StartupTime = data.SystemStatus.StartupTime;
                }

                {
                    // Unlike Slow_01, CollectRxTime2 is not stamped here; it is stamped in the
                    // last block together with NomCapacityToEmpty.
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        ss.EstDurationToFullmins = BitConverter.ToUInt16(buffer, 28);
                        ss.EstDurationToEmptymins = BitConverter.ToUInt16(buffer, 30);
                        ss.RecentCharge_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, 32));
                        ss.RecentDischg_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, 36));
                        ss.RecentNett_mAh = Convert.ToDecimal(BitConverter.ToSingle(buffer, 40));
                        ss.HasShuntSocCountLo = BitConverter.ToBoolean(buffer, 44);
                        ss.HasShuntSocCountHi = BitConverter.ToBoolean(buffer, 45);
                    }
                }

                {
                    // SystemStatus is locked a second time because these fields come later in the
                    // buffer, after the shunt block.
                    SystemStatusSchema ss = data.SystemStatus;
                    lock (ss.thisLock) {
                        ss.QuickSessRecentTime = MsgConverter.ToDateTime(buffer, 46);
                        // Record count and maximum are separate 16-bit values, at 50 to 51 and 52
                        // to 53.
                        ss.QuickSessNumOfRecords = BitConverter.ToUInt16(buffer, 50);
                        ss.QuickSessMaxNumOfRecords = BitConverter.ToUInt16(buffer, 52);

                        #region Instance Duplicate
                        ss.CollectRxMisc = ts;
                        #endregion

                    }
                }

                {
                    ShuntMetricsSchema ss = data.ShuntMetrics;
                    lock (ss.thisLock) {
                        // Eight bytes at 54 to 61 are stored as a signed 64-bit integer with no
                        // unit conversion.
                        ss.acculmNett.value = BitConverter.ToInt64(buffer, 54);
                        ss.CollectRxMisc = ts;
                    }
                }


                {
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        // Read from the final four bytes, 62 to 65, which set the 66-byte length.
                        ss.NomCapacityToEmpty = Convert.ToDecimal(BitConverter.ToSingle(buffer, 62));
                        ss.CollectRxTime2 = ts;
                    }
                }

            } else { throw new ArgumentOutOfRangeException(); }
        }

    }

    /// <summary>
    /// Parses the 46-byte discovery message, either into a per-system record (ParseDisco) or into
    /// the cache's single setup and status schemas (Parse).
    /// </summary>
    public class MsgSystemDisco_01 {
        internal const MsgTypes MsgType = MsgTypes.SystemDiscoInfo_01;
        internal const int MsgLength = 46;


        /// <summary>
        /// Parses the disco message specific to Hub. CAN/AES should use native parsing for data
        /// </summary>
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data) {
            // Each path after this either throws or assigns the record from CollectDisco, so this
            // default value is never what gets returned.
            DiscoSystemSchema disco = default;
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgSystemDisco_01.MsgLength) {
                DateTime ts = DateTime.Now;
                // The system ID at bytes 4 to 5 chooses which record CollectDisco returns, and
                // that record's own lock guards the writes below.
                ushort sysID = BitConverter.ToUInt16(buffer, 4);
                disco = DataParser.CollectDisco(data, sysID);
                lock (disco.thisLock) {
                    // The system code is taken from the eight bytes at 8 to 15.
                    disco.SysCode = MsgConverter.ToCleanString(buffer, 8, 8);
                    disco.FirmwareVers = System.BitConverter.ToUInt16(buffer, 16);
                    disco.HardwareVers = System.BitConverter.ToUInt16(buffer, 18);

                    // The high byte of each 16-bit version is printed first. For example, bytes 16
                    // = 3 and 17 = 2 give FwVersText "2.3", while FirmwareVers on a little-endian
                    // host is 0x0203 = 515.
                    disco.FwVersText = $"{buffer[17]}.{buffer[16]}";
                    disco.HwVersText = $"{buffer[19]}.{buffer[18]}";
                    // BuildNo and HwBatchNo are not set here and come from the record's existing
                    // values: a zero keeps "2.3", while BuildNo 7 gives "2.3.7".
                    disco.FwBuildText = (disco.BuildNo == 0) ? disco.FwVersText : $"{disco.FwVersText}.{disco.BuildNo}";
                    disco.HwBatchText = (disco.HwBatchNo == 0) ? disco.HwVersText : $"{disco.HwVersText}.{disco.HwBatchNo}";

                    // The hub ID comes from bytes 6 to 7 and is stored alongside the system ID
                    // used for the lookup.
                    disco.HubID = System.BitConverter.ToUInt16(buffer, 6);
                    disco.CollectRxTime = ts;
                }
            } else { throw new ArgumentOutOfRangeException(); }
            return disco;
        }

        /// <summary>
        /// Parses the disco message for a aes/cn node. Hub should use dedictaed parsing
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data) {
            // Same null and exact-length checks as ParseDisco, but the results go to the cache's
            // own schemas instead of a looked-up record.
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgSystemDisco_01.MsgLength) {
                DateTime ts = DateTime.Now;
                #region System_Setup Schema Read/Write
                {
                    SystemSetupSchema ss = data.SystemSetup;
                    lock (ss.thisLock) {
                        ss.SysCode = MsgConverter.ToCleanString(buffer, 8, 8);
                        ss.FirmwareVers = System.BitConverter.ToUInt16(buffer, 16);
                        ss.HardwareVers = System.BitConverter.ToUInt16(buffer, 18);
                        // Reads the same bytes 4 to 5 that ParseDisco uses as its lookup key, here
                        // simply stored as SystemID.
                        ss.SystemID = System.BitConverter.ToUInt16(buffer, 4);
                        ss.HubID = System.BitConverter.ToUInt16(buffer, 6);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region System_Status Read/Write
                {
                    SystemStatusSchema ss = data.SystemStatus;
                    lock (ss.thisLock) {
                        // The device clock is decoded from the four bytes at 20 to 23.
                        ss.DeviceTime = MsgConverter.ToDateTime(buffer, 20);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Control_Critical Read/Write
                {
                    ControlCriticalStatusSchema ss = data.ControlCriticalStatus;
                    lock (ss.thisLock) {
                        // Bytes 24 to 30 are one-byte booleans, spread over the critical, charge,
                        // discharge and thermal control schemas.
                        ss.IsBattOkState = BitConverter.ToBoolean(buffer, 24);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Control_Charge Read/Write
                {
                    ControlChargeStatusSchema ss = data.ControlChargeStatus;
                    lock (ss.thisLock) {
                        ss.IsOnState = BitConverter.ToBoolean(buffer, 25);
                        ss.IsLimPower = BitConverter.ToBoolean(buffer, 26);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Control_Discharge Read/Write
                {
                    ControlDischargeStatusSchema ss = data.ControlDischargeStatus;
                    lock (ss.thisLock) {
                        ss.IsOnState = BitConverter.ToBoolean(buffer, 27);
                        ss.IsLimPower = BitConverter.ToBoolean(buffer, 28);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Control_Thermal Read/Write
                {
                    ControlThermalStatusSchema ss = data.ControlThermalStatus;
                    lock (ss.thisLock) {
                        ss.IsOnStateHeat = BitConverter.ToBoolean(buffer, 29);
                        ss.IsOnStateCool = BitConverter.ToBoolean(buffer, 30);
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Cell_Group Read/Write
                {
                    CellStatsSchema ss = data.LiveCellStats;
                    lock (ss.thisLock) {
                        // Cell voltages are read at 31, 33 and 35, two bytes apart, followed by a
                        // one-byte average temperature at 37.
                        ss.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 31);
                        ss.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 33);
                        ss.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 35);
                        ss.AvgCellTemp = MsgConverter.ToCelcius(buffer, 37);
                        ss.NumOfCellsActive = buffer[38];
                        ss.CollectRxMisc = ts;
                    }
                }

                {
                    CellGroupStatusSchema ss = data.CellGroupStatus;
                    lock (ss.thisLock) {
                        // Only the sequence byte at 39 is refreshed; the node IDs set by the rapid
                        // messages are left unchanged.
                        ss.RxOpStatus_USN = buffer[39];
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
                #region Shunt Read/Write
                {
                    ShuntStatusSchema ss = data.ShuntStatus;
                    lock (ss.thisLock) {
                        ss.Volt = MsgConverter.ToShuntVolt(buffer, 40, data);
                        // The status byte is cast straight to ShuntStatuses with no range check,
                        // so a value that names no member is still stored.
                        ss.Status = (ShuntStatuses)buffer[44];
                        ss.RxCmdTicks = buffer[45];
                        ss.CollectRxMisc = ts;
                    }
                }
                #endregion
            } else { throw new ArgumentOutOfRangeException(); }
        }
    }
    /// <summary>
    /// Parses a 49-byte extended status message into expansion, system status and comms channel
    /// schemas; unlike the other classes it has no MsgType or MsgLength constant and checks the
    /// literal length here.
    /// </summary>
    public class MsgSystemExtStatus {
        public static void Parse(byte[] buffer, IDataCache data) {
            if (buffer == null) { throw new ArgumentNullException(); }
            // The last read is the four-byte start time at 45 to 48, matching the 49-byte length.
            if (buffer.Length == 49) {
                DateTime ts = DateTime.Now;

                {
                    ExpansionStatusSchema ss = data.ExpansionStatus;
                    lock (ss.thisLock) {
                        // Bytes 8 to 15 are one-byte booleans for four FET outputs followed by
                        // four relay outputs.
                        ss.OutputFet5 = BitConverter.ToBoolean(buffer, 8);
                        ss.OutputFet6 = BitConverter.ToBoolean(buffer, 9);
                        ss.OutputFet7 = BitConverter.ToBoolean(buffer, 10);
                        ss.OutputFet8 = BitConverter.ToBoolean(buffer, 11);

                        ss.OutputRelay1 = BitConverter.ToBoolean(buffer, 12);
                        ss.OutputRelay2 = BitConverter.ToBoolean(buffer, 13);
                        ss.OutputRelay3 = BitConverter.ToBoolean(buffer, 14);
                        ss.OutputRelay4 = BitConverter.ToBoolean(buffer, 15);

                        // Each PWM output is an unsigned 16-bit value, at 16 to 17 and 18 to 19.
                        ss.OutputPwm1 = BitConverter.ToUInt16(buffer, 16);
                        ss.OutputPwm2 = BitConverter.ToUInt16(buffer, 18);

                        ss.Input1_RunIdleMode = BitConverter.ToBoolean(buffer, 20);
                        ss.Input2_ChargeNormalMode = BitConverter.ToBoolean(buffer, 21);
                        ss.Input3_BattContactor = BitConverter.ToBoolean(buffer, 22);
                        ss.Input4_LoadContactor = BitConverter.ToBoolean(buffer, 23);
                        // Input5 is kept as a raw byte rather than a boolean.
                        ss.Input5_SigIn = buffer[24];

                        // The analog inputs sit at odd offsets 25 and 27; BitConverter reads them
                        // regardless of alignment.
                        ss.InputAIN1 = BitConverter.ToUInt16(buffer, 25);
                        ss.InputAIN2 = BitConverter.ToUInt16(buffer, 27);
                        // Input6 is derived, not read: any nonzero AIN2, for example 1, gives
                        // true, and only 0 gives false.
                        ss.Input6 = ss.InputAIN2 > 0;
                        ss.CollectRxMisc = ts;
                    }
                }

                {
                    SystemStatusSchema ss = data.SystemStatus;
                    lock (ss.thisLock) {
                        // The supply voltage uses bytes 29 to 30, since the ambient temperature
                        // follows as a single byte at 31.
                        ss.SupplyVolt = MsgConverter.ToSupplyV(buffer, 29);
                        ss.AmbientTemp = MsgConverter.ToCelcius(buffer, 31);
                        ss.ProcessControl = BitConverter.ToBoolean(buffer, 32);
                        ss.IsInitialStartup = BitConverter.ToBoolean(buffer, 33);
                        ss.IgnoreWhenCellsOverdue = BitConverter.ToBoolean(buffer, 34);
                        ss.IgnoreWhenShuntsOverdue = BitConverter.ToBoolean(buffer, 35);
                        // Byte 36 is not read by this parser; the monitoring flag comes from
                        // offset 37.
                        ss.MonitoringEnabled = BitConverter.ToBoolean(buffer, 37);
                        ss.DeviceTime = MsgConverter.ToDateTime(buffer, 41);
                        ss.StartupTime = MsgConverter.ToDateTime(buffer, 45);
                        ss.CollectRxMisc = ts;
                    }
                    // Copies the start time parsed above into the lifetime metrics.
                    data.LifetimeMetrics.StartupTime = data.SystemStatus.StartupTime;
                }

                {
                    CommsChSetupSchema ss = data.CommsChSetup;
                    lock (ss.thisLock) {
                        // The three broadcast flags at 38 to 40 sit between system status fields
                        // in the buffer but are stored in the comms channel setup.
                        ss.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 38);
                        ss.WifiUdpTxBroadcast = BitConverter.ToBoolean(buffer, 39);
                        ss.UsbTxBroadcast = BitConverter.ToBoolean(buffer, 40);
                        ss.CollectRxTime = ts;
                    }
                }

            } else { throw new ArgumentOutOfRangeException(); }
        }

    }
}
