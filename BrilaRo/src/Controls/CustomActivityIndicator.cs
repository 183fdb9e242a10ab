namespace BrilaRo.Controls;

/// <summary>
/// A busy overlay: a running activity indicator in the middle of whatever area it covers. It spins
/// only while visible (pages bind IsVisible to their busy flag).
/// </summary>
public class CustomActivityIndicator : ContentView
{
    public CustomActivityIndicator()
    {
        var indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Color = Colors.White,
        };
        indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsVisible), source: this));
        Content = indicator;
    }
}
