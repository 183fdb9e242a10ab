/*
 * Holds a shunt's setup values as bindable ReactiveUI properties, each setter going through
 * RaiseAndSetIfChanged so bound views are notified only when a value really changes. Map copies
 * values in from a ShuntSetupSchema in two groups chosen by its flags, and MapSchema builds a
 * fresh schema back out of every property. Capacity is the only value converted on the way: it is
 * divided by 1000 coming in and multiplied by 1000 going out. ShowWifiUpdate sits outside that
 * round trip and can only be changed through SetWifiUpdateVisibility.
 */
namespace Garlelio.Data.Models;

using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

using ReactiveUI;

public class ShuntSetupModel : ReactiveObject
{
    #region Private Fields

    /// <summary>
    /// Despite the name, this holds the schema capacity already divided by 1000 by Map, not the raw
    /// schema value.
    /// </summary>
    private decimal _nomCapacity_mAh;
    private decimal _dischgIdle;
    private decimal _chargeIdle;
    private decimal _socCountLo;
    private decimal _socCountHi;
    private decimal _socLoRecal;
    private decimal _socHiRecal;
    private bool _reverseFlow;
    private bool _monitorSocLoRecal;
    private bool _monitorSocHiRecal;
    private bool _monitorInBypassRecal;
    private ShuntFilterVoltModes _filterVolt;
    private ShuntFilterAmpModes _filterAmp;
    private ShuntTypes _shuntTypeID;
    /// <summary>
    /// The Scale16 and Max16 values are copied between model and schema unchanged in both
    /// directions; no conversion is applied to them here.
    /// </summary>
    private decimal _scale16_volt;
    private decimal _scale16_amp;
    private decimal _scale16_pw;
    private decimal _max16_Volt;
    private decimal _max16_Charge;
    private decimal _max16_Dischg;
    private decimal _max16Pw_Charge;
    private decimal _max16Pw_Dischg;
    /// <summary>
    /// The granularity values are floats, unlike the decimal setup values, and are copied to and
    /// from the schema as they are.
    /// </summary>
    private float _granularity_volt;
    private float _granularity_amp;
    private float _granularity_mAh;
    private float _granularity_celcius;
    private float _granularity_va;
    private float _granularity_vah;
    /// <summary>
    /// Not part of ShuntSetupSchema: neither Map nor MapSchema reads or writes it.
    /// </summary>
    private bool _showWifiUpdate;

    #endregion

    #region Public Properties

    /// <summary>
    /// Scaled by 1000 relative to the schema: a schema value of 100000 shows here as 100, and
    /// MapSchema turns 100 back into 100000.
    /// </summary>
    public decimal NomCapacity_mAh
    {
        get => this._nomCapacity_mAh;
        set => this.RaiseAndSetIfChanged(ref this._nomCapacity_mAh, value);
    }

    public decimal DischgIdle
    {
        get => this._dischgIdle;
        set => this.RaiseAndSetIfChanged(ref this._dischgIdle, value);
    }

    public decimal ChargeIdle
    {
        get => this._chargeIdle;
        set => this.RaiseAndSetIfChanged(ref this._chargeIdle, value);
    }

    public decimal SocCountLo
    {
        get => this._socCountLo;
        set => this.RaiseAndSetIfChanged(ref this._socCountLo, value);
    }

    public decimal SocCountHi
    {
        get => this._socCountHi;
        set => this.RaiseAndSetIfChanged(ref this._socCountHi, value);
    }

    public decimal SocLoRecal
    {
        get => this._socLoRecal;
        set => this.RaiseAndSetIfChanged(ref this._socLoRecal, value);
    }

    public decimal SocHiRecal
    {
        get => this._socHiRecal;
        set => this.RaiseAndSetIfChanged(ref this._socHiRecal, value);
    }

    public bool ReverseFlow
    {
        get => this._reverseFlow;
        set => this.RaiseAndSetIfChanged(ref this._reverseFlow, value);
    }

    public bool MonitorSocLoRecal
    {
        get => this._monitorSocLoRecal;
        set => this.RaiseAndSetIfChanged(ref this._monitorSocLoRecal, value);
    }

    public bool MonitorSocHiRecal
    {
        get => this._monitorSocHiRecal;
        set => this.RaiseAndSetIfChanged(ref this._monitorSocHiRecal, value);
    }

