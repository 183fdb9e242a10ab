/*
 * Holds one value and its unit for display, raising change notifications on both, and wraps the
 * given format specifier in a composite format string.
 */
using ReactiveUI;

namespace Garlelio.Data.Models;

public class DisplayValueModel<T> : ReactiveObject
{
    private T _value = default!;
    private string _unit = default!;

    public DisplayValueModel(string format, string unit)
    {
        Unit = unit;
        Format = format;
        // For example, format "F2" gives TextFormat "{0:F2}".
        TextFormat = "{0:" + format + "}";
    }

    public T Value { get => _value; set => this.RaiseAndSetIfChanged(ref _value, value); }
    public string Format { get; set; }
    public string TextFormat { get; set; }
    public string Unit { get => _unit; set => this.RaiseAndSetIfChanged(ref _unit, value); }
}
