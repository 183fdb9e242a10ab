/*
 * Decodes the 46-byte second layout of the shunt setup payload into ShuntSetup under its lock,
 * unless DisableRefresh is set. Bytes 8 to 44 are read exactly as in MsgShuntSetup_01. The one
 * extra byte, at 45, supplies SetupVers, and the fields this layout lacks are reset to zero or
 * Live.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgShuntSetup_02
{
    internal const MsgTypes MsgType = MsgTypes.ShuntSetupInfo_02;

    /// <summary>
    /// One byte longer than the first layout, for the version number at offset 45.
    /// </summary>
    internal const int MsgLength = 46;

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
                target.Scale16_amp = (decimal)BitConverter.ToUInt16(buffer, 11);

                // Relies on Scale16_amp having just been set from offset 11; reordering these
                // lines would convert the idle currents with the previous message's scale.
                target.ChargeIdle = MsgConverter.ToShuntAmp(buffer, 13, target.Scale16_amp);
                target.DischgIdle = MsgConverter.ToShuntAmp(buffer, 15, target.Scale16_amp);

                target.SocCountLo = MsgConverter.ToSoc(buffer, 17);
                target.SocCountHi = MsgConverter.ToSoc(buffer, 18);

                target.SocLoRecal = MsgConverter.ToSoc(buffer, 19);
                target.SocHiRecal = MsgConverter.ToSoc(buffer, 20);

                target.MonitorSocLoRecal = BitConverter.ToBoolean(buffer, 21);
                target.MonitorSocHiRecal = BitConverter.ToBoolean(buffer, 22);
                target.MonitorInBypassRecal = BitConverter.ToBoolean(buffer, 23);

                // Casting the float to decimal throws OverflowException on NaN, infinity or
                // out-of-range values, and any fields already written stay changed.
                target.NomCapacity_mAh = (decimal)BitConverter.ToSingle(buffer, 24);

                target.Granularity_volt = BitConverter.ToSingle(buffer, 28);
                target.Granularity_amp = BitConverter.ToSingle(buffer, 32);
                target.Granularity_mAh = BitConverter.ToSingle(buffer, 36);
                target.Granularity_celcius = BitConverter.ToSingle(buffer, 40);

                target.ReverseFlow = BitConverter.ToBoolean(buffer, 44);

                // dummy values as string R/W flag
                target.Granularity_va = 0;
                target.Granularity_vah = 0;
                target.Max16_Volt = 0;
                target.Max16_Charge = 0;
                target.Max16_Dischg = 0;
                target.FilterVolt = ShuntFilterVoltModes.Live;
                target.FilterAmp = ShuntFilterAmpModes.Live;

                target.CollectRxTime = DateTime.Now;
                // Assigned after the timestamp but still inside the lock, so readers that take
                // thisLock never see the new time paired with an old version.
                target.SetupVers = buffer[45];
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
