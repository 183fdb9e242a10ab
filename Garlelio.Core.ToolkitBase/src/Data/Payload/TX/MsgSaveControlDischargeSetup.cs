/*
 * Serializes several "save setup" commands into fixed-length byte arrays. Each class pairs a
 * message type with a total length and has a static GetBytes that fills the array. Every GetBytes
 * follows the same path. MsgHeader.Prepare creates the buffer from the connection header state.
 * The setup schema's values are then written at fixed offsets from 8 onward with the Merge
 * helpers. An auth token taken from the data cache and a checksum close the message. In every
 * class the token is written at MsgLength minus 3, two bytes before the checksum, which occupies
 * the final index.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Builds the 52-byte discharge-control command. Offsets show the widths: millivolt, supply and
    /// shunt voltages take two bytes, temperatures and SoC values take one.
    /// </summary>
    public class MsgSaveControlDischargeSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_DischgSetup;
        /// <summary>
        /// The total covers header, payload and trailer, so with 52 the auth token starts at 49 and
        /// the checksum sits at 51. Changing any field width means moving every later offset and
        /// this length together.
        /// </summary>
        internal const int MsgLength = 52;

        public static byte[] GetBytes(IControlDischargeSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Prepare receives the length and type, so the returned array already has the full
            // message size. The direct index writes below would throw IndexOutOfRangeException for
            // any offset at or past MsgLength.
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // In the default unchecked context the byte casts keep only the low eight bits, so a
            // value above 255 is silently cut down.
            msg[8] = (byte)setup.SetupVers;
            msg[9] = (byte)setup.ControlMode;

            // Merging these interval values writes four bytes each, at 10 and 14, which is why the
            // flag byte starts at 18.
            msg.Merge(10, setup.StopTimerInterval);
            msg.Merge(14, setup.StartTimerInterval);

            // from here literally one LOC per field, just to get the bits right
            msg.Merge(18, BitPosition.Zero, setup.AllowLimPowerStage);
            // Bits 0, 1 and 3 of byte 18 carry three separate flags, so all three calls must
            // target the same byte; bit 2 is not written here.
            msg.Merge(18, BitPosition.One, setup.PauseWhenCriticalOff);
            msg.Merge(18, BitPosition.Three, setup.RemoteAmpOffUseNonZero);
            msg.MergeMilliVolt(19, setup.CellVoltLo);
            msg.MergeMilliVolt(21, setup.CellVoltResume);
            msg.MergeMilliVolt(23, setup.CellVoltLimPower);
            // From here on each monitor flag occupies its own byte and uses only bit zero. For
            // temperatures the two thresholds come first and their two flag bytes follow, e.g.
            // CellTempLo 26, CellTempHi 27, flags 28 and 29.
            msg.Merge(25, BitPosition.Zero, setup.MonitorCellVoltLo);
            msg.MergeCelcius(26, setup.CellTempLo);
            msg.MergeCelcius(27, setup.CellTempHi);
            msg.Merge(28, BitPosition.Zero, setup.MonitorCellTempLo);
            msg.Merge(29, BitPosition.Zero, setup.MonitorCellTempHi);
            msg.MergeCelcius(30, setup.AmbientTempLo);
            msg.MergeCelcius(31, setup.AmbientTempHi);
            msg.Merge(32, BitPosition.Zero, setup.MonitorAmbientLo);
            msg.Merge(33, BitPosition.Zero, setup.MonitorAmbientHi);
            msg.MergeSupplyV(34, setup.SupplyVoltLo);
            msg.MergeSupplyV(36, setup.SupplyVoltResume);
            msg.Merge(38, BitPosition.Zero, setup.MonitorSupplyLo);
            // Apart from the auth token, the shunt voltages are the only fields whose merge also
            // receives the data cache; each takes two bytes, at 39, 41 and 43.
            msg.MergeShuntV(39, setup.ShuntVoltLo, data);
            msg.MergeShuntV(41, setup.ShuntVoltResume, data);
            msg.MergeShuntV(43, setup.ShuntVoltLimPower, data);
            msg.Merge(45, BitPosition.Zero, setup.MonitorShuntVoltLo);
            msg.MergeSoC(46, setup.ShuntSocLo);
            msg.MergeSoC(47, setup.ShuntSocResume);
            msg.Merge(48, BitPosition.Zero, setup.MonitorShuntSocLo);

            msg.MergeAuthToken(49, data);
            // The checksum is written only after every other byte, including the token, is in
            // place, and it fills index MsgLength - 1.
            msg.MergeChecksum(51);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 69-byte remote-control command. It has eighteen two-byte values from 9 to 43,
    /// charge group first, then a one-byte template at 45. Then come two-byte ramp currents
    /// followed by one-byte SoC thresholds, for charge (46 to 55) and discharge (56 to 65).
    /// </summary>
    public class MsgSaveControlRemoteSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_RemoteSetup;
        internal const int MsgLength = 69;

        public static byte[] GetBytes(IControlRemoteSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;

            msg.Merge(9, setup.Charge_Scale16_volt);
            msg.Merge(11, setup.Charge_Scale16_amp);
            msg.Merge(13, setup.Charge_Scale16_va);
            msg.Merge(15, setup.Charge_NormVolt);
            msg.Merge(17, setup.Charge_NormAmp);
            msg.Merge(19, setup.Charge_NormVA);
            msg.Merge(21, setup.Charge_LimpVolt);
            msg.Merge(23, setup.Charge_LimpAmp);
            msg.Merge(25, setup.Charge_LimpVA);

            msg.Merge(27, setup.Discharge_Scale16_volt);
            msg.Merge(29, setup.Discharge_Scale16_amp);
            msg.Merge(31, setup.Discharge_Scale16_va);
            msg.Merge(33, setup.Discharge_NormVolt);
            msg.Merge(35, setup.Discharge_NormAmp);
            msg.Merge(37, setup.Discharge_NormVA);
            msg.Merge(39, setup.Discharge_LimpVolt);
            msg.Merge(41, setup.Discharge_LimpAmp);
            msg.Merge(43, setup.Discharge_LimpVA);

            // The template is cast to byte before Merge, so this call writes a single byte, which
            // is why the ramp block begins at 46.
            msg.Merge(45, (byte)setup.RemoteTemplate);

            msg.Merge(46, setup.Charge_Ramp1Amp);
            msg.Merge(48, setup.Charge_Ramp2Amp);
            msg.Merge(50, setup.Charge_Ramp3Amp);
            // Each ramp SoC takes one byte, so the four charge SoC values fill 52 to 55 and the
            // discharge block can begin at 56.
            msg.MergeSoC(52, setup.Charge_Ramp1Soc);
            msg.MergeSoC(53, setup.Charge_Ramp2Soc);
            msg.MergeSoC(54, setup.Charge_Ramp3Soc);
            msg.MergeSoC(55, setup.Charge_LimpSoc);

            msg.Merge(56, setup.Discharge_Ramp1Amp);
            msg.Merge(58, setup.Discharge_Ramp2Amp);
            msg.Merge(60, setup.Discharge_Ramp3Amp);
            msg.MergeSoC(62, setup.Discharge_Ramp1Soc);
            msg.MergeSoC(63, setup.Discharge_Ramp2Soc);
            msg.MergeSoC(64, setup.Discharge_Ramp3Soc);
            msg.MergeSoC(65, setup.Discharge_LimpSoc);

            // As in every message here, the token starts at MsgLength - 3 (66) and the checksum is
            // at 68.
            msg.MergeAuthToken(66, data);
            msg.MergeChecksum(68);

            return msg;
        }
    }

    /// <summary>
    /// Scheduler A and B split one TimeSlots array across two commands. A carries the first 12
    /// eight-byte blocks and B the next 9.
    /// </summary>
    public class MsgSaveControlSchedulerASetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_SchedulerASetup;
        internal const int MsgLength = 107;

        public static byte[] GetBytes(IControlSchedulerSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Array.Copy then moves 96 bytes from TimeSlots[0] into offsets 8 to 103. It throws if
            // TimeSlots is null or shorter than 96 bytes. Unlike B, this message carries no setup
            // version byte.
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // 8 - 103
            Array.Copy(setup.TimeSlots, 0, msg, 8, 12 * 8);

            msg.MergeAuthToken(104, data);
            msg.MergeChecksum(106);

            return msg;
        }
    }

    public class MsgSaveControlSchedulerBSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_SchedulerBSetup;
        internal const int MsgLength = 85;

        public static byte[] GetBytes(IControlSchedulerSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Array.Copy then moves 72 bytes starting at TimeSlots[96], exactly where A stopped,
            // into offsets 8 to 79. TimeSlots must therefore hold at least 168 bytes, or
            // Array.Copy throws ArgumentException.
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // 8 - 79
            Array.Copy(setup.TimeSlots, 96, msg, 8, 9 * 8);

            // The master enable flag and the version travel only in this message, after the slot
            // data, at 80 and 81.
            msg.Merge(80, BitPosition.Zero, setup.MasterEnable);
            msg[81] = (byte)setup.SetupVers;

            msg.MergeAuthToken(82, data);
            msg.MergeChecksum(84);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 37-byte SoC-limit command from four identical six-byte groups at 10, 16, 22 and
    /// 28. Each group holds a BasedOn byte, a monitor flag byte, then the low, high, low-cutout and
    /// high-cutout SoC bytes in that order.
    /// </summary>
    public class MsgSaveControlSocLimitSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_SocLimitSetup;
        internal const int MsgLength = 37;

        public static byte[] GetBytes(IControlSocLimitSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;
            // Byte 9 is explicitly set to zero rather than left as Prepare returned it.
            msg[9] = 0;

            msg[10] = (byte)setup.BasedOn1;
            msg.Merge(11, BitPosition.Zero, setup.MonitorSoc1);
            msg.MergeSoC(12, setup.ShuntSocLo1);
            msg.MergeSoC(13, setup.ShuntSocHi1);
            msg.MergeSoC(14, setup.ShuntSocLoCutout1);
            msg.MergeSoC(15, setup.ShuntSocHiCutout1);
            msg[16] = (byte)setup.BasedOn2;
            msg.Merge(17, BitPosition.Zero, setup.MonitorSoc2);
            msg.MergeSoC(18, setup.ShuntSocLo2);
            msg.MergeSoC(19, setup.ShuntSocHi2);
            msg.MergeSoC(20, setup.ShuntSocLoCutout2);
            msg.MergeSoC(21, setup.ShuntSocHiCutout2);
            msg[22] = (byte)setup.BasedOn3;
            msg.Merge(23, BitPosition.Zero, setup.MonitorSoc3);
            msg.MergeSoC(24, setup.ShuntSocLo3);
            msg.MergeSoC(25, setup.ShuntSocHi3);
            msg.MergeSoC(26, setup.ShuntSocLoCutout3);
            msg.MergeSoC(27, setup.ShuntSocHiCutout3);
            msg[28] = (byte)setup.BasedOn4;
            msg.Merge(29, BitPosition.Zero, setup.MonitorSoc4);
            msg.MergeSoC(30, setup.ShuntSocLo4);
            msg.MergeSoC(31, setup.ShuntSocHi4);
            msg.MergeSoC(32, setup.ShuntSocLoCutout4);
            msg.MergeSoC(33, setup.ShuntSocHiCutout4);

            msg.MergeAuthToken(34, data);
            msg.MergeChecksum(36);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 31-byte strip-cycle command. It holds three four-byte intervals at 10, 14 and 18,
    /// a two-byte cell millivolt threshold at 22 and a two-byte shunt voltage at 24. The two
    /// monitor flags follow at 26 and 27, shunt first, which is the reverse of the threshold order.
    /// </summary>
    public class MsgSaveControlStripCycleSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_StripCycleSetup;
        internal const int MsgLength = 31;

        public static byte[] GetBytes(IControlStripCycleSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;
            msg[9] = (byte)setup.ControlMode;

            msg.Merge(10, setup.MinElapsedInterval);
            msg.Merge(14, setup.StartTimerInterval);
            msg.Merge(18, setup.ResumeDelayInterval);
            msg.MergeMilliVolt(22, setup.CellVoltLo);
            msg.MergeShuntV(24, setup.ShuntVoltLo, data);

            msg.Merge(26, BitPosition.Zero, setup.MonitorShuntVoltLo);
            msg.Merge(27, BitPosition.Zero, setup.MonitorCellVoltLo);

            msg.MergeAuthToken(28, data);
            msg.MergeChecksum(30);

            return msg;
        }

    }

    /// <summary>
    /// Builds the 43-byte thermal command. The heat block runs from 9 to 21: a mode byte, two
    /// intervals, then low cell and ambient temperatures, each followed by its flag byte. The cool
    /// block has the same shape from 22 to 34. The bypass flag and four one-byte cutout
    /// temperatures fill 35 to 39.
    /// </summary>
    public class MsgSaveControlThermalSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ThermalSetup;
        internal const int MsgLength = 43;

        public static byte[] GetBytes(IControlThermalSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;

            // heat

            msg[9] = (byte)setup.ControlModeHeat;

            // Each interval takes four bytes, so the start interval lands at 14 and the
            // temperatures begin at 18.
            msg.Merge(10, setup.StopTimerIntervalHeat);
            msg.Merge(14, setup.StartTimerIntervalHeat);

            msg.MergeCelcius(18, setup.LoCellTemp);
            msg.Merge(19, BitPosition.Zero, setup.MonitorLoCellTemp);
            msg.MergeCelcius(20, setup.LoAmbientTemp);
            msg.Merge(21, BitPosition.Zero, setup.MonitorLoAmbient);

            // cool

            msg[22] = (byte)setup.ControlModeCool;

            // Same layout as the heat block shifted by 13: intervals at 23 and 27, temperatures
            // from 31.
            msg.Merge(23, setup.StopTimerIntervalCool);
            msg.Merge(27, setup.StartTimerIntervalCool);

            msg.MergeCelcius(31, setup.HiCellTemp);
            msg.Merge(32, BitPosition.Zero, setup.MonitorHiCellTemp);
            msg.MergeCelcius(33, setup.HiAmbientTemp);
            msg.Merge(34, BitPosition.Zero, setup.MonitorHiAmbient);

            // cutouts

            msg.Merge(35, BitPosition.Zero, setup.MonitorInBypass);
            msg.MergeCelcius(36, setup.LoCellTempCutout);
            msg.MergeCelcius(37, setup.LoAmbientCutout);
            msg.MergeCelcius(38, setup.HiCellTempCutout);
            msg.MergeCelcius(39, setup.HiAmbientCutout);

            msg.MergeAuthToken(40, data);
            msg.MergeChecksum(42);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 36-byte expansion command. It writes one byte per setting from 9 to 28, each cast
    /// directly to byte, then two two-byte custom feature values at 29 and 31.
    /// </summary>
    public class MsgSaveExpansionSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ExpansionSetup;
        internal const int MsgLength = 36;

        public static byte[] GetBytes(IExpansionSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;

            msg[9] = (byte)setup.ExtensionTemplate;
            msg[10] = (byte)setup.NeoPixelExtStatusMode;

            msg[11] = (byte)setup.Relay1;
            msg[12] = (byte)setup.Relay2;
            msg[13] = (byte)setup.Relay3;
            msg[14] = (byte)setup.Relay4;

            msg[15] = (byte)setup.Output5; // expansion only
            msg[16] = (byte)setup.Output6; // expansion only
            msg[17] = (byte)setup.Output7; // expansion only
            msg[18] = (byte)setup.Output8; // expansion only
            msg[19] = (byte)setup.Output9; // expansion only
            msg[20] = (byte)setup.Output10; // expansion only

            msg[21] = (byte)setup.Input1; // expansion only
            msg[22] = (byte)setup.Input2; // expansion only
            msg[23] = (byte)setup.Input3; // expansion only
            msg[24] = (byte)setup.Input4; // expansion only
            msg[25] = (byte)setup.Input5; // expansion only
            msg[26] = (byte)setup.Input6; // expansion only

            msg[27] = (byte)setup.InputAIN1; // expansion only
            msg[28] = (byte)setup.InputAIN2; // expansion only

            msg.Merge(29, setup.CustomFeature1);
            msg.Merge(31, setup.CustomFeature2);

            msg.MergeAuthToken(33, data);
            msg.MergeChecksum(35);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 71-byte MQTT telemetry general command: header fields, two packed flag bytes,
    /// then the prefix and server strings.
    /// </summary>
    public class MsgSaveMqTelemGen
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_MqTelemSetup_General;
        internal const int MsgLength = 71;

        public static byte[] GetBytes(IMqttTelemetrySetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            msg[8] = (byte)setup.SetupVers;
            msg[9] = (byte)setup.SecureMethod;

            // 10.
            msg.Merge(10, setup.Port);

            // 12.
            msg.Merge(12, setup.PollInterval);

            // 14.
            msg.Merge(14, setup.StatusMin);
            // 16.
            msg.Merge(16, setup.StatusMax);

            // 20.
            msg.Merge(20, setup.CellNodeMin);
            // 22.
            msg.Merge(22, setup.CellNodeMax);
            // 24.
            msg.Merge(24, setup.CellNodeBypMax);

            // The enable flags are packed into a local byte through MsgConverter.Merge by
            // reference and stored in one assignment, which replaces all of byte 26. With eight
            // flags on bits 0 to 7, every bit of that byte comes from the setup.
            byte _26 = 0;
            MsgConverter.Merge(ref _26, BitPosition.Zero, setup.Enable_Master);
            MsgConverter.Merge(ref _26, BitPosition.One, setup.Enable_SysSetup);
            MsgConverter.Merge(ref _26, BitPosition.Two, setup.Enable_Limit);
            MsgConverter.Merge(ref _26, BitPosition.Three, setup.Enable_OpStatus);
            MsgConverter.Merge(ref _26, BitPosition.Four, setup.Enable_Exp);
            MsgConverter.Merge(ref _26, BitPosition.Five, setup.Enable_Shunt);
            MsgConverter.Merge(ref _26, BitPosition.Six, setup.Enable_StatC);
            MsgConverter.Merge(ref _26, BitPosition.Seven, setup.Enable_StatB);
            msg[26] = _26;

            byte _27 = 0;
            MsgConverter.Merge(ref _27, BitPosition.Zero, setup.Enable_CellV);
            MsgConverter.Merge(ref _27, BitPosition.One, setup.Enable_CellT);
            MsgConverter.Merge(ref _27, BitPosition.Two, setup.Enable_CellB);
            // reserved
            MsgConverter.Merge(ref _27, BitPosition.Four, setup.UseFingerprint);
            // Bit 3 is never merged, so it keeps the zero that _27 starts with.
            MsgConverter.Merge(ref _27, BitPosition.Five, setup.UsePassword);
            MsgConverter.Merge(ref _27, BitPosition.Six, setup.UseCredientials);
            MsgConverter.Merge(ref _27, BitPosition.Seven, setup.SendUtcTime);
            msg[27] = _27;


            // This string overload takes the value first and the offset second. Prefix gets 8
            // bytes (28 to 35) and Server the 32 bytes from 36 up to the token at 68. How strings
            // of other lengths are cut or padded is decided inside Merge.
            msg.Merge(setup.Prefix, 28);
            // 36
            msg.Merge(setup.Server, 36);

            // 68.
            msg.MergeAuthToken(68, data);
            // checksum
            msg.MergeChecksum(70);

            return msg;
        }
    }

    /// <summary>
    /// Builds the 75-byte MQTT identity command from the same schema type as MsgSaveMqTelemGen.
    /// ClientID and User each get a 32-byte field, at 8 and 40, and the token and checksum follow
    /// at 72 and 74.
    /// </summary>
    public class MsgSaveMqTelemID
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_MqTelemSetup_Identity;
        internal const int MsgLength = 75;

        public static byte[] GetBytes(IMqttTelemetrySetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            var msg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // 8.
            msg.Merge(setup.ClientID, 8);
            // 40.
            msg.Merge(setup.User, 40);

            // 72.
            msg.MergeAuthToken(72, data);
            // checksum
            msg.MergeChecksum(74);

            return msg;
        }
    }
}
