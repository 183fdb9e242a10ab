/*
 * Converts a remote setup record of raw 16-bit values into decimal properties that raise change
 * notifications, and converts them back. Map(ControlRemoteSetupSchema) divides each raw value by a
 * per-channel scale and keeps those scales in the six Scale fields. MapSchema multiplies by the
 * same fields and clamps each result to 16 bits; until a Map runs, the fields hold 1. The template
 * decides which values are carried: ramp amps and SOC points under RampedPower, VA limits and
 * editable scales otherwise. Map(IDataCache) also turns the live charge and discharge readings
 * into display strings, using "NS" where the CAN bus mode or receive time gives no reading.
 */
using ReactiveUI;
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Extensions;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Each getter returns its field and each setter goes through RaiseAndSetIfChanged, so bound
    /// views are told of a change only when the new value differs from the stored one.
    /// </summary>
    public class RemoteCommsSetupModel : ReactiveObject
    {
        /// <summary>
        /// Receive times of the last status and setup records, copied from the data cache at the
        /// end of Map(IDataCache).
        /// </summary>
        private DateTime _statusRxTime;
        private DateTime _setupRxTime;
        private RemoteTemplateOptions _remoteTemplate;
        private UInt16 _setupVers;
        private Decimal _chargeLimpAmp;
        private Decimal _chargeLimpVA;
        private Decimal _chargeLimpVolt;
        private Decimal _chargeNormAmp;
        private Decimal _chargeNormVA;
        private Decimal _chargeNormVolt;
        /// <summary>
        /// Raw per-channel scale divisors as edited. Map fills them only for templates other than
        /// RampedPower, and for those templates MapSchema loads them back into the Scale fields.
        /// </summary>
        private UInt16 _chargeScale16_amp;
        private UInt16 _chargeScale16_va;
        private UInt16 _chargeScale16_volt;

        /// <summary>
        /// The ramp and limp SOC values are carried without any scaling, unlike the ramp amps. Both
        /// groups are filled only for the RampedPower template.
        /// </summary>
        private Decimal _chargeLimpSoc;
        private Decimal _chargeRamp1Soc;
        private Decimal _chargeRamp2Soc;
        private Decimal _chargeRamp3Soc;
        private Decimal _chargeRamp1Amp;
        private Decimal _chargeRamp2Amp;
        private Decimal _chargeRamp3Amp;
        private Decimal _dischargeLimpAmp;
        private Decimal _dischargeLimpVA;
        private Decimal _dischargeLimpVolt;
        private Decimal _dischargeNormAmp;
        private Decimal _dischargeNormVA;
        private Decimal _dischargeNormVolt;
        private UInt16 _dischargeScale16_amp;
        private UInt16 _dischargeScale16_va;
        private UInt16 _dischargeScale16_volt;

        private Decimal _dischargeLimpSoc;
        private Decimal _dischargeRamp1Soc;
        private Decimal _dischargeRamp2Soc;
        private Decimal _dischargeRamp3Soc;
        private Decimal _dischargeRamp1Amp;
        private Decimal _dischargeRamp2Amp;
        private Decimal _dischargeRamp3Amp;

        /// <summary>
        /// The status texts come from DataViewCalc in Map(IDataCache), and MapSchema never sends
        /// them back.
        /// </summary>
        private String _chargeStatus;
        private String _dischargeStatus;
        /// <summary>
        /// CheckTemplateOption sets this during Map, and MapSchema recomputes it from
        /// RemoteTemplate. In both methods it selects the ramp branch.
        /// </summary>
        private Boolean _hasRampTargets;
        private Int32 _displayOption;

        /// <summary>
        /// True only for the HighLimpScale template, set in CheckTemplateOption.
        /// </summary>
        private Boolean _advancedAdjust;

        /// <summary>
        /// Copied from AllowLimPowerStage in the charge and discharge setup records during
        /// Map(IDataCache).
        /// </summary>
        private Boolean _chargeAllowLimit;
        private Boolean _dischargeAllowLimit;

        /// <summary>
        /// Working scale divisors shared by Map and MapSchema. Map replaces a raw zero with 1
        /// before dividing, and MapSchema multiplies by whatever value is stored here. These are
        /// plain fields, so assigning them raises no change notification. The default of 1 leaves
        /// values unscaled if MapSchema runs before any Map.
        /// </summary>
        public Decimal ScaleChgrVolt = 1;
        public Decimal ScaleChgrAmp = 1;
        public Decimal ScaleChgrVa = 1;
        public Decimal ScaleDiscVolt = 1;
        public Decimal ScaleDiscAmp = 1;
        public Decimal ScaleDiscVa = 1;

        public DateTime StatusRxTime
        {
            get => _statusRxTime;
            set => this.RaiseAndSetIfChanged(ref _statusRxTime, value);
        }
        public DateTime SetupRxTime
        {
            get => _setupRxTime;
            set => this.RaiseAndSetIfChanged(ref _setupRxTime, value);
        }

        public RemoteTemplateOptions RemoteTemplate
        {
            get => _remoteTemplate;
            set => this.RaiseAndSetIfChanged(ref _remoteTemplate, value);
        }

        public UInt16 SetupVers
        {
            get => _setupVers;
            set => this.RaiseAndSetIfChanged(ref _setupVers, value);
        }

        public Decimal Charge_LimpAmp
        {
            get => _chargeLimpAmp;
            set => this.RaiseAndSetIfChanged(ref _chargeLimpAmp, value);
        }
        public Decimal Charge_LimpVA
        {
            get => _chargeLimpVA;
            set => this.RaiseAndSetIfChanged(ref _chargeLimpVA, value);
        }
        public Decimal Charge_LimpVolt
        {
            get => _chargeLimpVolt;
            set => this.RaiseAndSetIfChanged(ref _chargeLimpVolt, value);
        }
        public Decimal Charge_NormAmp
        {
            get => _chargeNormAmp;
            set => this.RaiseAndSetIfChanged(ref _chargeNormAmp, value);
        }
        public Decimal Charge_NormVA
        {
            get => _chargeNormVA;
            set => this.RaiseAndSetIfChanged(ref _chargeNormVA, value);
        }
        public Decimal Charge_NormVolt
        {
            get => _chargeNormVolt;
            set => this.RaiseAndSetIfChanged(ref _chargeNormVolt, value);
        }
        public UInt16 Charge_Scale16_amp
        {
            get => _chargeScale16_amp;
            set => this.RaiseAndSetIfChanged(ref _chargeScale16_amp, value);
        }
        public UInt16 Charge_Scale16_va
        {
            get => _chargeScale16_va;
            set => this.RaiseAndSetIfChanged(ref _chargeScale16_va, value);
        }
        public UInt16 Charge_Scale16_volt
        {
            get => _chargeScale16_volt;
            set => this.RaiseAndSetIfChanged(ref _chargeScale16_volt, value);
        }
        public Decimal Charge_LimpSoc
        {
            get => _chargeLimpSoc;
            set => this.RaiseAndSetIfChanged(ref _chargeLimpSoc, value);
        }

        public Decimal Charge_Ramp1Soc
        {
            get => _chargeRamp1Soc;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp1Soc, value);
        }
        public Decimal Charge_Ramp2Soc
        {
            get => _chargeRamp2Soc;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp2Soc, value);
        }
        public Decimal Charge_Ramp3Soc
        {
            get => _chargeRamp3Soc;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp3Soc, value);
        }
        public Decimal Charge_Ramp1Amp
        {
            get => _chargeRamp1Amp;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp1Amp, value);
        }
        public Decimal Charge_Ramp2Amp
        {
            get => _chargeRamp2Amp;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp2Amp, value);
        }
        public Decimal Charge_Ramp3Amp
        {
            get => _chargeRamp3Amp;
            set => this.RaiseAndSetIfChanged(ref _chargeRamp3Amp, value);
        }

        public Decimal Discharge_LimpAmp
        {
            get => _dischargeLimpAmp;
            set => this.RaiseAndSetIfChanged(ref _dischargeLimpAmp, value);
        }
        public Decimal Discharge_LimpVA
        {
            get => _dischargeLimpVA;
            set => this.RaiseAndSetIfChanged(ref _dischargeLimpVA, value);
        }
        public Decimal Discharge_LimpVolt
        {
            get => _dischargeLimpVolt;
            set => this.RaiseAndSetIfChanged(ref _dischargeLimpVolt, value);
        }
        public Decimal Discharge_NormAmp
        {
            get => _dischargeNormAmp;
            set => this.RaiseAndSetIfChanged(ref _dischargeNormAmp, value);
        }
        public Decimal Discharge_NormVA
        {
            get => _dischargeNormVA;
            set => this.RaiseAndSetIfChanged(ref _dischargeNormVA, value);
        }
        public Decimal Discharge_NormVolt
        {
            get => _dischargeNormVolt;
            set => this.RaiseAndSetIfChanged(ref _dischargeNormVolt, value);
        }
        public UInt16 Discharge_Scale16_amp
        {
            get => _dischargeScale16_amp;
            set => this.RaiseAndSetIfChanged(ref _dischargeScale16_amp, value);
        }
        public UInt16 Discharge_Scale16_va
        {
            get => _dischargeScale16_va;
            set => this.RaiseAndSetIfChanged(ref _dischargeScale16_va, value);
        }
        public UInt16 Discharge_Scale16_volt
        {
            get => _dischargeScale16_volt;
            set => this.RaiseAndSetIfChanged(ref _dischargeScale16_volt, value);
        }
        public Decimal Discharge_LimpSoc
        {
            get => _dischargeLimpSoc;
            set => this.RaiseAndSetIfChanged(ref _dischargeLimpSoc, value);
        }

        public Decimal Discharge_Ramp1Soc
        {
            get => _dischargeRamp1Soc;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp1Soc, value);
        }
        public Decimal Discharge_Ramp2Soc
        {
            get => _dischargeRamp2Soc;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp2Soc, value);
        }
        public Decimal Discharge_Ramp3Soc
        {
            get => _dischargeRamp3Soc;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp3Soc, value);
        }
        public Decimal Discharge_Ramp1Amp
        {
            get => _dischargeRamp1Amp;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp1Amp, value);
        }
        public Decimal Discharge_Ramp2Amp
        {
            get => _dischargeRamp2Amp;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp2Amp, value);
        }
        public Decimal Discharge_Ramp3Amp
        {
            get => _dischargeRamp3Amp;
            set => this.RaiseAndSetIfChanged(ref _dischargeRamp3Amp, value);
        }

        public String ChargeStatus
        {
            get => _chargeStatus;
            set => this.RaiseAndSetIfChanged(ref _chargeStatus, value);
        }
        public String DischargeStatus
        {
            get => _dischargeStatus;
            set => this.RaiseAndSetIfChanged(ref _dischargeStatus, value);
        }
        public Boolean HasRampTargets
        {
            get => _hasRampTargets;
            set => this.RaiseAndSetIfChanged(ref _hasRampTargets, value);
        }
        public Int32 DisplayOption
        {
            get => _displayOption;
            set => this.RaiseAndSetIfChanged(ref _displayOption, value);
        }
        public Boolean AdvancedAdjust
        {
            get => _advancedAdjust;
            set => this.RaiseAndSetIfChanged(ref _advancedAdjust, value);
        }
        public Boolean ChargeAllowLimit
        {
            get => _chargeAllowLimit;
            set => this.RaiseAndSetIfChanged(ref _chargeAllowLimit, value);
        }
        public Boolean DischargeAllowLimit
        {
            get => _dischargeAllowLimit;
            set => this.RaiseAndSetIfChanged(ref _dischargeAllowLimit, value);
        }

        /// <summary>
        /// Counters from the remote status record, kept in their default string form for display.
        /// </summary>
        private String _txCmdTicks;
        private String _rxStatusTicks;
        private String _rxUnknownTicks;

        /// <summary>
        /// Live readings held as text. The power and temperature strings read "NS" when the CAN bus
        /// mode or the receive time means no reading is available.
        /// </summary>
        private String _chargeActualFlag1;
        private String _chargeActualFlag2;
        private String _chargeActualRx;
        private String _chargeActualPowerVolt;
        private String _chargeTargetPowerVolt;
        private String _chargeActualPowerAmp;
        private String _chargeTargetPowerAmp;
        private String _chargeActualPowerVa;
        private String _chargeTargetPowerVa;
        private String _chargeActualCelcius;

        private String _dischargeActualFlag1;
        private String _dischargeActualFlag2;
        private String _dischargeActualRx;
        private String _dischargeActualPowerVolt;
        private String _dischargeTargetPowerVolt;
        private String _dischargeActualPowerAmp;
        private String _dischargeTargetPowerAmp;
        private String _dischargeActualPowerVa;
        private String _dischargeTargetPowerVa;
        private String _dischargeActualCelcius;

        public String TxCmdTicks
        {
            get => _txCmdTicks;
            set => this.RaiseAndSetIfChanged(ref _txCmdTicks, value);
        }
        public String RxStatusTicks
        {
            get => _rxStatusTicks;
            set => this.RaiseAndSetIfChanged(ref _rxStatusTicks, value);
        }
        public String RxUnknownTicks
        {
            get => _rxUnknownTicks;
            set => this.RaiseAndSetIfChanged(ref _rxUnknownTicks, value);
        }

        public String ChargeActualFlag1
        {
            get => _chargeActualFlag1;
            set => this.RaiseAndSetIfChanged(ref _chargeActualFlag1, value);
        }
        public String ChargeActualFlag2
        {
            get => _chargeActualFlag2;
            set => this.RaiseAndSetIfChanged(ref _chargeActualFlag2, value);
        }
        public String ChargeActualRx
        {
            get => _chargeActualRx;
            set => this.RaiseAndSetIfChanged(ref _chargeActualRx, value);
        }
        public String ChargeActualPowerVolt
        {
            get => _chargeActualPowerVolt;
            set => this.RaiseAndSetIfChanged(ref _chargeActualPowerVolt, value);
        }
        public String ChargeTargetPowerVolt
        {
            get => _chargeTargetPowerVolt;
            set => this.RaiseAndSetIfChanged(ref _chargeTargetPowerVolt, value);
        }
        public String ChargeActualPowerAmp
        {
            get => _chargeActualPowerAmp;
            set => this.RaiseAndSetIfChanged(ref _chargeActualPowerAmp, value);
        }
        public String ChargeTargetPowerAmp
        {
            get => _chargeTargetPowerAmp;
            set => this.RaiseAndSetIfChanged(ref _chargeTargetPowerAmp, value);
        }
        public String ChargeActualPowerVA
        {
            get => _chargeActualPowerVa;
            set => this.RaiseAndSetIfChanged(ref _chargeActualPowerVa, value);
        }
        public String ChargeTargetPowerVA
        {
            get => _chargeTargetPowerVa;
            set => this.RaiseAndSetIfChanged(ref _chargeTargetPowerVa, value);
        }
        public String ChargeActualCelcius
        {
            get => _chargeActualCelcius;
            set => this.RaiseAndSetIfChanged(ref _chargeActualCelcius, value);
        }

        public String DischargeActualFlag1
        {
            get => _dischargeActualFlag1;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualFlag1, value);
        }
        public String DischargeActualFlag2
        {
            get => _dischargeActualFlag2;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualFlag2, value);
        }
        public String DischargeActualRx
        {
            get => _dischargeActualRx;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualRx, value);
        }
        public String DischargeActualPowerVolt
        {
            get => _dischargeActualPowerVolt;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualPowerVolt, value);
        }
        public String DischargeTargetPowerVolt
        {
            get => _dischargeTargetPowerVolt;
            set => this.RaiseAndSetIfChanged(ref _dischargeTargetPowerVolt, value);
        }
        public String DischargeActualPowerAmp
        {
            get => _dischargeActualPowerAmp;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualPowerAmp, value);
        }
        public String DischargeTargetPowerAmp
        {
            get => _dischargeTargetPowerAmp;
            set => this.RaiseAndSetIfChanged(ref _dischargeTargetPowerAmp, value);
        }
        public String DischargeActualPowerVA
        {
            get => _dischargeActualPowerVa;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualPowerVa, value);
        }
        public String DischargeTargetPowerVA
        {
            get => _dischargeTargetPowerVa;
            set => this.RaiseAndSetIfChanged(ref _dischargeTargetPowerVa, value);
        }
        public String DischargeActualCelcius
        {
            get => _dischargeActualCelcius;
            set => this.RaiseAndSetIfChanged(ref _dischargeActualCelcius, value);
        }
        /// <summary>
        /// Fills the setup properties from a raw record. It returns at once on null. When isEdit is
        /// true it does nothing at all, so every property keeps its current value.
        /// </summary>
        public void Map(ControlRemoteSetupSchema setup, Boolean isEdit=false)
        {
            if (setup == null)
            {
                return;
            }
            if (!isEdit)
            {
                // This call must come before the HasRampTargets test below, because that flag
                // decides which half of the record is read.
                CheckTemplateOption(setup.RemoteTemplate);
                RemoteTemplate = setup.RemoteTemplate;

                ScaleChgrVolt = setup.Charge_Scale16_volt;
                ScaleChgrAmp = setup.Charge_Scale16_amp;
                ScaleChgrVa = setup.Charge_Scale16_va;
                // A zero scale would make the decimal divisions below throw DivideByZeroException,
                // so zero is read as 1. For example, a raw NormVolt of 5200 with scale 100 gives
                // 52, and with scale 0 it gives 5200.
                if (ScaleChgrVolt == 0M)
                {
                    ScaleChgrVolt = 1M;
                }
                if (ScaleChgrAmp == 0M)
                {
                    ScaleChgrAmp = 1M;
                }
                if (ScaleChgrVa == 0M)
                {
                    ScaleChgrVa = 1M;
                }
                // The norm and limp volt and amp values are read for every template. Only the ramp
                // group and the VA group depend on the template.
                Charge_NormVolt = ((Decimal)setup.Charge_NormVolt) / ScaleChgrVolt;
                Charge_NormAmp = ((Decimal)setup.Charge_NormAmp) / ScaleChgrAmp;
                Charge_LimpVolt = ((Decimal)setup.Charge_LimpVolt) / ScaleChgrVolt;
                Charge_LimpAmp = ((Decimal)setup.Charge_LimpAmp) / ScaleChgrAmp;

                ScaleDiscVolt = setup.Discharge_Scale16_volt;
                ScaleDiscAmp = setup.Discharge_Scale16_amp;
                ScaleDiscVa = setup.Discharge_Scale16_va;
                if (ScaleDiscVolt == 0M)
                {
                    ScaleDiscVolt = 1M;
                }
                if (ScaleDiscAmp == 0M)
                {
                    ScaleDiscAmp = 1M;
                }
                if (ScaleDiscVa == 0M)
                {
                    ScaleDiscVa = 1M;
                }
                Discharge_NormVolt = ((Decimal)setup.Discharge_NormVolt) / ScaleDiscVolt;
                Discharge_NormAmp = ((Decimal)setup.Discharge_NormAmp) / ScaleDiscAmp;
                Discharge_LimpVolt = ((Decimal)setup.Discharge_LimpVolt) / ScaleDiscVolt;
                Discharge_LimpAmp = ((Decimal)setup.Discharge_LimpAmp) / ScaleDiscAmp;

                // Under the ramped template, the ramp amps are divided by the amp scale and the
                // SOC points are copied as they are. The VA values and the Scale16 properties keep
                // whatever they held before.
                if (HasRampTargets)
                {
                    Charge_Ramp1Amp = ((Decimal)setup.Charge_Ramp1Amp) / ScaleChgrAmp;
                    Charge_Ramp2Amp = ((Decimal)setup.Charge_Ramp2Amp) / ScaleChgrAmp;
                    Charge_Ramp3Amp = ((Decimal)setup.Charge_Ramp3Amp) / ScaleChgrAmp;
                    Charge_Ramp1Soc = setup.Charge_Ramp1Soc;
                    Charge_Ramp2Soc = setup.Charge_Ramp2Soc;
                    Charge_Ramp3Soc = setup.Charge_Ramp3Soc;
                    Charge_LimpSoc = setup.Charge_LimpSoc;

                    Discharge_Ramp1Amp = ((Decimal)setup.Discharge_Ramp1Amp) / ScaleDiscAmp;
                    Discharge_Ramp2Amp = ((Decimal)setup.Discharge_Ramp2Amp) / ScaleDiscAmp;
                    Discharge_Ramp3Amp = ((Decimal)setup.Discharge_Ramp3Amp) / ScaleDiscAmp;
                    Discharge_Ramp1Soc = setup.Discharge_Ramp1Soc;
                    Discharge_Ramp2Soc = setup.Discharge_Ramp2Soc;
                    Discharge_Ramp3Soc = setup.Discharge_Ramp3Soc;
                    Discharge_LimpSoc = setup.Discharge_LimpSoc;
                }
                else
                {
                    // Under other templates, the VA limits are divided by the VA scale and the
                    // Scale16 properties receive the normalized scales, so a raw zero appears as
                    // 1. The casts fit because each scale came from a UInt16 or was set to 1. The
                    // ramp properties are left unchanged.
                    Charge_NormVA = ((Decimal)setup.Charge_NormVA) / ScaleChgrVa;
                    Charge_LimpVA = ((Decimal)setup.Charge_LimpVA) / ScaleChgrVa;
                    Charge_Scale16_volt = (UInt16)ScaleChgrVolt;
                    Charge_Scale16_amp = (UInt16)ScaleChgrAmp;
                    Charge_Scale16_va = (UInt16)ScaleChgrVa;

                    Discharge_NormVA = ((Decimal)setup.Discharge_NormVA) / ScaleDiscVa;
                    Discharge_LimpVA = ((Decimal)setup.Discharge_LimpVA) / ScaleDiscVa;
                    Discharge_Scale16_volt = (UInt16)ScaleDiscVolt;
                    Discharge_Scale16_amp = (UInt16)ScaleDiscAmp;
                    Discharge_Scale16_va = (UInt16)ScaleDiscVa;
                }
            }
        }
        /// <summary>
        /// Maps the setup record and then builds the live status view from the cache. The setup
        /// part still honours isEdit, but the allow-limit flags, status strings, counters and
        /// receive times are refreshed on every call. data is dereferenced at once, so a null
        /// throws NullReferenceException.
        /// </summary>
        public void Map(IDataCache data, Boolean isEdit = false)
        {
            Map(data.ControlRemoteSetup, isEdit);
            ChargeAllowLimit = data.ControlChargeSetup.AllowLimPowerStage;
            DischargeAllowLimit = data.ControlDischargeSetup.AllowLimPowerStage;

            // For modes listed here, no actual power or temperature values are shown: every actual
            // reading in both directions becomes "NS".
            Boolean isNormalDataMode = false;
            switch (data.CommsChSetup.CanbusMode)
            {
                case CanbusModes.Normal:
                case CanbusModes.ModbusPlus:
                case CanbusModes.WattNodeProfibus:
                case CanbusModes.Nissan_leaf_2Packs:
                case CanbusModes.Nissan_leaf_4Packs:
                case CanbusModes.Nissan_leaf_24kWh:
                case CanbusModes.BMW_I3:
                case CanbusModes.Engo_25kWh:
                case CanbusModes.Engo_50kwH:
                case CanbusModes.Zeva_10kWh:
                case CanbusModes.Zeva_12kWh:
                case CanbusModes.MitsubishiPhev:
                case CanbusModes.KiaSoul2014PHEV:
                case CanbusModes.ToyotaPHEV2022:
                case CanbusModes.ToyotaPHEV2022_8Ah:
                    isNormalDataMode = true;
                    break;
            }
            // Modes listed here treat a zero volt, amp or VA reading, or a temperature of -40, as
            // no reading and show "NS". Some modes appear in both switches. For those the rule
            // above wins, because the branch that tests the actual values is never reached.
            Boolean isTemplateSixModes = false;
            switch (data.CommsChSetup.CanbusMode)
            {
                case CanbusModes.Nissan_leaf_4Packs:
                case CanbusModes.Nissan_leaf_2Packs:
                case CanbusModes.MathLog:
                case CanbusModes.KiaSoulEv55SohReset:
                case CanbusModes.ToyotaRav4SohReset2:
                case CanbusModes.Jaguar_iPace:
                case CanbusModes.Volvo:
                case CanbusModes.VolvoReset:
                case CanbusModes.VolvoRestoreSoh:
                case CanbusModes.GMBolt:
                case CanbusModes.KiaSoulEv64Soh:
                case CanbusModes.KiaSoulEv64SohReset:
                case CanbusModes.NissanXtrailPhev:
                case CanbusModes.TestHardware:
                case CanbusModes.ToyotaPriusPlug:
                case CanbusModes.ToyotaPriusPlugReset:
                case CanbusModes.DotNet_v0:
                case CanbusModes.ToyotaRav4:
                case CanbusModes.Nissan_leaf_24kWh:
                case CanbusModes.MitsubishiPhev:
                case CanbusModes.MitsubishiPhevReset:
                case CanbusModes.KiaSoul2014PHEV:
                case CanbusModes.Diagnose:
                case CanbusModes.JLR_PHEV:
                case CanbusModes.FordMach1:
                case CanbusModes.GMBoltFault:
                case CanbusModes.ToyotaPHEV2022:
                case CanbusModes.ToyotaPHEV2022_8Ah:
                    isTemplateSixModes = true;
                    break;
            }
            // The remote status record. It supplies the flags, actual readings, tick counters and
            // status receive time used below.
            var setupDataStruct = data.ControlRemoteStatus;
            ChargeStatus = DataViewCalc.ControlStateChargeText(data);
            ChargeTargetPowerVolt = DataViewCalc.GetRemoteChargeTgtVoltText(data);
            ChargeTargetPowerAmp = DataViewCalc.GetRemoteChargeTgtAmpText(data);
            ChargeTargetPowerVA = DataViewCalc.GetRemoteChargeTgtVAText(data);
            ChargeActualFlag1 = $"{setupDataStruct.Charge_ActualFlag1}";
            ChargeActualFlag2 = $"{setupDataStruct.Charge_ActualFlag2}";
            String notSet = "NS";
            // The receive time text is set before the check, so it is shown even when the readings
            // below are replaced by "NS".
            ChargeActualRx = setupDataStruct.Charge_ActualRxTime.LoadDate();
            // If either condition holds, all four readings are blanked. Otherwise each reading is
            // chosen on its own. For example, under a six-mode with Charge_ActualVolt 0 and
            // Charge_ActualAmp 12, the volt reads "NS" while the amp uses DataViewCalc's text.
            if (isNormalDataMode
                || setupDataStruct.Charge_ActualRxTime.UndefinedDate())
            {
                ChargeActualPowerVolt = ChargeActualPowerAmp = ChargeActualPowerVA = ChargeActualCelcius = notSet;
            }
            else
            {
                // The raw field serves only for the zero test; the displayed text is built by
                // DataViewCalc from the cache.
                ChargeActualPowerVolt = (isTemplateSixModes && setupDataStruct.Charge_ActualVolt==0 ? notSet : DataViewCalc.GetRemoteChargeActVoltText(data));
                ChargeActualPowerAmp = (isTemplateSixModes && setupDataStruct.Charge_ActualAmp==0 ? notSet : DataViewCalc.GetRemoteChargeActAmpText(data));
                ChargeActualPowerVA = (isTemplateSixModes && setupDataStruct.Charge_ActualVA==0 ? notSet : DataViewCalc.GetRemoteChargeActVAText(data));
                // Temperature is formatted here with F0, meaning no decimal places, rather than
                // through DataViewCalc.
                ChargeActualCelcius = isTemplateSixModes && setupDataStruct.Charge_ActualCelcius==-40 ? notSet : $"{setupDataStruct.Charge_ActualCelcius:F0}";
            }

            // The discharge side applies the same rules as the charge side, using its own receive
            // time and readings.
            DischargeStatus = DataViewCalc.ControlStateDischgText(data);
            DischargeTargetPowerVolt = DataViewCalc.GetRemoteDischgTgtVoltText(data);
            DischargeTargetPowerAmp = DataViewCalc.GetRemoteDischgTgtAmpText(data);
            DischargeTargetPowerVA = DataViewCalc.GetRemoteDischgTgtVAText(data);
            DischargeActualFlag1 = $"{setupDataStruct.Discharge_ActualFlag1}";
            DischargeActualFlag2 = $"{setupDataStruct.Discharge_ActualFlag2}";
            DischargeActualRx = setupDataStruct.Discharge_ActualRxTime.LoadDate();
            if (isNormalDataMode
                || setupDataStruct.Discharge_ActualRxTime.UndefinedDate())
            {
                DischargeActualPowerVolt = DischargeActualPowerAmp = DischargeActualPowerVA = DischargeActualCelcius = notSet;
            }
            else
            {
                DischargeActualPowerVolt = (isTemplateSixModes && setupDataStruct.Discharge_ActualVolt==0 ? notSet : DataViewCalc.GetRemoteDischgActVoltText(data));
                DischargeActualPowerAmp = (isTemplateSixModes && setupDataStruct.Discharge_ActualAmp==0 ? notSet : DataViewCalc.GetRemoteDischgActAmpText(data));
                DischargeActualPowerVA = (isTemplateSixModes && setupDataStruct.Discharge_ActualVA==0 ? notSet : DataViewCalc.GetRemoteDischgActVAText(data));
                DischargeActualCelcius = isTemplateSixModes && setupDataStruct.Discharge_ActualCelcius==-40 ? notSet : $"{setupDataStruct.Discharge_ActualCelcius:F0}";
            }

            TxCmdTicks = $"{setupDataStruct.TxCmdTicks}";
            RxStatusTicks = $"{setupDataStruct.RxStatusTicks}";
            RxUnknownTicks = $"{setupDataStruct.RxUnknownTicks}";

            // The receive times are set last, after all the values they date have been refreshed.
            SetupRxTime = data.ControlRemoteSetup.CollectRxTime;
            StatusRxTime = setupDataStruct.CollectRxTime;
        }

        /// <summary>
        /// Builds a raw record for sending from the current properties. Each value is multiplied by
        /// its scale and clamped by Convert. The scales are the Scale fields left by the last Map,
        /// or 1 if no Map has run.
        /// </summary>
        public ControlRemoteSetupSchema MapSchema()
        {
            // Recomputed from RemoteTemplate, so a template change made after the last Map takes
            // effect here. AdvancedAdjust is not updated.
            HasRampTargets = RemoteTemplate == RemoteTemplateOptions.RampedPower;
            // The initializer uses the Scale fields as they stand, before the non-ramp branch
            // below reloads them. For example, ScaleChgrVolt 10 with Charge_NormVolt 52.5 gives a
            // raw value of 525.
            var setup = new ControlRemoteSetupSchema
            {
                Charge_Scale16_volt = (UInt16)ScaleChgrVolt,
                Charge_Scale16_amp = (UInt16)ScaleChgrAmp,
                Charge_Scale16_va = (UInt16)ScaleChgrVa,
                Charge_NormVolt = Convert(Charge_NormVolt * ScaleChgrVolt),
                Charge_NormAmp = Convert(Charge_NormAmp * ScaleChgrAmp),
                Charge_LimpVolt = Convert(Charge_LimpVolt * ScaleChgrVolt),
                Charge_LimpAmp = Convert(Charge_LimpAmp * ScaleChgrAmp),

                Discharge_Scale16_volt = (UInt16)ScaleDiscVolt,
                Discharge_Scale16_amp = (UInt16)ScaleDiscAmp,
                Discharge_Scale16_va = (UInt16)ScaleDiscVa,
                Discharge_NormVolt = Convert(Discharge_NormVolt * ScaleDiscVolt),
                Discharge_NormAmp = Convert(Discharge_NormAmp * ScaleDiscAmp),
                Discharge_LimpVolt = Convert(Discharge_LimpVolt * ScaleDiscVolt),
                Discharge_LimpAmp = Convert(Discharge_LimpAmp * ScaleDiscAmp),
            };

            // Under the ramped template, the VA limits are sent as 0, the ramp amps are scaled by
            // the amp scale, and the SOC points go out unscaled.
            if (HasRampTargets)
            {
                setup.Charge_NormVA = 0;
                setup.Charge_LimpVA = 0;
                setup.Charge_Ramp1Amp = Convert(Charge_Ramp1Amp * ScaleChgrAmp);
                setup.Charge_Ramp2Amp = Convert(Charge_Ramp2Amp * ScaleChgrAmp);
                setup.Charge_Ramp3Amp = Convert(Charge_Ramp3Amp * ScaleChgrAmp);
                setup.Charge_Ramp1Soc = Charge_Ramp1Soc;
                setup.Charge_Ramp2Soc = Charge_Ramp2Soc;
                setup.Charge_Ramp3Soc = Charge_Ramp3Soc;
                setup.Charge_LimpSoc = Charge_LimpSoc;

                setup.Discharge_NormVA = 0;
                setup.Discharge_LimpVA = 0;
                setup.Discharge_Ramp1Amp = Convert(Discharge_Ramp1Amp * ScaleDiscAmp);
                setup.Discharge_Ramp2Amp = Convert(Discharge_Ramp2Amp * ScaleDiscAmp);
                setup.Discharge_Ramp3Amp = Convert(Discharge_Ramp3Amp * ScaleDiscAmp);
                setup.Discharge_Ramp1Soc = Discharge_Ramp1Soc;
                setup.Discharge_Ramp2Soc = Discharge_Ramp2Soc;
                setup.Discharge_Ramp3Soc = Discharge_Ramp3Soc;
                setup.Discharge_LimpSoc = Discharge_LimpSoc;
            }
            else
            {
                // Under other templates, the Scale fields are reloaded from the Scale16
                // properties. This affects the VA values and Scale16_va below and every later
                // MapSchema, while the volt and amp values above already used the previous scales.
                // A Scale16 property of 0 gives a scale of 0, so the VA values are sent as 0, and
                // the field stays 0 until the next Map.
                ScaleChgrVolt = Charge_Scale16_volt;
                ScaleChgrAmp = Charge_Scale16_amp;
                ScaleChgrVa = Charge_Scale16_va;
                ScaleDiscVolt = Discharge_Scale16_volt;
                ScaleDiscAmp = Discharge_Scale16_amp;
                ScaleDiscVa = Discharge_Scale16_va;

                setup.Charge_NormVA = Convert(Charge_NormVA * ScaleChgrVa);
                setup.Charge_LimpVA = Convert(Charge_LimpVA * ScaleChgrVa);
                // Replaces the initializer's VA scale with the reloaded one, so it matches the VA
                // values just computed.
                setup.Charge_Scale16_va = (UInt16)ScaleChgrVa;
                // The ramp fields do not apply to this template and are sent as 0.
                setup.Charge_Ramp1Amp = 0;
                setup.Charge_Ramp2Amp = 0;
                setup.Charge_Ramp3Amp = 0;
                setup.Charge_Ramp1Soc = 0;
                setup.Charge_Ramp2Soc = 0;
                setup.Charge_Ramp3Soc = 0;
                setup.Charge_LimpSoc = 0;

                setup.Discharge_NormVA = Convert(Discharge_NormVA * ScaleDiscVa);
                setup.Discharge_LimpVA = Convert(Discharge_LimpVA * ScaleDiscVa);
                setup.Discharge_Scale16_va = (UInt16)ScaleDiscVa;
                setup.Discharge_Ramp1Amp = 0;
                setup.Discharge_Ramp2Amp = 0;
                setup.Discharge_Ramp3Amp = 0;
                setup.Discharge_Ramp1Soc = 0;
                setup.Discharge_Ramp2Soc = 0;
                setup.Discharge_Ramp3Soc = 0;
                setup.Discharge_LimpSoc = 0;
            }
            // The template goes out as it stands, whichever branch ran.
            setup.RemoteTemplate = RemoteTemplate;
            return setup;
        }

        /// <summary>
        /// Derives both template flags. Any template other than RampedPower and HighLimpScale
        /// leaves both flags false.
        /// </summary>
        internal void CheckTemplateOption(RemoteTemplateOptions option)
        {
            HasRampTargets = option == RemoteTemplateOptions.RampedPower;
            AdvancedAdjust = option == RemoteTemplateOptions.HighLimpScale;
        }
        /// <summary>
        /// Clamps to 16 bits: 70000 becomes 65535, and fractions are truncated toward zero, so
        /// 1234.5 becomes 1234. A negative input reaches the cast, and casting a negative decimal
        /// to UInt16 throws OverflowException.
        /// </summary>
        private UInt16 Convert(Decimal input)
        {
            UInt16 result = 0;
            if (input > (Decimal)UInt16.MaxValue)
            {
                result = UInt16.MaxValue;
            }
            else
            {
                result = (UInt16)input;
            }
            return result;
        }
    }
}
