/*
 * Decodes a 33-byte status and communications payload into four cache sections: SystemStatus,
 * ControlRemoteStatus, ShuntStatus and CellGroupStatus. Each section is filled under its own
 * thisLock in that order. Each is stamped in CollectRxMisc with one time taken before the first
 * lock. There is no DisableRefresh check, and several of these fields are also written by
 * MsgRapidStats, so the newest message of either kind decides their value.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgStatusComms_01
{
    internal const MsgTypes MsgType = MsgTypes.StatusCommsInfo_01;

    /// <summary>
    /// The last byte read is at offset 32, which gives 33.
    /// </summary>
    internal const int MsgLength = 33;

    /// <summary>
    /// Ref: Spec/BtmData/BtmStatusComms.md
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var utcNow = System.DateTime.Now;
            {
                var target = data.SystemStatus;
                lock (target.thisLock)
                {
                    // The device time takes bytes 8 to 11, since the next field starts at 12.
                    target.DeviceTime = MsgConverter.ToDateTime(buffer, 8);
                    // C# does not range-check enum casts from a byte, so an unknown code is stored
                    // as its raw number.
                    target.OpState = (SysOpStates)buffer[12];
                    target.AuthMode = (SysAuthModes)buffer[13];
                    target.AuthToken = BitConverter.ToUInt16(buffer, 14);
                    target.AuthRejectTicks = buffer[16];
                    target.WifiState = (WifiOpStates)buffer[17];
                    target.WifiTxCmdTicks = buffer[18];
                    target.WifiRxCmdTicks = buffer[19];
                    target.WifiRxUnknownTicks = buffer[20];

                    target.CollectRxMisc = utcNow;
                }
            }
            {
                var target = data.ControlRemoteStatus;
                lock (target.thisLock)
                {
                    // Byte 21 is not read; this group starts at 22.
                    target.RxStatusTicks = buffer[22];
                    target.RxUnknownTicks = buffer[23];
                    target.TxCmdTicks = buffer[24];

                    target.CollectRxMisc = utcNow;
                }
            }
            {
                var target = data.ShuntStatus;
                lock (target.thisLock)
                {
                    // Status, RxCmdTicks and TxCmdTicks also come from MsgRapidStats, at different
                    // offsets in that payload.
                    target.PollerMode = (ShuntPollerModes)buffer[25];
                    target.Status = (ShuntStatuses)buffer[26];
                    target.RxCmdTicks = buffer[27];
                    target.TxCmdTicks = buffer[28];

                    target.CollectRxMisc = utcNow;
                }
            }
            {
                var target = data.CellGroupStatus;
                lock (target.thisLock)
                {
                    target.PollerMode = (CmuPollerModes)buffer[29];
                    // skip [30]
                    target.TxOpStatus_USN = buffer[31];
                    target.RxOpStatus_USN = buffer[32];

                    target.CollectRxMisc = utcNow;
                }
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
