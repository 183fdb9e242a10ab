/*
 * Decodes the 45-byte first layout of the shunt setup payload into the ShuntSetup cache section
 * under its lock, unless DisableRefresh is set. Fields that this layout does not carry are reset
 * to fixed defaults, so values left by a longer layout such as MsgShuntSetup_03 do not survive a
 * later short message.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgShuntSetup_01
{
    internal const MsgTypes MsgType = MsgTypes.ShuntSetupInfo_01;

    /// <summary>
    /// The payload ends with the ReverseFlow flag at offset 44; unlike the later layouts, it has no
    /// version byte.
    /// </summary>
    internal const int MsgLength = 45;

    /// <summary>
    /// Ref: Spec/Shunt/ShuntSetup.md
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
                // The amp scale must be stored before the two idle currents below, because they
                // are converted with target.Scale16_amp; reading them first would use the scale
                // from the previous message.
                target.Scale16_amp = (decimal)BitConverter.ToUInt16(buffer, 11);

                target.ChargeIdle = MsgConverter.ToShuntAmp(buffer, 13, target.Scale16_amp);
                target.DischgIdle = MsgConverter.ToShuntAmp(buffer, 15, target.Scale16_amp);

                // Each state-of-charge value is one byte, at offsets 17 through 20.
                target.SocCountLo = MsgConverter.ToSoc(buffer, 17);
                target.SocCountHi = MsgConverter.ToSoc(buffer, 18);

                target.SocLoRecal = MsgConverter.ToSoc(buffer, 19);
                target.SocHiRecal = MsgConverter.ToSoc(buffer, 20);

                target.MonitorSocLoRecal = BitConverter.ToBoolean(buffer, 21);
                target.MonitorSocHiRecal = BitConverter.ToBoolean(buffer, 22);
                target.MonitorInBypassRecal = BitConverter.ToBoolean(buffer, 23);

                // A float cast to decimal throws OverflowException for NaN, infinity or
                // out-of-range values, leaving the section partly overwritten; the granularity
                // floats below are assigned without a decimal cast.
                target.NomCapacity_mAh = (decimal)BitConverter.ToSingle(buffer, 24);

                target.Granularity_volt = BitConverter.ToSingle(buffer, 28);
                target.Granularity_amp = BitConverter.ToSingle(buffer, 32);
                target.Granularity_mAh = BitConverter.ToSingle(buffer, 36);
                target.Granularity_celcius = BitConverter.ToSingle(buffer, 40);

                target.ReverseFlow = BitConverter.ToBoolean(buffer, 44);

                // dummy values as string R/W flag
                target.SetupVers = 0; // this is original release (version=1)
                target.Granularity_va = 0;
                target.Granularity_vah = 0;
                target.Max16_Volt = 0;
                target.Max16_Charge = 0;
                target.Max16_Dischg = 0;
                target.FilterVolt = ShuntFilterVoltModes.Live;
                target.FilterAmp = ShuntFilterAmpModes.Live;

                target.CollectRxTime = DateTime.Now;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
