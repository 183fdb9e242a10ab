using System;
using System.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Types;

/// <summary>
/// Static class for for converting Amp to Pwm (byte) and Pwm (byte) to Amp.
/// </summary>
public class BypassAmpHelper
{
    /// <summary>
    /// Returns a byte value from a decimal Amp value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static byte ToByte(decimal input)
    {
        // Inputs are clamped to 0..MaxValue before scaling, so the byte never wraps; 2.222 / 0.022
        // = 101, which matches PwmUnknown.
        if (input > MaxValue)
        {
            input = MaxValue;
        }
        else if (input < Zero)
        {
            input = Zero;
        }

        // Each step of Gain is 0.022 A; for example, 1.1 A / 0.022 = 50.
        return (byte)Math.Round(input / Gain, 0);
    }

    /// <summary>
    /// Returns a decimal Amp value from a byte given value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static decimal FromByte(byte input)
    {
        return input * Gain;
    }

    /// <summary>
    /// Returns a byte Pwm value from a decimal Amp value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static ushort ToPwm(decimal input)
    {
        return ToByte(input);
    }

    /// <summary>
    /// Returns a decimal Amp value from a byte Pwm given value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static decimal FromPwm(ushort input)
    {
        return FromByte((byte)input);
    }

    /// <summary>
    /// Returns a byte Pwm value from desired decimal Amp value and given volt value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static byte ToByte(decimal amp, decimal volt)
    {
        // A zero or negative voltage falls back to NominalVolt, which also keeps the division away
        // from zero.
        if (volt <= 0)
        {
            volt = NominalVolt;
        }

        // Duty percent = I * R / V * 100; 1 A * 1.7 ohm * 100 / 3.7 V rounds to 46.
        decimal result = amp * BypassResistance * 100 / volt;

        // Clamping to 0..101 before the cast keeps the byte from wrapping.
        if (result > PwmUnknown)
        {
            result = PwmUnknown;
        }
        else if (result < Zero)
        {
            result = Zero;
        }

        return (byte)Math.Round(result, 0);
    }

    /// <summary>
    /// Returns a byte Pwm value from desired decimal Amp value and given volt value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static ushort ToPwm(decimal amp, decimal volt)
    {
        return ToByte(amp, volt);
    }

    /// <summary>
    /// Returns the resulting decimal Amp value from the given byte PWM and volt values.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static decimal FromByte(ushort pwm, decimal volt)
    {
        if (volt <= 0)
        {
            volt = NominalVolt;
        }

        if (pwm > PwmUnknown)
        {
            pwm = PwmUnknown;
        }

        // The PWM value is a percentage, so 46 / 100 gives a duty ratio of 0.46.
        decimal ratio = pwm / 100m;

        // I = V / R * duty; 3.7 / 1.7 * 0.46 rounds to 1.00 A.
        decimal result = volt / BypassResistance * ratio;

        return Math.Round(result, 2);
    }

    /// <summary>
    /// Returns the resulting decimal Amp value from the given byte PWM and volt values.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static decimal FromByte(byte pwm, decimal volt)
    {
        return FromByte((ushort)pwm, volt);
    }

    /// <summary>
    /// Returns the resulting decimal Amp value from the given byte PWM and volt values.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static decimal FromPwm(ushort pwm, decimal volt)
    {
        return FromByte(pwm, volt);
    }

    /// <summary>
    /// Returns the resulting decimal Amp value from the given byte PWM and volt values.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static decimal Round(decimal amp, decimal volt)
    {
        // Round trips through a whole PWM step, so the result is the nearest current the hardware
        // can actually produce.
        return FromPwm(ToPwm(amp, volt), volt);
    }