    public bool MonitorInBypassRecal
    {
        get => this._monitorInBypassRecal;
        set => this.RaiseAndSetIfChanged(ref this._monitorInBypassRecal, value);
    }

    public ShuntFilterVoltModes FilterVolt
    {
        get => this._filterVolt;
        set => this.RaiseAndSetIfChanged(ref this._filterVolt, value);
    }

    public ShuntFilterAmpModes FilterAmp
    {
        get => this._filterAmp;
        set => this.RaiseAndSetIfChanged(ref this._filterAmp, value);
    }

    public ShuntTypes ShuntTypeID
    {
        get => this._shuntTypeID;
        set => this.RaiseAndSetIfChanged(ref this._shuntTypeID, value);
    }

    public decimal Scale16_volt
    {
        get => this._scale16_volt;
        set => this.RaiseAndSetIfChanged(ref this._scale16_volt, value);
    }

    public decimal Scale16_amp
    {
        get => this._scale16_amp;
        set => this.RaiseAndSetIfChanged(ref this._scale16_amp, value);
    }

    public decimal Scale16_pw
    {
        get => this._scale16_pw;
        set => this.RaiseAndSetIfChanged(ref this._scale16_pw, value);
    }

    public decimal Max16_Volt
    {
        get => this._max16_Volt;
        set => this.RaiseAndSetIfChanged(ref this._max16_Volt, value);
    }

    public decimal Max16_Charge
    {
        get => this._max16_Charge;
        set => this.RaiseAndSetIfChanged(ref this._max16_Charge, value);
    }

    public decimal Max16_Dischg
    {
        get => this._max16_Dischg;
        set => this.RaiseAndSetIfChanged(ref this._max16_Dischg, value);
    }

    public decimal Max16Pw_Charge
    {
        get => this._max16Pw_Charge;
        set => this.RaiseAndSetIfChanged(ref this._max16Pw_Charge, value);
    }

    public decimal Max16Pw_Dischg
    {
        get => this._max16Pw_Dischg;
        set => this.RaiseAndSetIfChanged(ref this._max16Pw_Dischg, value);
    }

    public float Granularity_volt
    {
        get => this._granularity_volt;
        set => this.RaiseAndSetIfChanged(ref this._granularity_volt, value);
    }

    public float Granularity_amp
    {
        get => this._granularity_amp;
        set => this.RaiseAndSetIfChanged(ref this._granularity_amp, value);
    }

    public float Granularity_mAh
    {
        get => this._granularity_mAh;
        set => this.RaiseAndSetIfChanged(ref this._granularity_mAh, value);
    }

    public float Granularity_celcius
    {
        get => this._granularity_celcius;
        set => this.RaiseAndSetIfChanged(ref this._granularity_celcius, value);
    }

    public float Granularity_va
    {
        get => this._granularity_va;
        set => this.RaiseAndSetIfChanged(ref this._granularity_va, value);
    }

    public float Granularity_vah
    {
        get => this._granularity_vah;
        set => this.RaiseAndSetIfChanged(ref this._granularity_vah, value);
    }

