/*
 * Decodes a fixed 66-byte remote-setup message into the data cache's ControlRemoteSetup entry. The
 * two-argument Parse stamps local DateTime.Now and passes it to the three-argument one. That
 * overload checks the buffer, returns early while DisableRefresh is set, and otherwise overwrites
 * every field under the entry's lock. Multi-byte values come from BitConverter in host byte order,
 * and bytes 0 to 7 are not read here.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlRemoteSetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.RemoteSetupInfo;
    /// <summary>
    /// Parse requires exactly this length, so a 65-byte buffer and a 67-byte buffer are both
    /// rejected.
    /// </summary>
    internal const int MsgLength = 66;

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

        var value = data.ControlRemoteSetup;
        // Returning here, before the lock is taken, leaves all cached values and CollectRxTime
        // unchanged.
        if (value.DisableRefresh)
        {
            return;
        }

        lock (value.thisLock)
        {
            // Nine UInt16 charge values fill bytes 8..25 and nine discharge values fill 26..43.
            // The version at 44 and the template at 45 come before the ramp fields.
            value.Charge_NormVolt = BitConverter.ToUInt16(buffer, 8);
            value.Charge_NormAmp = BitConverter.ToUInt16(buffer, 10);
            value.Charge_NormVA = BitConverter.ToUInt16(buffer, 12);
            value.Charge_LimpVolt = BitConverter.ToUInt16(buffer, 14);
            value.Charge_LimpAmp = BitConverter.ToUInt16(buffer, 16);
            value.Charge_LimpVA = BitConverter.ToUInt16(buffer, 18);
            value.Charge_Scale16_volt = BitConverter.ToUInt16(buffer, 20);
            value.Charge_Scale16_amp = BitConverter.ToUInt16(buffer, 22);
            value.Charge_Scale16_va = BitConverter.ToUInt16(buffer, 24);
            value.Discharge_NormVolt = BitConverter.ToUInt16(buffer, 26);
            value.Discharge_NormAmp = BitConverter.ToUInt16(buffer, 28);
            value.Discharge_NormVA = BitConverter.ToUInt16(buffer, 30);
            value.Discharge_LimpVolt = BitConverter.ToUInt16(buffer, 32);
            value.Discharge_LimpAmp = BitConverter.ToUInt16(buffer, 34);
            value.Discharge_LimpVA = BitConverter.ToUInt16(buffer, 36);
            value.Discharge_Scale16_volt = BitConverter.ToUInt16(buffer, 38);
            value.Discharge_Scale16_amp = BitConverter.ToUInt16(buffer, 40);
            value.Discharge_Scale16_va = BitConverter.ToUInt16(buffer, 42);
            // The byte is cast to the enum without a range check, so an unknown code is stored as
            // it is.
            value.RemoteTemplate = (RemoteTemplateOptions)buffer[45];
            value.Charge_Ramp1Amp = BitConverter.ToUInt16(buffer, 46);
            value.Charge_Ramp2Amp = BitConverter.ToUInt16(buffer, 48);
            value.Charge_Ramp3Amp = BitConverter.ToUInt16(buffer, 50);
            // SOC settings take one byte each (52..55 and 62..65), and byte 65 is the last in the
            // buffer. There is no try/catch, so a MsgConverter failure reaches the caller
            // unwrapped and the fields already assigned keep their new values.
            value.Charge_Ramp1Soc = MsgConverter.ToSoc(buffer, 52);
            value.Charge_Ramp2Soc = MsgConverter.ToSoc(buffer, 53);
            value.Charge_Ramp3Soc = MsgConverter.ToSoc(buffer, 54);
            value.Charge_LimpSoc = MsgConverter.ToSoc(buffer, 55);
            value.Discharge_Ramp1Amp = BitConverter.ToUInt16(buffer, 56);
            value.Discharge_Ramp2Amp = BitConverter.ToUInt16(buffer, 58);
            value.Discharge_Ramp3Amp = BitConverter.ToUInt16(buffer, 60);
            value.Discharge_Ramp1Soc = MsgConverter.ToSoc(buffer, 62);
            value.Discharge_Ramp2Soc = MsgConverter.ToSoc(buffer, 63);
            value.Discharge_Ramp3Soc = MsgConverter.ToSoc(buffer, 64);
            value.Discharge_LimpSoc = MsgConverter.ToSoc(buffer, 65);
            value.CollectRxTime = rxTime;
            value.SetupVers = buffer[44];
        }
    }

    #endregion
}
