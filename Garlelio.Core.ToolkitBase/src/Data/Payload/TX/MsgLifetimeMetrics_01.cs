using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Builds the 120-byte lifetime counter message: 27 four-byte fields at 8-115, an outcome byte
    /// at 116, the token at 117-118 and the checksum at 119-120.
    /// </summary>
    public class MsgLifetimeMetrics_01
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_LifetimeMetric;
        internal const int MsgLength = 120;


        /// <summary>
        /// Each field sits at a fixed offset four bytes after the one before, so inserting a field
        /// means moving every later offset, the token and the checksum.
        /// </summary>
        public static byte[] GetBytes(ILifetimeMetricsSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Fields start at index 8, right after the header.
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            Types.MsgConverter.MergeTime(bytMsg, 8, setup.FirstSyncTime);           //32Bit {render as date time}
            // The unsigned-looking counters are cast to int, so values above int.MaxValue go out
            // with the sign bit set; the four bytes are the same either way.
            Types.MsgConverter.Merge(bytMsg, 12, (int)setup.Count_Startup);         //32Bit
            Types.MsgConverter.Merge(bytMsg, 16, (int)setup.Count_DailySession);    //32Bit
            Types.MsgConverter.Merge(bytMsg, 20, (int)setup.Count_CriticalBattOk);  //32Bit
            Types.MsgConverter.MergeTime(bytMsg, 24, setup.RecentTime_CriticalOn);  //32Bit {render as date time} Last known; kept even after leaving critical state. Overwritten by next enter.
            Types.MsgConverter.MergeTime(bytMsg, 28, setup.RecentTime_CriticalOff); //32Bit {render as date time} Last known; kept even after entering critical state. Overwritten by next exit.
            Types.MsgConverter.Merge(bytMsg, 32, (int)setup.Count_ChargeOn);        //32Bit
            Types.MsgConverter.Merge(bytMsg, 36, (int)setup.Count_ChargeLimp);      //32Bit
            Types.MsgConverter.MergeTime(bytMsg, 40, setup.RecentTime_ChargeOn);    //32Bit {render as date time} Last known; kept even after leaving charging state. Overwritten by next charger connect.
            Types.MsgConverter.MergeTime(bytMsg, 44, setup.RecentTime_ChargeOff);   //32Bit {render as date time} Last known; kept even after connecting charger. Overwritten by next charger disconnect.
            Types.MsgConverter.MergeTime(bytMsg, 48, setup.RecentTime_ChargeLimp);  //32Bit {render as date time} Last known; kept even after destroying charger. Overwritten by next detect of protective charge disable.
            Types.MsgConverter.Merge(bytMsg, 52, (int)setup.Count_DischgOn);        //32Bit
            Types.MsgConverter.Merge(bytMsg, 56, (int)setup.Count_DischgLimp);      //32Bit
            Types.MsgConverter.MergeTime(bytMsg, 60, setup.RecentTime_DischgOn);    //32Bit {render as date time} Last known; kept even after leaving discharging state. Overwritten by next load connect.
            Types.MsgConverter.MergeTime(bytMsg, 64, setup.RecentTime_DischgOff);   //32Bit {render as date time} Last known; kept even after connecting load. Overwritten by next load disconnect.
            Types.MsgConverter.MergeTime(bytMsg, 68, setup.RecentTime_DischgLimp);  //32Bit {render as date time} Last known; kept even after destroying load. Overwritten by next detect of protective charge disable.
            Types.MsgConverter.Merge(bytMsg, 72, (int)setup.Count_HeatOn);          //32Bit
            Types.MsgConverter.MergeTime(bytMsg, 76, setup.RecentTime_HeatOn);      //32Bit {render as date time} Last known; kept even after leaving heating state. Overwritten by next heat on.
            Types.MsgConverter.MergeTime(bytMsg, 80, setup.RecentTime_HeatOff);     //32Bit {render as date time} Last known; kept even after turning heater state. Overwritten by next heat off.
            Types.MsgConverter.Merge(bytMsg, 84, (int)setup.Count_CoolOn);          //32Bit
            Types.MsgConverter.MergeTime(bytMsg, 88, setup.RecentTime_CoolOn);      //32Bit {render as date time} Last known; kept even after leaving cooling state. Overwritten by next cool on.
            // Offset 92 writes RecentTime_CoolOff, the counterpart of offset 88.
            Types.MsgConverter.MergeTime(bytMsg, 92, setup.RecentTime_CoolOff);     //32Bit {render as date time} Last known; kept even after turning cooler state. Overwritten by next cool off.
            Types.MsgConverter.MergeTime(bytMsg, 96, setup.RecentTime_WizardSetup); //32Bit {render as date time} Last known; set after first connection is established. Cleared after factory wizard completes.
            Types.MsgConverter.MergeTime(bytMsg, 100, setup.RecentTime_BypassExtra);  //32Bit {render as date time} Last known; kept even after bypass aborts. Overwritten by next extra bypass.
            Types.MsgConverter.MergeTime(bytMsg, 104, setup.RecentTime_BypassInitial);//32Bit {render as date time} Last known; kept even after leaving balanced state. Overwritten by next initial balance.
            Types.MsgConverter.MergeTime(bytMsg, 108, setup.RecentTime_BypassComplete);//32Bit {render as date time} Last known; kept even after leaving balanced state. Overwritten by next completed balance.
            Types.MsgConverter.MergeTime(bytMsg, 112, setup.RecentTime_BypassTest);//32Bit {render as date time} Last known; kept even after bypass abort. Overwritten by next bypass start.
            // The outcome enum is cast to one byte, so only values 0-255 fit the slot.
            bytMsg[116] = ((byte)setup.BypassOutcome);

            // The token takes 117-118, leaving the final two bytes for the checksum.
            Types.MsgConverter.MergeAuthToken(bytMsg, 117, data);

            //byte 119-120 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 119);
            return bytMsg;
        }
    }
}
