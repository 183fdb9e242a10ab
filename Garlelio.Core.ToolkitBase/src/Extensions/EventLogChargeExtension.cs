/*
 * Copies one charge event log record onto another, property by property, so the target holds the
 * same snapshot as the source. The fields run from the device time through cell and bypass
 * extremes with their IDs, shunt readings and setpoints, and the charge control state and flags.
 * The expansion board's FETs, relays, inputs and PWM outputs come last. Each line is a plain
 * property set with no checks or conversions, so values keep the source's units and ranges.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class EventLogChargeExtension
    {        
        /// <summary>
        /// The target is changed in place and nothing is returned; a null argument throws on the
        /// first assignment, and if a setter throws, the fields before it stay overwritten.
        /// </summary>
        public static void Copy(this IEventLogChargeSchema target, IEventLogChargeSchema source)
        {
            target.DeviceTime         = source.DeviceTime;        
            target.MinCellVolt        = source.MinCellVolt;         
            target.MaxCellVolt        = source.MaxCellVolt;         
            // Each min/max value has a matching _ID field; copying both keeps each value paired
            // with its ID.
            target.MinCellVolt_ID     = source.MinCellVolt_ID;      
            target.MaxCellVolt_ID     = source.MaxCellVolt_ID;      
            target.MinCellTemp        = source.MinCellTemp;         
            target.MaxCellTemp        = source.MaxCellTemp;         
            target.MinCellTemp_ID     = source.MinCellTemp_ID;      
            target.MaxCellTemp_ID     = source.MaxCellTemp_ID;      
            target.MinBypassAmp       = source.MinBypassAmp;        
            target.MaxBypassAmp       = source.MaxBypassAmp;        
            // Bypass PWM extremes are held only as IDs, with no matching values, unlike the amp
            // and temperature groups.
            target.MinBypassPWM_ID    = source.MinBypassPWM_ID;     
            target.MaxBypassPWM_ID    = source.MaxBypassPWM_ID;     
            target.MinBypassTemp      = source.MinBypassTemp;       
            target.MaxBypassTemp      = source.MaxBypassTemp;       
            target.MinBypassTemp_ID   = source.MinBypassTemp_ID;    
            target.MaxBypassTemp_ID   = source.MaxBypassTemp_ID;    
            target.AvgCellVolt        = source.AvgCellVolt;         
            target.AvgCellTemp        = source.AvgCellTemp;         
            target.NumOfCellsInBypass = source.NumOfCellsInBypass;  
            target.NumOfCellsActive   = source.NumOfCellsActive;  
            target.NumOfCells         = source.NumOfCells;          
            target.MinBypassSession   = source.MinBypassSession;    
            target.MaxBypassSession   = source.MaxBypassSession;    
            target.MinBypassSession_ID = source.MinBypassSession_ID; 
            target.MaxBypassSession_ID = source.MaxBypassSession_ID; 
            // Both the charge and the discharge targets are copied, even though this is a charge
            // record.
            target.Shunt_Volt         = source.Shunt_Volt;          
            target.Shunt_Amp          = source.Shunt_Amp;           
            target.Shunt_SocHiRes     = source.Shunt_SocHiRes;      
            target.Charge_TargetVolt  = source.Charge_TargetVolt;   
            target.Charge_TargetAmp   = source.Charge_TargetAmp;    
            target.Dischg_TargetVolt  = source.Dischg_TargetVolt;   
            target.Dischg_TargetAmp   = source.Dischg_TargetAmp;    
            target.SupplyVolt         = source.SupplyVolt;          
            target.AmbientTemp        = source.AmbientTemp;         
            target.NumOfCellsAboveInitalPWM = source.NumOfCellsAboveInitalPWM; 
            target.NumOfCellsAboveFinalPWM = source.NumOfCellsAboveFinalPWM;  
            // PowerRateState and PowerRateCalc are separate fields, so any difference between them
            // survives the copy; nothing here works out a state from the has* flags.
            target.PowerRateState     = source.PowerRateState;      
            target.PowerRateCalc      = source.PowerRateCalc;       
            target.IsOnState          = source.IsOnState;           
            target.IsLimPower         = source.IsLimPower;          
            target.IsTransition       = source.IsTransition;        
            target.hasCellVoltHi      = source.hasCellVoltHi;       
            target.hasCellVoltPause   = source.hasCellVoltPause;    
            target.hasCellVoltLimPower = source.hasCellVoltLimPower;  
            target.hasCellTempLo      = source.hasCellTempLo;       
            target.hasCellTempHi      = source.hasCellTempHi;       
            target.hasAmbientTempLo   = source.hasAmbientTempLo;    
            target.hasAmbientTempHi   = source.hasAmbientTempHi;    
            target.hasSupplyVoltHi    = source.hasSupplyVoltHi;     
            target.hasSupplyVoltPause = source.hasSupplyVoltPause;  
            target.hasShuntVoltHi     = source.hasShuntVoltHi;      
            target.hasShuntVoltPause  = source.hasShuntVoltPause;   
            target.hasShuntVoltLimPower = source.hasShuntVoltLimPower; 
            target.hasFluidFlowActive = source.hasFluidFlowActive;    
            target.hasShuntSocHi      = source.hasShuntSocHi;       
            target.hasShuntSocPause   = source.hasShuntSocPause;    
            target.hasCellsAboveInitalBypass = source.hasCellsAboveInitalBypass;   
            target.hasCellsAboveFinalBypass  = source.hasCellsAboveFinalBypass;   
            target.hasCellsInBypass   = source.hasCellsInBypass;    
            target.hasBypassComplete  = source.hasBypassComplete;   
            target.hasBypassTempRelief = source.hasBypassTempRelief; 
            target.hasBypassSessionLo = source.hasBypassSessionLo;   
            // AltPowerRateState ends the charge control block; the discharge state and the
            // expansion I/O fields follow, in the same I/O order as the critical and discharge log
            // copies.
            target.AltPowerRateState  = source.AltPowerRateState;  

            target.TxBypassExtra = source.TxBypassExtra;
            target.IsBattOkState = source.IsBattOkState;      
            target.Dischg_IsOnState = source.Dischg_IsOnState;
            target.Dischg_IsLimPower = source.Dischg_IsLimPower;
            // These FET, relay, input and PWM fields match ExpansionStatusExtension's copy, except
            // that this record has no analog inputs.
            target.OutputFet5 = source.OutputFet5;
            target.OutputFet6 = source.OutputFet6;
            target.OutputFet7 = source.OutputFet7;
            target.OutputFet8 = source.OutputFet8;
            target.OutputRelay1 = source.OutputRelay1;
            target.OutputRelay2 = source.OutputRelay2;
            target.OutputRelay3 = source.OutputRelay3;
            target.OutputRelay4 = source.OutputRelay4;
            target.Input1_RunIdleMode= source.Input1_RunIdleMode;
            target.Input2_ChargeNormalMode= source.Input2_ChargeNormalMode;
            target.Input3_BattContactor= source.Input3_BattContactor;
            target.Input4_LoadContactor= source.Input4_LoadContactor;
            target.Input5_SigIn = source.Input5_SigIn;      
            target.Input6 = source.Input6;      
            target.OutputPwm1 = source.OutputPwm1;      
            // OutputPwm2 is the last field; any interface property that is not assigned in this
            // method keeps the target's old value.
            target.OutputPwm2 = source.OutputPwm2;
        }        
    }
}
