using Garlelio.Core.ToolkitBase.UI.Defaults;

namespace BrilaRo.Controls;

/// <summary>
/// One numeric field shown by NumInput and handed to the number pad: its value, limits, step and
/// display format (the toolkit's IFieldControl).
/// </summary>
public partial class FieldControl : ObservableObject, IFieldControl
{
    [ObservableProperty] private decimal _increment;
    [ObservableProperty] private decimal _maximum;
    [ObservableProperty] private decimal _minimum;
    [ObservableProperty] private string _textFormat;
    [ObservableProperty] private decimal _value;
}
