using System.Globalization;
using Garlelio.Data.Extensions;

namespace Garlelio.Data.Models;

/// <summary>
/// What the numpad dialog is opened with: the start value, its limits and step, and the number
/// style it accepts. The limits start from CustomAdjustLimits' defaults, then the field's own
/// (AdjustLimits).
/// </summary>
public class NumpadParams
{
    public NumpadParams(NumPadListType type, NumberStyles numberType = default)
    {
        NumberType = numberType;
        this.CustomAdjustLimits();
        this.AdjustLimits(type);
    }

    public NumberStyles NumberType { get; set; }

    public double Value { get; set; }

    public double Minimum { get; set; }

    public double Maximum { get; set; }

    public double Step { get; set; }
}
