namespace BrilaRo.Controls;

/// <summary>
/// A titled password field: the text is hidden until the show/hide button beside it is tapped.
/// </summary>
public class CustomEntryPassword : CustomEntry
{
    public CustomEntryPassword()
    {
        Entry.IsPassword = true;
        var toggle = new Button { Text = "Show", BackgroundColor = Colors.Transparent, TextColor = Colors.LightGray, Padding = 0 };
        toggle.Clicked += (s, e) =>
        {
            Entry.IsPassword = !Entry.IsPassword;
            toggle.Text = Entry.IsPassword ? "Show" : "Hide";
        };
        var layout = (VerticalStackLayout)Content;
        layout.Remove(Entry);
        var row = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
        row.Add(Entry, 0);
        row.Add(toggle, 1);
        layout.Add(row);
    }
}