    /// <summary>
    /// Returns the resulting decimal Amp value from the given byte PWM and volt values, rounded to the next avaiable whole Pwm value.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static decimal RoundPeak(decimal amp, decimal volt)
    {
        // Up to max power rating of the resistor
        if (volt <= 0)
        {
            volt = NominalVolt;
        }

        // This is the current limit from the resistor's peak power: 7 VA / 3.7 V is about 1.89 A.
        decimal power = PeakPowerVA / volt;
        if (amp > power)
        {
            amp = power;
        }

        // Determine Byte value based on Amp
        ushort pwm = ToPwm(amp, volt);

        // Limit max Pwm peak to safe value
        if (pwm > PwmPeakTarget)
        {
            // The peak duty is held at 95 even when the power limit would allow more.
            pwm = PwmPeakTarget;
        }

        // Determine actual Amp value based on Byte value
        return FromPwm(pwm, volt);
    }

    /// <summary>
    /// Defaults to 2.5 as maxAmp and 95 as maxPwm.
    /// </summary>
    /// <param name="volt"></param>
    /// <param name="bypassImpedance"></param>
    /// <returns></returns>
    internal static decimal RoundPeak(decimal volt, decimal bypassImpedance, decimal maxAmp, decimal maxPwm)
    {
        // default inputs
        if (volt <= 0)
        {
            volt = NominalVolt;
        }
        if (bypassImpedance <= 0)
        {
            bypassImpedance = BypassResistance;
        }
        if (maxAmp <= 0)
        {
            maxAmp = 2.5m;
        }
        if (maxPwm <= 0)
        {
            maxPwm = 95m;
        }

        // The PWM is computed from maxAmp and then capped at maxPwm, so the returned current never
        // exceeds the capped duty.
        decimal pwm = DeterminePwm(volt, bypassImpedance, maxAmp);

        if (pwm > maxPwm)
        {
            pwm = maxPwm;
        }

        return DetermineAmp(volt, bypassImpedance, pwm);
    }

    internal static decimal RoundPeak(decimal volt, decimal bypassImpedance, decimal peakPowerVA)
    {
        // default inputs
        if (volt <= 0)
        {
            volt = NominalVolt;
        }
        if (bypassImpedance <= 0)
        {
            bypassImpedance = BypassResistance;
        }
        if (peakPowerVA <= 0)
        {
            peakPowerVA = PeakPowerVA;
        }

        // Peak power divided by volt gives the current ceiling, which is then turned into a duty
        // and capped at 95 percent.
        decimal pwm = DeterminePwm(volt, bypassImpedance, peakPowerVA / volt);

        if (pwm > 95m)
        {
            pwm = 95m;
        }

        return DetermineAmp(volt, bypassImpedance, pwm);
    }

    /// <summary>
    /// A negative duty is treated as zero; the result is rounded to hundredths of an amp.
    /// </summary>
    private static decimal DetermineAmp(decimal volt, decimal bypassImpedance, decimal pwm)
    {
        // no negative pwm
        if (pwm < 0)
        {
            pwm = 0;
        }

        return Math.Round(volt / bypassImpedance * (pwm / 100m), 2);
    }

    private static decimal DeterminePwm(decimal volt, decimal bypassImpedance, decimal maxAmp)
    {
        // Divides by volt without a guard, so callers must pass a positive voltage.
        return Math.Round(maxAmp * bypassImpedance * 100 / volt, 0);
    }

    #region Contants

    public const decimal Zero = 0m;
    /// <summary>
    /// 2.222 A corresponds to raw 101, the PwmUnknown value.
    /// </summary>
    public const decimal MaxValue = 2.222m;
    public const decimal MinValue = 0m;
    public const decimal UndefinedValue = 2.222m; 
    public const decimal Gain = 0.022m;
    public const decimal BypassResistance = 1.7m;
    public const decimal NominalVolt = 3.7m;
    public const decimal PeakPowerVA = 7m;

    public const byte PwmUnknown = 101;
    public const byte PwmPeakTarget = 95;
    public const byte PwmMaxValue = 100;
    public const byte PwmMinValue = 0;

    #endregion
}
