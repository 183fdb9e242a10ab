/*
 * Copies one critical event log record onto another, field by field. It shares its leading block
 * with the charge and discharge log copies, from the device time through the counts of cells above
 * the PWM thresholds. After that come the battery-ok state and critical condition flags, the
 * charge and discharge on and limit states, and the expansion FET, relay, input and PWM snapshot.
 * The method only assigns properties; it does not validate values or return a result.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class EventLogCriticaExtension
    {        
        /// <summary>
        /// Changes the target in place; null arguments throw on first access, and if a setter
        /// fails, the fields before it are already copied.
        /// </summary>
        public static void Copy(this IEventLogCriticalSchema target, IEventLogCriticalSchema source)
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
            // The charge and discharge targets are both copied, whichever side the record
            // concerns.
            target.Charge_TargetVolt  = source.Charge_TargetVolt;   
            target.Charge_TargetAmp   = source.Charge_TargetAmp;    
            target.Dischg_TargetVolt  = source.Dischg_TargetVolt;   
            target.Dischg_TargetAmp   = source.Dischg_TargetAmp;    
            target.SupplyVolt         = source.SupplyVolt;          
            target.AmbientTemp        = source.AmbientTemp;         
            target.NumOfCellsAboveInitalPWM = source.NumOfCellsAboveInitalPWM; 
            target.NumOfCellsAboveFinalPWM = source.NumOfCellsAboveFinalPWM;  
            // IsBattOkState and IsBattOkCalc are both kept, so the target holds the stored and the
            // calculated value even when they differ.
            target.IsBattOkState      = source.IsBattOkState;       
            target.IsBattOkCalc       = source.IsBattOkCalc;        
            target.IsTransition       = source.IsTransition;        
            // These flags cover overdue cells, cells outside voltage or temperature limits, supply
            // and ambient limits, and shunt voltage and peak charge and discharge conditions.
            target.hasCellsOverdue    = source.hasCellsOverdue;     
            target.hasCellsInVoltLo   = source.hasCellsInVoltLo;    
            target.hasCellsInVoltHi   = source.hasCellsInVoltHi;    
            target.hasCellsInTempLo   = source.hasCellsInTempLo;    
            target.hasCellsInTempHi   = source.hasCellsInTempHi;    
            target.hasSupplyVoltLo    = source.hasSupplyVoltLo;     
            target.hasSupplyVoltHi    = source.hasSupplyVoltHi;     
            target.hasAmbientTempLo   = source.hasAmbientTempLo;    
            target.hasAmbientTempHi   = source.hasAmbientTempHi;    
            target.hasShuntLoVolt     = source.hasShuntLoVolt; 
            target.hasShuntHiVolt     = source.hasShuntHiVolt;
            target.hasShuntLoIdleVolt = source.hasShuntLoIdleVolt; 
            target.hasShuntPeakCharge = source.hasShuntPeakCharge;
            target.hasShuntPeakDischg = source.hasShuntPeakDischg;   
            // IsCriticalRecovery and IsCriticalPrecharge are copied as independent fields; nothing
            // here checks them against IsBattOkState.
            target.IsCriticalRecovery = source.IsCriticalRecovery;   
            target.IsCriticalPrecharge = source.IsCriticalPrecharge;  
            // The charge side adds four fields, including its bypass flags, while the discharge
            // side adds only its on and limit state.
            target.Charge_IsOnState   = source.Charge_IsOnState;    
            target.Charge_IsLimPower  = source.Charge_IsLimPower;   
            target.Charge_hasCellsInBypass = source.Charge_hasCellsInBypass;
            target.Charge_hasBypassTempRelief = source.Charge_hasBypassTempRelief;
            target.Dischg_IsOnState   = source.Dischg_IsOnState;    
            target.Dischg_IsLimPower  = source.Dischg_IsLimPower;   
            // The expansion I/O snapshot follows in the same order as in the charge and discharge
            // log copies.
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
            // OutputPwm2 is copied last; any field that is not assigned here keeps the target's
            // previous value.
            target.OutputPwm2 = source.OutputPwm2;
        }        
    }
}
