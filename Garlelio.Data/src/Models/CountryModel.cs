using Newtonsoft.Json;
using ReactiveUI;

namespace Garlelio.Data.Models;

/// <summary>
/// Country name model
/// </summary>
public class CountryModel : ReactiveObject
{
    /// <summary>
    /// This holds the short country code, read from and written to the JSON "value" field.
    /// </summary>
    private string _value;

    /// <summary>
    /// This holds the display name, read from and written to the JSON "label" field.
    /// </summary>
    private string _label;

    /// <summary>
    /// Short code for the country
    /// </summary>
    [JsonProperty("value")]
    public string Value
    {
        get => _value;
        set => this.RaiseAndSetIfChanged(ref _value, value);
    }

    /// <summary>
    ///     Full name of the country
    /// </summary>
    [JsonProperty("label")]
    public string Label
    {
        get => _label;
        set => this.RaiseAndSetIfChanged(ref _label, value);
    }
}