    public bool ShowWifiUpdate
    {
        get => this._showWifiUpdate;
        // The private setter makes SetWifiUpdateVisibility the only way for other code to change
        // this value.
        private set => this.RaiseAndSetIfChanged(ref this._showWifiUpdate, value);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Goes through the private setter, so a change notification is raised only when show differs
    /// from the current value.
    /// </summary>
    public void SetWifiUpdateVisibility(bool show)
    {
        this.ShowWifiUpdate = show;
    }

    /// <summary>
    /// Copies schema values into this model as two independent groups. When isAdvancedEdit is
    /// false, the recalibration flags, idle values and SoC thresholds are copied. When isEdit is
    /// false, everything else is copied. With both flags left at their defaults, every group is
    /// copied; with both true, nothing changes. For example, Map(s, isEdit: true) refreshes only
    /// the first group and leaves capacity, shunt type, scaling, limits, granularity and filters as
    /// they are.
    /// </summary>
    public void Map(ShuntSetupSchema? setup, bool isEdit = false, bool isAdvancedEdit = false)
    {
        // A null setup leaves every property untouched and raises no notifications.
        if (setup is null)
        {
            return;
        }

        // First group: recalibration monitor flags, idle values and SoC count and recalibration
        // thresholds, skipped when isAdvancedEdit is true.
        if (!isAdvancedEdit)
        {
            this.MonitorSocHiRecal = setup.MonitorSocHiRecal;
            this.MonitorSocLoRecal = setup.MonitorSocLoRecal;
            this.MonitorInBypassRecal = setup.MonitorInBypassRecal;
            this.ChargeIdle = setup.ChargeIdle;
            this.DischgIdle = setup.DischgIdle;
            this.SocHiRecal = setup.SocHiRecal;
            this.SocLoRecal = setup.SocLoRecal;
            this.SocCountLo = setup.SocCountLo;
            this.SocCountHi = setup.SocCountHi;
        }

        // Second group: flow direction, capacity, shunt type, granularity, scaling, limits and
        // filters, skipped when isEdit is true.
        if (!isEdit)
        {
            this.ReverseFlow = setup.ReverseFlow;
            // Divides by 1000 for the model; MapSchema multiplies by 1000 to reverse it, so 250000
            // becomes 250 here and 250000 again in the schema.
            this.NomCapacity_mAh = setup.NomCapacity_mAh / 1000;
            this.ShuntTypeID = setup.ShuntTypeID;
            this.Granularity_amp = setup.Granularity_amp;
            this.Granularity_celcius = setup.Granularity_celcius;
            this.Granularity_mAh = setup.Granularity_mAh;
            this.Granularity_volt = setup.Granularity_volt;
            this.Granularity_va = setup.Granularity_va;
            this.Granularity_vah = setup.Granularity_vah;
            this.Scale16_amp = setup.Scale16_amp;
            this.Scale16_volt = setup.Scale16_volt;
            this.Scale16_pw = setup.Scale16_pw;
            this.Max16_Volt = setup.Max16_Volt;
            this.Max16_Charge = setup.Max16_Charge;
            this.Max16_Dischg = setup.Max16_Dischg;
            this.Max16Pw_Charge = setup.Max16Pw_Charge;
            this.Max16Pw_Dischg = setup.Max16Pw_Dischg;
            this.FilterVolt = setup.FilterVolt;
            this.FilterAmp = setup.FilterAmp;
        }
    }

    /// <summary>
    /// Builds a new schema from every property, whichever flags were used in earlier Map calls.
    /// Values that Map skipped therefore go out exactly as they currently stand in the model. The
    /// only conversion is NomCapacity_mAh, which is multiplied back by 1000; ShowWifiUpdate is not
    /// included.
    /// </summary>
    public ShuntSetupSchema MapSchema()
    {
        return new ShuntSetupSchema
        {
            ReverseFlow = this.ReverseFlow,
            MonitorSocHiRecal = this.MonitorSocHiRecal,
            MonitorSocLoRecal = this.MonitorSocLoRecal,
            MonitorInBypassRecal = this.MonitorInBypassRecal,
            ChargeIdle = this.ChargeIdle,
            DischgIdle = this.DischgIdle,
            NomCapacity_mAh = this.NomCapacity_mAh * 1000,
            SocHiRecal = this.SocHiRecal,
            SocLoRecal = this.SocLoRecal,
            SocCountHi = this.SocCountHi,
            SocCountLo = this.SocCountLo,
            ShuntTypeID = this.ShuntTypeID,
            Granularity_amp = this.Granularity_amp,
            Granularity_celcius = this.Granularity_celcius,
            Granularity_mAh = this.Granularity_mAh,
            Granularity_volt = this.Granularity_volt,
            Granularity_va = this.Granularity_va,
            Granularity_vah = this.Granularity_vah,
            Scale16_amp = this.Scale16_amp,
            Scale16_volt = this.Scale16_volt,
            Scale16_pw = this.Scale16_pw,
            Max16_Volt = this.Max16_Volt,
            Max16_Charge = this.Max16_Charge,
            Max16_Dischg = this.Max16_Dischg,
            Max16Pw_Charge = this.Max16Pw_Charge,
            Max16Pw_Dischg = this.Max16Pw_Dischg,
            FilterVolt = this.FilterVolt,
            FilterAmp = this.FilterAmp
        };
    }
    #endregion
}
