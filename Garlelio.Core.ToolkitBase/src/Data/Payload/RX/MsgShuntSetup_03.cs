/*
 * Decodes the 60-byte third layout of the shunt setup payload into ShuntSetup under its lock,
 * unless DisableRefresh is set. It shares offsets 8 to 45 with MsgShuntSetup_02 and adds two VA
 * granularities and three 16-bit maxima. Every setup field therefore comes from the message except
 * the two filter modes, which are set to Live.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgShuntSetup_03
{
    internal const MsgTypes MsgType = MsgTypes.ShuntSetupInfo_03;

    /// <summary>
    /// The 46 bytes of the second layout plus two 4-byte floats and three 2-byte values: 46 + 8 + 6
    /// = 60.
    /// </summary>
    internal const int MsgLength = 60;

    /// <summary>
    /// Ref: Spec/Shunt/ShuntSetup.md
    /// The standard V10 uses v2 setup info
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var target = data.ShuntSetup;
            if (target.DisableRefresh)
            {
                //  do nothing.
                return;
            }

            lock (target.thisLock)
            {
                target.ShuntTypeID = (ShuntTypes)buffer[8];
                target.Scale16_volt = (decimal)BitConverter.ToUInt16(buffer, 9);
                target.Scale16_amp = (decimal)BitConverter.ToUInt16(buffer, 11);

                // Depends on Scale16_amp being read first from offset 11, because the idle
                // currents are converted with it.
                target.ChargeIdle = MsgConverter.ToShuntAmp(buffer, 13, target.Scale16_amp);
                target.DischgIdle = MsgConverter.ToShuntAmp(buffer, 15, target.Scale16_amp);

                target.SocCountLo = MsgConverter.ToSoc(buffer, 17);
                target.SocCountHi = MsgConverter.ToSoc(buffer, 18);

                target.SocLoRecal = MsgConverter.ToSoc(buffer, 19);
                target.SocHiRecal = MsgConverter.ToSoc(buffer, 20);

                target.MonitorSocLoRecal = BitConverter.ToBoolean(buffer, 21);
                target.MonitorSocHiRecal = BitConverter.ToBoolean(buffer, 22);
                target.MonitorInBypassRecal = BitConverter.ToBoolean(buffer, 23);

                target.NomCapacity_mAh = (decimal)BitConverter.ToSingle(buffer, 24);

                target.Granularity_volt = BitConverter.ToSingle(buffer, 28);
                target.Granularity_amp = BitConverter.ToSingle(buffer, 32);
                target.Granularity_mAh = BitConverter.ToSingle(buffer, 36);
                target.Granularity_celcius = BitConverter.ToSingle(buffer, 40);

                target.ReverseFlow = BitConverter.ToBoolean(buffer, 44);

                // The VA floats start at 46, right after the version byte at 45, which is read at
                // the end of the block.
                target.Granularity_va = BitConverter.ToSingle(buffer, 46);
                target.Granularity_vah = BitConverter.ToSingle(buffer, 50);

                // Three unsigned 16-bit maxima at 54, 56 and 58; the last ends at byte 59.
                target.Max16_Volt = (decimal)BitConverter.ToUInt16(buffer, 54);
                target.Max16_Charge = (decimal)BitConverter.ToUInt16(buffer, 56);
                target.Max16_Dischg = (decimal)BitConverter.ToUInt16(buffer, 58);

                // No setup layout here carries these values, so they are always reset to Live.
                target.FilterVolt = ShuntFilterVoltModes.Live;
                target.FilterAmp = ShuntFilterAmpModes.Live;

                target.CollectRxTime = DateTime.Now;
                target.SetupVers = buffer[45];
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
