/*
 * Copies a live display status snapshot from one ILiveDisplayStatusSchema object to another, one
 * property at a time, under the INFO, STATUS, MONI and SYS groups, plus one MQTT field. There is
 * no equality check for this type, so each call simply overwrites target's listed values with
 * source's.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using Garlelio.Core.ToolkitBase.Interfaces;

    public static class LiveDisplayStatusExtension
    {
        /// <summary>
        /// Both arguments must be non-null, because the first access on a null one throws
        /// NullReferenceException. A property of the interface that is not listed here keeps
        /// target's previous value.
        /// </summary>
        public static void Copy(this ILiveDisplayStatusSchema target, ILiveDisplayStatusSchema source)
        {
            // INFO
            target.OpState = source.OpState;
            target.AuthMode = source.AuthMode;
            target.IsActiveBroadcast = source.IsActiveBroadcast;

            // STATUS
            target.Critical_IsBattOkState = source.Critical_IsBattOkState;
            target.Critical_IsTransition = source.Critical_IsTransition;
            target.Critical_IsCriticalPrecharge = source.Critical_IsCriticalPrecharge;
            target.Thermal_IsOnStateHeat = source.Thermal_IsOnStateHeat;
            target.Thermal_IsOnStateCool = source.Thermal_IsOnStateCool;
            target.Charge_IsOnState = source.Charge_IsOnState;
            target.Charge_IsLimPower = source.Charge_IsLimPower;
            target.Dischg_IsOnState = source.Dischg_IsOnState;
            target.Dischg_IsLimPower = source.Dischg_IsLimPower;
            // The two bypass flags are copied in the same call as NumOfCellsInBypass under MONI,
            // so all three come from the same source snapshot.
            target.Charge_hasCellsInBypass = source.Charge_hasCellsInBypass;
            target.Charge_hasBypassTempRelief = source.Charge_hasBypassTempRelief;

            // MONI
            target.MinCellVolt = source.MinCellVolt;
            target.MaxCellVolt = source.MaxCellVolt;
            target.AvgCellVolt = source.AvgCellVolt;
            target.MinCellTemp = source.MinCellTemp;
            target.MaxCellTemp = source.MaxCellTemp;
            target.AvgCellTemp = source.AvgCellTemp;
            target.NumOfCellsInBypass = source.NumOfCellsInBypass;
            target.Shunt_Volt = source.Shunt_Volt;
            target.Shunt_Amp = source.Shunt_Amp;
            target.Shunt_PowerVA = source.Shunt_PowerVA;
            target.Shunt_SocHiRes = source.Shunt_SocHiRes;
            target.NomCapacityToEmpty_mVAh = source.NomCapacityToEmpty_mVAh;
            target.DailyCumulShuntkWhCharge = source.DailyCumulShuntkWhCharge;
            target.DailyCumulShuntkWhDischg = source.DailyCumulShuntkWhDischg;
            target.CriticalEvents = source.CriticalEvents;
            // DeviceTime is taken from source, not set to the current time, so it stays tied to
            // the readings copied with it.
            target.DeviceTime = source.DeviceTime;

            // SYS
            target.SetupVersGlobal = source.SetupVersGlobal;
            target.SetupVersLifetime = source.SetupVersLifetime;
            // The Diff...Ticks values are copied as they stand; no difference is computed here.
            target.DiffBypassTicks = source.DiffBypassTicks;
            target.DiffTempTicks = source.DiffTempTicks;
            target.DiffVoltTicks = source.DiffVoltTicks;
            target.DiffLogicTicks = source.DiffLogicTicks;
            target.DiffParamTicks = source.DiffParamTicks;


            // MQTT extended only
            target.MqttPollRxToken = source.MqttPollRxToken;
        }
    }
}
