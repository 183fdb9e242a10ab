namespace Garlelio.Data.Models;

/// <summary>
/// An entry of a page picker: the text it shows and the value the page writes back when it is picked.
/// The expansion page writes it to relay and input features alike, so the value is typed at run time.
/// </summary>
public class PickerItem
{
    public string Text { get; set; }
    public dynamic Value { get; set; }
    public override string ToString() => Text;
}
