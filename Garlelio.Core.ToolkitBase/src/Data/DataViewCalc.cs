/*
 * Turns raw readings and settings held in an IDataCache into decimals and display strings for
 * remote charge and discharge targets, shunt measurements, daily session totals and PLC control
 * states. Raw unsigned register values are divided by a factor that RemoteScaleFilter limits to 1,
 * 10 or 100. ScaleTextFormat then shows as many decimal places as that factor removed, so a value
 * and its text agree. Shunt text starts from a digit count set by the shunt scale and lets the
 * value's magnitude override it. State text methods build short phrases such as "ON state" or
 * "LIMP transition to OFF" from the flags and enums of the control status schemas. The class is
 * static and keeps no fields, reading what it needs from the cache on each call.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;
using System.Linq;
using System.Text;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data
{
  public static class DataViewCalc
  {


    #region ScaledValue

    /// <summary>
    /// Widens the unsigned value to int and reuses the int overload, so both overloads give the
    /// same 1, 10 or 100.
    /// </summary>
    public static decimal RemoteScaleFilter(ushort input)
    {
      return RemoteScaleFilter(Convert.ToInt32(input));
    }

    /// <summary>
    /// Only 10 and 100 are accepted as divisors; every other value, including 0 and negatives,
    /// gives 1, so callers dividing by the result never divide by zero and an unknown scale leaves
    /// the raw value unscaled.
    /// </summary>
    public static decimal RemoteScaleFilter(int input)
    {
      decimal result = 1;
      switch (input)
      {
        case 10:
          result = 10;
          break;
        case 100:
          result = 100;
          break;
      }
      return result;

    }

    /// <summary>
    /// Chooses decimal places to match a divisor: 10 gives "F1", 100 gives "F2" and anything else
    /// "F0". The decimal is truncated toward zero to a ushort first, so 10.7 is treated as 10, and
    /// a value that truncates outside 0 to 65535 makes the explicit conversion throw
    /// OverflowException.
    /// </summary>
    public static string ScaleTextFormat(decimal input)
    {
      string result = "F3";
      ushort number = (ushort)input;
      switch (number)
      {
        case 10:
          result = "F1";
          break;
        case 100:
          result = "F2";
          break;
        default:
          result = "F0";
          break;
      }

      return result;
    }
    /// <summary>
    /// Divides by the filtered factor, e.g. input 1234 with scale16 100 gives 12.34, while scale16
    /// 7 maps to 1 and gives 1234 unchanged.
    /// </summary>
    public static decimal GetScaledValue(decimal input, int scale16)
    {
      decimal scale = RemoteScaleFilter(scale16);
      return input / scale;
    }

    /// <summary>
    /// The factor is filtered again here for the format, so the places shown match the division:
    /// 1234 with scale16 10 becomes 123.4 and prints "123.4". ToString uses the current culture, so
    /// the decimal separator can differ between machines.
    /// </summary>
    public static string GetScaledValueText(decimal input, int scale16)
    {
      decimal value = GetScaledValue(input, scale16);
      decimal scale = RemoteScaleFilter(scale16);
      string text_format = ScaleTextFormat(scale);
      return value.ToString(text_format);
    }
    #endregion

    #region PLC Status
    /// <summary>
    /// Limited power is tested first and wins when both flags are set; "Normal Power" needs
    /// IsOnState without IsLimPower.
    /// </summary>
    public static string ControlStateChargeText(this IDataCache data)
    {
      string result;
      if (data.ControlChargeStatus.IsLimPower)
      {
        result = "Limited Power";
      }
      else if (data.ControlChargeStatus.IsOnState)
      {
        result = "Normal Power";
      }
      else
      {
        result = "Off";
      }
      return result;
    }

    /// <summary>
    /// Same precedence as the charge text, read from the discharge status.
    /// </summary>
    public static string ControlStateDischgText(this IDataCache data)
    {
      string result;
      if (data.ControlDischargeStatus.IsLimPower)
      {
        result = "Limited Power";
      }
      else if (data.ControlDischargeStatus.IsOnState)
      {
        result = "Normal Power";
      }
      else
      {
        result = "Off";
      }
      return result;
    }
    #region Charge
    /// <summary>
    /// Each getter in this region pairs one raw ushort from ControlRemoteStatus with the scale
    /// field for the same quantity in ControlRemoteSetup; pairing a volt reading with an amp scale
    /// would shift the decimal point.
    /// </summary>
    public static decimal GetRemoteChargeTgtVolt(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_volt);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteChargeTgtAmp(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_amp);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteChargeTgtVA(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_va);
      return (decimal)value / scale;
    }

    /// <summary>
    /// A raw 545 with volt scale 10 gives 54.5 and prints "54.5"; with a scale setting of 3, which
    /// maps to 1, it prints "545".
    /// </summary>
    public static string GetRemoteChargeTgtVoltText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_volt);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteChargeTgtAmpText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_amp);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteChargeTgtVAText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_TargetVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_va);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }
    /// <summary>
    /// Actual readings use the same scale fields as the targets, so a target and its actual value
    /// show the same number of decimals.
    /// </summary>
    public static decimal GetRemoteChargeActVolt(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_volt);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteChargeActAmp(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_amp);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteChargeActVA(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_va);
      return (decimal)value / scale;
    }

    public static string GetRemoteChargeActVoltText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_volt);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteChargeActAmpText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_amp);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteChargeActVAText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Charge_ActualVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Charge_Scale16_va);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }
    #endregion

    #region Discharge
    /// <summary>
    /// Discharge getters mirror the charge ones using the Discharge_ fields and discharge scale
    /// settings; a raw 1200 with amp scale 100 reads 12 and its text form prints "12.00".
    /// </summary>
    public static decimal GetRemoteDischgTgtVolt(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_volt);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteDischgTgtAmp(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_amp);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteDischgTgtVA(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_va);
      return (decimal)value / scale;
    }

    public static string GetRemoteDischgTgtVoltText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_volt);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteDischgTgtAmpText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_amp);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteDischgTgtVAText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_TargetVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_va);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }
    public static decimal GetRemoteDischgActVolt(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_volt);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteDischgActAmp(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_amp);
      return (decimal)value / scale;
    }

    public static decimal GetRemoteDischgActVA(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_va);
      return (decimal)value / scale;
    }

    public static string GetRemoteDischgActVoltText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualVolt;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_volt);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteDischgActAmpText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualAmp;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_amp);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }

    public static string GetRemoteDischgActVAText(this IDataCache data)
    {
      ushort value = data.ControlRemoteStatus.Discharge_ActualVA;
      decimal scale = RemoteScaleFilter(data.ControlRemoteSetup.Discharge_Scale16_va);
      string text_format = ScaleTextFormat(scale);
      decimal output = (decimal)value / scale;
      return output.ToString(text_format);
    }
    #endregion
    #endregion

    #region Shunt

    /// <summary>
    /// Shunt scales map differently from remote ones: 1 and 10 keep their value, while 100 and
    /// every other value become 100, so an unknown shunt scale shows two decimals. Truncation to
    /// ushort and the OverflowException case work as in ScaleTextFormat.
    /// </summary>
    static decimal ShuntScaleFilter(decimal input)
    {
      decimal result = 1;
      ushort number = (ushort)input;
      switch (number)
      {
        case 10:
          result = 10;
          break;
        case 1:
          result = 1;
          break;
        //this also catches 0
        case 100:
        default:
          result = 100;
          break;
      }

      return result;
    }

    /// <summary>
    /// Starts with places from the scale (1 gives "F0", 10 "F1", anything else "F2"), then
    /// magnitude overrides them: 1000 or more in either sign gives "F0", 100 or more "F1". With
    /// scale 100, 12.34 prints "12.34" and 250.5 prints "250.5"; with scale 1, 150 prints "150.0".
    /// </summary>
    public static string GetShuntVoltText(decimal value, decimal scale16)
    {
      
      String formatting = ScaleTextFormat(ShuntScaleFilter(scale16));
      if (value >= 1000 || value <= -1000)
      {
        formatting = "F0";
      }
      else if (value >= 100 || value <= -100)
      {
        formatting = "F1";
      }
      return value.ToString(formatting);
    }

    /// <summary>
    /// Reads the shunt voltage and its scale setting from the cache and applies the rules of the
    /// overload above.
    /// </summary>
    public static string GetShuntVoltText(this IDataCache data)
    {
      decimal value = data.ShuntStatus.Volt;
      decimal scale = data.ShuntSetup.Scale16_volt;
      return GetShuntVoltText(value, scale);
    }

    /// <summary>
    /// Same magnitude rules as the voltage text, but an Idle status is tested first and always
    /// gives three decimals, so 1500 prints "1500.000".
    /// </summary>
    public static string GetShuntAmpText(ShuntStatuses status, decimal value, decimal scale16)
    {
      String formatting = ScaleTextFormat(ShuntScaleFilter(scale16));
      if(status == ShuntStatuses.Idle)
      {
        formatting = "F3";
      }
      else if (value >= 1000 || value <= -1000)
      {
        formatting = "F0";
      }
      else if (value >= 100 || value <= -100)
      {
        formatting = "F1";
      }
      return value.ToString(formatting);
    }
    public static string GetShuntAmpText(this IDataCache data)
    {
      decimal value = data.ShuntStatus.Amp;
      decimal scale = data.ShuntSetup.Scale16_amp;
      return GetShuntAmpText(data.ShuntStatus.Status, value, scale);
    }

    /// <summary>
    /// Places shrink as magnitude grows, tested on the absolute value so negative power gets the
    /// same places: -5.678 prints "-5.68", 42.5 prints "42.5", 250 prints "250".
    /// </summary>
    public static string GetShuntPowerText(decimal value)
    {
      string formatting = "F0";
      var value_abs = Math.Abs(value);
      if (value_abs < 10)
      {
        formatting = "F2";
      }
      else if (value_abs < 100)
      {
        formatting = "F1";
      }

      return value.ToString(formatting);
    }

    public static string GetShuntPowerText(this IDataCache data)
    {
      
      return GetShuntPowerText(data.ShuntStatus.PowerVA);
    }
    public static string GetShuntEstDurationToEmptyText(this IDataCache data)
    {
      return GetShuntEstimateDuration(data.ShuntStatus.EstDurationToEmptymins);


    }
    public static string GetShuntEstDurationToFullText(this IDataCache data)
    {
      return GetShuntEstimateDuration(data.ShuntStatus.EstDurationToFullmins);
    }

    /// <summary>
    /// Treats the ushort as minutes, so the largest input, 65535, is about 45.5 days.
    /// </summary>
    public static string GetShuntEstimateDuration(ushort duration)
    {
      return EstDurationText(TimeSpan.FromMinutes(duration));
    }

    /// <summary>
    /// Durations over one day print total days with one decimal and a "d" suffix, e.g. 3600 minutes
    /// gives "2.5d"; shorter ones print the hours and minutes fields, so 90 minutes gives "01:30".
    /// </summary>
    private static string EstDurationText(TimeSpan value)
    {
      if (value.TotalDays > 1)
      {
        return $"{value.TotalDays:N1}d";
      }
      return value.ToString(@"hh\:mm");
    }

    ///<summary>Returns nomCapacity in Ah with 3 decimals, ie "aAh" or "mAh" ie E rep</summary>
    public static string GetShuntNomCapacityToEmptyInAhText(this IDataCache data)
    {
      return GetShuntNomCapacityInAhText(data.ShuntStatus.NomCapacityToEmpty);
    }
    ///<summary>Returns nomCapacity in Ah with 3 decimals, ie "aAh" or "mAh" ie E rep</summary>
    public static string GetShuntNomCapacityToFullInAhText(this IDataCache data)
    {
      return GetShuntNomCapacityInAhText(data.ShuntStatus.NomCapacityToFull);
    }
    /// <summary>
    /// Divides by 1000 and keeps three places, e.g. 12345 prints "12.345".
    /// </summary>
    public static string GetShuntNomCapacityInAhText(decimal data)
    {
      return (data / 1000).ToString("F3");
    }
    public static string GetShuntRecentConsumeChargeInAText(this IDataCache data)
    {
      // Multiplies the recent average by 0.06 with three places, e.g. 100 becomes 6 and prints
      // "6.000"; the discharge version works the same.
      return ((data.ShuntStatus.RecentCharge_mAhAvg * 0.06m)).ToString("F3");

    }
    public static string GetShuntRecentConsumeDischgInAText(this IDataCache data)
    {
      return ((data.ShuntStatus.RecentDischg_mAhAvg * 0.06m)).ToString("F3");
    }

    public static string GetDailySessionCumulChargeInAhText(this IDataCache data)
    {
      // Divides the cumulative total by 1000 with three places, as the nominal capacity text does.
      return (data.DailySession.CumulShuntAhCharge / 1000).ToString("F3");
    }
    public static string GetDailySessionCumulDischgInAhText(this IDataCache data)
    {
      return (data.DailySession.CumulShuntAhDischg / 1000).ToString("F3");
    }
    /// <summary>
    /// Divides by 1000 first and picks the places from the scaled result, so 4567 prints "4.567",
    /// 45678 prints "45.68" and 123456 prints "123.5".
    /// </summary>
    public static string GetDailySessionCumulInkWhText(decimal value)
    {

      decimal val = value / 1000;
      var text_format = GetSessionCumulInkWhFormat(val);
      return val.ToString(text_format);
    }

    public static string GetDailySessionCumulChargeInkWhText(this IDataCache data)
    {
      return GetDailySessionCumulInkWhText(data.DailySession.CumulShuntkWhCharge);
    }

    public static string GetDailySessionCumulDischgInkWhText(this IDataCache data)
    {
      return GetDailySessionCumulInkWhText(data.DailySession.CumulShuntkWhDischg);
    }

    /// <summary>
    /// Thresholds use the absolute value: under 10 gives "F3", under 100 "F2", otherwise "F1".
    /// </summary>
    public static string GetSessionCumulInkWhFormat(decimal value)
    {
      string formatting = "F1";
      var value_abs = Math.Abs(value);
      if (value_abs < 10)
      {
        formatting = "F3";
      }
      else if (value_abs < 100)
      {
        formatting = "F2";
      }

      return formatting;
    }
    #endregion

    #region PLC
    /// <summary>
    /// Always names the current state followed by " state"; when a transition is flagged it adds
    /// the calculated state, e.g. "OFF state transition to BattOK".
    /// </summary>
    public static string GetPlcCriticalStateText(this IDataCache data)
    {
      ControlCriticalStatusSchema critical = data.ControlCriticalStatus;
      StringBuilder statusString = new StringBuilder();
      statusString.Append(critical.IsBattOkState ? "BattOK" : "OFF");
      statusString.Append(" state");

      if (critical.IsTransition)
      {
        statusString.Append(" transition to ");
        statusString.Append(critical.IsBattOkCalc ? "BattOK" : "OFF");
      }

      return statusString.ToString();
    }

    
    /// <summary>
    /// Unlike the critical text, " state" is added only when no transition is flagged, giving "ON
    /// state" or "LIMP transition to OFF". A PowerRateState or PowerRateCalc outside Off, LimPower
    /// and Normal adds no word, leaving text such as " state".
    /// </summary>
    public static string GetPlcChargeStateText(this IDataCache data)
    {
      ControlChargeStatusSchema charge = data.ControlChargeStatus;
      StringBuilder statusString = new StringBuilder();
      switch (charge.PowerRateState)
      {
        case PlcPowerRates.Off:
          statusString.Append("OFF");
          break;
        case PlcPowerRates.LimPower:
          statusString.Append("LIMP");
          break;

        case PlcPowerRates.Normal:
          statusString.Append("ON");
          break;
        default:
          break;
      }

      if (charge.IsTransition)
      {
        statusString.Append(" transition to ");
        switch (charge.PowerRateCalc)
        {
          case PlcPowerRates.Off:
            statusString.Append("OFF");
            break;
          case PlcPowerRates.LimPower:
            statusString.Append("LIMP");
            break;

          case PlcPowerRates.Normal:
            statusString.Append("ON");
            break;
          default:
            break;
        }
      }
      else
      {
        statusString.Append(" state");
      }

      return statusString.ToString();
    }

    /// <summary>
    /// Same wording rules as the charge text, read from the discharge status.
    /// </summary>
    public static string GetPlcDischgStateText(this IDataCache data)
    {
      ControlDischargeStatusSchema dischg = data.ControlDischargeStatus;
      StringBuilder statusString = new StringBuilder();
      switch (dischg.PowerRateState)
      {
        case PlcPowerRates.Off:
          statusString.Append("OFF");
          break;
        case PlcPowerRates.LimPower:
          statusString.Append("LIMP");
          break;

        case PlcPowerRates.Normal:
          statusString.Append("ON");
          break;
        default:
          break;
      }

      if (dischg.IsTransition)
      {
        statusString.Append(" transition to ");
        switch (dischg.PowerRateCalc)
        {
          case PlcPowerRates.Off:
            statusString.Append("OFF");
            break;
          case PlcPowerRates.LimPower:
            statusString.Append("LIMP");
            break;

          case PlcPowerRates.Normal:
            statusString.Append("ON");
            break;
          default:
            break;
        }
      }
      else
      {
        statusString.Append(" state");
      }

      return statusString.ToString();
    }

    /// <summary>
    /// Heat and cool have separate state, calc and transition flags in the one thermal status;
    /// output looks like "ON state transition to OFF".
    /// </summary>
    public static string GetPlcHeatStateText(this IDataCache data)
    {
      ControlThermalStatusSchema heat = data.ControlThermalStatus;
      StringBuilder statusString = new StringBuilder();
      statusString.Append(heat.IsOnStateHeat ? "ON" : "OFF");
      statusString.Append(" state");

      if (heat.IsTransitionHeat)
      {
        statusString.Append(" transition to ");
        statusString.Append(heat.IsOnCalcHeat ? "ON" : "OFF");
      }

      return statusString.ToString();
    }

    public static string GetPlcCoolStateText(this IDataCache data)
    {
      ControlThermalStatusSchema cool = data.ControlThermalStatus;
      StringBuilder statusString = new StringBuilder();
      statusString.Append(cool.IsOnStateCool ? "ON" : "OFF");
      statusString.Append(" state");

      if (cool.IsTransitionCool)
      {
        statusString.Append(" transition to ");
        statusString.Append(cool.IsOnCalcCool ? "ON" : "OFF");
      }

      return statusString.ToString();
    }

    /// <summary>
    /// Produces the same text as GetPlcChargeStateText but works on a status object directly, with
    /// no cache needed.
    /// </summary>
    public static string GetPlcCharge_StateText(this ControlChargeStatusSchema status)
    {
      StringBuilder statusString = new StringBuilder();
      switch (status.PowerRateState)
      {
        case PlcPowerRates.Off:
          statusString.Append("OFF");
          break;
        case PlcPowerRates.LimPower:
          statusString.Append("LIMP");
          break;

        case PlcPowerRates.Normal:
          statusString.Append("ON");
          break;
        default:
          break;
      }

      if (status.IsTransition)
      {
        statusString.Append(" transition to ");
        switch (status.PowerRateCalc)
        {
          case PlcPowerRates.Off:
            statusString.Append("OFF");
            break;
          case PlcPowerRates.LimPower:
            statusString.Append("LIMP");
            break;

          case PlcPowerRates.Normal:
            statusString.Append("ON");
            break;
          default:
            break;
        }
      }
      else
      {
        statusString.Append(" state");
      }

      return statusString.ToString();
    }
    /// <summary>
    /// Discharge counterpart that takes the status object directly, with the same wording as
    /// GetPlcDischgStateText.
    /// </summary>
    public static string GetPlcDischg_StateText(this ControlDischargeStatusSchema status)
    {
      StringBuilder statusString = new StringBuilder();
      switch (status.PowerRateState)
      {
        case PlcPowerRates.Off:
          statusString.Append("OFF");
          break;
        case PlcPowerRates.LimPower:
          statusString.Append("LIMP");
          break;

        case PlcPowerRates.Normal:
          statusString.Append("ON");
          break;
        default:
          break;
      }

      if (status.IsTransition)
      {
        statusString.Append(" transition to ");
        switch (status.PowerRateCalc)
        {
          case PlcPowerRates.Off:
            statusString.Append("OFF");
            break;
          case PlcPowerRates.LimPower:
            statusString.Append("LIMP");
            break;

          case PlcPowerRates.Normal:
            statusString.Append("ON");
            break;
          default:
            break;
        }
      }
      else
      {
        statusString.Append(" state");
      }

      return statusString.ToString();
    }
    #endregion

    /// <summary>
    /// Applies the same scale and magnitude rules as GetShuntVoltText, reading the value and scale
    /// straight from the cache.
    /// </summary>
    public static string GetShuntVolt_text(this IDataCache data)
    {
      decimal value = data.ShuntStatus.Volt;
      string formatting = ScaleTextFormat(ShuntScaleFilter(data.ShuntSetup.Scale16_volt));
      if (value >= 1000 || value <= -1000)
      {
        formatting = "F0";
      }
      else if (value >= 100 || value <= -100)
      {
        formatting = "F1";
      }

      return value.ToString(formatting);
    }
  }
}
