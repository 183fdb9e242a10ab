/*
 * Copies one discharge event log record onto another, property by property. It mirrors the charge
 * log copy, with low-side conditions in place of high-side ones. The record holds the shared cell,
 * bypass, shunt and setpoint block, the discharge power rate and control flags, the charge side's
 * on and limit state, and then the expansion I/O snapshot. Values pass through unchanged, with no
 * validation and no return value.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class EventLogDischargeExtension
    {        
        /// <summary>
        /// Writes into the target in place; both arguments must be non-null, and if a setter
        /// throws, the fields already assigned stay overwritten.
        /// </summary>
        public static void Copy(this IEventLogDischargeSchema target, IEventLogDischargeSchema source)
        {
            target.DeviceTime         = source.DeviceTime;        
            target.MinCellVolt        = source.MinCellVolt;         
            target.MaxCellVolt        = source.MaxCellVolt;         
            target.MinCellVolt_ID     = source.MinCellVolt_ID;      
            target.MaxCellVolt_ID     = source.MaxCellVolt_ID;      
            target.MinCellTemp        = source.MinCellTemp;         
            target.MaxCellTemp        = source.MaxCellTemp;         
            target.MinCellTemp_ID     = source.MinCellTemp_ID;      
            target.MaxCellTemp_ID     = source.MaxCellTemp_ID;      
            target.MinBypassAmp       = source.MinBypassAmp;        
            target.MaxBypassAmp       = source.MaxBypassAmp;        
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
            target.Shunt_Volt         = source.Shunt_Volt;          
            target.Shunt_Amp          = source.Shunt_Amp;           
            target.Shunt_SocHiRes     = source.Shunt_SocHiRes;      
            target.Charge_TargetVolt  = source.Charge_TargetVolt;   
            target.Charge_TargetAmp   = source.Charge_TargetAmp;    
            target.Dischg_TargetVolt  = source.Dischg_TargetVolt;   
            target.Dischg_TargetAmp   = source.Dischg_TargetAmp;    
            target.SupplyVolt         = source.SupplyVolt;          
            // Unlike the charge and critical copies, this record has no counts of cells above the
            // initial or final PWM threshold, so the shared block ends at AmbientTemp.
            target.AmbientTemp        = source.AmbientTemp;         
            // The power rate state and its calculated counterpart are copied separately, so any
            // difference between them survives the copy.
            target.PowerRateState     = source.PowerRateState;      
            target.PowerRateCalc      = source.PowerRateCalc;       
            target.IsOnState          = source.IsOnState;           
            target.IsLimPower         = source.IsLimPower;          
            target.IsTransition       = source.IsTransition;        
            // These are the low-side counterparts of the charge copy's flags, such as
            // hasCellVoltLo, hasSupplyVoltLo, hasShuntVoltLo and hasShuntSocLo; there are no
            // bypass or fluid flow flags here.
            target.hasCellVoltLo      = source.hasCellVoltLo;       
            target.hasCellVoltPause   = source.hasCellVoltPause;    
            target.hasCellVoltLimPower = source.hasCellVoltLimPower;  
            target.hasCellTempLo      = source.hasCellTempLo;       
            target.hasCellTempHi      = source.hasCellTempHi;       
            target.hasAmbientTempLo   = source.hasAmbientTempLo;    
            target.hasAmbientTempHi   = source.hasAmbientTempHi;    
            target.hasSupplyVoltLo    = source.hasSupplyVoltLo;     
            target.hasSupplyVoltPause = source.hasSupplyVoltPause;  
            target.hasShuntVoltLo     = source.hasShuntVoltLo;      
            target.hasShuntVoltPause  = source.hasShuntVoltPause;   
            target.hasShuntVoltLimPower = source.hasShuntVoltLimPower; 
            target.hasShuntSocLo      = source.hasShuntSocLo;       
            target.hasShuntSocPause   = source.hasShuntSocPause;    
            // AltPowerRateState ends the discharge control block; IsBattOkState and the charge
            // side's on and limit state come next, before the I/O fields.
            target.AltPowerRateState  = source.AltPowerRateState;  
            target.IsBattOkState      = source.IsBattOkState;       
            target.Charge_IsOnState   = source.Charge_IsOnState;    
            target.Charge_IsLimPower  = source.Charge_IsLimPower;   
            // The FET, relay, input and PWM fields follow the order used in the charge and
            // critical copies, without analog inputs.
            target.OutputFet5 = source.OutputFet5;
            target.OutputFet6 = source.OutputFet6;
            target.OutputFet7 = source.OutputFet7;
            target.OutputFet8 = source.OutputFet8;
            target.OutputRelay1 = source.OutputRelay1;
            target.OutputRelay2 = source.OutputRelay2;
            target.OutputRelay3 = source.OutputRelay3;
            target.OutputRelay4 = source.OutputRelay4;
            target.Input1_RunIdleMode = source.Input1_RunIdleMode;
            target.Input2_ChargeNormalMode = source.Input2_ChargeNormalMode;
            target.Input3_BattContactor = source.Input3_BattContactor;
            target.Input4_LoadContactor = source.Input4_LoadContactor;
            target.Input5_SigIn = source.Input5_SigIn;      
            target.Input6 = source.Input6;      
            target.OutputPwm1 = source.OutputPwm1;      
            // OutputPwm2 is the final assignment; fields left out of this method keep whatever the
            // target held before.
            target.OutputPwm2 = source.OutputPwm2;
        }        
    }
}
