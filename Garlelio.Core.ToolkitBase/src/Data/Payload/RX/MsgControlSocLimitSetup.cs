/*
 * Decodes a 34-byte message holding four identically laid out SOC-limit groups into the cache's
 * ControlSocLimitSetup entry. The two-argument Parse stamps local DateTime.Now. The three-argument
 * one skips the update while DisableRefresh is set, writes all groups under the entry's lock, and
 * wraps any failure in an ArgumentException named after the class.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlSocLimitSetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.SocLimitSetupInfo;
    internal const int MsgLength = 34;

    #endregion
    #region Methods

    public static void Parse(byte[] buffer, IDataCache data)
    {
        var time = DateTime.Now;
        Parse(buffer, data, time);
    }

    public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length != MsgLength)
        {
            throw new ArgumentOutOfRangeException();
        }

        var value = data.ControlSocLimitSetup;
        if (value.DisableRefresh)
        {
            return;
        }

        lock (value.thisLock)
        {
            try
            {
                // Group n takes six bytes starting at 10 + 6 × (n - 1): the mode, the monitor
                // flag, then low, high, low-cutout and high-cutout SOC at one byte each. Group 4
                // therefore starts at 28 and ends at 33, the last byte in the buffer.
                value.BasedOn1 = (SocLimitBasedOnModes)buffer[10];
                value.MonitorSoc1 = BitConverter.ToBoolean(buffer, 11);
                value.ShuntSocLo1 = MsgConverter.ToSoc(buffer, 12);
                value.ShuntSocHi1 = MsgConverter.ToSoc(buffer, 13);
                value.ShuntSocLoCutout1 = MsgConverter.ToSoc(buffer, 14);
                value.ShuntSocHiCutout1 = MsgConverter.ToSoc(buffer, 15);
                value.BasedOn2 = (SocLimitBasedOnModes)buffer[16];
                value.MonitorSoc2 = BitConverter.ToBoolean(buffer, 17);
                value.ShuntSocLo2 = MsgConverter.ToSoc(buffer, 18);
                value.ShuntSocHi2 = MsgConverter.ToSoc(buffer, 19);
                value.ShuntSocLoCutout2 = MsgConverter.ToSoc(buffer, 20);
                value.ShuntSocHiCutout2 = MsgConverter.ToSoc(buffer, 21);
                value.BasedOn3 = (SocLimitBasedOnModes)buffer[22];
                value.MonitorSoc3 = BitConverter.ToBoolean(buffer, 23);
                value.ShuntSocLo3 = MsgConverter.ToSoc(buffer, 24);
                value.ShuntSocHi3 = MsgConverter.ToSoc(buffer, 25);
                value.ShuntSocLoCutout3 = MsgConverter.ToSoc(buffer, 26);
                value.ShuntSocHiCutout3 = MsgConverter.ToSoc(buffer, 27);
                value.BasedOn4 = (SocLimitBasedOnModes)buffer[28];
                value.MonitorSoc4 = BitConverter.ToBoolean(buffer, 29);
                value.ShuntSocLo4 = MsgConverter.ToSoc(buffer, 30);
                value.ShuntSocHi4 = MsgConverter.ToSoc(buffer, 31);
                value.ShuntSocLoCutout4 = MsgConverter.ToSoc(buffer, 32);
                value.ShuntSocHiCutout4 = MsgConverter.ToSoc(buffer, 33);
                value.CollectRxTime = rxTime;
                // The version comes from byte 8 and is assigned last. Byte 9 is not read by this
                // parser.
                value.SetupVers = buffer[8];
            }
            catch (Exception e)
            {
                // Fields assigned before a failing conversion keep their new values, so a wrapped
                // exception can leave the entry partly updated.
                throw new ArgumentException($"{typeof (MsgControlSocLimitSetup).Name}", e);
            }
        }
    }

    #endregion
}
