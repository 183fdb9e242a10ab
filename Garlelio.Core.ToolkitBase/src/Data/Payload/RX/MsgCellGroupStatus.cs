/*
 * Decodes a fixed 23-byte group status message into the cache's CellGroupStatusSchema. The message
 * has no refresh gate: every buffer of the right length overwrites the poller mode, counters, node
 * IDs and min/max cell readings under the schema's lock. Fields are read from fixed offsets from 8
 * through 22. A null buffer or a wrong length throws before anything is written.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellGroupStatus
    {
        #region **METHODS

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // The length is fixed at 23, so the last field read, RxOpParam_NodeID at offset 22, is
            // the final index.
            if (buffer.Length == 23)
            {
                CellGroupStatusSchema schema = data.CellGroupStatus;
                // Unlike the setup parsers, this one has no DisableRefresh check.
                lock (schema.thisLock)
                {
                    schema.PollerMode = (Enums.CmuPollerModes)buffer[8];
                    schema.TxAckCount = buffer[9];

                    schema.TxOpStatus_NodeID = buffer[10];
                    schema.TxOpStatus_USN = buffer[11];
                    schema.TxOpParam_NodeID = buffer[12];
                    // This flag is not carried by this message and is reset to false on every
                    // update.
                    schema.TxBypassExtra = false;

                    // Volt fields are two bytes apart here (13 and 15), while the temperature
                    // fields that follow are one byte apart (17 and 18).
                    schema.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 13);
                    schema.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 15);
                    schema.MinCellTemp = MsgConverter.ToCelcius(buffer, 17);
                    schema.MaxCellTemp = MsgConverter.ToCelcius(buffer, 18);

                    schema.RxOpStatus_NodeID = buffer[19];
                    schema.RxOpStatus_GroupAck = buffer[20];
                    schema.RxOpStatus_USN = buffer[21];
                    schema.RxOpParam_NodeID = buffer[22];

                    schema.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
