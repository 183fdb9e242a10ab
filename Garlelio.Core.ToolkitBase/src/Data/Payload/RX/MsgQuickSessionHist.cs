/*
 * Decodes a 32-byte quick-session history record into QuickSessionHistorySchema. If the schema
 * then reports data, it merges in session statistics that DataParser.CollectQuickSession gathers
 * for that record's time. Unlike the setup parsers, there is no DisableRefresh check. Any
 * exception after the length checks is rethrown as an ArgumentException named after this class,
 * with the original as its inner exception.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgQuickSessionHist
    {
        internal const MsgTypes MsgType = MsgTypes.QuickSessionHistResp;
        internal const int MsgLength = 32;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            try
            {
                QuickSessionHistorySchema schema = data.QuickSessionHistory;

                lock (schema.thisLock)
                {
                    // The receive time is set first, before any field is decoded.
                    schema.CollectRxTime = DateTime.Now;
                    schema.ID = BitConverter.ToUInt16(buffer, 8);
                    schema.Time = MsgConverter.ToDateTime(buffer, 10);

                    schema.OpState = (SysOpStates)buffer[14];
                    schema.ControlLogic = buffer[15];

                    schema.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                    schema.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 18);
                    schema.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 20);

                    schema.AvgCellTemp = MsgConverter.ToCelcius(buffer, 22);
                    // SocHiRes starts at 23, after the one-byte temperature at 22. The shunt
                    // voltage at 25 is converted using the data cache passed in.
                    schema.SocHiRes = MsgConverter.ToSocHiRes(buffer, 23);

                    schema.ShuntVolt = MsgConverter.ToShuntVolt(buffer, 25, data);
                    // The raw float is divided by 1000 before the decimal cast; for example,
                    // 2500.0 becomes 2.5.
                    schema.ShuntAmp = (decimal)(BitConverter.ToSingle(buffer, 27) / 1000f);

                    schema.NumOfCellsInBypass = buffer[31];
                }

                // The lock is released here, so hasData is read and CollectQuickSession runs
                // without holding it; the copy takes the lock again.
                if (schema.hasData)
                {
                    //Collect the statistics on the part of data that IS available.
                    QuickSessionHistorySchema sessionCollateSchema = DataParser.CollectQuickSession(data, schema.Time);
                    //Insert the collected session statistic into the record.
                    lock (schema.thisLock)
                        sessionCollateSchema.Copy(schema);
                }
            }
            catch (Exception ex)
            {
                throw new ArgumentException(typeof(MsgQuickSessionHist).Name, ex);
            }
        }
    }
}
